/*
 * Starts the site once for the whole test run. Site runs start.sh with PORT and DB set, waits
 * until the home page answers, and on disposal stops the process and deletes the database file.
 * Through SiteCollection, every class in the "site" collection shares that instance. Browser acts
 * as one visitor with its own cookie jar. Get and Post keep the last page in Html and Url, and
 * Post rebuilds the form from that page, so a test must open a page before posting its form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// Starts the site with start.sh on a fresh database, once for all the tests.
public class Site : IDisposable
{
    public const string Root = "http://127.0.0.1:18080/";
    readonly Process process;
    /// <summary>
    /// A new GUID for each run gives a file name not used before, so the site starts on a new
    /// database.
    /// </summary>
    readonly string database = Path.Combine(Path.GetTempPath(), "news-test-" + Guid.NewGuid() + ".db");

    public Site()
    {
        // start.sh is looked for four folders above the directory of the test binaries.
        string start = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../start.sh"));
        var info = new ProcessStartInfo("bash", start) { UseShellExecute = false };
        info.Environment["PORT"] = "18080";
        info.Environment["DB"] = database;
        process = Process.Start(info);
        var client = new HttpClient();
        // Polls once a second. When .Result fails to connect it throws an AggregateException,
        // which is ignored until three minutes have passed or the process has exited, and then
        // rethrown. The constructor returns at the first success status.
        for (DateTime end = DateTime.Now.AddMinutes(3); ; Thread.Sleep(1000))
        {
            try { if (client.GetAsync(Root).Result.IsSuccessStatusCode) return; }
            catch (AggregateException) { if (DateTime.Now > end || process.HasExited) throw; }
        }
    }

    public void Dispose()
    {
        // kill sends SIGTERM to the bash process; the wait gives it up to ten seconds to end
        // before the database file is deleted.
        Process.Start("kill", process.Id.ToString()).WaitForExit();
        process.WaitForExit(10000);
        File.Delete(database);
    }
}

/// <summary>
/// xUnit creates one Site for all classes marked [Collection("site")] and does not run the tests of
/// one collection in parallel.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

// A visitor with a browser's cookies, who fills in and sends the forms of the pages it has opened.
public class Browser
{
    /// <summary>
    /// The cookie container keeps the session cookie between requests, and relative paths resolve
    /// against Site.Root.
    /// </summary>
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Site.Root) };
    /// <summary>
    /// The last page received; Post reads its form from Html and resolves its action against Url. A
    /// test may set both to post another browser's page.
    /// </summary>
    public string Html;
    public Uri Url;

    public string Get(string path)
    {
        return Read(client.GetAsync(path).Result);
    }

    // Sends the open page's form, with its current values and the ones given; a name given as null is left out.
    public string Post(Dictionary<string, string> values, string file = null, byte[] bytes = null)
    {
        // Starts from what a browser would send for the open page, then applies the given values
        // on top.
        var form = Fields();
        foreach (var v in values) { if (v.Value == null) form.Remove(v.Key); else form[v.Key] = v.Value; }
        HttpContent content;
        // Multipart is used only when a file is given, and the file is always named picture.png.
        if (file == null) content = new FormUrlEncodedContent(form);
        else
        {
            var multipart = new MultipartFormDataContent();
            foreach (var f in form) multipart.Add(new StringContent(f.Value), f.Key);
            multipart.Add(new ByteArrayContent(bytes), file, "picture.png");
            content = multipart;
        }
        // The action is HTML-decoded, since &amp; may appear in it, and resolved against Url
        // because it can be relative.
        string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form [^>]*action=\"([^\"]*)\"").Groups[1].Value);
        return Read(client.PostAsync(new Uri(Url, action), content).Result);
    }

    string Read(HttpResponseMessage response)
    {
        // HttpClient follows redirects, so RequestUri here is the final address; this is how a
        // test sees that a search ended on query.aspx.
        Url = response.RequestMessage.RequestUri;
        Html = response.Content.ReadAsStringAsync().Result;
        // Any non-success status fails the test, and the message carries the page that came back.
        Assert.True(response.IsSuccessStatusCode, Url + ": " + Html);
        return Html;
    }

    /// <summary>
    /// Builds what a browser would submit for Html: each named input except submit, image and file
    /// buttons; each select's option marked selected, or else its first option; and each textarea's
    /// text.
    /// </summary>
    Dictionary<string, string> Fields()
    {
        var form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input ([^>]*)>"))
        {
            string type = Attribute(m.Value, "type"), name = Attribute(m.Value, "name");
            // A checkbox is sent only when its tag contains checked, as browsers send only checked
            // boxes.
            if (name != null && type != "submit" && type != "image" && type != "file" && (type != "checkbox" || m.Value.Contains("checked")))
                form[name] = Attribute(m.Value, "value") ?? "";
        }
        foreach (Match m in Regex.Matches(Html, "<select name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            // The patterns expect the attributes in the order ASP.NET writes them: name first on
            // select and textarea, and selected before value on option.
            Match option = Regex.Match(m.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            if (!option.Success) option = Regex.Match(m.Groups[2].Value, "<option value=\"([^\"]*)\"");
            if (option.Success) form[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(option.Groups[1].Value);
        }
        // Leading line breaks are dropped, because HTML parsing drops the newline that directly
        // follows the textarea tag.
        foreach (Match m in Regex.Matches(Html, "<textarea name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            form[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
        return form;
    }

    static string Attribute(string tag, string name)
    {
        // The leading space keeps a name such as type from matching the end of a longer attribute
        // name.
        Match m = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    // Reads the captcha image as a person would, with tesseract.
    public string ReadCaptcha()
    {
        // Each call fetches a new image from include/checkcode.aspx with this visitor's cookies.
        string image = Path.GetTempFileName();
        File.WriteAllBytes(image, client.GetByteArrayAsync("include/checkcode.aspx").Result);
        // --psm 7 has tesseract read a single line, and the whitelist limits it to digits; any
        // other characters in its output are then removed.
        var info = new ProcessStartInfo("tesseract", image + " stdout --psm 7 -c tessedit_char_whitelist=0123456789") { RedirectStandardOutput = true, RedirectStandardError = true };
        Process p = Process.Start(info);
        string text = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        File.Delete(image);
        return Regex.Replace(text, "[^0-9]", "");
    }

    // Sends the form with the captcha read into the field given, asking for a fresh image while the answer is refused.
    public string PostWithCaptcha(string field, Dictionary<string, string> values)
    {
        // Saves the page and address, so that each retry posts the original form again rather than
        // the error page.
        string page = Html;
        Uri url = Url;
        // The answer is also stored in the caller's dictionary, so a later Post of that dictionary
        // sends the same answer.
        for (int i = 0; ; i++)
        {
            Html = page;
            Url = url;
            values[field] = ReadCaptcha();
            Post(values);
            // Gives up after six tries (i from 0 to 5) and returns the last page even if it still
            // holds the refusal.
            if (!Html.Contains("验证码不对") || i == 5) return Html;
        }
    }
}
