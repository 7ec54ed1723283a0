/*
 * Checks, as an anonymous visitor, that the home page shows the seeded site name and keywords,
 * article 11 dated 12-11 both in the latest list and in its class block, the default picture and
 * the seeded link.
 */
using Xunit;

[Collection("site")]
public class HomeTests
{
    [Fact]
    public void HomePageShowsSiteNameNewsClassesAndLinks()
    {
        string html = new Browser().Get("");
        Assert.Contains("<title>", html);
        Assert.Contains("小站新闻-每日新闻", html);
        Assert.Contains("<meta name=\"Keywords\" content=\"新闻,资讯\"", html);
        Assert.Contains("<li>[12-11] <a href=\"NewsShow.aspx?id=11\">春运结束</a></li>", html);
        Assert.Contains("src=\"images/nonebig.gif\"", html);
        Assert.Contains("国内新闻</a></h2><ul><li><span>[12-11]</span> ● <a href=NewsShow.aspx?id=11>春运结束</a>", html);
        Assert.Contains(">示例链接</a>", html);
    }
}
