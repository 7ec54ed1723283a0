/*
 * Lets an admin edit the news row named by the id query-string value. On the first request it
 * reads that row and fills the text fields. It binds DropDownList1 with the top-level type rows
 * and selects the stored classid, then binds DropDownList2 with that class's children and selects
 * the stored BoardID. This order matters because BindItem reads DropDownList1's selection. Button2
 * uploads an image in the same way as the add page, and Button1 writes the edited fields back with
 * a parameterized UPDATE keyed by the same query-string id. repHtml is a static helper that
 * rewrites text into escaped HTML.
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
using System.IO;

public partial class admin_update_news : System.Web.UI.Page 
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included.
        login.RequireAdminSession();
        if (!IsPostBack)
        {
            Page.Title = "修改文章-"+DataAccess.web_name;
            // A missing id only writes a script that alerts and sends the browser to
            // admin_index.aspx; nothing is bound and the page still renders.
            if(Request.QueryString["id"]==null)
            {Response.Write("<script>alert('ID传输错误！');location.href='admin_index.aspx';</script>");}
            else
            {
                string id = Request.QueryString["id"].ToString();
                int newsId;
                // TryParse leaves newsId at 0 for input that is not a number ('abc' looks up
                // id=0), so only digits reach the SQL text.
                int.TryParse(id, out newsId);
                string sql = "select * from news where id=" + newsId;
                DataSet ds = DataAccess.GDS(sql);
                // If no row matches, the same alert-and-redirect script is written and loading
                // stops before any field is filled.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    Response.Write("<script>alert('ID传输错误！');location.href='admin_index.aspx';</script>");
                    return;
                }
                TextBox1.Text = ds.Tables[0].Rows[0]["title"].ToString();
                TextBox2.Text = ds.Tables[0].Rows[0]["oSource"].ToString();
                TextBox3.Text = ds.Tables[0].Rows[0]["oAuthor"].ToString();
                // BindClasses must run, and the stored classid must be selected, before BindItem,
                // which filters by that selection.
                BindClasses();
                // After DataBind, setting a value that is not in the list throws
                // ArgumentOutOfRangeException.
                DropDownList1.SelectedValue = ds.Tables[0].Rows[0]["classid"].ToString();
                BindItem();
                DropDownList2.SelectedValue = ds.Tables[0].Rows[0]["BoardID"].ToString();
                // An empty picurl shows the placeholder and clears TextBox4, so saving keeps
                // picurl empty.
                if (ds.Tables[0].Rows[0]["picurl"].ToString() == "")
                {
                    Image1.ImageUrl = "~/images/nonebig.gif";
                    TextBox4.Text = null;
                }
                else
                {
                    Image1.ImageUrl = ds.Tables[0].Rows[0]["picurl"].ToString();
                    TextBox4.Text = ds.Tables[0].Rows[0]["picurl"].ToString();
                }
                // The editor receives the stored HTML unchanged.
                FreeTextBox1.Text = ds.Tables[0].Rows[0]["contents"].ToString();
            }
        }
    }

   public void BindClasses()
    {
        string sqlstr = "select * from type where classid=0 order by id";
        DataSet ds = DataAccess.GDS(sqlstr);
        DropDownList1.DataSource = ds.Tables[0].DefaultView;
        DropDownList1.DataTextField = "class_name";
        DropDownList1.DataValueField = "id";
        DropDownList1.DataBind();
    }

    public void BindItem()
    {
        int classId;
        // TryParse gives 0 when nothing is selected or the value is not a number; the query then
        // asks for classid 0, which returns the top-level rows themselves.
        int.TryParse(DropDownList1.SelectedValue, out classId);
        string sqlstr = "select * from type where classid=" + classId + " order by id";
        DataSet ds = DataAccess.GDS(sqlstr);
        DropDownList2.DataSource = ds.Tables[0].DefaultView;
        DropDownList2.DataTextField = "board_name";
        DropDownList2.DataValueField = "id";
        DropDownList2.DataBind();
    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Refreshes the second list for the new top-level choice.
        BindItem();
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        if (Page.IsValid)
        {
            try
            {
                string picurl = TextBox4.Text;
                // ListControl.Text returns the selected value, so ids are saved and not display
                // names.
                string typeid = DropDownList1.Text;
                string sonid = DropDownList2.Text;
                string title = TextBox1.Text;
                string source = TextBox2.Text;
                string author = TextBox3.Text;
                string content = FreeTextBox1.Text;
                // The update leaves the data timestamp column unchanged, so the article keeps its
                // creation time.
                string sql = "update news set classid=@classid,boardid=@boardid,title=@title,contents=@contents,oSource=@oSource,oAuthor=@oAuthor,picurl=@picurl where id=@id";
                SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
                conn.Open();
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@classid", typeid);
                cmd.Parameters.AddWithValue("@boardid", sonid);
                cmd.Parameters.AddWithValue("@title", title);
                cmd.Parameters.AddWithValue("@contents", content);
                cmd.Parameters.AddWithValue("@oSource", source);
                cmd.Parameters.AddWithValue("@oAuthor", author);
                cmd.Parameters.AddWithValue("@picurl", picurl);
                // If the id is missing from the query string, calling ToString on null throws and
                // the catch below shows the failure message.
                cmd.Parameters.AddWithValue("@id", Request.QueryString["id"].ToString());
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch
            {
                Label1.Text = "<div class=\"boxdiv\">提交失败！</div>";
                return;
            }
            // Success is reported through a script; the alert and the redirect to admin_news.aspx
            // run in the browser.
            Response.Write("<script>alert('修改成功！');location.href='admin_news.aspx';</script>");
        }
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        if (FileUpload1.HasFile)
        {
            try
            {
                // Same steps as the add page: the lower-cased extension must be one of four image
                // types, and the file is saved under a 14-digit timestamp name.
                string type = Path.GetExtension(FileUpload1.FileName).ToLower();
                DateTime dd = DateTime.Now;
                string name = dd.ToString("yyyyMMddHHmmss") + type;
                if (type == ".jpg"
                   || type == ".bmp"
                   || type == ".png"
                   || type == ".gif"
                   )
                {
                    FileUpload1.SaveAs(Server.MapPath("~/Upload") + "/" + name);
                    // TextBox4 keeps the path without '~/' for Button1 to store, while Image1 uses
                    // the app-relative form.
                    TextBox4.Text = "Upload/" + name;
                    Image1.ImageUrl = "~/Upload/" + name;
                    // Each upload prepends another image tag to the current editor text.
                    FreeTextBox1.Text = "<img src='/Upload/" + name + "'>" + FreeTextBox1.Text;
                }
                else
                {
                    Label1.Text = "不是图像文件！";
                }
            }
            catch (Exception ex)
            {
                Label1.Text = "发生错误：" + ex.Message;
            }
        }
        else
        {
            Response.Write("<script>alert('请先选择要上传的文件！');</script>");
        }
    }


    /// <param name="strContent">需要过滤的文本</param>
    public static string repHtml(string strContent)
    {
        // Ampersands are replaced first so that entities added by later steps are not encoded
        // again; '<' becomes '&lt', not '&amplt'.
        strContent = strContent.Replace("&", "&amp");
        // Single quotes are removed rather than encoded.
        strContent = strContent.Replace("'", "");
        strContent = strContent.Replace("<", "&lt");
        strContent = strContent.Replace(">", "&gt");

        // The literal text 'chr(60)' and 'chr(37)' is replaced as well, with the values shown.
        strContent = strContent.Replace("chr(60)", "&lt");
        strContent = strContent.Replace("chr(37)", "&gt");

        strContent = strContent.Replace("\"", "&quot");
        // The entities above have no trailing ';', so removing semicolons here leaves them intact.
        strContent = strContent.Replace(";", "");
        // This runs after '<' and '>' are escaped, so the tag added here stays a real tag.
        strContent = strContent.Replace("\n", "<br />");
        strContent = strContent.Replace(" ", "&nbsp");

        return strContent;
    }
}
