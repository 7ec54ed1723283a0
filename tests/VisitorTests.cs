/*
 * Checks the public pages as anonymous visitors. Each test has its own Browser and so its own
 * session. The tests cover article views and neighbours, comments posted with OCR-read captchas,
 * the comment page and its pager, class, board and search listings with their paging, and the
 * redirect for unknown ids. Number pulls the integer a pattern captures, and Text strips tags so
 * paging text can be matched across markup. The counts they expect rest on the seeded data and on
 * what the other tests of the shared site add.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

[Collection("site")]
public class VisitorTests
{
    static int Number(string html, string pattern)
    {
        // When the pattern is not found the group is empty, so int.Parse throws and fails the
        // test.
        return int.Parse(Regex.Match(html, pattern).Groups[1].Value);
    }

    static string Text(string html)
    {
        // Removes every tag, so text split across elements such as 第1页(共2页，9条) can be matched as
        // one string.
        return Regex.Replace(html, "<[^>]*>", "");
    }

    [Fact]
    public void ReadingAnArticleCountsAView()
    {
        var browser = new Browser();
        // Each view of the article is expected to raise its count by one, so the second read must
        // show the first count plus 1.
        int first = Number(browser.Get("NewsShow.aspx?id=2"), "人气：(\\d+)");
        string html = browser.Get("NewsShow.aspx?id=2");
        Assert.Equal(first + 1, Number(html, "人气：(\\d+)"));
        Assert.Contains("<h1>城市新建公园开放</h1>", html);
        Assert.Contains("国内新闻 -> 社会", html);
        Assert.Contains("href=\"NewsShow.aspx?id=3\">新一代手机发布</a>", html);
        Assert.Contains("href=\"NewsShow.aspx?id=1\">全国春运开始</a>", html);
    }

    [Fact]
    public void PostingACommentOnTheArticlePageFiltersAndEscapesIt()
    {
        var browser = new Browser();
        browser.Get("NewsShow.aspx?id=1");
        // Pins the exact output: < becomes &lt, > becomes &gt, the space becomes &nbsp, and the
        // two-character filtered word becomes two asterisks.
        string html = browser.PostWithCaptcha("TextBox2", new Dictionary<string, string> { { "TextBox1", "读者" }, { "TextBox3", "<b>好</b> 笨蛋" }, { "Button1", "发表评论" } });
        Assert.Contains("<b>读者</b>", html);
        Assert.Contains("&ltb&gt好&lt/b&gt&nbsp**", html);
        // A count of 1 holds only while no other test comments on article 1.
        Assert.Contains("评论：1", browser.Get("NewsShow.aspx?id=1"));
    }

    [Fact]
    public void AWrongCaptchaIsRefused()
    {
        var browser = new Browser();
        browser.Get("NewsShow.aspx?id=2");
        string code = browser.ReadCaptcha();
        string html = browser.Post(new Dictionary<string, string> { { "TextBox1", "路人" }, { "TextBox3", "不会出现" }, { "TextBox2", code + "1" }, { "Button1", "发表评论" } });
        Assert.Contains("alert('验证码不对！')", html);
        Assert.DoesNotContain("不会出现", browser.Get("Comment.aspx?id=2"));
        // Fresh browsers that never fetch the image post an empty answer, which must be refused on
        // both pages.
        foreach (string page in new[] { "NewsShow.aspx?id=2", "Comment.aspx?id=2" })
        {
            browser = new Browser();
            browser.Get(page);
            Assert.Contains("alert('验证码不对！')", browser.Post(new Dictionary<string, string> { { "TextBox1", "路人" }, { "TextBox3", "不会出现" }, { "TextBox2", "" }, { "Button1", "发表评论" } }));
        }
    }

    [Fact]
    public void CommentsPagePostsAndPagesComments()
    {
        var browser = new Browser();
        browser.Get("Comment.aspx?id=3");
        var form = new Dictionary<string, string> { { "TextBox1", "网友" }, { "TextBox3", "第1条 badword" }, { "Button1", "发表评论" } };
        // The seven-letter word badword becomes seven asterisks.
        Assert.Contains("第1条&nbsp*******", browser.PostWithCaptcha("TextBox2", form));
        // form still holds the captcha answer that PostWithCaptcha stored in TextBox2, so these
        // twenty posts send that same answer.
        for (int i = 2; i <= 21; i++)
        {
            form["TextBox3"] = "第" + i + "条";
            browser.Post(form);
        }
        Assert.Contains("Comment.aspx?id=3\">更多评论</a>", browser.Get("NewsShow.aspx?id=3"));

        string html = browser.Get("Comment.aspx?id=3");
        // With 21 comments, the first page shows the newest ones up to 第21条 but not 第1条; 第1条 is
        // not part of 第21条, so the checks cannot be confused.
        Assert.Contains("共有评论:21条", html);
        Assert.Contains("第21条", html);
        Assert.DoesNotContain("第1条", html);
        // Posts the pager's event as its page-2 link would; that page must hold only the oldest
        // comment. 第2条 is not part of 第20条.
        html = browser.Post(new Dictionary<string, string> { { "__EVENTTARGET", "AspNetPager1" }, { "__EVENTARGUMENT", "2" } });
        Assert.Contains("第1条", html);
        Assert.DoesNotContain("第2条", html);
    }

    [Fact]
    public void ClassPageListsItsBoardsAndTheirNews()
    {
        string html = new Browser().Get("Class.aspx?id=2");
        // ASP.NET writes the title over three lines with a tab, and removing \r lets the check
        // match on either kind of line ending.
        Assert.Contains("<title>\n\t科技新闻-小站新闻-每日新闻\n</title>", html.Replace("\r", ""));
        Assert.Contains("<a href=\"News.aspx?id=5\">互联网</a></h2><ul><li><span>[2026-12-03]</span> ● <a href=NewsShow.aspx?id=3>新一代手机发布</a>", html);
    }

    [Fact]
    public void BoardPageListsItsNewsEightToAPage()
    {
        var browser = new Browser();
        string html = browser.Get("News.aspx?id=3");
        Assert.Contains("国内新闻-> 时政", html);
        // Board 3 holds 9 articles at 8 to a page, which gives 2 pages, with 9 - 8 = 1 article on
        // the second.
        Assert.Contains("第1页(共2页，9条)", Text(html));
        Assert.Equal(8, Regex.Matches(html, "作者：").Count);
        // Hyperlink3 is followed as the link to the next page, and that page must be page 2.
        html = browser.Get(Regex.Match(html, "<a id=\"Hyperlink3\" href=\"([^\"]*)\"").Groups[1].Value);
        Assert.Contains("第2页", html);
        Assert.Single(Regex.Matches(html, "作者："));
        Assert.Contains(">全国春运开始</a>", html);
    }

    [Fact]
    public void SearchByTitleAndByContentPagesFiveToAPage()
    {
        var browser = new Browser();
        browser.Get("");
        string html = browser.Post(new Dictionary<string, string> { { "DropDownList1", "1" }, { "TextBox1", "春运" }, { "Button1", "搜索" } });
        Assert.Contains("query.aspx", browser.Url.ToString());
        // Nine title matches at 5 to a page give 2 pages: 5 on the first, then 9 - 5 = 4.
        Assert.Contains("第1页(共2页，9条)", Text(html));
        Assert.Equal(5, Regex.Matches(html, "NewsShow.aspx").Count);
        // The href is HTML-encoded, and Get sends the path as given, so &amp; is turned back into
        // & by hand.
        html = browser.Get(Regex.Match(html, "<a id=\"Hyperlink3\" href=\"([^\"]*)\"").Groups[1].Value.Replace("&amp;", "&"));
        Assert.Contains("第2页", html);
        Assert.Equal(4, Regex.Matches(html, "NewsShow.aspx").Count);

        browser.Get("Class.aspx?id=1");
        // On the class page the search box sits inside the Search1 user control, so its fields
        // carry the Search1$ prefix.
        html = browser.Post(new Dictionary<string, string> { { "Search1$DropDownList1", "2" }, { "Search1$TextBox1", "航空公司" }, { "Search1$Button1", "搜索" } });
        Assert.Contains("(共1页，1条)", Text(html));
        Assert.Contains(">春运航班增加</a>", html);
    }

    [Fact]
    public void PagesWithoutAKnownIdSendTheVisitorHome()
    {
        var browser = new Browser();
        // Both a missing id and an id with no article must send the visitor back to Default.aspx.
        foreach (string page in new[] { "NewsShow.aspx", "Class.aspx", "News.aspx", "NewsShow.aspx?id=999" })
            Assert.Contains("alert('ID传输错误！');location.href='Default.aspx';", browser.Get(page));
    }
}
