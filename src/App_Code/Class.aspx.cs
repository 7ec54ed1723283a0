/*
 * Renders a category page for the type row named by the id query string. Page_Load checks that id,
 * puts the category name and site-wide config text into the title and meta tags on every request,
 * and on first load binds the category's child type rows before calling bind2. bind2 reads the id
 * again on its own to fill the most-clicked and picture news lists. newsclass and SubStr are
 * public helpers that build an HTML list of a board's latest titles.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;

public class _Class : System.Web.UI.Page
{
    protected top Top1;
    protected Label Label4;
    protected DataList DataList1;
    protected search Search1;
    protected DataList DataList2;
    protected DataList DataList4;
    protected bottom bottom;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {

        // Without an id the page writes an alert script that sends the browser to Default.aspx;
        // the rest of the page still renders with its head untouched.
        if (Request.QueryString["id"] == null)
        {
            Response.Write("<script>alert('ID传输错误！');location.href='Default.aspx';</script>"); 
        }
        else
        {
            //设置SEO信息
            string sql0 = "select W_WebSiteName,W_Webtitle,W_WebSiteKeyword,W_WebSiteIntr from config";
            DataSet ds0 = DataAccess.GDS(sql0);
            int classId;
            // A non-numeric id parses to 0, so only digits reach the SQL text; the row count check
            // below covers ids with no type row.
            int.TryParse(Request.QueryString["id"], out classId);
            string cid = classId.ToString();
            string sql1 = "select * from type where id=" + cid + "";
            DataSet ds1 = DataAccess.GDS(sql1);
            if (ds1.Tables[0].Rows.Count == 0)
            {
                Response.Write("<script>alert('ID传输错误！');location.href='Default.aspx';</script>");
                return;
            }

            //页面顶部路径
            Label4.Text = ds1.Tables[0].Rows[0]["class_name"].ToString();
            string newstitle = ds1.Tables[0].Rows[0]["class_name"].ToString();//动态关键字
            HtmlHead head = Header;

            // Example: class name News, site name A and site title B give the title News-A-B.
            head.Title = newstitle + "-" + ds0.Tables[0].Rows[0]["W_WebSiteName"].ToString() + "-" + ds0.Tables[0].Rows[0]["W_Webtitle"].ToString();  //动态关键字，对应数据库值一定要对应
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
                //左边新闻栏目
                string SQLStr1 = "select TOP 9 * from type where classid=" + cid + " order by id desc";
                DataSet ds2 = DataAccess.GDS(SQLStr1);
                DataList1.DataSource = ds2;
                DataList1.DataBind();
                bind2();
            }
        }
    }

    private void bind2()
    {
        int classId;
        int.TryParse(Request.QueryString["id"], out classId);
        string cid = classId.ToString();
        // Ranks this category's news by hklick, highest first, keeping 15; the picture list below
        // keeps the 8 newest rows whose picurl is not empty.
        string SQLStr = "select top 15 id,title,hklick from news where classid=" + cid + " order by hklick desc";

        DataList2.DataSource = DataAccess.GDS(SQLStr);
        DataList2.DataBind();

        string SQLSt = "select TOP 8 id,title,picurl from news where picurl<>'' and classid=" + cid + " order by id desc";
        DataSet ds = DataAccess.GDS(SQLSt);

        DataList4.DataSource = ds;
        DataList4.DataBind();
    }


    public string newsclass(int id)
    {
        // m starts as null, so a board with no news returns null, not an empty string.
        string m = null;
        SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
        conn.Open();

        // The int is wrapped in quotes and compared with boardid as text; id 7 gives boardid='7'.
        SqlCommand cmd = new SqlCommand("select TOP 10 id,title,data from news where boardid='" + id + "'" + " order by id desc", conn);
        SqlDataReader odr = cmd.ExecuteReader();
        while (odr.Read())
        {
            m += "<li><span>[" + Convert.ToDateTime(odr["data"]).ToString("yyyy-MM-dd") + "]</span> ● <a href=NewsShow.aspx?id=" + odr["ID"].ToString() + ">" + SubStr(odr["title"].ToString(), 45) + "</a></li> \n ";
        }
        odr.Close();
        conn.Close();

        return m;
    }


    /// <summary>
    /// A 50-character title with nLeng 45 comes back as its first 45 characters plus ..., 48 in
    /// all; titles of 45 or fewer are returned unchanged.
    /// </summary>
    public string SubStr(string sString, int nLeng)  //截字
    {
        if (sString.Length <= nLeng)
        {
            return sString;
        }

        string sNewStr = sString.Substring(0, nLeng);

        sNewStr = sNewStr + "...";

        return sNewStr;
    }
}
