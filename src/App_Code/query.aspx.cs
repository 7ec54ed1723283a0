/*
 * Serves a news search page. With an id query string it searches news titles or contents for a
 * keyword and shows five rows per page in GridView1, with hand-built first, previous, next and
 * last links. Without an id it lists every news row and relies on GridView1's own paging through
 * postbacks handled by GridView1_PageIndexChanging. The head gets only site-wide config values,
 * set on every request. Search state lives in the query string: id picks the field, nid carries
 * the keyword and Page gives the page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


public class query : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected top Top1;
    protected GridView GridView1;
    protected HyperLink HyperLink1;
    protected HyperLink Hyperlink2;
    protected HyperLink Hyperlink3;
    protected HyperLink Hyperlink4;
    protected Label Label1;
    protected Label Label2;
    protected Label Label3;
    protected search Search1;
    protected bottom bottom;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {


        //设置SEO信息
        string sql = "select W_WebSiteName,W_WebSiteKeyword,W_WebSiteIntr from config";
        DataSet ds = DataAccess.GDS(sql);

        HtmlHead head = Header;

        head.Title = ds.Tables[0].Rows[0]["W_WebSiteName"].ToString();  //动态关键字，对应数据库值一定要对应
        HtmlMeta meta = new HtmlMeta();
        meta.Name = "Keywords";
        meta.Content = ds.Tables[0].Rows[0]["W_WebSiteKeyword"].ToString();
        head.Controls.Add(meta);
        HtmlMeta meta2 = new HtmlMeta();
        meta2.Name = "Description";
        meta2.Content = ds.Tables[0].Rows[0]["W_WebSiteIntr"].ToString();
        head.Controls.Add(meta2);


        if (!IsPostBack)
        {

            if (Request.QueryString["id"] != null)
            {
                bind();
            }
            else
            {
                bind1();

            }
        }
    }


    private void bind()
    {
        string SQLStr1;
        // nid is the keyword; a missing one becomes empty, so LIKE '%%' matches every row whose
        // field is not null. Single quotes are doubled for the SQL literal.
        string keyword = (Request.QueryString["nid"] ?? "").Replace("'", "''");
        // Only an id of exactly 1 searches titles; any other id searches contents.
        if (Request.QueryString["id"] == "1")
        {
            SQLStr1 = "SELECT * FROM news where  title like '%" + keyword + "%'  order by id desc";
        }
        else
        {
            SQLStr1 = "SELECT * FROM news where contents like '%" + keyword + "%' order by id desc";

        }
        PagedDataSource pds = new PagedDataSource();

        pds.DataSource = DataAccess.GDS(SQLStr1).Tables[0].DefaultView;

        pds.AllowPaging = true;

        int totalcount = pds.DataSourceCount;//记录总数
        // Five rows per page, so 12 matches give 3 pages.
        pds.PageSize = 5;//页面条数

        int totalpage = pds.PageCount;//页码总数

        Label2.Text = "(共" + totalpage + "页，";
        Label3.Text = totalcount + "条)";

        int CurrentPage;
        if (!int.TryParse(Request.QueryString["Page"], out CurrentPage) || CurrentPage < 1)
            CurrentPage = 1;
        pds.CurrentPageIndex = CurrentPage - 1;//PageIndex是从零开始的
        Label1.Text = "第" + CurrentPage.ToString() + "页";
        // The keyword is URL-encoded so spaces and other characters survive in the paging links,
        // which repeat id and nid so the next request runs the same search.
        string nid = Server.UrlEncode(Request.QueryString["nid"]);
        if (!pds.IsFirstPage)
        {

            Hyperlink2.NavigateUrl = Request.CurrentExecutionFilePath + "?id=" + Convert.ToInt32(Request.QueryString["id"]) + "&nid=" + nid + "&Page=" + Convert.ToString(CurrentPage - 1);
        }
        if (!pds.IsLastPage)
        {
            Hyperlink3.NavigateUrl = Request.CurrentExecutionFilePath + "?id=" + Convert.ToInt32(Request.QueryString["id"]) + "&nid=" + nid + "&Page=" + Convert.ToString(CurrentPage + 1);
        }
        if (!pds.IsFirstPage)
        {
            HyperLink1.NavigateUrl = Request.CurrentExecutionFilePath + "?id=" + Convert.ToInt32(Request.QueryString["id"]) + "&nid=" + nid + "&Page=" + "1";
        }
        if (!pds.IsLastPage)
        {
            Hyperlink4.NavigateUrl = Request.CurrentExecutionFilePath + "?id=" + Convert.ToInt32(Request.QueryString["id"]) + "&nid=" + nid + "&Page=" + totalpage + "";
        }
        GridView1.DataSource = pds;
        GridView1.DataBind();
    }

    private void bind1()
    {
        string SQLStr = "select * from news";
        GridView1.DataSource = DataAccess.GDS(SQLStr);
        GridView1.DataBind();
    }

    /// <summary>
    /// Sets the requested page and rebinds, because the grid's data source is not kept between
    /// requests; it always rebinds the unfiltered list through bind1.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        bind1();
    }
}
