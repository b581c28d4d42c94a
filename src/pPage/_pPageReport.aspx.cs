/*
 * Produces a Crystal Reports document for the report named by the "name" query value and shows it
 * as a popup file download or as an embedded viewer. On the first request, Page_Load reads that
 * report's parameter file, sets the title and fills the filter form from the data control kept in
 * session. It can also call ubtn_Print_Click at once. ubtn_Print_Click builds the .rpt path,
 * applies connection info, copies filter values into report parameters, then exports to ~/Temp or
 * points the iframe at a viewer URL. State is shared only through Session: the report data
 * control, "DataUser", "LookupPar" and "REPORTDOC".
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CrystalDecisions.Shared;

using CrystalDecisions.CrystalReports.Engine;
using Talteno.Valid49.BO;
using CoreNET.Common;
using CoreNET.Common.Base;
using CoreNET.Common.Report;
using CoreNET.Common.UI;

public partial class pPageReport1x0 : System.Web.UI.Page, IRequiresSessionState, IViewList
{
    /// <summary>
    /// Typed view of Context.Profile; the cast fails if the profile is not a DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    /// <summary>
    /// Typed view of the running application instance, cast to the generated global_asax class.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    public void Page_Load(object sender, EventArgs e)
    {
       
        // Runs on every request, postbacks included, so the error label is cleared and the filter
        // form is redrawn before any event handler runs.
        InitJS();
        Exception err;

        if (!IsPostBack)
        {
            // The iframe stays hidden until the "ALL" print branch shows it.
            ifrm.Visible = false;
            // Entry 0 of the parameter file is the title line; entries from 1 on are
            // "name=attributes" lines that ubtn_Print_Click reads again when printing.
            ArrayList par = UtilityUI.LoadParameter(this.Page, Request["name"].Trim());
            if (par.Count == 0)
            {
                UtilityUI.ShowError(new Exception("File par tidak ada!"), ulbl_Error);
                return;
            }
            try
            {
                // Drops the first six characters of the title line, so a ten-character line yields
                // its last four; a line shorter than six characters throws and is reported by the
                // catch below.
                ulbl_title_filter.Text = par[0].ToString().Substring(6);
            }
            catch (Exception ) 
            {
                UtilityUI.ShowError(new Exception("Format title pada file par salah!"), ulbl_Error);
                return;
            }
            
            ((IDataControlUI)GetDataControl()).SetPageKey(HttpContext.Current);
            // LoadFilter returns its error instead of throwing; the error is checked only after
            // the graph step, so ReportType is still set when loading fails.
            err = GetBasePage().LoadFilter(ugrv_filter.GetForm(), upnl_form_filter, 1);

            if (Page.Request["graph"] != null)
            {
                IDataControl Dcobj = GetDataControl();
                // ReportType is set by reflection from the "typerpt" web setting, so the data
                // control must expose a writable property of that name.
                Dcobj.GetProperty("ReportType").SetValue(Dcobj, Talteno.Valid49.BO.WebsetControl.GetValset(System.Web.HttpContext.Current, "typerpt"),null);
            }
            
            if (err != null)
            {
                UtilityUI.AddMessage(this.Page, err);
                return;
            }

            //Cetak Langsung
            if (Talteno.Valid49.BO.WebsetControl.GetValset(System.Web.HttpContext.Current, "oprpt").Equals("Y"))
            {
                ubtn_Print_Click(sender, null);
            }
        }
        

        // Stored on every request, postbacks included, so the lookup always sees the current data
        // control.
        Session["LookupPar"] = GetDataControl();
    }

    #region IViewList Members

    /// <summary>
    /// Empty; present only to satisfy IViewList.
    /// </summary>
    public void ubtn_Find_Click(object sender, ImageClickEventArgs args)
    {
    }

    public void SetTitleLinks(IBaseViewList basepage, int pos)
    {
    }
    #endregion


    private void InitJS()
    {
        ulbl_Error.Text = "";
        // The cast throws if the session object is not a BaseDataControl; the filter is redrawn
        // only in browse mode while the filter panel is visible.
        if (((BaseDataControl)GetDataControl()).Mode == ViewMode.UMODE_BROWSE && GetPnlFilter().Visible)
        {
            GetBasePage().RequestDrawForm(GetGrvFilter());
        }
    }

    #region IViewList Members

    public IDataControl GetDataControl()
    {
        // The report data control is created elsewhere and handed over through this session key;
        // every method here reaches it through this call.
        IDataControl dc = (IDataControl)Session[ConstantApp.SESSION_OBJECT_FOR_REPORT];
        if (dc == null)
        {
            // Response.Redirect with one argument ends the response, so a missing session object
            // sends the user to logout instead of returning null.
            Response.Redirect("~/Logout.aspx");
        }
        Session[ConstantApp.SESSION_OBJECT_FOR_REPORT] = dc;
        return dc;
    }

    public IBaseViewList GetBasePage()
    {
        // A new BaseViewList is built on each call, so it always wraps the current data control
        // and filter controls; nothing is cached between calls.
        BaseViewList basepage = new BaseViewList();
        basepage.ThePage = this;
        basepage.dc = GetDataControl();
        basepage.upnl_filter = this.upnl_form_filter;
        basepage.ugrv_filter = this.ugrv_filter.GetForm();
        return basepage;
    }

    public Page GetPage()
    {
        return this.Page;
    }

    public GridView GetGrvList()
    {
        // This page has no list grid, so null is returned.
        return null;
    }

    public GridView GetGrvForm()
    {
        return null;
    }

    public GridView GetGrvFilter()
    {
        // Attaches the page's error label to the filter control before the grid is returned, so
        // validation messages appear on this page.
        ugrv_filter.ulbl_Error = ulbl_Error;
        return ugrv_filter.GetForm();
    }

    public Panel GetPnlFilter()
    {
        return upnl_form_filter;
    }
    #endregion

    #region Control Event Handler
    protected void ubtn_Print_Click(object sender, ImageClickEventArgs e)
    {
        System.Threading.Thread.Sleep(0);
        // The start time is taken first, so the elapsed seconds shown after export include
        // loading, connecting and setting parameters.
        DateTime dt = DateTime.Now;

        long firstTick, lastTick;

        firstTick = dt.Ticks;


        ulbl_Error.Text = "Sedang mencetak ....!";
        GridView gfilter = GetGrvFilter();
        Exception err = null;
        IDataControl dc = GetDataControl();
        // Sufix and Kota are read by reflection; "default" becomes empty and any other non-empty
        // value gets a leading hyphen. For example, Sufix "a", Kota "b" and name "x.y" give
        // "y-a-b.rpt", and null values add nothing.
        string sufix = (string)dc.GetType().GetProperty("Sufix").GetValue(dc, null);
        if (sufix == "default")
        {
            sufix = "";
        }
        if (sufix != null && sufix != "" && sufix != "default")
        {
            sufix = "-" + sufix;
        }

        string kota = (string)dc.GetType().GetProperty("Kota").GetValue(dc, null);
        if (kota != null && kota != "")
        {
            kota = "-" + kota;
        }

        string filename = Request["name"].Trim();

        // For a dotted name only the second segment is kept, so "a.b.c" gives "b".
        if (filename.Contains("."))
        {
            string[] split = filename.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            filename = split[1];
        }

        string fulln = filename + sufix + kota + ".rpt";

        // Report templates live under ~/pReport/Rpt/, and the same path is later passed to the
        // viewer URL.
        string path = MapPath("~/pReport/Rpt/"+ fulln);
        MReport rptDoc = new MReport();
        rptDoc.FileName = path;
        TableLogOnInfo logInfo = new TableLogOnInfo();
        CRConnectionInfo ci = new CRConnectionInfo();
        
        Database rptDb = rptDoc.Database;
        Tables tables = rptDb.Tables;

        // Every table in the main report gets the same new CRConnectionInfo before verification,
        // so all tables share one connection setting.
        foreach (CrystalDecisions.CrystalReports.Engine.Table tbl in tables)
        {
            logInfo = tbl.LogOnInfo;
            logInfo.ConnectionInfo = ci;
            tbl.ApplyLogOnInfo(logInfo);
        }
        // Subreport tables are updated the same way, and each subreport is verified before the
        // main report.
        for (int i = 0; i < rptDoc.Subreports.Count; i++)
        {
            foreach (CrystalDecisions.CrystalReports.Engine.Table tblSubreport in rptDoc.Subreports[i].Database.Tables)
            {
                logInfo = tblSubreport.LogOnInfo;
                logInfo.ConnectionInfo = ci;
                tblSubreport.ApplyLogOnInfo(logInfo);
            }
            rptDoc.Subreports[i].VerifyDatabase();
        }
        rptDoc.VerifyDatabase();

        // Collects "name:value," pairs for parameters set without a fourth attribute; the result
        // becomes the PAR value of the viewer URL.
        string idPar = "";

        #region Parameters


        ArrayList par = UtilityUI.LoadParameter(this.Page, Request["name"].Trim());
        // Starts at 1 to skip the title line. For a line such as "Kode=1;2;3;;5;6;7", prmName is
        // "Kode", field 6 is "7" so the line is used, and field 3 is empty, so Kode is set
        // directly and added to idPar.
        for (int i = 1; i < par.Count; i++)
        {
            // RemoveEmptyEntries drops blank pieces, and only the first two pieces are used, so
            // any text after a second '=' is ignored.
            string[] prm = par[i].ToString().Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
            string prmName = prm[0];
            string prmAttr = prm[1];

            string[] prmSplit = prmAttr.Split(new char[] { ';' });

            object val = dc.GetValue(prmName);
            // A seventh attribute of "-1" skips the parameter entirely, and its value is never
            // sent to the report.
            if (prmSplit.Length > 6 && prmSplit[6] == "-1")
            {
                continue;//nonaktif atau input manual
            }
            // A DateTime value sent to a string-typed report parameter is turned into two-digit
            // day, two-digit month and four-digit year, separated by slashes.
            if (dc.GetProperty(prmName).PropertyType == typeof(DateTime) && rptDoc.ParameterFields["@" + prmName].ParameterValueType == ParameterValueKind.StringParameter)
            {
                DateTime dtpar = (DateTime)val;
                val = dtpar.ToString("dd/MM/yyyy");
            }
            if (prmSplit.Length > 3 && prmSplit[3] != "")
            {
                // A non-empty fourth attribute is passed as the third argument of
                // SetParameterValue, and such parameters are left out of idPar.
                rptDoc.SetParameterValue("@" + prmName, val, prmSplit[3]);
            }
            else
            {
                rptDoc.SetParameterValue("@" + prmName, val);
                idPar += prmName + ":" + val + ",";
            }

        }

        // Drops the trailing comma, so "A:1,B:2," becomes "A:1,B:2".
        if (idPar.EndsWith(","))
        {
            idPar = idPar.Remove(idPar.Length - 1);
        }
        #endregion

        // Turns off buffering and clears any content and headers already written.
        Response.Buffer = false;
        Response.ClearContent();
        Response.ClearHeaders();

        // The "Name" key of the filter grid's first row names the data-control property that holds
        // the output type; "PDF", "XLS", "DOC" and "ALL" pick a branch, and any other value
        // exports nothing.
        string name = (string)gfilter.DataKeys[0].Values["Name"];
        string typereport = (string)dc.GetValue(name);
        string exportPath = "";

        // The user id is appended to temp file names, so each user's exports can be found and
        // removed separately.
        Talteno.Valid49.BO.WebuserControl wcUser = (Talteno.Valid49.BO.WebuserControl)Session["DataUser"];
        String iduser = wcUser.Userid.Trim();

        #region delete file lama

            // Before each export, this user's earlier temp files are deleted, and any failure
            // there is ignored.
            try { DeleteFile(); }
            catch (Exception) { }

            ifrm.Visible = false;

        #endregion


        if (typereport.Equals("PDF"))
        {
            // A file name such as "y.rpt-u1.pdf" has "y.rpt-u1" as its name without extension;
            // that ends with "-u1", so DeleteFile removes it on the user's next print.
            exportPath = MapPath("~/Temp/" + fulln + "-" + iduser + ".pdf");//exportPath ini untuk menggenerate ke type file

            rptDoc.ExportToDisk(ExportFormatType.PortableDocFormat, exportPath);
            try
            {
                rptDoc.Export();
            }
            catch (Exception) { }
            // The report is closed and disposed right after export, because this branch does not
            // use it again.
            rptDoc.Close();
            rptDoc.Dispose();
            System.GC.Collect();

           



            #region cetak pdf with plugin

             // err is still null here, since nothing in this handler assigns it.
             UtilityUI.ShowError(err, ulbl_Error);

             //hitung waktu process

             DateTime dt2 = DateTime.Now;

             long secondTick, totalTick;

             secondTick = dt2.Ticks;

             totalTick = secondTick - firstTick;

             // Integer division by TicksPerSecond drops fractions, so 25,000,000 ticks are shown
             // as 2 seconds.
             ulbl_Error.Text = "Menampilkan report berhasil dalam waktu " + (totalTick / TimeSpan.TicksPerSecond) + " detik!";


             // The URL is relative to the page folder and points to the Temp file just written;
             // JavaScriptStringEncode escapes it for the quoted script string.
             String nmFile = "../Temp/" + fulln + "-" + iduser + ".pdf";
             String namaPar = "?id=";
             
             String script = "window.open('" + HttpUtility.JavaScriptStringEncode(nmFile + namaPar) + "','_blank', 'menubar=0,status=0,scrollbars=0,resizeable=0,toolbar=0,width=1024,height=768')";
           
             
             // The popup script and the link's PostBackUrl point to the same file, so the user can
             // reopen it through the link.
             this.Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupReport", script, true);
             this.ulink_file.PostBackUrl = nmFile + namaPar;

            #endregion
        }
        else if (typereport.Equals("XLS"))
        {
            // Same flow as PDF, with Excel export and the .xls extension.
            exportPath = MapPath("~/Temp/" + fulln + "-" + iduser + ".xls");//exportPath ini untuk menggenerate ke type file
            rptDoc.ExportToDisk(ExportFormatType.Excel, exportPath);//ExportFormatType untuk mengatur ke type file yang di inginkan. ReportDocument di gunakan agar bisa mengelola report di subreport

            try
            {
                rptDoc.Export();
            }
            catch (Exception) { }
            rptDoc.Close();
            rptDoc.Dispose();
            System.GC.Collect();

            #region cetak XL

            UtilityUI.ShowError(err, ulbl_Error);

            //hitung waktu process

            DateTime dt2 = DateTime.Now;

            long secondTick, totalTick;

            secondTick = dt2.Ticks;

            totalTick = secondTick - firstTick;

            ulbl_Error.Text = "Menampilkan report berhasil dalam waktu " + (totalTick / TimeSpan.TicksPerSecond) + " detik!";


            String nmFile = "../Temp/" + fulln + "-" + iduser + ".xls";

            String namaPar = "?id=";

            String script = "window.open('" + HttpUtility.JavaScriptStringEncode(nmFile + namaPar) + "','_blank', 'menubar=0,status=0,scrollbars=0,resizeable=0,toolbar=0,width=1024,height=768')";


            this.Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupReport", script, true);
            this.ulink_file.PostBackUrl = nmFile + namaPar;

            #endregion
        }
        else if (typereport.Equals("DOC"))
        {
            // Same flow as PDF, with Word export and the .doc extension.
            exportPath = MapPath("~/Temp/" + fulln + "-" + iduser + ".doc");//exportPath ini untuk menggenerate ke type file
            rptDoc.ExportToDisk(ExportFormatType.WordForWindows, exportPath);
            try
            {
                rptDoc.Export();
            }
            catch (Exception) { }
            rptDoc.Close();
            rptDoc.Dispose();
            System.GC.Collect();

            #region cetak doc

            UtilityUI.ShowError(err, ulbl_Error);

            //hitung waktu process

            DateTime dt2 = DateTime.Now;

            long secondTick, totalTick;

            secondTick = dt2.Ticks;

            totalTick = secondTick - firstTick;

            ulbl_Error.Text = "Menampilkan report berhasil dalam waktu " + (totalTick / TimeSpan.TicksPerSecond) + " detik!";

            String nmFile = "../Temp/" + fulln + "-" + iduser + ".doc";

            String namaPar = "?id=";

            String script = "window.open('" + HttpUtility.JavaScriptStringEncode(nmFile + namaPar) + "','_blank', 'menubar=0,status=0,scrollbars=0,resizeable=0,toolbar=0,width=1024,height=768')";


            this.Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupReport", script, true);
            this.ulink_file.PostBackUrl = nmFile + namaPar;

            #endregion
        }

        else if (typereport.Equals("ALL"))
        {
            // Unlike the file branches, the report is not closed here; it stays in
            // Session["REPORTDOC"] and is saved to the path set in the MReportFile app setting.
            ifrm.Visible = true;
            Session["REPORTDOC"] = rptDoc;

            string mreportFile = ConfigurationManager.AppSettings["MReportFile"];
            rptDoc.SaveMReport(mreportFile);

            string url = "";
            string param = "";
            // Only graph "1" or an empty value uses the ReportViewer URL; a missing graph value is
            // null, not "", and so goes to ReportServer.
            if (this.Page.Request["graph"] == "1" || this.Page.Request["graph"] == "")
            {//jika path dotnet
                url = ConfigurationManager.AppSettings["ReportViewer"];
                param = "?svr=[SVR]&db=[DB]&rpt=[RPT]&par=[PAR]";
                // Server, database, report path and the idPar list are URL-encoded into the
                // placeholders of the query string.
                param = param.Replace("[SVR]", HttpUtility.UrlEncode((String)Session[ConstantApp.SESSION_SERVER]));
                param = param.Replace("[DB]", HttpUtility.UrlEncode((String)Session[ConstantApp.SESSION_DB]));
                param = param.Replace("[RPT]", HttpUtility.UrlEncode(path));
                param = param.Replace("[PAR]", HttpUtility.UrlEncode(idPar));
                
            }
            else
            {
                url = ConfigurationManager.AppSettings["ReportServer"];
                // rs:Command=Render is the Reporting Services URL command that renders the named
                // report.
                param = filename + "&rs:Command=Render";             
            }

            url = url + param;
            ifrm.Attributes["src"] = url;
        }

        // The label colour is reset to black after every branch.
        ulbl_Error.ForeColor = System.Drawing.Color.Black;
    }
    #endregion

    /// <summary>
    /// delete file yg ada di dalam folder temporary
    /// </summary>
    public void DeleteFile()
    {
        System.IO.DirectoryInfo dir;
        System.IO.FileInfo[] files;

        // The folder is mapped relative to the current page. Every file whose name without
        // extension ends with "-" plus the current user id is deleted, whatever its extension.
        dir = new System.IO.DirectoryInfo(Server.MapPath("../Temp/"));
        files = dir.GetFiles();

        foreach (System.IO.FileInfo file in files)
        {
            Talteno.Valid49.BO.WebuserControl wcUser = (Talteno.Valid49.BO.WebuserControl)Session["DataUser"];
            String iduser = wcUser.Userid.Trim();

            if (System.IO.Path.GetFileNameWithoutExtension(file.Name).EndsWith("-" + iduser))
            {
                System.IO.File.Delete(file.FullName);
            }
        }
    }


    /// <summary>
    /// Empty; the link opens the file through its PostBackUrl.
    /// </summary>
    protected void ulink_file_Click(object sender, EventArgs e)
    {
        
    }

    #region auto-generated fields
    /// <summary>
    /// ulbl_title_filter control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label ulbl_title_filter;

    /// <summary>
    /// ugrv_filter control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::Ascx_FormEntry ugrv_filter;

    /// <summary>
    /// ulink_file control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.LinkButton ulink_file;

    /// <summary>
    /// ulbl_Error control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Label ulbl_Error;

    /// <summary>
    /// upnl_form_filter control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Panel upnl_form_filter;

    /// <summary>
    /// ubtn_Print control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.ImageButton ubtn_Print;

    /// <summary>
    /// PnlCetak control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.Panel PnlCetak;

    /// <summary>
    /// ifrm control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ifrm;

    /// <summary>
    /// upnl_filter control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::Microsoft.Web.UI.UpdatePanel upnl_filter;

    /// <summary>
    /// upae control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::AtlasControlToolkit.UpdatePanelAnimationExtender upae;

    /// <summary>
    /// UpdateProgress1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::Microsoft.Web.UI.UpdateProgress UpdateProgress1;
    #endregion
}
