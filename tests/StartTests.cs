/*
 * Uses fresh Browser sessions to check the way in and out: login validation, the menu after login,
 * the redirector that maps a menu id to a page, a menu item's help text, and the fall-back to
 * Login.aspx for requests without a session.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The program's start: login, menu, redirector, help, logout.</summary>
public class StartTests
{
    [Fact]
    public void LoginRefusesAnEmptyUserAndAWrongPassword()
    {
        var b = new Browser();
        // The root URL serves the login form, so it can be filled and posted directly.
        var empty = b.Get("/").Set("utxt_Userid", "").Click("ubtn_Login");
        Assert.Equal("User ID harus diisi!", empty.Text("ulbl_Error"));
        var wrong = b.Login("admin", "salah");
        // A wrong password keeps the browser on Login.aspx, and an unknown user gets the same
        // message.
        Assert.EndsWith("/Login.aspx", wrong.Url.AbsolutePath);
        Assert.Equal("User ID atau password salah!", wrong.Text("ulbl_Error"));
        Assert.Equal("User ID atau password salah!", b.Login("tidakada", "admin").Text("ulbl_Error"));
    }

    [Fact]
    public void LoginOpensTheMenu()
    {
        var menu = new Browser().Login();
        Assert.EndsWith("/Menu.aspx", menu.Url.AbsolutePath);
        Assert.Equal("Administrator", menu.Text("ulbl_user"));
        Assert.Contains("pPage/pPageRedirector.aspx?id=14", menu.Html);
        Assert.Contains("Report Server", menu.Html);
    }

    [Fact]
    public void RedirectorOpensTheMenuPageWithItsQuery()
    {
        var b = new Browser();
        b.Login();
        var page = b.Menu(14);
        Assert.Equal("/pPage/pPage_Default.aspx", page.Url.AbsolutePath);
        Assert.Equal("?name=LapRekening&id=14", page.Url.Query);
        Assert.Contains("/ReportServer?/LapRekening&amp;rs:Command=Render", page.Html);
        // An unknown menu id still answers with status 200.
        Assert.Equal(200, b.Get("/pPage/pPageRedirector.aspx?id=999").Status);
    }

    [Fact]
    public void HelpPageShowsTheMenuHelp()
    {
        var b = new Browser();
        b.Login();
        var help = b.Get("/pPage/HelpEditor.aspx?mode=1&id=14");
        Assert.Equal("Menampilkan laporan rekening dari report server.", help.Text("ulbl_help"));
    }

    [Fact]
    public void PagesWithoutASessionLandOnTheLogin()
    {
        var b = new Browser();
        // Without a login, the menu redirects to Login.aspx, and AllowAutoRedirect makes the Page
        // that of the login.
        Assert.EndsWith("/Login.aspx", b.Get("/Menu.aspx").Url.AbsolutePath);
        b.Login();
        Assert.EndsWith("/Menu.aspx", b.Get("/Menu.aspx").Url.AbsolutePath);
        // After logout, the same cookie container no longer opens the menu, the redirector or the
        // help page.
        b.Get("/Logout.aspx");
        Assert.EndsWith("/Login.aspx", b.Get("/Menu.aspx").Url.AbsolutePath);
        Assert.EndsWith("/Login.aspx", b.Menu(14).Url.AbsolutePath);
        Assert.EndsWith("/Login.aspx", b.Get("/pPage/HelpEditor.aspx?mode=1&id=14").Url.AbsolutePath);
    }
}
