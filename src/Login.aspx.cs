/*
 * Checks a user ID and typed password against the WEBUSER row loaded by its key, then keeps the
 * user in session and opens the menu. The session's server and database are set before that load:
 * DB_SERVER from the environment comes first, else DbServer from web.config.
 */
using System;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using CoreNET.Common.Base;
using CoreNET.Common.UI;
using Talteno.Valid49.BO;

/// <summary>The login: a user of WEBUSER with its password opens the menu, with the session's database set from web.config.</summary>
public class PageLogin : Page
{
    protected TextBox utxt_Userid;
    protected TextBox utxt_Pwd;
    protected Label ulbl_Error;

    protected void ubtn_Login_Click(object sender, EventArgs e)
    {
        if (utxt_Userid.Text.Trim() == "")
        {
            ulbl_Error.Text = "User ID harus diisi!";
            return;
        }
        Session[ConstantApp.SESSION_SERVER] = Environment.GetEnvironmentVariable("DB_SERVER") ?? ConfigurationManager.AppSettings["DbServer"];
        Session[ConstantApp.SESSION_DB] = ConfigurationManager.AppSettings["DbName"];
        WebuserControl user = new WebuserControl();
        user.Userid = utxt_Userid.Text.Trim();
        user.Load("PK");
        // The stored password, trimmed, must equal the SHA-1 hex of the typed password, which is
        // not trimmed. A null Pwd gives the same message as a wrong password.
        if (user.Pwd == null || user.Pwd.Trim() != UtilityUI.Encode(utxt_Pwd.Text))
        {
            ulbl_Error.Text = "User ID atau password salah!";
            return;
        }
        // DataUser is the session key that the pages and Utility49 check to tell a logged-in
        // session.
        Session["DataUser"] = user;
        Response.Redirect("~/Menu.aspx");
    }
}
