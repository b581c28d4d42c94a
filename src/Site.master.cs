using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using CoreNET.Common.Base;
using CoreNET.Common.BO;
using Talteno.Valid49.BO;

/// <summary>The master page: the user, the menu (table WEBMENU, each item through the redirector) and the page.</summary>
public class SiteMaster : MasterPage
{
    protected Panel Pnl1;
    protected Menu Menu1;
    protected Label ulbl_user;

    protected void Page_Init(object sender, EventArgs e)
    {
        WebuserControl user = (WebuserControl)Session["DataUser"];
        if (user == null)
        {
            Response.Redirect("~/Logout.aspx");
        }
        ulbl_user.Text = user.Nama;
        if (!Page.IsPostBack && Page is IViewList3)
        {
            // The hints belong to the data controls of the menu: make them first, as the page itself does on its load.
            Utility49.ProcessInfo(Context);
            ((IViewList3)Page).AddTooltip(Page, null, Request["id"]);
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            using (SqlConnection cn = BaseBO.Connect())
            using (SqlDataReader r = BaseBO.Command(cn, "SELECT MENUID, TITLE FROM WEBMENU ORDER BY MENUID").ExecuteReader())
            {
                while (r.Read())
                {
                    Menu1.Items.Add(new MenuItem(r.GetString(1), r.GetInt32(0).ToString(), null, "~/pPage/pPageRedirector.aspx?id=" + r.GetInt32(0)));
                }
            }
        }
    }
}
