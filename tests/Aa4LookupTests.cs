/*
 * Drives the AA4 page as a logged-in user: the unit list in form mode, adding accounts to a unit
 * by checking tree nodes, adding funding sources through a filtered lookup and its check-all box,
 * the inserted row of menu 3, and the lookup window that a report opens. Grid rows and the select
 * postback come from the static helpers of Aa4Tests. Every action returns a new Page, and the next
 * step continues from it. Two tests use try/finally so the rows of unit 02.01 are deleted even
 * when an assertion fails.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>pPageAA4 III: the form mode, tree and lookup entry, the inserted row of Sumber Dana, the lookup mode.</summary>
public class Aa4LookupTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own Browser and cookie
    /// session.
    /// </summary>
    private readonly Browser b = new Browser();

    /// <summary>
    /// Builds the posted name of the value box in one row of the filter form grid by appending the
    /// row after "ctl0". For example, row 2 gives ugrv_filter$ugrv_form$ctl02$utxt_value. Set then
    /// finds the full name by its ending.
    /// </summary>
    private static string Filter(int row)
    {
        return "ugrv_filter$ugrv_form$ctl0" + row + "$utxt_value";
    }

    /// <summary>
    /// Joins the text of the first plain cell of each data row with commas, for example
    /// "01,01.01,02". A row with no such cell adds an empty item.
    /// </summary>
    private static string Texts(Page p, string grid)
    {
        return string.Join(",", Aa4Tests.Rows(p, grid).Select(r => Regex.Match(r, "<td>([^<]+)</td>").Groups[1].Value));
    }

    /// <summary>Checks the box of a tree node, found by its text, as the browser posts it.</summary>
    private static Page CheckNode(Page p, string text)
    {
        // The node's checkbox input is directly followed by its link. Because the escaped text
        // must be followed by '<', only a node with exactly that text matches.
        var m = Regex.Match(p.Html, "<input name=\"(ctl00_Main_utree_lookup2_cs_[\\d_]+)\" type=\"checkbox\" /><a [^>]*>" + Regex.Escape(text) + "<");
        Assert.True(m.Success, text + " has no box");
        // Only sets the box to "on" in the page's values. Nothing is posted until a later Click.
        return p.Check(m.Groups[1].Value);
    }

    [Fact]
    public void FormModeAddsChangesShowsAndDeletesAUnit()
    {
        b.Login();
        var p = b.Menu(2);
        Assert.False(p.Has("ubtn_Edit0"));
        // An empty unit name must be refused with an alert. The form stays filled, so the next Set
        // and Save continue on it.
        p = p.Click("ubtn_Add0").Set(Filter(1), "03").Set(Filter(2), "").Click("ubtn_Save0");
        Assert.Contains("alert(\"Nama Unit harus diisi!\")", p.Html);
        p = p.Set(Filter(2), "Dinas Pekerjaan Umum").Click("ubtn_Save0");
        Assert.DoesNotContain("alert(", p.Html);
        // The new unit 03 appears after the four seeded units.
        Assert.Equal("01,01.01,02,02.01,03", Texts(p, "ugrv_list"));
        // After saving, the name is shown in a disabled input. Its attributes may come in either
        // order, so both orders are accepted.
        Assert.Matches("disabled=\"disabled\"[^>]*value=\"Dinas Pekerjaan Umum\"|value=\"Dinas Pekerjaan Umum\"[^>]*disabled=\"disabled\"", p.Html);
        p = p.Click("ubtn_Edit0").Set(Filter(2), "Dinas PU").Click("ubtn_Save0");
        // Index 4 is the fifth data row, the one for unit 03.
        Assert.Contains(">Dinas PU<", Aa4Tests.Rows(p, "ugrv_list")[4]);
        // Back must discard the unsaved edit and show the saved name again.
        p = p.Click("ubtn_Edit0").Set(Filter(2), "Salah").Click("ubtn_Back0");
        Assert.Contains("value=\"Dinas PU\"", p.Html);
        // After Find, row 03 is selected and deleted, which must leave only the four seeded units.
        p = Aa4Tests.Select(p.Click("ubtn_Find"), "ugrv_list", "03").Click("ubtn_Del0");
        Assert.Equal("Data berhasil dihapus!", p.Text("ulbl_Error"));
        Assert.Equal("01,01.01,02,02.01", Texts(p, "ugrv_list"));
    }

    [Fact]
    public void TreeEntryAddsTheCheckedAccountsAndAParentChecksItsChildren()
    {
        // The accounts saved for unit 02.01 are deleted in finally, so a failed assertion does not
        // leave them behind for other tests.
        try
        {
            TreeEntry();
        }
        finally
        {
            Browser.Sql("DELETE FROM ANGGARAN WHERE KDUNIT = '02.01'");
        }
    }

    private void TreeEntry()
    {
        b.Login();
        var p = Aa4Tests.Select(b.Menu(2), "ugrv_list", "02.01").Click("ubtn_Add2");
        // Both boxes are checked before one save, so a single post stores both accounts.
        p = CheckNode(CheckNode(p, "Kas di Kas Daerah"), "Tanah").Click("ubtn_Save2");
        Assert.Equal("1.1.01,1.3.01", Texts(p, "ugrv_list2"));
        // Checking only the parent node must add both of its child accounts, 4.1.01 and 4.1.02.
        p = CheckNode(p.Click("ubtn_Add2"), "Pendapatan").Click("ubtn_Save2");
        Assert.Equal("1.1.01,1.3.01,4.1.01,4.1.02", Texts(p, "ugrv_list2"));
    }

    [Fact]
    public void LookupEntryFindsAndPicksFundingSources()
    {
        // Adds a budget row for account 5.2.01 and unit 02.01, which the lookup attaches sources
        // to. Its sources and then the row are deleted in finally.
        Browser.Sql("INSERT INTO ANGGARAN VALUES ('5.2.01', '02.01', 10)");
        try
        {
            LookupEntry();
        }
        finally
        {
            Browser.Sql("DELETE FROM ANGGARANDANA WHERE KDUNIT = '02.01'");
            Browser.Sql("DELETE FROM ANGGARAN WHERE KDUNIT = '02.01'");
        }
    }

    private void LookupEntry()
    {
        b.Login();
        // Unit 02.01 is selected on level one and account 5.2.01 on level two before the
        // level-three lookup is opened.
        var p = Aa4Tests.Select(Aa4Tests.Select(b.Menu(2), "ugrv_list", "02.01"), "ugrv_list2", "5.2.01").Click("ubtn_Add3");
        // Each lookup row has a uchk_Pilih box followed by a cell with the source code. Without a
        // filter, all three codes are listed.
        Assert.Equal("01,02,03", string.Join(",", Regex.Matches(p.Html, "uchk_Pilih\" [^>]*/></td><td>(\\d+)</td>").Select(m => m.Groups[1].Value)));
        p = p.Set("utxt_value_lookup3", "AP").Click("ubtn_find_lookup3");
        Assert.Equal(2, Regex.Matches(p.Html, "name=\"[^\"]*uchk_Pilih\"").Count);
        string apbn = Regex.Match(p.Html, "name=\"([^\"]*uchk_Pilih)\"[^>]*/></td><td>02</td>").Groups[1].Value;
        // The box is checked, and its own name is posted back as an auto-postback checkbox would
        // do before saving. Only source 02 must be stored.
        p = p.Check(apbn).PostBack(apbn, "").Click("ubtn_Save3");
        Assert.Equal("02", Texts(p, "ugrv_list3"));
        // Clears the stored source, so that after the next save the list holds only what the
        // check-all box adds.
        Browser.Sql("DELETE FROM ANGGARANDANA WHERE KDUNIT = '02.01'");
        p = p.Set("utxt_value_lookup3", "").Click("ubtn_Add3");
        // uchk_HPilih is the header box. Checking it and posting it back must select every row, so
        // all three codes are saved.
        string all = Regex.Match(p.Html, "name=\"([^\"]*uchk_HPilih)\"").Groups[1].Value;
        p = p.Check(all).PostBack(all, "").Click("ubtn_Save3");
        Assert.Equal("01,02,03", Texts(p, "ugrv_list3"));
    }

    [Fact]
    public void SumberDanaAddInsertsARowThatIsEditedInTheList()
    {
        b.Login();
        // Add on menu 3 shows a fourth row, 04, which is then edited in place.
        var p = b.Menu(3).Click("ubtn_Add");
        Assert.Equal("01,02,03,04", Texts(p, "ugrv_list"));
        // Edit$3 and Update$3 are GridView commands for row index 3, the fourth row.
        p = p.PostBack("ctl00$Main$ugrv_list$ugrv_list", "Edit$3");
        // The editable text box is the last named field in that row other than the delete
        // checkbox.
        var text = Regex.Matches(Aa4Tests.Rows(p, "ugrv_list")[3], "name=\"([^\"]+)\"").Select(m => m.Groups[1].Value).Last(n => !n.EndsWith("uchk_delete"));
        p = p.Set(text, "Dana Desa").PostBack("ctl00$Main$ugrv_list$ugrv_list", "Update$3");
        Assert.Contains("<td>Dana Desa</td>", Aa4Tests.Rows(p, "ugrv_list")[3]);
        Browser.Sql("DELETE FROM DANA WHERE KDDANA = '04'");
    }

    [Fact]
    public void LookupModeReturnsTheUnitToTheReportField()
    {
        b.Login();
        var report = b.Menu(13);
        // Group 1 is the HTML-encoded lookup URL, and group 2 is the id of the report field named
        // by RETKdunit.
        var open = Regex.Match(report.Html, "window.open\\(&#39;(pPageAA4.aspx\\?kode=lookup&amp;id=2&amp;RETKdunit=(\\w+))&#39;");
        Assert.True(open.Success);
        // Decoding turns &amp; back into & before the URL is requested under /pPage/.
        var lookup = b.Get("/pPage/" + System.Net.WebUtility.HtmlDecode(open.Groups[1].Value));
        Assert.False(lookup.Has("id=\"ctl00_Pnl1\""));
        Assert.Matches("name=\"ctl00\\$Main\\$ubtn_Close\"[^>]*onclick=\"closeLookUp\\(\\)", lookup.Html);
        var chosen = Aa4Tests.Select(lookup, "ugrv_list", "02");
        // Selecting unit 02 must write '02' into the report field through script and then close
        // the window.
        Assert.Contains("getElementById('" + open.Groups[2].Value + "'); if (f) f.value = '02';", chosen.Html);
        Assert.Contains("window.close();", chosen.Html);
        Assert.Contains("f.value = '';", lookup.Click("ubtn_Reset").Html);
        // Prints with unit 02 and reads the written PDF directly. The result page that Click
        // returns is not used.
        report.Set("ctl02$utxt_value", "02").Click("ubtn_Print");
        Assert.Contains("5.1.01 | Hibah | 900000000.00", System.Text.Encoding.Latin1.GetString(b.Bytes("/Temp/LapAnggaran.rpt-admin.pdf")));
    }
}
