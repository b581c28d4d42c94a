/*
 * Loads a parameter file named by the "name" query value, shows its title and builds the filter
 * form from the data control held in session. On the execute button it deletes a matching ".bak"
 * file in the Temp folder and then runs a stored procedure on a SQL Server connection. The
 * connection is built from the session server and database names plus the credentials from
 * CRConnectionInfo. Every handler reaches the session data control through GetDataControl, and
 * GetBasePage wraps it with the filter controls in a new BaseViewList on each call.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.IO;

using CoreNET.Common.Base;
using CoreNET.Common.UI;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Web;

using CoreNET.Common;
using CoreNET.Common.Report;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Profile;
using Microsoft.Web.UI;

using ASP;

public class pPageExim : Page, IViewList, IRequiresSessionState {
    protected Label ulbl_title_filter;
    protected Ascx_FormEntry ugrv_filter;
    protected Panel upnl_form_filter;
    protected Microsoft.Web.UI.UpdatePanel upnl_filter;
    protected Label ulbl_Error;
    protected Button ubtn_exec;
    protected Button ubtn_reset;
    protected Label Label5;
    protected LinkButton ulink_download;
    protected Panel upnl_link;
    protected AtlasControlToolkit.UpdatePanelAnimationExtender upae;

    #region IViewList Members

    public void Page_Load(object sender, EventArgs e) {
        InitJS();
        Exception err = null;

        if (!IsPostBack) {
            //judul filter yg di dapat dari file filter
            ArrayList list = UtilityUI.LoadParameter(Page, "~\\App_Data\\Par\\", Request["name"]);
            // Substring(6) drops the first six characters of the first parameter-file entry, so
            // that entry must be at least six characters long or an ArgumentOutOfRangeException is
            // thrown.
            ulbl_title_filter.Text = list[0].ToString().Substring(6);

            ((IDataControlUI) GetDataControl()).SetPageKey(System.Web.HttpContext.Current);
            upnl_form_filter.Visible = true;
            // If loading the filter fails, the page returns before "LookupPar" is stored and
            // before the list is bound.
            err = GetBasePage().LoadFilter(ugrv_filter.GetForm(), upnl_form_filter, 1);
            if (err != null) {
                UtilityUI.AddMessage(Page, err);
                return;
            }
            Session["LookupPar"] = GetDataControl();
            err = GetBasePage().BindList(true);
        }
        // On a postback err is still null here, so ShowError is given null.
        UtilityUI.ShowError(err, ulbl_Error);
    }

    public void SetTitleLinks(IBaseViewList basepage, int pos) {
    }

    #endregion

    private void InitJS() {
        ulbl_Error.Text = "";
        // The session object must be a BaseDataControl for this cast to succeed; the filter form
        // is redrawn only in Search mode while its panel is visible.
        if (((BaseDataControl) GetDataControl()).Mode == DataControlMode.Search && GetPnlFilter().Visible) {
            GetBasePage().RequestDrawForm(GetGrvFilter());
        }
    }

    public void ubtn_Find_Click(object sender, ImageClickEventArgs args) {}

    #region IViewList Members

    /// <summary>
    /// A missing session object sends the user to the logout page; Response.Redirect(string) ends
    /// the response, so null is not returned to callers.
    /// </summary>
    public IDataControl GetDataControl() {
        var DC = (IDataControl) Session[ConstantApp.SESSION_OBJECT_FOR_LIST];
        if (DC == null) {
            Response.Redirect("~/Logout.aspx");
        }
        Session[ConstantApp.SESSION_OBJECT_FOR_LIST] = DC;
        return DC;
    }

    /// <summary>
    /// A new wrapper is built on every call, so it keeps no state between calls except what lives
    /// in the session data control.
    /// </summary>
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
        // The error label is handed to the form control before the grid is returned, so the
        // control can report into it.
        ugrv_filter.ulbl_Error = ulbl_Error;
        return ugrv_filter.GetForm();
    }

    public Panel GetPnlFilter() {
        return upnl_form_filter;
    }

    #endregion

    protected void ubtn_exec_Click(object sender, EventArgs e) {
        // The link panel is shown before the try block, so it stays visible even if a later step
        // fails.
        if ((ubtn_exec.Text).Equals("Kirim"))
        {
            upnl_link.Visible = true;
        }
        try {
            ulbl_Error.Text = "Proses sedang berjalan ....!";
            GetGrvFilter();
            // For example, name=abc gives "abc.bak", the file name DeleteFile looks for.
            var namabak = Request["name"] + ".bak";
            string appPath = MapPath("~/Temp/" + namabak);
            IDataControl DC = GetDataControl();
            var list = UtilityUI.LoadParameter(Page, "~\\App_Data\\Par\\", Request["name"]);
            // Entries start at index 1 because entry 0 holds the title. "KDX=a;b" splits into name
            // "KDX" and value "a;b". An entry without "=" throws IndexOutOfRangeException, which
            // the outer catch reports.
            for (int i = 1; i < list.Count; i++) {
                string pars = list[i].ToString();
                string[] datapar = pars.Split(new[] {"="}, StringSplitOptions.RemoveEmptyEntries);
                string name = datapar[0];
                string arrVal = datapar[1];
                string[] arrTmp = arrVal.Split(new[] {";"}, StringSplitOptions.None);
                object value = DC.GetValue(name);
            }
            // A failed deletion is ignored so that the transfer still runs.
            try {
                DeleteFile(namabak);
            }
            catch (Exception) { }
            Transfer();


            // This success message is reached only if Transfer returns without throwing.
            UtilityUI.AddMessage(Page, "Kirim Data Master berhasil!");
            ulbl_Error.Text = "";
        } catch (Exception err) {
            ulbl_Error.Text = UtilityUI.GetExceptionMessage(err);
            UtilityUI.AddMessage(Page, err);
        }
    }

    private void Transfer()
    {
        var cn = new SqlConnection();
        var cmd = new SqlCommand();
        var database = Session[ConstantApp.SESSION_DB].ToString();
        var server = Session[ConstantApp.SESSION_SERVER].ToString();
        var uid = CRConnectionInfo.GetUID();
        var pass = CRConnectionInfo.GetPWD();

        string bakpathspp = Server.MapPath("../Template/");
        string temppaths = Server.MapPath("../Temp/");
        string temppathdb = Server.MapPath("../Tempdb/");

        string sKdtahun = "";

        try
        {
            // Session values are read with ToString(), so a missing server or database entry
            // throws NullReferenceException before any connection is made.
            cn.ConnectionString = "uid=" + uid + ";pwd=" + pass + ";Data Source=" + server + ";Initial Catalog=" + database;
            cmd.Connection = cn;
            cn.Open();

            cmd.CommandType = CommandType.StoredProcedure;
            // long.Parse throws if "id" is missing or not numeric, which stops the procedure from
            // running.
            long kdspp = long.Parse(Request["id"]);

            cmd.CommandText = "WSP_IMPORTKUA";
            cmd.Parameters.Add("@KDTAHUN", SqlDbType.Char, 2).Value = sKdtahun;


            // The command text set last is the one that runs, and both @KDTAHUN and @NMBACKUP
            // remain in the parameter collection.
            cmd.CommandText = "WSP_EXPORTSKPKDMASTER";
            cmd.Parameters.Add("@NMBACKUP", SqlDbType.VarChar, 300).Value = (bakpathspp + "V@LID49V6_DM");
            int count = 0;
            // Completion is polled every 100 ms on the request thread. EndExecuteNonQuery returns
            // the affected row count and rethrows any SQL error.
            IAsyncResult result = cmd.BeginExecuteNonQuery();

            while (!result.IsCompleted)
            {
                Console.WriteLine("Waiting ({0})", count++);
                Thread.Sleep(100);
            }
            Console.WriteLine("Command complete. Affected {0} rows.", cmd.EndExecuteNonQuery(result));
        }
        finally
        {
            // The connection is closed and the command disposed whether opening or execution
            // failed.
            cn.Close();
            cmd.Dispose();
        }
    }

    /// <summary>
    /// Deletes only files in Temp whose name equals namabak exactly (case-sensitive ==); if none
    /// match, nothing happens.
    /// </summary>
    public void DeleteFile(string namabak) {
        var directoryInfo = new DirectoryInfo(Server.MapPath("../Temp/"));

        FileInfo[] items = directoryInfo.GetFiles();

        foreach (FileInfo file in items) {

            if (file.Name == namabak) {
                File.Delete(file.FullName);
            }

        }
    }



    protected void ubtn_reset_Click(object sender, EventArgs e) {
        // Hides the download link panel shown by the execute button.
        upnl_link.Visible = false;
    }
    protected void ulink_download_Click(object sender, EventArgs e)
    {
        try {
            string tmppath = "";
            var fileUrl = "../Temp/"+tmppath;
            // Response.Redirect(string) ends the response, so the client script registration after
            // it does not take effect on this request.
            Response.Redirect(fileUrl);
            Page.ClientScript.RegisterClientScriptBlock(sender.GetType(),"PopupReport", fileUrl, true);
        }
        catch (Exception err)
        {
            UtilityUI.AddMessage(Page, err);
        }
    }

}
