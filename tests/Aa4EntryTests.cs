/*
 * Drives the account-list page reached by menu 1 through a Browser session. Every test logs in,
 * sets fields and clicks buttons by control name, then checks the returned HTML, label texts, grid
 * rows and downloaded files. The static helpers build posted field names and read popup visibility
 * and grid texts from the raw HTML. Tests that change data put it back at their end with direct
 * SQL through Browser.Sql.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>pPageAA4 II: the entry forms of the three levels, export, print, the superuser check, help and hints.</summary>
public class Aa4EntryTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own Browser and session.
    /// </summary>
    private readonly Browser b = new Browser();

    /// <summary>
    /// Builds the posted name of an input in a form grid; for example, Field(1, 2) gives
    /// "ugrv_form$ugrv_form$ctl02$utxt_value" and Field(2, 1, "uddl_value") gives
    /// "ugrv_form2$ugrv_form$ctl01$uddl_value".
    /// </summary>
    private static string Field(int level, int row, string input = "utxt_value")
    {
        return "ugrv_form" + (level == 1 ? "" : level.ToString()) + "$ugrv_form$ctl0" + row + "$" + input;
    }

    /// <summary>
    /// A popup counts as shown only when its style begins with display:block; a hidden panel
    /// renders display:none.
    /// </summary>
    private static bool Shown(Page p, string panel)
    {
        return Regex.IsMatch(p.Html, "id=\"ctl00_Main_" + panel + "\" class=\"popup\" style=\"display:block;");
    }

    /// <summary>
    /// Joins, with commas, the first plain-text cell of each row, for example "1.1.01,1.1.02"; a
    /// row without such a cell adds an empty entry.
    /// </summary>
    private static string Texts(Page p, string grid)
    {
        return string.Join(",", Aa4Tests.Rows(p, grid).Select(r => Regex.Match(r, "<td>([^<]+)</td>").Groups[1].Value));
    }

    [Fact]
    public void AddSavesAtEachLevelAndARequiredFieldKeepsTheFormOpen()
    {
        b.Login();
        var p = b.Menu(1).Click("ubtn_Add");
        Assert.True(Shown(p, "upnl_form_detil"));
        Assert.Equal("Tambah Daftar Rekening", p.Text("ulbl_title_form"));
        Assert.Equal("1", p.Value(Field(1, 3, "uddl_value")));
        // Only the name is filled, so saving must fail on the empty code and leave the popup open
        // with the error label set.
        p = p.Set(Field(1, 2), "Kas Kecil").Click("ubtn_Save");
        Assert.True(Shown(p, "upnl_form_detil"));
        Assert.Equal("Kode Rekening harus diisi!", p.Text("ulbl_ErrorForm"));
        p = p.Set(Field(1, 1), "1.1.03").Click("ubtn_Save");
        Assert.False(Shown(p, "upnl_form_detil"));
        Assert.Equal("Data berhasil disimpan!", p.Text("ulbl_Error"));
        // The new code 1.1.03 is listed in order between 1.1.02 and 1.3.01.
        Assert.Equal("1.1.01,1.1.02,1.1.03,1.3.01,1.3.02", Texts(p, "ugrv_list"));

        p = Aa4Tests.Select(p, "ugrv_list", "1.1.03").Click("ubtn_Add2");
        Assert.True(Shown(p, "upnl_form_detil2"));
        p = p.Set(Field(2, 1), "02").Set(Field(2, 2), "125000").Click("ubtn_Save2");
        Assert.Equal("02", Texts(p, "ugrv_list2"));
        p = Aa4Tests.Select(p, "ugrv_list2", "02").Click("ubtn_Add3");
        p = p.Set(Field(3, 1), "03").Set(Field(3, 2), "125000").Click("ubtn_Save3");
        Assert.Equal("03", Texts(p, "ugrv_list3"));
        // The saved amount 125000 comes back formatted with two decimals.
        Assert.Contains("<td>125000.00</td>", Aa4Tests.Rows(p, "ugrv_list3")[0]);
        // Removes the new code's rows from all three tables. This runs only if every assert above
        // passed, because a failing assert throws first.
        foreach (string table in new[] { "ANGGARANDANA", "ANGGARAN", "REKENING" })
            Browser.Sql("DELETE FROM " + table + " WHERE KDREK = '1.1.03'");
    }

    [Fact]
    public void EditChangesARowAndKeepsTheLevelsBelowCancelChangesNothing()
    {
        b.Login();
        var p = Aa4Tests.Select(b.Menu(1).Click("ubtn_Belanja"), "ugrv_list", "5.2.01");
        // Posts the grid's Ubah command for the row holding 5.2.01, as its edit link would.
        p = p.PostBack("ctl00$Main$ugrv_list$ugrv_list", "Ubah$" + Aa4Tests.Row(p, "ugrv_list", "5.2.01"));
        Assert.Equal("Ubah Daftar Rekening", p.Text("ulbl_title_form"));
        Assert.Equal("Belanja Barang dan Jasa", p.Value(Field(1, 2)));
        p = p.Set(Field(1, 2), "Belanja Barang").Click("ubtn_Save");
        // Row 1 is 5.2.01, since the list holds 5.1.01 and 5.2.01.
        Assert.Contains(">Belanja Barang<", Aa4Tests.Rows(p, "ugrv_list")[1]);
        Assert.Equal("Anggaran Unit", p.Text("ulbl_title_list2"));
        Assert.Equal("01", Texts(p, "ugrv_list2"));
        p = p.Click("ubtn_Add").Set(Field(1, 1), "5.3.01").Set(Field(1, 2), "Belanja Modal").Click("ubtn_Cancel");
        Assert.False(Shown(p, "upnl_form_detil"));
        Assert.Equal("5.1.01,5.2.01", Texts(p, "ugrv_list"));
        // Restores the name changed above.
        Browser.Sql("UPDATE REKENING SET NMREK = 'Belanja Barang dan Jasa' WHERE KDREK = '5.2.01'");
    }

    [Fact]
    public void SuperuserCheckShowsExportWhichOpensTheRows()
    {
        b.Login();
        var p = b.Menu(1);
        Assert.False(p.Has("ubtn_Export"));
        // A wrong password must leave the Export button hidden and put an "Otentikasi gagal"
        // message in the error label.
        Assert.StartsWith("Otentikasi gagal", p.Set("utxt_Userid", "admin").Set("utxt_Pwd", "salah").Click("ubtn_koneksi").Text("ulbl_Error"));
        p = p.Set("utxt_Userid", "admin").Set("utxt_Pwd", "admin").Click("ubtn_koneksi");
        Assert.True(p.Has("ctl00$Main$ubtn_Export"));
        // The export answer opens a file under ../Temp; the test downloads that file and looks for
        // a known row in it.
        var url = Regex.Match(p.Click("ubtn_Export").Html, "window.open\\('\\.\\./Temp/([^']+)'").Groups[1].Value;
        Assert.Contains("<td>1.3.04</td><td>Jalan, Irigasi dan Jaringan</td>", b.Get("/Temp/" + url).Html);
    }

    [Fact]
    public void PrintOpensTheReportOfTheListWhichPrintsIt()
    {
        b.Login();
        var p = b.Menu(1).Click("ubtn_Pendapatan").Click("ubtn_Print");
        var url = Regex.Match(p.Html, "window.showModalDialog\\('([^']+)'").Groups[1].Value;
        Assert.Equal("_pPageReport.aspx?name=LapRekening&form=1", url);
        var report = b.Get("/pPage/" + url);
        Assert.Equal("2", report.Value("ctl02$uddl_value"));
        report.Click("ubtn_Print");
        // The PDF bytes are read as Latin-1 so that plain text inside the file can be searched.
        Assert.Contains("4.1.02 | Retribusi Daerah", System.Text.Encoding.Latin1.GetString(b.Bytes("/Temp/LapRekening.rpt-admin.pdf")));
    }

    [Fact]
    public void HelpPopupFramesTheMenuHelpAndControlsCarryTheirHints()
    {
        b.Login();
        var p = Aa4Tests.Select(b.Menu(1).Click("ubtn_Belanja"), "ugrv_list", "5.1.01");
        Assert.Matches("id=\"ctl00_Main_upnl_help\" class=\"popup\" style=\"display:none;", p.Html);
        Assert.Matches("id=\"ctl00_Main_uimg_help\" onclick=\"document.getElementById\\(&#39;ctl00_Main_upnl_help&#39;\\).style.display=&#39;block&#39;", p.Html);
        Assert.Contains("src=\"HelpEditor.aspx?mode=1&amp;id=1\"", p.Html);
        Assert.Contains("Pilih rekening untuk melihat", b.Get("/pPage/HelpEditor.aspx?mode=1&id=1").Text("ulbl_help"));
        // A freshly opened menu page is used to check the Find hint, while p keeps the page where
        // the level-2 Add button is shown.
        var first = b.Menu(1);
        Assert.Matches("name=\"ctl00\\$Main\\$ubtn_Find\"[^>]*title=\"Cari rekening\"", first.Html);
        Assert.Matches("name=\"ctl00\\$Main\\$ubtn_Add2\"[^>]*title=\"Tambah anggaran unit\"", p.Html);
    }
}
