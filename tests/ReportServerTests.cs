/*
 * Checks that the default page, opened without logging in, frames the report server render URL for
 * its name query.
 */
using System.Text.RegularExpressions;
using Xunit;

public class ReportServerTests
{
    [Fact]
    public void FrameOpensTheReportServerUrlOfTheName()
    {
        var page = new Browser().Get("/pPage/pPage_Default.aspx?name=Lap%20Rekening");
        var frame = Page.Attributes(Regex.Match(page.Html, "<iframe [^>]*>").Value);
        Assert.Equal("/ReportServer?/Lap+Rekening&rs:Command=Render", frame["src"]);
    }
}
