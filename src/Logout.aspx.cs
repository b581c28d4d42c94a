using System;
using System.Web.UI;

/// <summary>Ends the session and goes to the login.</summary>
public class PageLogout : Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Session.Abandon();
        Response.Redirect("~/Login.aspx");
    }
}
