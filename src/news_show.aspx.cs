/*
 * Renders one news article with its category path, page head, neighbouring articles, related lists
 * and latest comments, and accepts new comments. Page_Load parses the id query into newsId, which
 * bind1 and AddHit rely on. On first load it binds the article, adds one hit, sets next and
 * previous links, binds pictured and same-class lists, and calls pinlun. Button1_Click checks the
 * session code, inserts the masked and encoded comment, raises the article's comment counter and
 * rebinds through pinlun in its finally block.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class news_show : System.Web.UI.Page //只有在后台代码文件中显示声明类
{
    /// <summary>
    /// Set in Page_Load from the parsed query id, so bind1 and AddHit must run after that
    /// assignment.
    /// </summary>
    private String newsId; //文章的ID
    protected void Page_Load(object sender, EventArgs e)
    {

         // A missing id only writes the alert script; no query runs and the controls stay unbound.
         if (Request.QueryString["id"] == null)
         {
             Response.Write("<script>alert('ID传输错误！');location.href='Default.aspx';</script>");
         }
         else
         {
             string strsql = "select W_WebSiteName,W_Webtitle,W_WebSiteKeyword,W_WebSiteIntr from config";
             DataSet dss = DataAccess.GDS(strsql);


             // int.Parse throws on a non-numeric id, so only a number reaches the queries; 012
             // becomes 12.
             newsId = int.Parse(Request.QueryString["id"]).ToString();
             string sqlNews = "select * from news where id=" + newsId;
             DataSet datasetNews = DataAccess.GDS(sqlNews);
             if (datasetNews.Tables[0].Rows.Count == 0)
             {
                 Response.Write("<script>alert('ID传输错误！');location.href='Default.aspx';</script>");
                 return;
             }
             // classid and boardid both index the type table: class_name comes from the classid
             // row and board_name from the boardid row, joined into the Label1 path.
             string classid = datasetNews.Tables[0].Rows[0]["classid"].ToString();
             string boardid = datasetNews.Tables[0].Rows[0]["boardid"].ToString();

             Label2.Text = datasetNews.Tables[0].Rows[0]["title"].ToString();

             string SqlClass = "select * from type where id=" + classid;
             DataSet datasetClass = DataAccess.GDS(SqlClass);
             string SqlBoard = "select * from type where id=" + boardid;
             DataSet datasetBoard = DataAccess.GDS(SqlBoard);

             string SqlNews2 = "select title from news where id=" + newsId;
             DataSet datasetNews2 = DataAccess.GDS(SqlNews2);
             string title = datasetNews2.Tables[0].Rows[0]["title"].ToString();



             this.Label1.Text = datasetClass.Tables[0].Rows[0]["class_name"].ToString()
                 + " -> " + datasetBoard.Tables[0].Rows[0]["board_name"].ToString();
             string classname = datasetClass.Tables[0].Rows[0]["class_name"].ToString();

             //设置页头

             HtmlHead head = Header;
             // The page title joins article title, class name, site name and tagline with hyphens;
             // keywords append the class name to the site keywords.
             head.Title = title + "-" + classname + "-" + dss.Tables[0].Rows[0]["W_WebSiteName"].ToString() + "-" + dss.Tables[0].Rows[0]["W_Webtitle"].ToString();
             HtmlMeta keywords = new HtmlMeta();
             keywords.Name = "Keywords";
             keywords.Content = (dss.Tables[0].Rows[0]["W_WebSiteKeyword"].ToString()+"-"+classname);
             head.Controls.Add(keywords);
             HtmlMeta description = new HtmlMeta();
             description.Name = "Description";
             description.Content = dss.Tables[0].Rows[0]["W_WebSiteIntr"].ToString();
             head.Controls.Add(description);

             // These steps run only on the first request, so the hit counter rises once per view
             // and not again on the comment postback.
             if (!IsPostBack)
             {
                 bind1();//数据绑定
                 // bind1 reads the row before this update, so any hklick value it shows is the
                 // count before this view.
                 AddHit();//浏览数加1
                 ShowNextArticle();//下一篇
                 ShowPreviousArticle();//上一篇
                 //推荐新闻
                 string strsql1 = "select TOP 6 * from news where picurl<>'' order by id desc";
                 DataSet ds2 = DataAccess.GDS(strsql1);
                 DataList4.DataSource = ds2;
                 DataList4.DataBind();
                 // Lists the ten newest articles sharing this article's classid.
                 string strsql2 = "select TOP 10 * from news where classid='" + classid + "' order by id desc";
                 DataSet ds3 = DataAccess.GDS(strsql2);
                 DataList1.DataSource = ds3;
                 DataList1.DataBind();
                 pinlun();//评论
             }
         }
    }
    /// <summary>
    /// 数据绑定
    /// </summary>
    private void bind1()
    {
        string strsql = "select * from news where id = " + newsId;
        Repeater1.DataSource = DataAccess.GDS(strsql);
        Repeater1.DataBind(); 
    }

    /// <summary>
    /// 浏览数加1
    /// </summary>

    private void AddHit()
    {
        string strsql = "update news set hklick=hklick + 1 where id = " + newsId;
        DataAccess.Dsql(strsql);
    }
    //统计每类文章总数
    public string TotalArticle(string strsql)
    {
        string count = null;
        System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
        myConnection.Open();
        System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(strsql, myConnection);
        System.Data.SqlClient.SqlDataReader Sqldr = myCommand.ExecuteReader();
        if (Sqldr.Read())
        {
            count = Sqldr["newsid"].ToString();
        }
        else
        {
            count = "0";
        }
        Sqldr.Close();
        myConnection.Close();
        return count;
    }
    public void pinlun()
    {
        // Shows the five newest comments by their data column, and links to Comment.aspx only when
        // the total exceeds five; with exactly five the link is hidden.
        string id = int.Parse(Request.QueryString["id"]).ToString();
        string SQL = "select TOP 5 * from Comment where newsid='" + id + "' order by data desc";
        DataSet dataset = DataAccess.GDS(SQL);

        DataList2.DataSource = dataset;
        DataList2.DataBind();

        string newsCount = "select Count(ID) As newsid from Comment Where newsid='" + id + "'";

        string newsid = TotalArticle(newsCount);
        // TotalArticle returns the count as text, so it is converted back to an int; COUNT without
        // grouping yields one row, so the text is a number.
        int count = System.Convert.ToInt32(newsid);

        if (count > 5)
        {
            HyperLink3.Text = "更多评论";
            HyperLink3.NavigateUrl = "Comment.aspx?id=" + id + "";
        }
        else
        {
            HyperLink3.Visible = false;
        }
    }

    //---------------------------下一篇新闻
    public void ShowNextArticle()
    {
        string id = int.Parse(Request.QueryString["id"]).ToString();

        System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
        myConnection.Open();
        // Next means the smallest id above the current one, so gaps left by deleted ids are
        // skipped; the previous query mirrors this with the largest id below it.
        System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand("select top 1 title,id from news  where id>'" + id + "' order by id asc", myConnection);
        System.Data.SqlClient.SqlDataReader myDataReader = myCommand.ExecuteReader();

        if (myDataReader.Read())
        {
            // Titles are trimmed to 20 characters plus "..." by SubStr.
            HyperLink1.Text = SubStr(myDataReader["title"].ToString(), 20);
            HyperLink1.NavigateUrl = "NewsShow.aspx?id=" + myDataReader["id"].ToString();
        }
        else
        {
            // With no later article the link gets only the placeholder text and no URL.
            HyperLink1.Text = "没有下一篇！";
        }
        myCommand.Dispose();
        myConnection.Close();

    }
    //----------------------------上一篇新闻
    public void ShowPreviousArticle()
    {
        string id = int.Parse(Request.QueryString["id"]).ToString();

        System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
        myConnection.Open();
        System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand("select top 1 title,id from news  where id<'" + id + "' order by id desc", myConnection);
        System.Data.SqlClient.SqlDataReader myDataReader = myCommand.ExecuteReader();


        if (myDataReader.Read())
        {
            HyperLink2.Text = SubStr(myDataReader["title"].ToString(), 20);
            HyperLink2.NavigateUrl = "NewsShow.aspx?id=" + myDataReader["id"].ToString();
        }
        else
        {
            HyperLink2.Text = "没有上一篇！";
        }
        myCommand.Dispose();
        myConnection.Close();

    }
    /// <summary>
    /// 截取字符串
    /// </summary>
    /// <param name="sString"></param>
    /// <param name="nLeng"></param>
    /// <returns></returns>
    public string SubStr(string sString, int nLeng)
    {
        string sNewStr;
        // A 30-character title with nLeng 20 comes back as its first 20 characters followed by
        // "...".
        if (sString.Length <= nLeng)
        {
            return sString;
        }
        sNewStr = sString.Substring(0, nLeng);
        sNewStr = sNewStr + "...";
        return sNewStr;

    }

    //发表评论
    protected void Button1_Click(object sender, EventArgs e)
    {
        // The code is compared case-sensitively with Session["CheckCode"]; a missing session value
        // is null and never matches the textbox text.
        if (TextBox2.Text != (string)Session["CheckCode"])
        {
            Response.Write("<script>alert('验证码不对！');</script>");
        }
        else
        {
            try
            {

                string id = int.Parse(Request.QueryString["id"]).ToString();

                // Masking runs before encoding, so bad words are matched in the raw text; this
                // page's repHtml also removes semicolons.
                string username = repHtml(FilterBadWords(TextBox1.Text));
                string content = repHtml(FilterBadWords(TextBox3.Text));
                //获取用户IP

                string ip = Request.UserHostAddress;

                string SQLStr = "insert into Comment (username,conent,ip,newsid)" + "values('" + username + "','" + content + "','" + ip + "','" + id + "')";
                DataAccess.Dsql(SQLStr);
                // The pinglun counter is raised only after the insert call returns without an
                // exception; if the insert throws, control jumps to the catch and this step is
                // skipped.
                string sqlpinlun = "update news set pinglun=pinglun+1 where id=" + id + "";
                DataAccess.Dsql(sqlpinlun);
            }
            catch (Exception ex)
            {
                // Single quotes in the exception message are escaped so the alert's single-quoted
                // JavaScript string stays intact.
                Response.Write("<script>alert('提示：" + ex.Message.Replace("'", "\\'") + "');</script>");
            }
            finally
            {
                //清空文本框
                TextBox1.Text = null;
                TextBox2.Text = null;
                TextBox3.Text = null;
                // Rebinding in finally refreshes the five newest comments and the more-comments
                // link after either outcome.
                pinlun();
            }
        }
    }
    //刷新验证码
    protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
    {

        ImageButton1.ImageUrl = "~/include/checkcode.aspx";


    }
    /// <summary>
    /// 屏蔽脏话
    /// </summary>
    protected string FilterBadWords(string msg)
    {
        
        string strsql = "select W_WorryNeed from config";
        DataSet ds = DataAccess.GDS(strsql);
        // Only the first config row is read; the list is split on '|' and empty pieces are
        // dropped.
        string badwords = ds.Tables[0].Rows[0]["W_WorryNeed"].ToString();
        //读取数据库中关键字
        string[] words = badwords.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);//分割关键字
        for (int i = 0; i < words.Length; i++)//循环关键字字符串数组
        {
            // Each match becomes as many asterisks as the word is long, so a four-character word
            // turns into ****; matching is case-sensitive.
            msg = msg.Replace(words[i], new string('*', words[i].Length));
        }
        return msg;
    }
    /// <summary>
    /// 代码清理工具
    /// </summary>
    public static string repHtml(string strContent)
    {
        // & is encoded first so later entities are not re-encoded; single quotes and semicolons
        // are removed, and newlines become <br /> only after < and > were encoded, so those tags
        // stay markup.
        strContent = strContent.Replace("&", "&amp");
        strContent = strContent.Replace("'", "");//去除单引号
        strContent = strContent.Replace("<", "&lt");
        strContent = strContent.Replace(">", "&gt");
        strContent = strContent.Replace("chr(60)", "&lt");
        strContent = strContent.Replace("chr(37)", "&gt");
        strContent = strContent.Replace("\"", "&quot");
        strContent = strContent.Replace(";", "");
        strContent = strContent.Replace("\n", "<br />");
        strContent = strContent.Replace(" ", "&nbsp");
        return strContent;
    }
 
}
