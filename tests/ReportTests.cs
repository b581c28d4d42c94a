/*
 * Logs in, opens report filter pages through menus 10 to 13, fills the filter fields and prints.
 * It then checks either the file written under /Temp or the iframe that frames a viewer or the
 * report server. Fields are named by their row container: ctl01 is the output format, and ctl02
 * onward are the report's own filters. Written files are read as Latin1 so their text can be
 * searched. The export page test in the same file checks the backup that the page writes.
 */
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The report pages: the .par filter, printing to PDF, XLS and DOC, the viewer and the report server.</summary>
public class ReportTests
{
    private readonly Browser b = new Browser();

    private Page Open(int menu)
    {
        b.Login();
        return b.Menu(menu);
    }

    private string File(string url)
    {
        // Latin1 maps each byte to one char, so binary PDF content stays searchable as a string.
        return Encoding.Latin1.GetString(b.Bytes(url));
    }

    private static string Frame(Page p)
    {
        // Returns the src of the first iframe, or null when the page has none, since the empty
        // match gives no attributes.
        return Page.Attributes(Regex.Match(p.Html, "<iframe [^>]*>").Value).GetValueOrDefault("src");
    }

    [Fact]
    public void PdfHoldsTheRowsThatTheFilterSelects()
    {
        var p = Open(10);
        Assert.Equal("Laporan Daftar Rekening", p.Text("ulbl_title_filter"));
        Assert.Equal("PDF", p.Value("ctl01$uddl_value"));
        // Type 2 and the date go into the .par filter. They must appear in the PDF header and
        // limit it to type-2 accounts.
        var r = p.Set("ctl02$uddl_value", "2").Set("ctl03$utxt_value", "01/02/2026").Click("ubtn_Print");
        Assert.StartsWith("Menampilkan report berhasil", r.Text("ulbl_Error"));
        Assert.Contains("window.open('../Temp/LapRekening.rpt-admin.pdf?id=','_blank'", r.Html);
        var pdf = File("/Temp/LapRekening.rpt-admin.pdf");
        Assert.StartsWith("%PDF-1.4", pdf);
        Assert.Contains("Tipe: 2, Tanggal: 01/02/2026", pdf);
        Assert.Contains("4.1.01 | Pajak Daerah", pdf);
        Assert.DoesNotContain("Kas di Kas Daerah", pdf);
        // The link's onclick holds the relative path between encoded quotes. The path is resolved
        // against the result page's URL and fetched with an empty POST.
        var open = Regex.Match(r.Html, "id=\"ulink_file\"[^>]*&quot;(\\.\\./Temp/[^&]+)&quot;");
        var opened = b.Post(new Uri(r.Url, open.Groups[1].Value).ToString(), new Dictionary<string, string>());
        Assert.Equal(200, opened.Status);
        Assert.StartsWith("%PDF", opened.Html);
    }

    [Fact]
    public void XlsAndDocHoldTheRows()
    {
        var p = Open(11);
        Assert.Equal("Laporan Daftar Rekening", p.Text("ulbl_title_filter"));
        // XLS writes LapRekening.xls. The DOC print reuses the same page and writes
        // LapRekening.rpt.doc.
        var xls = p.Set("ctl01$uddl_value", "XLS").Set("ctl02$uddl_value", "3").Click("ubtn_Print");
        Assert.Equal("Menampilkan report berhasil!", xls.Text("ulbl_Error"));
        Assert.Contains("<td>5.2.01</td><td>Belanja Barang dan Jasa</td>", File("/Temp/LapRekening.xls"));
        xls.Set("ctl01$uddl_value", "DOC").Click("ubtn_Print");
        Assert.Contains("<td>5.1.01</td><td>Belanja Pegawai</td>", File("/Temp/LapRekening.rpt.doc"));
    }

    [Fact]
    public void AllShowsTheRowsInTheViewer()
    {
        // Writes another user's PDF before printing. It must still exist after the ALL prints, and
        // it is deleted at the end.
        string other = Path.Combine(Browser.Root, "Temp/LapAnggaran.rpt-budi.pdf");
        System.IO.File.WriteAllText(other, "%PDF");
        var crv = Open(12).Set("ctl01$uddl_value", "ALL").Click("ubtn_Print");
        // With ALL on menu 12, the output is framed as pDefault.aspx with an svr query, and
        // requesting that URL renders the rows.
        Assert.StartsWith("pDefault.aspx?svr=", Frame(crv));
        Assert.Contains("<td>1.3.01</td><td>Tanah</td>", b.Get("/pPage/" + Frame(crv)).Html);
        // On menu 11, ALL navigates the whole page to pDefault.aspx instead of framing it.
        var viewer = b.Menu(11).Set("ctl01$uddl_value", "ALL").Set("ctl02$uddl_value", "4").Click("ubtn_Print");
        Assert.Equal("/pPage/pDefault.aspx", viewer.Url.AbsolutePath);
        Assert.Contains("<td>6.1.01</td><td>Penggunaan SiLPA</td>", viewer.Html);
        Assert.True(System.IO.File.Exists(other));
        b.Menu(13);
        // None of the three frame URLs may carry pwd=.
        var budget = b.Get("/pPage/_pPageReport.aspx?name=LapAnggaran&id=13&graph=1").Set("ctl01$uddl_value", "ALL").Click("ubtn_Print");
        foreach (var src in new[] { Frame(crv), Frame(b.Menu(10).Set("ctl01$uddl_value", "ALL").Click("ubtn_Print")), Frame(budget) })
            Assert.DoesNotContain("pwd=", src);
        System.IO.File.Delete(other);
    }

    [Fact]
    public void GraphAndNoGraphFrameTheReportServer()
    {
        b.Login();
        // With graph=1, the format defaults to ALL, and printing frames the report server URL for
        // the name.
        var graph = b.Get("/pPage/pPageReport1x.aspx?name=LapRekening&id=10&graph=1");
        Assert.Equal("ALL", graph.Value("ctl01$uddl_value"));
        var src = Frame(graph.Click("ubtn_Print"));
        Assert.Equal("/ReportServer?/LapRekening&rs:Command=Render", src);
        Assert.Contains("<td>1.1.01</td><td>Kas di Kas Daerah</td>", b.Get(src).Html);
        var budget = b.Menu(13).Set("ctl01$uddl_value", "ALL").Click("ubtn_Print");
        Assert.Equal("/ReportServer?/LapAnggaran&rs:Command=Render", Frame(budget));
        Assert.Contains("<td>5.1.01</td><td>Belanja Pegawai</td>", b.Get(Frame(budget)).Html);
    }

    [Fact]
    public void SubreportTakesItsParameterThroughThePar()
    {
        // ctl02 is the unit and ctl03 a source passed on to the subreport, so only the lines for
        // source 02 appear.
        var r = Open(13).Set("ctl02$utxt_value", "01").Set("ctl03$uddl_value", "02").Click("ubtn_Print");
        var pdf = File("/Temp/LapAnggaran.rpt-admin.pdf");
        Assert.Contains("5.2.01 | Belanja Barang dan Jasa", pdf);
        Assert.Contains("5.1.01 | APBN | 500000000.00", pdf);
        Assert.DoesNotContain("APBD", pdf);
    }

    [Fact]
    public void BudgetReportPrintsOnOpeningWhenOprptIsY()
    {
        // With oprpt set to Y, the budget page prints as soon as it opens. The finally block sets
        // it back to N.
        Browser.Sql("UPDATE WEBSET SET VALSET = 'Y' WHERE KDSET = 'oprpt'");
        try
        {
            var p = Open(13);
            Assert.StartsWith("Menampilkan report berhasil", p.Text("ulbl_Error"));
            Assert.Contains("window.open('../Temp/LapAnggaran.rpt-admin.pdf?id='", p.Html);
        }
        finally
        {
            Browser.Sql("UPDATE WEBSET SET VALSET = 'N' WHERE KDSET = 'oprpt'");
        }
    }

    [Fact]
    public void BadParAndReportNamesAreRefused()
    {
        b.Login();
        // A name with no .par file is refused as soon as the page opens.
        Assert.Equal("File par tidak ada!", b.Get("/pPage/pPageReport1x.aspx?name=Tidakada&id=10").Text("ulbl_Error"));
        string par = Path.Combine(Browser.Root, "App_Data/Par/TesJudul.par");
        // A .par file holding only TITLE must be refused for its title format. The file is deleted
        // in finally.
        System.IO.File.WriteAllText(par, "TITLE\n");
        try
        {
            b.Menu(13);
            Assert.Equal("Format title pada file par salah!", b.Get("/pPage/_pPageReport.aspx?name=TesJudul").Text("ulbl_Error"));
        }
        finally
        {
            System.IO.File.Delete(par);
        }
        b.Menu(11);
        // Names that lead into ../Par are refused at print time, with a different message on each
        // of the two pages.
        Assert.Equal("Nama report tidak valid!", b.Get("/pPage/PageReport1.aspx?name=../Par/LapRekening").Click("ubtn_Print").Text("ulbl_Error"));
        b.Menu(12);
        Assert.Equal("Report tidak ditemukan!", b.Get("/pPage/pPageReportCrv.aspx?name=../Par/LapRekening").Click("ubtn_Print").Text("ulbl_Error"));
    }
}

/// <summary>The master-data export page.</summary>
public class EximTests
{
    [Fact]
    public void KirimWritesTheBackupAndShowsTheDownload()
    {
        var b = new Browser();
        b.Login();
        var p = b.Menu(20);
        Assert.Equal("Kirim Data Master", p.Text("ulbl_title_filter"));
        Assert.Equal("2026", p.Value("ctl02$utxt_value"));
        string backup = Path.Combine(Browser.Root, "Template/V@LID49V6_DM");
        // The backup is deleted first, so finding it afterwards with a SQLite header shows that
        // the click wrote it.
        File.Delete(backup);
        var sent = p.Click("ubtn_exec");
        Assert.Contains("alert('Kirim Data Master berhasil!');", sent.Html);
        Assert.True(sent.Has("id=\"upnl_link\""));
        Assert.StartsWith("SQLite format 3", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(backup), 0, 15));
        // Reset hides the download panel again.
        Assert.False(sent.Click("ubtn_reset").Has("id=\"upnl_link\""));
        // Opened directly by name, the export must not report success.
        var failed = b.Get("/pPage/PageExim.aspx?name=KirimMaster").Click("ubtn_exec");
        Assert.DoesNotContain("berhasil", failed.Html);
    }
}
