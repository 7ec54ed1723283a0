/*
 * Shows the paged news list of one board. The id query string names a type row (the board), and
 * that row's classid points to its parent type row (the class). Page_Load reads both rows and the
 * config row to build the breadcrumb, title and meta tags on every request. On first load it calls
 * bind1 for the board's news, eight per page with first, previous, next and last links, and bind2
 * for site-wide lists. The current page exists only in the Page query string, so each page change
 * is a new request to a built URL.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public class NewsPage : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected top Top1;
    protected Label Label4;
    protected DataList DataList1;
    protected HyperLink HyperLink1;
    protected HyperLink Hyperlink2;
    protected HyperLink Hyperlink3;
    protected HyperLink Hyperlink4;
    protected Label Label1;
    protected Label Label2;
    protected Label Label3;
    protected search Search1;
    protected DataList DataList2;
    protected DataList DataList4;
    protected bottom bottom;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["id"] == null)
        {
            Response.Write("<script>alert('ID传输错误！');location.href='Default.aspx';</script>");
        }
        else
        {
            //设置SEO信息
            string sql0 = "select W_WebSiteName,W_Webtitle,W_WebSiteKeyword,W_WebSiteIntr from config";
            DataSet ds0 = DataAccess.GDS(sql0);
            int boardId;
            int.TryParse(Request.QueryString["id"], out boardId);
            string bid = boardId.ToString();
            string sql1 = "select * from type where id=" + bid;
            DataSet ds1 = DataAccess.GDS(sql1);
            if (ds1.Tables[0].Rows.Count == 0)
            {
                Response.Write("<script>alert('ID传输错误！');location.href='Default.aspx';</script>");
                return;
            }
            // The board's classid is the id of its parent class row, which is read from type again
            // to get class_name.
            string cid = ds1.Tables[0].Rows[0]["classid"].ToString();
            string sql2 = "select * from type where id=" + cid;
            DataSet ds2 = DataAccess.GDS(sql2);

            //页面顶部路径
            Label4.Text = ds2.Tables[0].Rows[0]["class_name"].ToString() + "-> " + ds1.Tables[0].Rows[0]["board_name"].ToString();
            string newstitle = ds1.Tables[0].Rows[0]["board_name"].ToString();//动态关键字
            HtmlHead head = Header;

            head.Title = newstitle + "-" + ds2.Tables[0].Rows[0]["class_name"].ToString() + "-" + ds0.Tables[0].Rows[0]["W_WebSiteName"].ToString() + "-" + ds0.Tables[0].Rows[0]["W_Webtitle"].ToString();
            HtmlMeta meta = new HtmlMeta();
            meta.Name = "Keywords";
            meta.Content = ds0.Tables[0].Rows[0]["W_WebSiteKeyword"].ToString() + "-" + newstitle;
            head.Controls.Add(meta);
            HtmlMeta meta2 = new HtmlMeta();
            meta2.Name = "Description";
            meta2.Content = ds0.Tables[0].Rows[0]["W_WebSiteIntr"].ToString();
            head.Controls.Add(meta2);

            if (!IsPostBack)
            {
                bind1();
                bind2();
            }
        }
    }

    private void bind1()
    {
        string SQLStr1;
        if (Request.QueryString["id"] == null)
        {
            SQLStr1 = "select id,title,contents,oAuthor,data,hklick from news";
        }
        else
        {
            // Uses the raw id text with single quotes doubled, matched as a string against
            // boardid, rather than the number parsed in Page_Load.
            string bid = Request["id"].ToString().Replace("'", "''");
            SQLStr1 = "select id,title,contents,oAuthor,data,hklick from news where boardid='" + bid + "' order by id desc";
        }
        PagedDataSource pds = new PagedDataSource();

        pds.DataSource = DataAccess.GDS(SQLStr1).Tables[0].DefaultView;

        pds.AllowPaging = true;

        // The row count does not depend on PageSize, so reading it first gives the same value;
        // PageCount is read after PageSize is set, so 17 rows at 8 per page give 3 pages.
        int totalcount = pds.DataSourceCount;//记录总数
        pds.PageSize = 8;//页面条数

        int totalpage = pds.PageCount;//页码总数

        Label2.Text = "(共" + totalpage + "页，";
        Label3.Text = totalcount + "条)";

        int CurrentPage;
        // A missing, non-numeric or below-1 Page value falls back to page 1.
        if (!int.TryParse(Request.QueryString["Page"], out CurrentPage) || CurrentPage < 1)
            CurrentPage = 1;
        pds.CurrentPageIndex = CurrentPage - 1;//PageIndex是从零开始的
        Label1.Text = "第" + CurrentPage.ToString() + "页";
        // Links are set only where they lead somewhere: on the first page HyperLink1 and
        // Hyperlink2 get no NavigateUrl, and on the last page Hyperlink3 and Hyperlink4 get none.
        // Each URL is rebuilt from the current path, the numeric id and the target page.
        if (!pds.IsFirstPage)
        {
            Hyperlink2.NavigateUrl = Request.CurrentExecutionFilePath + "?id=" + Convert.ToInt32(Request.QueryString["id"]) + "&Page=" + Convert.ToString(CurrentPage - 1);
        }
        if (!pds.IsLastPage)
        {
            Hyperlink3.NavigateUrl = Request.CurrentExecutionFilePath + "?id=" + Convert.ToInt32(Request.QueryString["id"]) + "&Page=" + Convert.ToString(CurrentPage + 1);
        }
        if (!pds.IsFirstPage)
        {
            HyperLink1.NavigateUrl = Request.CurrentExecutionFilePath + "?id=" + Convert.ToInt32(Request.QueryString["id"]) + "&Page=1";
        }
        if (!pds.IsLastPage)
        {
            Hyperlink4.NavigateUrl = Request.CurrentExecutionFilePath + "?id=" + Convert.ToInt32(Request.QueryString["id"]) + "&Page=" + totalpage;
        }
        DataList1.DataSource = pds;
        DataList1.DataBind();
    }

    private void bind2()
    {
        // These two lists ignore the board: they rank all news by hklick (10 rows) and take the 6
        // newest rows that have a picurl.
        string SQLStr = "select top 10 id,title,hklick from news order by hklick desc";

        DataList2.DataSource = DataAccess.GDS(SQLStr);
        DataList2.DataBind();

        string SQLSt = "select TOP 6 id,title,picurl from news where picurl<>'' order by id desc";
        DataSet ds = DataAccess.GDS(SQLSt);

        DataList4.DataSource = ds;
        DataList4.DataBind();
    }
}
