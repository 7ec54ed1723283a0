/*
 * Shows one news item's header with a paged list of all its comments, and accepts new comments
 * guarded by a session check code. Page_Load loads the item by its numeric id query value and
 * fills its labels. On first load it also binds twenty recent items, the comment total and the
 * pager's record count, then calls DataListDataBind. That method reads the pager's current page,
 * and both the page-change handler and Button1_Click rebind through it. Posted names and texts
 * pass through FilterBadWords and then repHtml before insertion.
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
/// <summary>
/// Comment 的摘要说明
/// </summary>
public partial class Comment : System.Web.UI.Page //只有在后台代码文件中显示声明类
{
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // int.Parse throws on a missing or non-numeric id, so only a number reaches the SQL
        // strings below; an id of 007 becomes 7.
        string id = int.Parse(Request.QueryString["id"]).ToString();

        string strsql = "select * from news where id="+id;

        DataSet ds = DataAccess.GDS(strsql);

        // An unknown id writes the alert script and returns early, leaving the labels and lists
        // unbound.
        if (ds.Tables[0].Rows.Count == 0)
        {
            Response.Write("<script>alert('ID传输错误！');location.href='Default.aspx';</script>");
            return;
        }
        Page.Title=ds.Tables[0].Rows[0]["title"].ToString() + "-全部评论";
        
            HyperLink1.Text = ds.Tables[0].Rows[0]["title"].ToString();//新闻标题
            HyperLink1.NavigateUrl = "NewsShow.aspx?id=" + id + "";
            Label3.Text = ds.Tables[0].Rows[0]["data"].ToString();
            Label4.Text = "来源:" + ds.Tables[0].Rows[0]["oSource"].ToString();
            Label5.Text = "作者:" + ds.Tables[0].Rows[0]["oAuthor"].ToString();
            Label6.Text = "人气:" + ds.Tables[0].Rows[0]["hklick"].ToString() + "人";
            if (!Page.IsPostBack)
            {
                strsql = "select TOP 20 * from news order by id desc";//推荐新闻20條
                DataSet ds2 = DataAccess.GDS(strsql);
                DataList1.DataSource = ds2;
                DataList1.DataBind();

                string newsCount = "select Count(ID) As newsid from Comment Where newsid='" + id + "'";

                // The count query aliases COUNT(ID) as newsid because TotalArticle reads its
                // result from a column of that name.
                string newsid = TotalArticle(newsCount);
                Label12.Text = "共有评论:" + newsid + "条";

                //连接数据库
                System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
                myConnection.Open();
                System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
                myCommand.Connection = myConnection;
                myCommand.CommandText = "select count(*) from Comment where  newsid=" + id;
                AspNetPager1.PageSize = 20;//设置每页显示数
                // PageSize and RecordCount are set before DataListDataBind, which derives its row
                // offset from PageSize and CurrentPageIndex.
                AspNetPager1.RecordCount = (int)myCommand.ExecuteScalar();//获取总记录数
                myConnection.Close();//关闭数据库



                DataListDataBind();//数据绑定
            }
    }
    //统计每类文章总数
    public string TotalArticle(string strsql)
    {
        string count = null;
        // Returns the first row's newsid column of any query as text, or "0" when no row comes
        // back; a COUNT query without grouping yields exactly one row.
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
    //数据绑定
    private void DataListDataBind()
    {
        string id = int.Parse(Request.QueryString["id"]).ToString();
        System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
        SqlDataAdapter myComm = new SqlDataAdapter("select * from Comment where newsid='" + id + "' order by id desc", myConnection);
        DataSet myDataSet = new DataSet();
        // Fill skips PageSize*(CurrentPageIndex-1) rows and keeps the next PageSize, so with page
        // index 3 and size 20 it skips 40 rows and returns rows 41 to 60 of the newest-first list.
        myComm.Fill(myDataSet, AspNetPager1.PageSize * (AspNetPager1.CurrentPageIndex - 1), AspNetPager1.PageSize, "Comment");
        DataList2.DataSource = myDataSet.Tables["Comment"];
        DataList2.DataBind();
    }
    //指定分页控件事件，当页数更改时重新绑定数据。
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        // Comments are rebound with the pager's new page index before the rewrite pattern is
        // reset.
        DataListDataBind();
        string id = Request.QueryString["id"].ToString();

        AspNetPager1.UrlRewritePattern = "~/Comment.aspx?id=" + id + "";
    }
    //发表评论
    protected void Button1_Click(object sender, EventArgs e)
    {

        // Session["CheckCode"] is compared case-sensitively; when the session holds no code it is
        // null and never equals the textbox text.
        if (TextBox2.Text != (string)Session["CheckCode"])
        {
            Response.Write("<script>alert('验证码不对！');</script>");
        }
        else
        {
            try
            {
                string id = int.Parse(Request.QueryString["id"]).ToString();

                // Bad words are masked before repHtml runs, so they are matched in the raw text
                // rather than in its encoded form.
                string username = repHtml(FilterBadWords(TextBox1.Text));
                string content = repHtml(FilterBadWords(TextBox3.Text));
                //获取用户IP

                string ip = Request.UserHostAddress;


                string SQLStr = "insert into Comment (username,conent,ip,newsid)" + "values('" + username + "','" + content + "','" + ip + "','" + id + "')";
                DataAccess.Dsql(SQLStr);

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
                // The finally block clears the inputs and rebinds the current page whether the
                // insert succeeded or threw.
                TextBox2.Text = null;
                TextBox3.Text = null;
                DataListDataBind();
            }
        }
    }
    /// <summary>
    /// 屏蔽脏话
    /// </summary>

    protected string FilterBadWords(string msg)
    {

        string strsql = "select W_WorryNeed from config";
        DataSet ds = DataAccess.GDS(strsql);
        // Only the first config row is read; its W_WorryNeed value is split on '|', and empty
        // pieces such as those from a||b are dropped.
        string badwords = ds.Tables[0].Rows[0]["W_WorryNeed"].ToString();
        //读取数据库中关键字
        string[] words = badwords.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);//分割关键字
        for (int i = 0; i < words.Length; i++)//循环关键字字符串数组
        {
            // Each match becomes as many asterisks as the word is long, so a three-character word
            // turns into ***; replacements are case-sensitive and run in list order.
            msg = msg.Replace(words[i], new string('*', words[i].Length));
        }
        return msg;

    }
    //刷新验证码
    protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
    {

        ImageButton1.ImageUrl = "~/include/checkcode.aspx";


    }
    //代码清理工具
    public static string repHtml(string strContent)
    {
        // & is encoded first so that the entities added by the later steps are not encoded again;
        // single quotes are removed outright, which also keeps them out of the quoted INSERT
        // values.
        strContent = strContent.Replace("&", "&amp");
        strContent = strContent.Replace("'", "");//去除单引号
        strContent = strContent.Replace("<", "&lt");
        strContent = strContent.Replace(">", "&gt");
        strContent = strContent.Replace("chr(60)", "&lt");
        strContent = strContent.Replace("chr(37)", "&gt");
        strContent = strContent.Replace("\"", "&quot");
        strContent = strContent.Replace(";", ";");
        // Newlines become <br /> only after < and > were encoded, so these added tags survive as
        // markup.
        strContent = strContent.Replace("\n", "<br />");
        strContent = strContent.Replace(" ", "&nbsp");
        return strContent;
    }
}
