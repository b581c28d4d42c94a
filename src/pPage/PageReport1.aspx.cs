/*
 * Builds a Crystal report from a file chosen by the "name" query value and the data control's
 * Sufix and Kota properties. The file name is checked so it stays inside the report and Temp
 * folders. Logon info is applied to every table of the report and its subreports, and parameter
 * values are taken from the parameter file and the session data control. The report is then
 * exported as PDF, XLS or DOC into Temp and opened in a popup. Otherwise, for "ALL", it is stored
 * in the session and saved, and the browser is redirected to a report-viewer URL. On every load
 * the filter form is bound from the session data control.
 */
#region

using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Data.SqlTypes;

using CoreNET.Common.Base;
using CoreNET.Common.UI;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;
using CoreNET.Common;
using CoreNET.Common.Report;
using Talteno.Valid49.BO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Web.UI;
using System.Web.Profile;

using ASP;

#endregion

public class pPageReport1 : Page, IRequiresSessionState, IViewList {
    protected Label ulbl_title_filter;
    protected Ascx_FormEntry ugrv_filter;
    protected LinkButton ulink_file;
    protected Panel upnl_form_filter;
    protected Label ulbl_Error;
    protected ImageButton ubtn_Print;

    #region IViewList Members

    public void Page_Load(object sender, EventArgs e) {
        InitJS();
        Exception err = null;

        if (!IsPostBack) {
            // The title comes from the view-list properties, not from the parameter file.
            ulbl_title_filter.Text = GetBasePage().GetViewListProperties().TitleFilter;
            ((IDataControlUI)GetDataControl()).SetPageKey(System.Web.HttpContext.Current);
            upnl_form_filter.Visible = true;
            err = GetBasePage().LoadFilter(ugrv_filter.GetForm(), upnl_form_filter, 1);
            IDataControl dc = GetDataControl();
            // ReportType is set through reflection before err is checked, so it is set even when
            // loading the filter failed.
            dc.GetProperty("ReportType").SetValue(dc, WebsetControl.GetValset(System.Web.HttpContext.Current, "typerpt"), null);
            if (err != null) {
                UtilityUI.AddMessage(Page, err);
                return;
            }
        }
        // Unlike the first-load block, binding runs on every request, postbacks included.
        Session["LookupPar"] = GetDataControl();
        err = GetBasePage().BindList(true);
        UtilityUI.ShowError(err, ulbl_Error);
    }

    public void SetTitleLinks(IBaseViewList basepage, int pos) {
    }

    #endregion

    private void InitJS() {
        ulbl_Error.Text = "";
        if (((BaseDataControl) GetDataControl()).Mode == DataControlMode.Search && GetPnlFilter().Visible) {
            GetBasePage().RequestDrawForm(GetGrvFilter());
        }
    }


    public void ubtn_Find_Click(object sender, ImageClickEventArgs args) {
    }


    #region IViewList Members

    public IDataControl GetDataControl() {
        var DC = (IDataControl) Session[ConstantApp.SESSION_OBJECT_FOR_LIST];
        if (DC == null) {
            Response.Redirect("~/Logout.aspx");
        }
        Session[ConstantApp.SESSION_OBJECT_FOR_LIST] = DC;
        return DC;
    }

    public IBaseViewList GetBasePage() {
        var blist = new BaseViewList();
        blist.ThePage = Page;
        blist.dc = GetDataControl();
        blist.upnl_filter = upnl_form_filter;
        blist.ugrv_filter = ugrv_filter.GetForm();
        return blist;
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
        ugrv_filter.ulbl_Error = ulbl_Error;
        return ugrv_filter.GetForm();
    }

    public Panel GetPnlFilter() {
        return upnl_form_filter;
    }

    #endregion

    protected void ubtn_Print_Click(object sender, ImageClickEventArgs e) {
        ulbl_Error.Text = "Sedang mencetak ....!";
        GridView gfilter = GetGrvFilter();
        Exception err = null;
        IDataControl DC = GetDataControl();
        // GetProperty returns null when the data control has no "Sufix" property, and calling
        // GetValue on null throws. A Sufix of "default" becomes empty; "A" becomes "-A".
        string SufixRpt = (string) DC.GetType().GetProperty("Sufix").GetValue(DC, null);
        if (SufixRpt == "default") {
            SufixRpt = "";
        }
        if (SufixRpt != null && SufixRpt != "" && SufixRpt != "default") {
            SufixRpt = "-" + SufixRpt;
        }
        string KotaRpt = (string) DC.GetType().GetProperty("Kota").GetValue(DC, null);
        if (KotaRpt != null && KotaRpt != "") {
            KotaRpt = "-" + KotaRpt;
        }
        // For example name "rpt1", Sufix "A" and Kota "X" give "rpt1-A-X.rpt".
        string namaRpt = Request["name"].Trim() + SufixRpt + KotaRpt + ".rpt";
        string AppPathRpt = MapPath("~/pReport/Rpt/" + namaRpt);
        // Both the report path and its Temp counterpart must resolve inside their folders, so a
        // name carrying ".." segments that leave them is refused.
        if (!IsInsideFolder(AppPathRpt, MapPath("~/pReport/Rpt/"))
            || !IsInsideFolder(MapPath("~/Temp/" + namaRpt), MapPath("~/Temp/"))) {
            ulbl_Error.Text = "Nama report tidak valid!";
            return;
        }

        var rdoc = new MReport();
        rdoc.FileName = AppPathRpt;
        Database db = rdoc.Database;
        Tables tbs = db.Tables;

        TableLogOnInfo liStd;

        var ConnStdInfo = new CRConnectionInfo();


        // Every table in the main report gets the same connection info. Subreports follow, each
        // verified on its own, and the main report is verified last.
        foreach (CrystalDecisions.CrystalReports.Engine.Table tb in tbs) {
            liStd = tb.LogOnInfo;
            liStd.ConnectionInfo = ConnStdInfo;
            tb.ApplyLogOnInfo(liStd);
        }

        for (int i = 0; i < rdoc.Subreports.Count; i++) {
            foreach (CrystalDecisions.CrystalReports.Engine.Table tb in rdoc.Subreports[i].Database.Tables) {
                liStd = tb.LogOnInfo;
                liStd.ConnectionInfo = ConnStdInfo;
                tb.ApplyLogOnInfo(liStd);
            }
            rdoc.Subreports[i].VerifyDatabase();
        }
        rdoc.VerifyDatabase();

        var par = "";

        // Each entry after the title line is read with fields split on ";". Field index 6 equal to
        // "-1" skips the parameter, and a non-empty field index 3 selects the multi-value
        // overload.
        ArrayList list = UtilityUI.LoadParameter(Page, Request["name"]);
        for (int i = 1; i < list.Count; i++) {
            string pars = list[i].ToString();
            string[] datapar = pars.Split(new[] {"="}, StringSplitOptions.RemoveEmptyEntries);
            string name = datapar[0];
            string arrVal = datapar[1];
            var arrTmp = arrVal.Split(new[] {";"}, StringSplitOptions.None);
            object value = DC.GetValue(name);
            // A DateTime value passed to a string report parameter is formatted as day/month/year
            // with two-digit day and month.
            if ((DC.GetProperty(name).PropertyType == typeof (DateTime))
                && (rdoc.ParameterFields["@" + name].ParameterValueType ==
                    ParameterValueKind.StringParameter)) {
                value = ((DateTime) value).ToString("dd/MM/yyyy");
            }
            if (arrTmp.Length > 6 && arrTmp[6] == "-1") {
                continue;
            }
            if (arrTmp.Length > 3 && arrTmp[3] != "") {
                //parameter multivalue
                rdoc.SetParameterValue("@" + name, value, arrTmp[3]);
            } else {
                rdoc.SetParameterValue("@" + name, value);
                // Only single-value parameters are collected into par, for example "A:1,B:2,"; the
                // trailing comma is removed below.
                par = par + name + ":" + value + ",";
            }
        }
        if (par.EndsWith(",")) {
            par = par.Remove(par.Length - 1);
        }

        Response.Buffer = false;
        Response.ClearContent();
        Response.ClearHeaders();
        // The output type is read from the data control using the "Name" key of the first filter
        // row, so the filter grid must have at least one row.
        var KeyColumn = (string) gfilter.DataKeys[0].Values["Name"];
        string type = (string) DC.GetValue(KeyColumn);

        string appPathtmp = "";
        try {
            // Old exports for this report name are removed first; a deletion error does not stop
            // the export.
            DeleteFile(namaRpt);
        } catch (Exception) {}

        // The PDF keeps the ".rpt" in its name, so "rpt1.rpt" becomes "rpt1.rpt.pdf". Errors from
        // Export() are ignored, and the report is closed and disposed before the popup script is
        // registered.
        if (type.Equals("PDF")) {
            appPathtmp = MapPath("~/Temp/" + namaRpt + ".pdf");
            rdoc.ExportToDisk(ExportFormatType.PortableDocFormat, appPathtmp);
            try {
                rdoc.Export();
            } catch (Exception) {}
            rdoc.Close();
            rdoc.Dispose();
            GC.Collect();
            UtilityUI.ShowError(err, ulbl_Error);
            ulbl_Error.Text = "Menampilkan report berhasil!";
            var fileUrl = "../Temp/" + namaRpt + ".pdf?id=";
            var JsOpenTmp = "window.open('" + HttpUtility.JavaScriptStringEncode(fileUrl) +
                            "','_blank', 'menubar=0,status=0,scrollbars=0,resizeable=0,toolbar=0,width=1024,height=768')";
            Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupReport", JsOpenTmp, true);
            ulink_file.PostBackUrl = fileUrl;
            return;
        }
        if (type.Equals("XLS")) {
            // Unlike the PDF and DOC branches, this strips the last four characters (".rpt"), so
            // "rpt1.rpt" becomes "rpt1.xls".
            namaRpt = namaRpt.Substring(0, namaRpt.Length - 4);
            appPathtmp = MapPath("~/Temp/" + namaRpt + ".xls");

            rdoc.ExportToDisk(ExportFormatType.Excel, appPathtmp);
            try {
                rdoc.Export();
            } catch (Exception) {}
            rdoc.Close();
            rdoc.Dispose();
            GC.Collect();
            UtilityUI.ShowError(err, ulbl_Error);
            ulbl_Error.Text = "Menampilkan report berhasil!";
            var fileUrl = "../Temp/" + namaRpt + ".xls?id=";
            var JsOpenTmp = "window.open('" + HttpUtility.JavaScriptStringEncode(fileUrl) +
                            "','_blank', 'menubar=0,status=0,scrollbars=0,resizeable=0,toolbar=0,width=1024,height=768')";
            Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupReport", JsOpenTmp, true);
            ulink_file.PostBackUrl = fileUrl;


            return;
        }
        if (type.Equals("DOC")) {
            // Same steps as the PDF branch, giving "rpt1.rpt.doc" for "rpt1.rpt".
            appPathtmp = MapPath("~/Temp/" + namaRpt + ".doc");
            rdoc.ExportToDisk(ExportFormatType.WordForWindows, appPathtmp);
            try {
                rdoc.Export();
            } catch (Exception) {}
            rdoc.Close();
            rdoc.Dispose();
            GC.Collect();
            UtilityUI.ShowError(err, ulbl_Error);
            ulbl_Error.Text = "Menampilkan report berhasil!";
            var fileUrl = "../Temp/" + namaRpt + ".doc?id=";
            var JsOpenTmp = "window.open('" + HttpUtility.JavaScriptStringEncode(fileUrl) +
                            "','_blank', 'menubar=0,status=0,scrollbars=0,resizeable=0,toolbar=0,width=1024,height=768')";
            Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupReport", JsOpenTmp, true);
            ulink_file.PostBackUrl = fileUrl;

            return;
        }
        // The report document is kept in the session and saved to the path in the MReportFile
        // setting. The server, database, report path and par values are URL-encoded into the
        // viewer query.
        if (type.Equals("ALL")) {
            //view report di browser
            Session["REPORTDOC"] = rdoc;
            string mreportFile = ConfigurationManager.AppSettings["MReportFile"];
            rdoc.SaveMReport(mreportFile);
            string rptviewer = ConfigurationManager.AppSettings["ReportViewer"];
            string param = "?svr=[SVR]&db=[DB]&uid=[UID]&pwd=[PWD]&rpt=[RPT]&par=[PAR]";
            param = param.Replace("[SVR]", HttpUtility.UrlEncode((string) Session[ConstantApp.SESSION_SERVER]));
            param = param.Replace("[DB]", HttpUtility.UrlEncode((string) Session[ConstantApp.SESSION_DB]));
            CRConnectionInfo.GetUID();
            CRConnectionInfo.GetPWD();
            param = param.Replace("[RPT]", HttpUtility.UrlEncode(AppPathRpt));
            param = param.Replace("[PAR]", HttpUtility.UrlEncode(par));

            rptviewer = rptviewer + param;
            Response.Redirect(rptviewer);
            var JsOpenTmp = "window.open('" + rptviewer +
                            "','_blank', 'menubar=0,status=0,scrollbars=0,resizeable=0,toolbar=0,width=1024,height=768')";
            Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupReport", JsOpenTmp, true);
            ulink_file.PostBackUrl = rptviewer;
            return;
        }
    }

    /// <summary>
    /// GetFullPath resolves ".." segments before the prefix test. The root gets exactly one
    /// trailing separator, so a folder "Temp" does not match "Temp2". The comparison ignores case,
    /// so "R\Temp\..\x.rpt" resolves to "R\x.rpt" and is refused.
    /// </summary>
    private static bool IsInsideFolder(string path, string folder) {
        string full = Path.GetFullPath(path);
        string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A file matches when its name without extension equals namaRpt, or equals it once ".rpt" is
    /// appended. For namaRpt "rpt1.rpt", both "rpt1.rpt.pdf" and "rpt1.xls" are deleted.
    /// </summary>
    public void DeleteFile(string namaRpt) {
        var directoryInfo = new DirectoryInfo(Server.MapPath("../Temp/"));
        FileInfo[] items = directoryInfo.GetFiles();
        foreach (FileInfo file in items) {
            string name = Path.GetFileNameWithoutExtension(file.Name);
            if (name == namaRpt || name + ".rpt" == namaRpt) {
                File.Delete(file.FullName);
            }
        }
    }

    protected void ulink_file_Click(object sender, EventArgs e) {
    }
}
