/*
 * Runs a report page: the first load reads the parameter file named by the "name" query value,
 * shows its title, builds the filter form and sets the data control's ReportType. A print click
 * then resolves a .rpt file, fills its parameters from the filter values, and either exports it
 * for a popup or hands it to a viewer in the iframe. All state is shared through the session: the
 * data control under SESSION_OBJECT_FOR_LIST, the signed-in user under "DataUser", "LookupPar" and
 * "REPORTDOC".
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using CoreNET.Common.Base;
using CoreNET.Common.Report;
using CoreNET.Common.UI;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Talteno.Valid49.BO;

/// <summary>
///pPageReport1x 的主控制项
///</summary>
public class pPageReport1x : Page, IViewList, IRequiresSessionState {

    /// <summary>
    /// ulbl_title_filter 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label ulbl_title_filter;
    
    /// <summary>
    /// ugrv_filter 控件。
    /// </summary>
    protected global::Ascx_FormEntry ugrv_filter;
    
    /// <summary>
    /// ulink_file 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.LinkButton ulink_file;
    
    /// <summary>
    /// ulbl_Error 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Label ulbl_Error;
    
    /// <summary>
    /// upnl_form_filter 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Panel upnl_form_filter;
    
    /// <summary>
    /// ubtn_Print 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.ImageButton ubtn_Print;
    
    /// <summary>
    /// PnlCetak 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Panel PnlCetak;
    
    /// <summary>
    /// ifrm 控件。
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ifrm;
    
    /// <summary>
    /// upnl_filter 控件。
    /// </summary>
    protected global::Microsoft.Web.UI.UpdatePanel upnl_filter;
    
    /// <summary>
    /// upae 控件。
    /// </summary>
    protected global::AtlasControlToolkit.UpdatePanelAnimationExtender upae;
    
    /// <summary>
    /// UpdateProgress1 控件。
    /// </summary>
    protected global::Microsoft.Web.UI.UpdateProgress UpdateProgress1;

    public void Page_PreInit(object sender, EventArgs e) {
    }

    public void Page_Load(object sender, EventArgs e) {
        Exception error = null;
        // When "id" is absent the indexer yields null, and null != "" is true, so this branch also
        // runs on first loads that carry no id.
        if (!IsPostBack && Page.Request["id"] != "") {
            Utility49.ProcessInfo(HttpContext.Current);
        }
        // InitJS runs on every request, postbacks included, so the filter form is redrawn before
        // the first-load setup below.
        InitJS();
        if (!IsPostBack) {
            Utility49.ProcessInfo(HttpContext.Current);
            ifrm.Visible = false;
            ArrayList parameters = UtilityUI.LoadParameter(Page, Request["name"].Trim());
            if (parameters.Count == 0) {
                UtilityUI.ShowError(new Exception("File par tidak ada!"), ulbl_Error);
                return;
            }
            try {
                // Entry 0 of the parameter file is the title line, and its first six characters
                // are dropped. A line shorter than six characters throws and ends setup with the
                // format error.
                ulbl_title_filter.Text = parameters[0].ToString().Substring(6);
            } catch (Exception) {
                UtilityUI.ShowError(new Exception("Format title pada file par salah!"), ulbl_Error);
                return;
            }
            ((IDataControlUI)GetDataControl()).SetPageKey(HttpContext.Current);
            error = GetBasePage().LoadFilter(ugrv_filter.GetForm(), upnl_form_filter, 1);
            // A missing, empty or "0" graph value counts as no graph. The same test decides the
            // viewer URL in ubtn_Print_Click.
            bool noGraph = Page.Request["graph"] == "0" || Page.Request["graph"] == "" || Page.Request["graph"] == null;
            IDataControl dataControl = GetDataControl();
            if (noGraph) {
                // ReportType is set through the data control's property accessor, so the control
                // must expose a writable property with that name.
                dataControl.GetProperty("ReportType").SetValue(dataControl, WebsetControl.GetValset(HttpContext.Current, "typerpt"), null);
            } else {
                dataControl.GetProperty("ReportType").SetValue(dataControl, "ALL", null);
            }
            if (error != null) {
                UtilityUI.AddMessage(Page, error);
                return;
            }
        }
        // Stored on every request, postbacks included, so "LookupPar" always refers to the current
        // session data control.
        Session["LookupPar"] = GetDataControl();
    }

    public void SetTitleLinks(IBaseViewList basepage, int pos) {
    }

    private void InitJS() {
        ulbl_Error.Text = "";
        // The filter is redrawn only while the data control is in Search mode and the filter panel
        // is visible.
        if (((BaseDataControl)GetDataControl()).Mode == DataControlMode.Search && GetPnlFilter().Visible) {
            GetBasePage().RequestDrawForm(GetGrvFilter());
        }
    }

    public void ubtn_Find_Click(object sender, ImageClickEventArgs args) {
    }

    /// <summary>
    /// Without a session data control the user is redirected to the logout page.
    /// Response.Redirect(string) ends the response, so the lines after it do not run.
    /// </summary>
    public IDataControl GetDataControl() {
        IDataControl dataControl = (IDataControl)Session[ConstantApp.SESSION_OBJECT_FOR_LIST];
        if (dataControl == null) {
            Response.Redirect("~/Logout.aspx");
        }
        Session[ConstantApp.SESSION_OBJECT_FOR_LIST] = dataControl;
        return dataControl;
    }

    /// <summary>
    /// Builds a new wrapper on each call, linking this page, the session data control, the filter
    /// panel and the filter grid; nothing is cached between calls.
    /// </summary>
    public IBaseViewList GetBasePage() {
        BaseViewList basePage = new BaseViewList();
        basePage.ThePage = this;
        basePage.dc = GetDataControl();
        basePage.upnl_filter = upnl_form_filter;
        basePage.ugrv_filter = ugrv_filter.GetForm();
        return basePage;
    }

    public Page GetPage() {
        return Page;
    }

    public GridView GetGrvList() {
        return null;
    }

    public GridView GetGrvForm() {
        return null;
    }

    public GridView GetGrvFilter() {
        // The form control gets a fresh base page and the error label before its grid is returned,
        // so callers always receive a wired grid.
        ugrv_filter.BasePage = GetBasePage();
        ugrv_filter.ulbl_Error = ulbl_Error;
        return ugrv_filter.GetForm();
    }

    public Panel GetPnlFilter() {
        return upnl_form_filter;
    }

    protected void ubtn_Print_Click(object sender, ImageClickEventArgs e) {
        Thread.Sleep(0);
        // The elapsed time is measured in ticks. For example, 35,000,000 ticks divided by
        // TicksPerSecond (10,000,000) prints 3 seconds, because integer division truncates.
        long elapsed = DateTime.Now.Ticks;
        ulbl_Error.Text = "Sedang mencetak ....!";
        GridView filterGrid = GetGrvFilter();
        Exception error = null;
        IDataControl dataControl = GetDataControl();

        string suffix = (string)dataControl.GetType().GetProperty("Sufix").GetValue(dataControl, null);
        // A suffix of "default" counts as none. Any other non-empty suffix gets a leading dash,
        // and so does the city.
        if (suffix == "default") {
            suffix = "";
        }
        if (suffix != null && suffix != "" && suffix != "default") {
            suffix = "-" + suffix;
        }
        string city = (string)dataControl.GetType().GetProperty("Kota").GetValue(dataControl, null);
        if (city != null && city != "") {
            city = "-" + city;
        }

        string reportName = Request["name"].Trim();
        // For a dotted name only the second segment is used: "m.rptSales" gives "rptSales", and
        // "a.b.c" gives "b". With suffix "A" and city "X", the file becomes rptSales-A-X.rpt.
        if (reportName.Contains(".")) {
            string[] nameParts = reportName.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
            reportName = nameParts[1];
        }
        string reportFile = reportName + suffix + city + ".rpt";
        string reportPath = MapPath("~/pReport/Rpt/" + reportFile);

        MReport report = new MReport();
        report.FileName = reportPath;
        CRConnectionInfo connectionInfo = new CRConnectionInfo();
        TableLogOnInfo logOnInfo;
        // Every table in the main report and in each subreport gets the same CRConnectionInfo
        // before its database is verified.
        foreach (CrystalDecisions.CrystalReports.Engine.Table table in report.Database.Tables) {
            logOnInfo = table.LogOnInfo;
            logOnInfo.ConnectionInfo = connectionInfo;
            table.ApplyLogOnInfo(logOnInfo);
        }
        for (int i = 0; i < report.Subreports.Count; i++) {
            foreach (CrystalDecisions.CrystalReports.Engine.Table table in report.Subreports[i].Database.Tables) {
                logOnInfo = table.LogOnInfo;
                logOnInfo.ConnectionInfo = connectionInfo;
                table.ApplyLogOnInfo(logOnInfo);
            }
            report.Subreports[i].VerifyDatabase();
        }
        report.VerifyDatabase();

        string parameterText = "";
        ArrayList parameters = UtilityUI.LoadParameter(Page, Request["name"].Trim());
        // Starts at 1 because entry 0 is the title. Each entry has the form key=definition, and
        // the definition is split on semicolons.
        for (int i = 1; i < parameters.Count; i++) {
            string[] pair = parameters[i].ToString().Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
            string key = pair[0];
            string definition = pair[1];
            string[] options = definition.Split(new string[] { ";" }, StringSplitOptions.None);
            object value = dataControl.GetValue(key);
            // A seventh field equal to "-1" keeps the parameter out of the report.
            if (options.Length <= 6 || options[6] != "-1") {
                // A DateTime filter value is formatted as day/month/four-digit year when the
                // report expects a string parameter.
                if (dataControl.GetProperty(key).PropertyType == typeof(DateTime)
                    && report.ParameterFields["@" + key].ParameterValueType == ParameterValueKind.StringParameter) {
                    value = ((DateTime)value).ToString("dd/MM/yyyy");
                }
                try {
                    // Only parameters without a fourth field are recorded in parameterText, which
                    // is later passed to the viewer. A non-empty fourth field is passed as an
                    // extra argument instead. Failures are caught so the remaining parameters are
                    // still set.
                    if (options.Length <= 3 || options[3] == "") {
                        report.SetParameterValue("@" + key, value);
                        parameterText = string.Concat(parameterText, key, ":", value, ",");
                    } else {
                        report.SetParameterValue("@" + key, value, options[3]);
                    }
                } catch (Exception) {
                }
            }
        }
        // Drops the trailing comma, so "a:1,b:2," becomes "a:1,b:2".
        if (parameterText.EndsWith(",")) {
            parameterText = parameterText.Remove(parameterText.Length - 1);
        }

        Response.Buffer = false;
        Response.ClearContent();
        Response.ClearHeaders();

        // The filter grid's first data key names the field that holds the output type. PDF, XLS
        // and DOC produce a file, ALL uses the iframe, and any other value does neither.
        string outputKey = (string)filterGrid.DataKeys[0].Values["Name"];
        string outputType = (string)dataControl.GetValue(outputKey);
        WebuserControl user = (WebuserControl)Session["DataUser"];
        string userId = user.Userid.Trim();
        try {
            // Removes this user's earlier exports from Temp before the new file is written. Errors
            // during deletion are ignored.
            DeleteFile();
        } catch (Exception) {
        }
        ifrm.Visible = false;

        string extension = null;
        ExportFormatType exportFormat = ExportFormatType.NoFormat;
        if (outputType.Equals("PDF")) {
            extension = ".pdf";
            exportFormat = ExportFormatType.PortableDocFormat;
        } else if (outputType.Equals("XLS")) {
            extension = ".xls";
            exportFormat = ExportFormatType.Excel;
        } else if (outputType.Equals("DOC")) {
            extension = ".doc";
            exportFormat = ExportFormatType.WordForWindows;
        }

        if (extension != null) {
            // The user id is appended to the file name, for example rptSales-A-X.rpt-u1.pdf.
            // DeleteFile matches on this form on the next print.
            string exportPath = MapPath("~/Temp/" + reportFile + "-" + userId + extension);
            report.ExportToDisk(exportFormat, exportPath);
            try {
                report.Export();
            } catch (Exception) {
            }
            // The report is closed and disposed only in the file branch. In the ALL branch it
            // stays alive in the session.
            report.Close();
            report.Dispose();
            GC.Collect();
            UtilityUI.ShowError(error, ulbl_Error);
            elapsed = DateTime.Now.Ticks - elapsed;
            ulbl_Error.Text = "Menampilkan report berhasil dalam waktu " + (elapsed / TimeSpan.TicksPerSecond) + " detik!";
            string fileUrl = "../Temp/" + reportFile + "-" + userId + extension + "?id=";
            // The URL is escaped for a JavaScript string literal before it is placed in the
            // window.open call registered for the popup.
            string script = "window.open('" + HttpUtility.JavaScriptStringEncode(fileUrl) + "','_blank', 'menubar=0,status=0,scrollbars=0,resizeable=0,toolbar=0,width=1024,height=768')";
            Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupReport", script, true);
            ulink_file.PostBackUrl = fileUrl;
        } else if (outputType.Equals("ALL")) {
            ifrm.Visible = true;
            // The live report object is kept in the session under "REPORTDOC" for the viewer to
            // use.
            Session["REPORTDOC"] = report;
            string viewerUrl;
            string query;
            if (Page.Request["graph"] == "0" || Page.Request["graph"] == "" || Page.Request["graph"] == null) {
                viewerUrl = ConfigurationManager.AppSettings["ReportViewer"];
                // The server, database, report path and parameter text are each URL-encoded into
                // their placeholders.
                query = "?svr=[SVR]&db=[DB]&rpt=[RPT]&par=[PAR]";
                query = query.Replace("[SVR]", HttpUtility.UrlEncode((string)Session[ConstantApp.SESSION_SERVER]));
                query = query.Replace("[DB]", HttpUtility.UrlEncode((string)Session[ConstantApp.SESSION_DB]));
                query = query.Replace("[RPT]", HttpUtility.UrlEncode(reportPath));
                query = query.Replace("[PAR]", HttpUtility.UrlEncode(parameterText));
            } else {
                viewerUrl = ConfigurationManager.AppSettings["ReportServer"];
                // Appends the report name and a render command to the ReportServer setting.
                query = reportName + "&rs:Command=Render";
            }
            viewerUrl += query;
            ifrm.Attributes["src"] = viewerUrl;
        }
        ulbl_Error.ForeColor = Color.Black;
    }

    public void DeleteFile() {
        // Scans every file in the Temp folder and compares each name, without its extension, to
        // the "-" + userId ending: "rptSales.rpt-u1.pdf" has "rptSales.rpt-u1", so it matches user
        // u1.
        DirectoryInfo tempDirectory = new DirectoryInfo(Server.MapPath("../Temp/"));
        FileInfo[] files = tempDirectory.GetFiles();
        foreach (FileInfo file in files) {
            WebuserControl user = (WebuserControl)Session["DataUser"];
            string userId = user.Userid.Trim();
            if (Path.GetFileNameWithoutExtension(file.Name).EndsWith("-" + userId)) {
                File.Delete(file.FullName);
            }
        }
    }

    protected void ulink_file_Click(object sender, EventArgs e) {
    }
}
#pragma warning restore 1591
