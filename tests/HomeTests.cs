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
        Assert.Contains("<a href=\"NewsShow.aspx?id=1\">全国春运开始</a>", html);
        Assert.Contains("src=\"images/nonebig.gif\"", html);
        Assert.Contains("国内新闻</a></h2><ul><li><span>[12-02]</span> ● <a href=NewsShow.aspx?id=2>城市新建公园开放</a>", html);
        Assert.Contains(">示例链接</a>", html);
    }
}
