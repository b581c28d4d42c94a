using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A browser for the tests: one cookie container (the session), GET, and posting a page's form back
/// with its hidden fields, inputs and the control clicked, as ASP.NET pages expect.</summary>
public class Browser
{
    public static readonly string Site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:18080";
    public static readonly string Root = Environment.GetEnvironmentVariable("SITE_ROOT") ?? "../../../../src";
    private readonly HttpClient http;

    public Browser()
    {
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true })
        {
            BaseAddress = new Uri(Site),
            Timeout = TimeSpan.FromMinutes(3)
        };
    }

    public Page Get(string url)
    {
        return Read(http.GetAsync(url).Result);
    }

    public byte[] Bytes(string url)
    {
        return http.GetByteArrayAsync(url).Result;
    }

    public Page Post(string url, IEnumerable<KeyValuePair<string, string>> fields)
    {
        return Read(http.PostAsync(url, new FormUrlEncodedContent(fields)).Result);
    }

    private Page Read(HttpResponseMessage r)
    {
        return new Page(this, r.RequestMessage.RequestUri, (int)r.StatusCode, r.Content.ReadAsStringAsync().Result);
    }

    /// <summary>Logs in with the seed user admin (password admin) and returns the menu page.</summary>
    public Page Login(string user = "admin", string password = "admin")
    {
        return Get("/Login.aspx").Set("utxt_Userid", user).Set("utxt_Pwd", password).Click("ubtn_Login");
    }

    /// <summary>Runs SQL on the stand-in's database file (test.sh gives its folder in DATA), once a login has made it.</summary>
    public static void Sql(string sql)
    {
        new Browser().Login();
        var p = Process.Start(new ProcessStartInfo("python3") { ArgumentList = { "-c",
            "import sqlite3,sys; c=sqlite3.connect(sys.argv[1]); c.execute(sys.argv[2]); c.commit()",
            Path.Combine(Environment.GetEnvironmentVariable("DATA") ?? "../run/data", "Valid49.db"), sql } });
        p.WaitForExit();
    }

    /// <summary>Opens a menu item as the menu does, through the redirector.</summary>
    public Page Menu(int id)
    {
        return Get("/pPage/pPageRedirector.aspx?id=" + id);
    }
}

public class Page
{
    private readonly Browser browser;
    private readonly Dictionary<string, string> values = new Dictionary<string, string>();
    public readonly Uri Url;
    public readonly int Status;
    public readonly string Html;

    public Page(Browser browser, Uri url, int status, string html)
    {
        this.browser = browser;
        Url = url;
        Status = status;
        Html = html;
        foreach (Match m in Regex.Matches(html, "<input [^>]*>", RegexOptions.IgnoreCase))
        {
            var a = Attributes(m.Value);
            string type = a.GetValueOrDefault("type", "text").ToLowerInvariant();
            if (a.ContainsKey("name") && !a.ContainsKey("disabled") && type != "submit" && type != "image" && type != "button"
                && ((type != "checkbox" && type != "radio") || a.ContainsKey("checked")))
                values[a["name"]] = a.GetValueOrDefault("value", type == "checkbox" ? "on" : "");
        }
        foreach (Match m in Regex.Matches(html, "<select [^>]*>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
        {
            var a = Attributes(m.Value.Substring(0, m.Value.IndexOf('>') + 1));
            var options = Regex.Matches(m.Groups[1].Value, "<option [^>]*>");
            var chosen = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? options.FirstOrDefault();
            if (a.ContainsKey("name") && !a.ContainsKey("disabled") && chosen != null)
                values[a["name"]] = Attributes(chosen.Value)["value"];
        }
    }

    public static Dictionary<string, string> Attributes(string tag)
    {
        var a = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(tag, "([\\w-]+)=\"([^\"]*)\""))
            a[m.Groups[1].Value.ToLowerInvariant()] = WebUtility.HtmlDecode(m.Groups[2].Value);
        return a;
    }

    /// <summary>The full name of the form field whose name ends with the control's ID (with its naming containers).</summary>
    public string Name(string id)
    {
        var m = Regex.Match(Html, "name=\"((?:[\\w]+\\$)*" + Regex.Escape(id) + ")\"");
        if (!m.Success)
            throw new Exception("No field " + id + " in " + Url + "\n" + Html);
        return m.Groups[1].Value;
    }

    /// <summary>The value that the page gives its field (text box, hidden field, chosen option).</summary>
    public string Value(string id)
    {
        return values.GetValueOrDefault(Name(id));
    }

    public bool Has(string text)
    {
        return Html.Contains(text);
    }

    /// <summary>The text of the element with the given id ending (a label, a span).</summary>
    public string Text(string id)
    {
        var m = Regex.Match(Html, "id=\"(?:\\w+_)*" + Regex.Escape(id) + "\"[^>]*>([^<]*)<");
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    public Page Set(string id, string value)
    {
        values[Name(id)] = value;
        return this;
    }

    public Page Check(string name, bool check = true)
    {
        if (check)
            values[name] = "on";
        else
            values.Remove(name);
        return this;
    }

    /// <summary>Clicks a button, an image button or a link button whose ID ends the control's name.</summary>
    public Page Click(string id)
    {
        var image = Regex.Match(Html, "<input [^>]*type=\"image\"[^>]*name=\"((?:\\w+\\$)*" + Regex.Escape(id) + ")\"");
        if (image.Success)
            return Submit(null, null, new Dictionary<string, string> { [image.Groups[1].Value + ".x"] = "1", [image.Groups[1].Value + ".y"] = "1" });
        var submit = Regex.Match(Html, "<input [^>]*type=\"submit\"[^>]*name=\"((?:\\w+\\$)*" + Regex.Escape(id) + ")\"[^>]*value=\"([^\"]*)\"");
        if (submit.Success)
            return Submit(null, null, new Dictionary<string, string> { [submit.Groups[1].Value] = WebUtility.HtmlDecode(submit.Groups[2].Value) });
        var link = Regex.Match(Html, "__doPostBack\\(&#39;((?:\\w+\\$)*" + Regex.Escape(id) + ")&#39;,&#39;([^&]*)&#39;\\)|__doPostBack\\('((?:\\w+\\$)*" + Regex.Escape(id) + ")','([^']*)'\\)");
        if (!link.Success)
            throw new Exception("No button " + id + " in " + Url + "\n" + Html);
        return link.Groups[1].Success ? PostBack(link.Groups[1].Value, link.Groups[2].Value) : PostBack(link.Groups[3].Value, link.Groups[4].Value);
    }

    /// <summary>Posts the form back with __EVENTTARGET (a full control name, or one that ends with it) and __EVENTARGUMENT.</summary>
    public Page PostBack(string target, string argument)
    {
        return Submit(target.Contains('$') ? target : Name(target), argument, null);
    }

    private Page Submit(string target, string argument, Dictionary<string, string> extra)
    {
        var fields = new Dictionary<string, string>(values)
        {
            ["__EVENTTARGET"] = target ?? "",
            ["__EVENTARGUMENT"] = argument ?? ""
        };
        foreach (var e in extra ?? new Dictionary<string, string>())
            fields[e.Key] = e.Value;
        var action = Regex.Match(Html, "<form [^>]*action=\"([^\"]*)\"");
        return browser.Post(new Uri(Url, WebUtility.HtmlDecode(action.Groups[1].Value)).ToString(), fields);
    }
}
