/*
 * Tests the account menu of the AA4 page: tabs by account type, find and paging, drilling down
 * through the three list levels, the unit tree filter, and delete at each level. Its public static
 * helpers read grid rows out of the page HTML and post back the same events a browser would send,
 * and Aa4LookupTests uses them too. A Select$ index is the position of a row in the rendered page,
 * so it only fits the page it was read from.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>pPageAA4 I: the three list levels of the Rekening menu, tabs, find, paging, drill-down, tree filter and delete.</summary>
public class Aa4Tests
{
    private readonly Browser b = new Browser();

    /// <summary>The data rows of a list level ("ugrv_list", "ugrv_list2", "ugrv_list3"), a row's html each.</summary>
    public static List<string> Rows(Page p, string grid)
    {
        // The grid's table starts at its id and is taken to end at the next </div>. A grid that is
        // not rendered yields no rows.
        int start = p.Html.IndexOf("id=\"ctl00_Main_" + grid + "_ugrv_list\"");
        if (start < 0)
            return new List<string>();
        string table = p.Html.Substring(start, p.Html.IndexOf("</div>", start) - start);
        // Splitting on "<tr" gives one piece per row. Pieces without a <td, the pager row with
        // Page$ links, and the pager's nested table are dropped, so index 0 is the first data row.
        return table.Split("<tr").Where(r => r.Contains("<td") && !r.Contains("Page$") && !r.Contains("<table")).ToList();
    }

    public static int Row(Page p, string grid, string text)
    {
        // Returns the index of the first row with a cell whose whole text equals the given text,
        // or -1 if none. The '>' and '<' around the text keep "02" from matching "02.01".
        return Rows(p, grid).FindIndex(r => r.Contains(">" + text + "<"));
    }

    public static Page Select(Page p, string grid, string text)
    {
        int i = Row(p, grid, text);
        Assert.True(i >= 0, text + " is not in " + grid);
        return p.PostBack("ctl00$Main$" + grid + "$ugrv_list", "Select$" + i);
    }

    public static Page Delete(Page p, string grid, string button, params string[] texts)
    {
        // Sets the delete box of each named row to on, and one click of the level's delete button
        // posts them all. A text that is not in the grid gives index -1, and the list indexer
        // throws.
        foreach (string t in texts)
            p.Check(Regex.Match(Rows(p, grid)[Row(p, grid, t)], "name=\"([^\"]+uchk_delete)\"").Groups[1].Value);
        return p.Click(button);
    }

    /// <summary>Chooses (or, with a check box, the TreeView posts) the node of a tree by its text.</summary>
    public static Page Node(Page p, string tree, string text)
    {
        // Nodes post back through __doPostBack with the tree name and the node's value path, with
        // the quotes encoded as &#39;.
        var m = Regex.Match(p.Html, "__doPostBack\\(&#39;(ctl00\\$Main\\$" + tree + ")&#39;,&#39;([^&]+)&#39;\\)\">" + Regex.Escape(text) + "<");
        Assert.True(m.Success, text + " is not in " + tree);
        return p.PostBack(m.Groups[1].Value, m.Groups[2].Value);
    }

    private static string Texts(Page p, string grid)
    {
        return string.Join(",", Rows(p, grid).Select(r => Regex.Match(r, "<td>([^<]+)</td>").Groups[1].Value));
    }

    [Fact]
    public void TabsShowEachTypeOfAccount()
    {
        b.Login();
        var p = b.Menu(1);
        Assert.Matches("<title>\\s*Rekening\\s*</title>", p.Html);
        Assert.Equal("Daftar Rekening", p.Text("ulbl_title_list"));
        // The count covers every page. Five rows are shown here, and the sixth, 1.3.04, is on page
        // 2, as the find test checks.
        Assert.Equal("Jumlah data: 6", p.Text("ulbl_Error"));
        Assert.Equal("1.1.01,1.1.02,1.3.01,1.3.02,1.3.03", Texts(p, "ugrv_list"));
        p = p.Click("ubtn_Pendapatan");
        Assert.Equal("4.1.01,4.1.02", Texts(p, "ugrv_list"));
        Assert.Equal("5.1.01,5.2.01", Texts(p.Click("ubtn_Belanja"), "ugrv_list"));
        Assert.Equal("6.1.01", Texts(p.Click("ubtn_Pembiayaan"), "ugrv_list"));
    }

    [Fact]
    public void FindNarrowsTheListAndPagesPage()
    {
        b.Login();
        var p = b.Menu(1).Set("uddl_field", "Nmrek").Set("utxt_value", "Kas").Click("ubtn_Find");
        Assert.Equal("1.1.01,1.1.02", Texts(p, "ugrv_list"));
        Assert.Equal("Jumlah data: 2", p.Text("ulbl_Error"));
        p = p.Set("utxt_value", "").Click("ubtn_Find");
        Assert.Equal("Jumlah data: 6", p.Text("ulbl_Error"));
        // Page$2 is the pager command for page 2, which holds the one row past the first page.
        Assert.Equal("1.3.04", Texts(p.PostBack("ctl00$Main$ugrv_list$ugrv_list", "Page$2"), "ugrv_list"));
    }

    [Fact]
    public void SelectingShowsTheLevelsBelowAndTheTreeFilterNarrowsLevelTwo()
    {
        b.Login();
        var p = Select(b.Menu(1).Click("ubtn_Belanja"), "ugrv_list", "5.1.01");
        Assert.Equal("Anggaran Unit", p.Text("ulbl_title_list2"));
        Assert.Equal("01,02", Texts(p, "ugrv_list2"));
        // Level three stays hidden until a row of level two is selected.
        Assert.False(p.Has("ctl00_Main_pnl_list_detil3"));
        var level3 = Select(p, "ugrv_list2", "01");
        Assert.Equal("Sumber Dana Anggaran", level3.Text("ulbl_title_list3"));
        Assert.Equal("01,02", Texts(level3, "ugrv_list3"));
        // The tree filter narrows level two to unit 02 and shows the unit name in its label.
        var unit = Node(level3, "utree_filter2", "Dinas Kesehatan");
        Assert.Equal("Dinas Kesehatan", unit.Text("ulbl_treefilter2"));
        Assert.Equal("02", Texts(unit, "ugrv_list2"));
        Assert.DoesNotContain("alert('')", unit.Html);
    }

    [Fact]
    public void DeleteRemovesTheCheckedRowsAtEachLevel()
    {
        // The two extra accounts, two budget rows and two funding rows give each level one row to
        // delete and one to keep.
        Browser.Sql("INSERT INTO REKENING VALUES ('6.2.01', 'Penerimaan Pinjaman', 4)");
        Browser.Sql("INSERT INTO REKENING VALUES ('6.2.02', 'Pembayaran Pinjaman', 4)");
        Browser.Sql("INSERT INTO ANGGARAN VALUES ('6.2.01', '01', 10), ('6.2.01', '02', 20)");
        Browser.Sql("INSERT INTO ANGGARANDANA VALUES ('6.2.01', '01', '01', 5), ('6.2.01', '01', '02', 5)");
        b.Login();
        var p = b.Menu(1).Click("ubtn_Pembiayaan");
        p = Select(Select(p, "ugrv_list", "6.2.01"), "ugrv_list2", "01");
        // Deletes from the bottom level up, each time on the page the previous delete returned.
        p = Delete(p, "ugrv_list3", "ubtn_Delete3", "02");
        Assert.Equal("01", Texts(p, "ugrv_list3"));
        p = Delete(p, "ugrv_list2", "ubtn_Delete2", "02");
        Assert.Equal("01", Texts(p, "ugrv_list2"));
        p = Delete(p, "ugrv_list", "ubtn_Delete", "6.2.02");
        Assert.Equal("6.1.01,6.2.01", Texts(p, "ugrv_list"));
        // A new Browser has its own session, so the lists it shows are read from the database
        // rather than from the first session.
        var fresh = new Browser();
        fresh.Login();
        var again = Select(Select(fresh.Menu(1).Click("ubtn_Pembiayaan"), "ugrv_list", "6.2.01"), "ugrv_list2", "01");
        Assert.Equal("6.1.01,6.2.01", Texts(again, "ugrv_list"));
        Assert.Equal("01", Texts(again, "ugrv_list2"));
        Assert.Equal("01", Texts(again, "ugrv_list3"));
        Browser.Sql("DELETE FROM REKENING WHERE KDREK = '6.2.01'");
    }
}
