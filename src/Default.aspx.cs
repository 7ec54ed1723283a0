/*
 * Builds the home page. On first load it sets the title and meta tags from the first config row
 * and binds five lists: the latest news, the most-clicked news with pictures, the categories and
 * the text and logo links. newsindex renders the ten newest items of one class as <li> HTML,
 * cutting titles with SubStr. Button1_Click forwards the chosen search option and the URL-encoded
 * search text to query.aspx.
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

public partial class _Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
              if (!Page.IsPostBack)
              {
                  string strsql = "select W_WebSiteName,W_Webtitle,W_WebSiteKeyword,W_WebSiteIntr from config";
                  DataSet ds = DataAccess.GDS(strsql);

                  HtmlHead head = Header;
                  // The title is the site name and tagline joined by a hyphen; every value here
                  // comes from row 0, so an empty config table throws.
                  head.Title = ds.Tables[0].Rows[0]["W_WebSiteName"].ToString() + "-" + ds.Tables[0].Rows[0]["W_Webtitle"].ToString();
                  HtmlMeta keywords = new HtmlMeta();
                  keywords.Name = "Keywords";
                  keywords.Content = ds.Tables[0].Rows[0]["W_WebSiteKeyword"].ToString();
                  // Adding meta tags goes through the Header control, which needs a runat=server
                  // head on the page.
                  head.Controls.Add(keywords);
                  HtmlMeta description = new HtmlMeta();
                  description.Name = "Description";
                  description.Content = ds.Tables[0].Rows[0]["W_WebSiteIntr"].ToString(); ;
                  head.Controls.Add(description);



                  //最新新闻
                  strsql = "select TOP 9 id,title,data from news order by id desc";
                  DataSet ds2 = DataAccess.GDS(strsql);
                  Repeater1.DataSource = ds2;
                  Repeater1.DataBind();
                  //论坛热点
                  strsql = "select TOP 4 id,title,picurl from news where picurl<>'' order by hklick desc";
                  DataSet ds3 = DataAccess.GDS(strsql);
                  DataList5.DataSource = ds3;
                  DataList5.DataBind();

                  //新闻分类
                  string strsql5 = "select TOP 9 id,class_name from type where classid=0 order by id desc";
                  // Lists the nine newest type rows whose classid is 0.
                  DataSet ds6 = DataAccess.GDS(strsql5);
                  DataList2.DataSource = ds6;
                  DataList2.DataBind();

                  //文章友情链接
                  strsql = "select  * from links where txt_or_logo=0 order by id desc";
                  // The links table is split into two lists by txt_or_logo: 0 rows bind to
                  // DataList3 here and 1 rows to DataList1 below.
                  DataSet ds4 = DataAccess.GDS(strsql);
                  DataList3.DataSource = ds4;
                  DataList3.DataBind();

                  //LOGO友情链接
                  strsql = "select  * from links where txt_or_logo=1 order by id desc";
                  DataSet ds5 = DataAccess.GDS(strsql);
                  DataList1.DataSource = ds5;
                  DataList1.DataBind();
              }
    }
    /// <summary>
    /// 首页底部新闻显示
    /// </summary>
    public string newsindex(int id)
    {
        // strreturn starts null, and concatenating null acts as empty text, so no rows returns
        // null while ten rows return ten <li> lines.
        string strreturn = null;
        System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
        myConnection.Open();
        System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand("select TOP 10 id,title,data from news where classid='" + id + "' order by id desc", myConnection);
        System.Data.SqlClient.SqlDataReader Sqldr = myCommand.ExecuteReader();
        while (Sqldr.Read())
        {
            // Each item shows its date as two-digit month and day in brackets, then a
            // NewsShow.aspx link whose title is cut to 22 characters.
            strreturn = strreturn
                + @"<li><span>["
                + System.Convert.ToDateTime(Sqldr["data"]).ToString("MM-dd")
           + @"]</span> ● <a href=NewsShow.aspx?id="
           + Sqldr["ID"].ToString()
           + ">"
           + SubStr(Sqldr["title"].ToString(), 22)
           + "</a></li> \n ";
        }
        Sqldr.Close();
        myConnection.Close();
        return strreturn;
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // UrlEncode keeps spaces, & and similar characters in the search text from breaking the
        // query string.
        Response.Redirect("query.aspx?id=" + DropDownList1.SelectedItem.Value + "&nid=" + Server.UrlEncode(TextBox1.Text) + "");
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
        // Strings up to nLeng characters come back unchanged; a 25-character title with nLeng 22
        // becomes its first 22 characters followed by "...".
        if (sString.Length <= nLeng)
        {
            return sString;
        }
        sNewStr = sString.Substring(0, nLeng);
        sNewStr = sNewStr + "...";
        return sNewStr;

    }
}
