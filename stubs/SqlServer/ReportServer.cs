// Stand-in for SQL Server Reporting Services' URL access (...?/<report>&rs:Command=Render): an HTML page of the
// report's rows, read from the report definition in --reports and run on --db with the parameters' default values.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.UI;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;

partial class Server
{
    static void ServeReports()
    {
        var http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + opt["http-port"] + "/");
        http.Start();
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext c = http.GetContext();
                new Thread(() => Render(c)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
    }

    static void Render(HttpListenerContext c)
    {
        string query = c.Request.Url.Query.TrimStart('?');
        // Only the part before the first '&' is read as the report name. Any report parameters
        // after it are ignored, unlike Reporting Services, which applies parameters passed in the
        // URL.
        string name = Uri.UnescapeDataString(query.Split('&')[0].Replace('+', ' ')).Trim('/');
        var page = new StringWriter();
        try
        {
            if (name.Contains("/") || name.Contains("\\") || name.Contains(".."))
                throw new ArgumentException("Nama report tidak valid: " + name);
            var report = new ReportDocument { FileName = Path.Combine(opt["reports"], name + ".rpt") };
            var logon = new TableLogOnInfo
            {
                ConnectionInfo = new ConnectionInfo
                {
                    ServerName = "127.0.0.1," + opt["port"], DatabaseName = opt["db"], UserID = opt["user"], Password = opt["password"]
                }
            };
            report.Database.Tables[0].ApplyLogOnInfo(logon);
            report.Subreports.ForEach(s => s.Database.Tables[0].ApplyLogOnInfo(logon));
            new CrystalReportViewer { ReportSource = report }.RenderControl(new HtmlTextWriter(page));
        }
        catch (Exception e)
        {
            c.Response.StatusCode = 404;
            page.Write("<p>" + System.Web.HttpUtility.HtmlEncode(e.Message) + "</p>");
        }
        byte[] body = Encoding.UTF8.GetBytes("<html><head><meta charset=\"utf-8\"><title>" + System.Web.HttpUtility.HtmlEncode(name)
            + "</title></head><body>" + page + "</body></html>");
        c.Response.ContentType = "text/html; charset=utf-8";
        c.Response.OutputStream.Write(body, 0, body.Length);
        c.Response.Close();
    }
}
