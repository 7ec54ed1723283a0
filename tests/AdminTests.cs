/*
 * Drives the admin pages of the running site through Browser as a signed-in administrator. LogIn
 * posts the login form with a captcha read by OCR and checks for the jump to admin_index.aspx.
 * Click builds a form from one submit button plus name/value pairs. Each test then checks the
 * effect on the admin pages, on the home page as a fresh visitor sees it, or on the article page.
 * All tests share the one site and database of the "site" collection, so what a test adds stays
 * for later tests unless the test removes or restores it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

[Collection("site")]
public class AdminTests
{
    /// <summary>
    /// Bytes uploaded as the picture through FileUpload1; the add-news test later downloads the
    /// saved file and expects exactly these bytes back.
    /// </summary>
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

    /// <summary>
    /// Opens login.aspx first, so that Post has a form to fill. The assertion fails the calling
    /// test unless the reply holds the script that goes on to admin_index.aspx.
    /// </summary>
    static Browser LogIn(string name = "admin", string password = "admin")
    {
        var browser = new Browser();
        browser.Get("login.aspx");
        Assert.Contains("location.href='admin_index.aspx'", browser.PostWithCaptcha("TextBox3", new Dictionary<string, string> { { "TextBox1", name }, { "TextBox2", password }, { "Button1", "登录" } }));
        return browser;
    }

    /// <summary>
    /// Values come as name, value, name, value. The button is sent with the dummy value x, since
    /// ASP.NET raises a button's click when its name is in the posted data. An odd count of values
    /// throws on values[i + 1].
    /// </summary>
    static Dictionary<string, string> Click(string button, params string[] values)
    {
        var form = new Dictionary<string, string> { { button, "x" } };
        for (int i = 0; i < values.Length; i += 2) form[values[i]] = values[i + 1];
        return form;
    }

    /// <summary>
    /// A new Browser has no cookies, so this is the home page as an anonymous visitor gets it.
    /// </summary>
    static string Home()
    {
        return new Browser().Get("");
    }

    [Fact]
    public void LoggingInRefusesAWrongCaptchaOrPassword()
    {
        var browser = new Browser();
        browser.Get("login.aspx");
        string code = browser.ReadCaptcha();
        // Appending a digit to what OCR read makes the answer wrong even if OCR read the image
        // correctly.
        Assert.Contains("alert('验证码不对！')", browser.Post(Click("Button1", "TextBox1", "admin", "TextBox2", "admin", "TextBox3", code + "0")));
        // Reloads the form, so that the next post starts from login.aspx again and PostWithCaptcha
        // fetches a new image.
        browser.Get("login.aspx");
        Assert.Contains("alert('对不起，你输入有误!')", browser.PostWithCaptcha("TextBox3", Click("Button1", "TextBox1", "admin", "TextBox2", "wrong")));
        Assert.Contains("新闻管理", LogIn().Get("admin_news.aspx"));
    }

    [Fact]
    public void AdminPagesSendAVisitorWithoutASessionToLogin()
    {
        var browser = new Browser();
        // Every admin page must answer a visitor without a session with the alert and the jump to
        // login.aspx.
        foreach (string page in new[] { "admin_news.aspx", "add_news.aspx", "update_news.aspx?id=1", "config.aspx", "link.aspx", "pass.aspx" })
            Assert.Contains("alert('对不起,你还没有登陆!'); this.location.href='login.aspx';", browser.Get(page));
        var admin = LogIn();
        foreach (string page in new[] { "add_news.aspx", "update_news.aspx?id=9" })
        {
            admin.Get(page);
            // Copying the signed-in page's Html and Url into a cookieless Browser posts the admin
            // form without the session, so the submit must be refused.
            browser = new Browser { Html = admin.Html, Url = admin.Url };
            Assert.Contains("alert('对不起,你还没有登陆!')", browser.Post(Click("Button1", "TextBox1", "未登录时提交")));
        }
        // The title sent without a session must never reach the news list.
        Assert.DoesNotContain("未登录时提交", admin.Get("admin_news.aspx"));
    }

    [Fact]
    public void AddedNewsWithAPictureShowsOnTheHomePageAndItsArticle()
    {
        var browser = LogIn();
        browser.Get("add_news.aspx");
        // Posting with __EVENTTARGET DropDownList1 acts as its automatic postback; choosing class
        // 2 must bring back an option 互联网 with value 5.
        Assert.Contains("<option value=\"5\">互联网</option>", browser.Post(new Dictionary<string, string> { { "__EVENTTARGET", "DropDownList1" }, { "DropDownList1", "2" } }));
        // Button2 uploads the picture, and the page is expected to keep its path, Upload/ plus
        // digits .png, in a field value that the regex picks up.
        string html = browser.Post(Click("Button2"), "FileUpload1", Png);
        string picture = Regex.Match(html, "value=\"(Upload/\\d+\\.png)\"").Groups[1].Value;
        Assert.Equal(Png, new HttpClient().GetByteArrayAsync(Site.Root + picture).Result);
        // A TextBox3 of 51 characters must be refused with 提交失败, while the uploaded path stays in
        // the form.
        html = browser.Post(Click("Button1", "TextBox1", "手机新品图集", "TextBox3", new string('长', 51), "TextBox2", "本站"));
        Assert.Contains("提交失败", html);
        Assert.Contains("value=\"" + picture + "\"", html);
        // Post refills every field from the refused page, so the title, the source and the picture
        // path are sent again with only TextBox3 shortened.
        html = browser.Post(Click("Button1", "TextBox3", "记者"));
        // The new article's id is taken from its edit link in the list the successful save
        // returns.
        string id = Regex.Match(html, "update_news.aspx\\?id=(\\d+)\">手机新品图集<").Groups[1].Value;

        Assert.Matches("<a href=\"NewsShow.aspx\\?id=" + id + "\"><img [^>]*src=\"" + picture + "\"", Home());
        html = browser.Get("NewsShow.aspx?id=" + id);
        Assert.Contains("科技新闻 -> 互联网", html);
        // On the article page the picture path gets a leading slash.
        Assert.Contains("<img src='/" + picture + "'>", html);
    }

    [Fact]
    public void UpdatingNewsChangesItsArticle()
    {
        var browser = LogIn();
        Assert.Contains("value=\"春运客流创新高\"", browser.Get("update_news.aspx?id=10"));
        // Uploads a new picture for article 10 before the failed and the successful saves.
        browser.Post(Click("Button2"), "FileUpload1", Png);
        // A 51-character TextBox3 must again be refused rather than saved.
        Assert.DoesNotContain("修改成功", browser.Post(Click("Button1", "TextBox3", new string('长', 51))));
        Assert.Contains("提交失败", browser.Html);
        Assert.Contains("alert('修改成功！');location.href='admin_news.aspx';", browser.Post(Click("Button1", "TextBox1", "春运客流再创新高", "TextBox3", "记者")));
        string html = browser.Get("NewsShow.aspx?id=10");
        Assert.Contains("<h1>春运客流再创新高</h1>", html);
        Assert.Contains("国内新闻 -> 时政", html);
        // The uploaded picture is expected directly before the article's content paragraph.
        Assert.Matches("<img src='/Upload/\\d+\\.png'><p>今年的客流创下新高。</p>", html);
    }

    [Fact]
    public void SiteSettingsChangeTheHomePage()
    {
        var browser = LogIn();
        browser.Get("config.aspx");
        // The finally block puts back 小站新闻, which HomeTests expects in the home page title.
        try
        {
            browser.Post(Click("Button1", "TextBox1", "新<b>站</b>"));
            // The tags typed into the site name must come out on the home page as escaped text,
            // not as markup.
            Assert.Contains("<h1>新&lt;b&gt;站&lt;/b&gt;-每日新闻</h1>", Home());
        }
        finally
        {
            browser.Post(Click("Button1", "TextBox1", "小站新闻"));
        }
    }

    [Fact]
    public void LinksAreAddedEditedAndDeleted()
    {
        var browser = LogIn();
        browser.Get("link.aspx");
        browser.Post(Click("Button1", "TextBox1", "文字链接", "TextBox2", "http://text.example/"));
        Assert.Contains("<a href=\"http://text.example/\" target=\"_blank\">文字链接</a>", Home());
        // Button3 of the first DataList item opens it for editing, and Button5 saves the text in
        // its TextBox6; this expects the link just added to be the first item.
        browser.Post(Click("DataList1$ctl00$Button3"));
        browser.Post(Click("DataList1$ctl00$Button5", "DataList1$ctl00$TextBox6", "文字链接二"));
        Assert.Contains("target=\"_blank\">文字链接二</a>", Home());

        // The field holds the path with a leading ~/, and the regex keeps only the part after it,
        // as the home page shows it.
        string logo = Regex.Match(browser.Post(Click("Button2"), "FileUpload1", Png), "value=\"~/(Upload/\\d+\\.png)\"").Groups[1].Value;
        browser.Post(Click("Button1", "TextBox1", "图片链接", "TextBox2", "http://logo.example/"));
        Assert.Matches("<a href=\"http://logo.example/\" target=\"_blank\"><img [^>]*src=\"" + logo + "\" alt=\"图片链接\"", Home());
        browser.Post(Click("DataList1$ctl00$Button3"));
        browser.Post(Click("DataList1$ctl00$Button5", "DataList1$ctl00$TextBox6", "图片链接二"));
        Assert.Matches("<img [^>]*src=\"" + logo + "\" alt=\"图片链接二\"", Home());

        // Deleting the first item twice removes both links this test added, which leaves the
        // seeded 示例链接 on the home page.
        browser.Post(Click("DataList1$ctl00$Button4"));
        browser.Post(Click("DataList1$ctl00$Button4"));
        string html = Home();
        Assert.DoesNotContain("链接二", html);
        Assert.Contains(">示例链接</a>", html);
    }

    [Fact]
    public void AdminAccountsAreAddedOnceEditedAndDeleted()
    {
        var browser = LogIn();
        browser.Get("pass.aspx");
        // Adding the same user name a second time must be refused with 用户名存在.
        Assert.Contains("alert('添加成功！')", browser.Post(Click("Button1", "TextBox1", "editor", "TextBox2", "pw1")));
        Assert.Contains("alert('用户名存在！')", browser.Post(Click("Button1", "TextBox1", "editor", "TextBox2", "pw1")));
        browser.Post(Click("DataList1$ctl00$Button3"));
        browser.Post(Click("DataList1$ctl00$Button5", "DataList1$ctl00$TextBox5", "pw2"));
        // LogIn asserts success, so this proves that the edited password pw2 works.
        LogIn("editor", "pw2");
        string html = browser.Post(Click("DataList1$ctl00$Button4"));
        // Only the markup from DataList1 on is searched, so the name appearing elsewhere on the
        // page does not count.
        Assert.DoesNotContain("editor", html.Substring(html.IndexOf("id=\"DataList1\"")));
    }
}
