/*
 * Runs a report filter page and turns the filled-in filter into a Crystal report. Each request
 * draws the filter form and binds the list through a BaseViewList helper. The helper is built anew
 * around the data control held in session under ConstantApp.SESSION_OBJECT_FOR_LIST, and without
 * that object the page redirects to ~/Logout.aspx. The print button finds a .rpt file from the
 * name query value plus the data control's Sufix and Kota, points every table at one connection
 * and copies data control values into report parameters. It then either exports PDF, XLS or DOC
 * into ~/Temp/ and opens it in a popup, or keeps the document in session and frames an external
 * viewer.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Web.Mail;
using System.IO;
using CoreNET.Common.UI;
using CoreNET.Common.Base;
using CoreNET.Common.Report;


public partial class pPageReportCrv : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState, IViewList
{
    protected System.Web.UI.WebControls.Label ulbl_title_filter;
    /// <summary>
    /// Filter form control; its GetForm grid is the filter form given to the base page, and it is
    /// read for the chosen output type when printing.
    /// </summary>
    protected Ascx_FormEntry ugrv_filter;
    protected LinkButton ulink_file;
    protected System.Web.UI.WebControls.Panel upnl_form_filter;
    protected System.Web.UI.WebControls.Label ulbl_Error;
    protected System.Web.UI.WebControls.ImageButton ubtn_Print;
    /// <summary>
    /// Frame element whose src is pointed at the external report viewer in the ALL branch of the
    /// print handler.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlGenericControl ifrm;

    /// <summary>
    /// For VS2008 IntelliSense
    /// </summary>
    
    new protected System.Web.Profile.DefaultProfile Profile
    {
        get{ return ((System.Web.Profile.DefaultProfile)(this.Context.Profile)); }
    }
    new protected ASP.global_asax ApplicationInstance {
        get{ return ((ASP.global_asax)(this.Context.ApplicationInstance)); }
    }


    /// <summary>
    /// Draws the filter form first. On the first request only, it sets the title, page key and
    /// filter contents, and a filter load error is shown and stops the request before the list is
    /// bound. Binding also runs on postbacks.
    /// </summary>
    public void Page_Load(object sender, EventArgs e)
    {
        InitJS();

        Exception ex = null;
        if (!IsPostBack)
        {
            this.ulbl_title_filter.Text = this.GetBasePage().GetViewListProperties().TitleFilter;

            ((IDataControlUI)this.GetDataControl()).SetPageKey(HttpContext.Current);
            this.upnl_form_filter.Visible = true;
            ex = this.GetBasePage().LoadFilter(this.ugrv_filter.GetForm(), this.upnl_form_filter, 1);
            if (ex != null)
            {
                UtilityUI.AddMessage(this.Page, ex);
                return;
            }
        }

        // The data control is published again under LookupPar on every request, postbacks
        // included.
        this.Session["LookupPar"] = this.GetDataControl();
        ex = GetBasePage().BindList(true);
        UtilityUI.ShowError(ex, this.ulbl_Error);
    }

    public void SetTitleLinks(IBaseViewList basepage, int pos)
    {
    }

    /// <summary>
    /// Clears the message label, and asks the base page to draw the filter grid only while the data
    /// control is in Search mode and the filter panel is visible.
    /// </summary>
    private void InitJS()
    {
        this.ulbl_Error.Text = "";
        if (((BaseDataControl)GetDataControl()).Mode == DataControlMode.Search && GetPnlFilter().Visible)
        {
            //Filter
            GetBasePage().RequestDrawForm(GetGrvFilter());
        }
    }

    public void ubtn_Find_Click(object sender, System.Web.UI.ImageClickEventArgs args)
    {
    }

    /// <summary>
    /// Returns the data control kept in session. When it is absent, Response.Redirect(string) ends
    /// the current response, so the lines after it do not run for that request.
    /// </summary>
    public IDataControl GetDataControl()
    {
        IDataControl dc = (IDataControl)Session[ConstantApp.SESSION_OBJECT_FOR_LIST];
        if (dc == null)
        {
            Response.Redirect("~/Logout.aspx");
        }
        Session[ConstantApp.SESSION_OBJECT_FOR_LIST] = dc;
        return dc;
    }

    /// <summary>
    /// Builds a fresh BaseViewList on each call, wired to this page, the session data control and
    /// the filter panel and grid. Nothing is kept between calls, so state lives only in the page
    /// controls and the session.
    /// </summary>
    public IBaseViewList GetBasePage()
    {
        BaseViewList basepage = new BaseViewList();
        basepage.ThePage = this;
        basepage.dc = GetDataControl();
        basepage.upnl_filter = this.upnl_form_filter;
        basepage.ugrv_filter = ugrv_filter.GetForm();
        return basepage;
    }

    #region IViewList Members

    public System.Web.UI.Page GetPage()
    {
        return (this.Page);
    }

    public System.Web.UI.WebControls.GridView GetGrvList()
    {
        return (null);
    }

    public System.Web.UI.WebControls.GridView GetGrvForm()
    {
        return (null);
    }

    /// <summary>
    /// Hands the page's message label to the filter control before returning its grid, so messages
    /// from the form show on this page.
    /// </summary>
    public System.Web.UI.WebControls.GridView GetGrvFilter()
    {
        this.ugrv_filter.ulbl_Error = this.ulbl_Error;
        return this.ugrv_filter.GetForm();
    }

    public System.Web.UI.WebControls.Panel GetPnlFilter()
    {
        return (this.upnl_form_filter);
    }
    #endregion
    /// <summary>
    /// Print handler. Every step depends on the session data control and the filter grid, and the
    /// report file must resolve under ~/pReport/Rpt/.
    /// </summary>
    protected void ubtn_Print_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        this.ulbl_Error.Text = "Sedang mencetak ....!";
        System.Web.UI.WebControls.GridView form = GetGrvFilter();
        Exception ex = null;
        IDataControl dat = GetDataControl();
        // Read by reflection, so the data control's runtime type must expose a public property
        // named Sufix; otherwise GetProperty yields null and the call throws.
        String sufix = (String)(dat.GetType().GetProperty("Sufix").GetValue(dat, null));
        // The value default means no suffix, and any other non-empty value gets a leading dash, so
        // A becomes -A.
        if (sufix == "default")
        {
            sufix = "";
        }
        if (sufix != null && sufix != "" && sufix != "default")
        {
            sufix = "-" + sufix;
        }

        // Kota is read the same way and also gets a dash. Name sales with Sufix A and Kota B gives
        // sales-A-B.rpt, and name sales with both empty gives sales.rpt.
        String kota = (String)(dat.GetType().GetProperty("Kota").GetValue(dat, null));
        if (kota != null && kota != "")
        {
            kota = "-" + kota;
        }

        // The name query value is required; if it is missing, the Trim call throws.
        String rpt_name = this.Request["name"].Trim()+sufix+kota + ".rpt";

        String rpt_path = MapPath("~/pReport/Rpt/" + rpt_name);
        // Rejects names whose full path leaves ~/pReport/Rpt/ or ~/Temp/, such as one that carries
        // ../ segments, before any file is opened.
        if (!IsInFolder(rpt_path, MapPath("~/pReport/Rpt/")) ||
            !IsInFolder(MapPath("~/Temp/" + rpt_name), MapPath("~/Temp/")))
        {
            this.ulbl_Error.Text = "Report tidak ditemukan!";
            return;
        }
        MReport myDoc = new MReport();
        myDoc.FileName = (rpt_path); //Path of report

        CrystalDecisions.CrystalReports.Engine.Database crDatabase;
        CrystalDecisions.CrystalReports.Engine.Tables crTables;
        CrystalDecisions.Shared.TableLogOnInfo crLogOnInfo = new CrystalDecisions.Shared.TableLogOnInfo();
        // One connection object is applied to the tables of the main report and of each subreport.
        CRConnectionInfo conn = new CRConnectionInfo();

        crDatabase = myDoc.Database;
        crTables = crDatabase.Tables;
        //Looping Per Table
        foreach (CrystalDecisions.CrystalReports.Engine.Table crTable in crTables)
        {
            crLogOnInfo = crTable.LogOnInfo;
            crLogOnInfo.ConnectionInfo = conn;
            crTable.ApplyLogOnInfo(crLogOnInfo);
        }
        //Lopping Per SubReport, Can Repeat this Codes for SubReports of SubReports
        for (Int32 i = 0; i < myDoc.Subreports.Count; i++)
        {
            foreach (CrystalDecisions.CrystalReports.Engine.Table crTable in myDoc.Subreports[i].Database.Tables)
            {
                crLogOnInfo = crTable.LogOnInfo;
                crLogOnInfo.ConnectionInfo = conn;
                crTable.ApplyLogOnInfo(crLogOnInfo);
            }
            myDoc.Subreports[i].VerifyDatabase();
        }

        // The main report is verified only after all logon info is applied, so the check runs
        // against the new connection.
        myDoc.VerifyDatabase();

        String par = "";
        // Each entry from index 1 on has the form field=attr;attr;... and entry 0 is skipped. The
        // part before = names both the data control field and the report parameter, which is
        // prefixed with @. An entry without = throws on record[1].
        System.Collections.ArrayList arr = UtilityUI.LoadParameter(this.Page, this.Request["name"]);
        for (int i = 1; i < arr.Count; i++)
        {
            String p = arr[i].ToString();
            String[] record = p.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
            String field_par = record[0];
            String par_attr = record[1];

            String[] field = par_attr.Split(new String[] { ";" }, StringSplitOptions.None);
            Object val = dat.GetValue(field_par);

            // A DateTime field that feeds a string parameter is sent as dd/MM/yyyy text instead of
            // a DateTime.
            if (dat.GetProperty(field_par).PropertyType == typeof(System.DateTime) && myDoc.ParameterFields["@" + field_par].ParameterValueType == ParameterValueKind.StringParameter)
            {
                val = ((DateTime)val).ToString("dd/MM/yyyy");
            }

            // A seventh attribute of -1 skips the parameter entirely. A non-empty fourth attribute
            // is passed as the third argument of SetParameterValue. Only parameters set by the
            // last branch are listed in par, so fields Year=5 and Area=7 give Year:5,Area:7,
            // before the trim.
            if (field.Length>6 && field[6]=="-1")
            {
            }
            else if (field.Length > 3 && field[3] != "" )
            {
                myDoc.SetParameterValue("@" + field_par, val, field[3]);
            }
            else
            {
                myDoc.SetParameterValue("@" + field_par, val);
                par += field_par+":"+val+",";
            }
        }

        // Drops the trailing comma, so Year:5,Area:7, becomes Year:5,Area:7.
        if (par.EndsWith(","))
        {
            par = par.Remove(par.Length - 1);
        }

        //Clear Cache
        Response.Buffer = false;
        // Clears anything already queued for the response before the export branches run.
        Response.ClearContent();
        Response.ClearHeaders();

        // The filter grid's first data key value Name names the data control field that holds the
        // chosen output type. The grid needs at least one row, and the value must be non-null for
        // the Equals checks below.
        String keyColumn = (String)form.DataKeys[0].Values["Name"];
        String cboFileType = (String)dat.GetValue(keyColumn);
        

        String namefile = "";

        //Delete temp file
        try
        {
            // Earlier exports with the same base name are removed first, and any failure while
            // deleting is ignored.
            DeleteFile(rpt_name);
        }
        catch (Exception ){}

        //Report file type
        if (cboFileType.Equals("PDF"))
        {
            namefile = MapPath("~/Temp/" + rpt_name + ".pdf");
            // The PDF keeps .rpt in its name, for example sales.rpt.pdf. Any exception from the
            // Export call that follows is discarded, so the popup relies on the file written here.
            myDoc.ExportToDisk(ExportFormatType.PortableDocFormat, namefile);
            try
            {
                myDoc.Export();
            }
            catch (Exception) { }
            // The document is closed and disposed before the popup script is registered, because
            // nothing else in this branch reads it.
            myDoc.Close();
            myDoc.Dispose();
            GC.Collect();

            UtilityUI.ShowError(ex, this.ulbl_Error);
            this.ulbl_Error.Text = "Menampilkan report berhasil!";


            String fileUrl = "../Temp/" + rpt_name + ".pdf?id=";
            
            // JsString escapes the URL before it goes between the single quotes of the window.open
            // call.
            String js = "window.open('" + JsString(fileUrl) + "','_blank', " +
                "'menubar=0,status=0,scrollbars=0,resizeable=0,toolbar=0,width=1024,height=768')";
            // Emitted as a script block under the key PopupReport, so the returned page opens the
            // exported file in a new window.
            this.Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupReport", js, true);
            // The link points at the same file, which gives a second way to open it.
            this.ulink_file.PostBackUrl = fileUrl;
        }
        else if (cboFileType.Equals("XLS"))
        {
            // XLS drops the .rpt extension, so sales.rpt becomes sales.xls; the PDF and DOC
            // branches keep it.
            rpt_name = rpt_name.Substring(0, rpt_name.Length - 4);
            namefile = MapPath("~/Temp/" + rpt_name + ".xls");

            myDoc.ExportToDisk(ExportFormatType.Excel, namefile);
            try
            {
                myDoc.Export();
            }
            catch (Exception) { }
            myDoc.Close();
            myDoc.Dispose();
            GC.Collect();

            UtilityUI.ShowError(ex, this.ulbl_Error);
            this.ulbl_Error.Text = "Menampilkan report berhasil!";


            String fileUrl = "../Temp/" + rpt_name + ".xls?id=";
            String js = "window.open('" + JsString(fileUrl) + "','_blank', " +
                "'menubar=0,status=0,scrollbars=0,resizeable=0,toolbar=0,width=1024,height=768')";
            this.Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupReport", js, true);
            this.ulink_file.PostBackUrl = fileUrl;

        }
        else if (cboFileType.Equals("DOC"))
        {
            namefile = MapPath("~/Temp/" + rpt_name + ".doc");

            myDoc.ExportToDisk(ExportFormatType.WordForWindows, namefile);
            try
            {
                myDoc.Export();
            }
            catch (Exception) { }
            myDoc.Close();
            myDoc.Dispose();
            GC.Collect();

            UtilityUI.ShowError(ex, this.ulbl_Error);
            this.ulbl_Error.Text = "Menampilkan report berhasil!";

            String fileUrl = "../Temp/" + rpt_name + ".doc?id=";
            
            String js = "window.open('" + JsString(fileUrl) + "','_blank', " +
                "'menubar=0,status=0,scrollbars=0,resizeable=0,toolbar=0,width=1024,height=768')";
            this.Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupReport", js, true);
            this.ulink_file.PostBackUrl = fileUrl;
        }
        else if (cboFileType.Equals("ALL"))
        {
            // The document stays open in session under REPORTDOC, where pDefault reads it as its
            // viewer source. It is also saved to the path in the MReportFile app setting.
            this.Session["REPORTDOC"] = myDoc;
            String mreportFile = System.Configuration.ConfigurationManager.AppSettings["MReportFile"];
            myDoc.SaveMReport(mreportFile);
            
            String urlRpt = System.Configuration.ConfigurationManager.AppSettings["ReportViewer"];

            // Each placeholder is replaced with a URL-encoded value: server and database from
            // session, the full report path and the par list built above. The result is appended
            // to the ReportViewer app setting.
            String param = "?svr=[SVR]&db=[DB]&rpt=[RPT]&par=[PAR]";

            param = param.Replace("[SVR]", HttpUtility.UrlEncode((String)this.Session[ConstantApp.SESSION_SERVER]));
            param = param.Replace("[DB]", HttpUtility.UrlEncode((String)this.Session[ConstantApp.SESSION_DB]));
            param = param.Replace("[RPT]", HttpUtility.UrlEncode(rpt_path));
            param = param.Replace("[PAR]", HttpUtility.UrlEncode(par));

            urlRpt += param;

            //Pointing url target frame
            this.ifrm.Attributes["src"] = urlRpt;
        }

    }
    /// <summary>
    /// Normalizes both paths with Path.GetFullPath, so .. segments are resolved, then compares
    /// prefixes ignoring case. The folder gets exactly one trailing separator, so
    /// C:\Site\Temp2\a.rpt does not count as inside C:\Site\Temp.
    /// </summary>
    private static bool IsInFolder(String path, String folder)
    {
        String full = Path.GetFullPath(path);
        String baseDir = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return full.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
    }

    private static String JsString(String s)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (char c in s)
        {
            if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') ||
                c == '.' || c == '/' || c == '-' || c == '_' || c == '?' || c == '=')
                sb.Append(c);
            else
                sb.Append("\\u").Append(((int)c).ToString("x4"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Scans the Temp folder, resolved relative to the current request's folder, and deletes files
    /// whose name without extension matches. sales.rpt.pdf matches sales.rpt directly, and
    /// sales.xls matches because sales plus .rpt equals sales.rpt.
    /// </summary>
    public void DeleteFile(String rpt_name)
    {
        DirectoryInfo objDirectory = new DirectoryInfo(Server.MapPath("../Temp/"));
        FileInfo[] objFile = objDirectory.GetFiles();
        foreach (FileInfo objTemp in objFile)
        {
            String name = Path.GetFileNameWithoutExtension(objTemp.Name);
            if (name == rpt_name || name + ".rpt" == rpt_name)
                File.Delete(objTemp.FullName);
        }
    }

    protected void ulink_file_Click(object sender, EventArgs e)
    {

    }
}
