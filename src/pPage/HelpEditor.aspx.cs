/*
 * Shows the title and help text of one WEBMENU row, HTML-encoded into two labels, when the request
 * has mode=1 and a numeric id. A session without DataUser is sent to Logout first.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using CoreNET.Common.BO;

/// <summary>The help of a menu (WEBMENU.HELP): with mode=1 it shows the help text of the menu id.</summary>
public class HelpEditor : Page
{
    protected Label ulbl_title;
    protected Label ulbl_help;

    protected void Page_Load(object sender, EventArgs e)
    {
        long id;
        if (Session["DataUser"] == null)
        {
            Response.Redirect("~/Logout.aspx");
        }
        // Any other mode, or an id that does not parse as a long, leaves both labels as the markup
        // has them.
        if (Request["mode"] == "1" && long.TryParse(Request["id"], out id))
        {
            using (SqlConnection cn = BaseBO.Connect())
            using (SqlDataReader r = BaseBO.Command(cn, "SELECT TITLE, HELP FROM WEBMENU WHERE MENUID = @id", "@id", id).ExecuteReader())
            {
                if (r.Read())
                {
                    ulbl_title.Text = Server.HtmlEncode(r.GetString(0));
                    // A null HELP shows as empty text.
                    ulbl_help.Text = r.IsDBNull(1) ? "" : Server.HtmlEncode(r.GetString(1));
                }
            }
        }
    }
}
