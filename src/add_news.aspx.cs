/*
 * Lets an admin add one news row. On the first request it fills DropDownList1 with type rows whose
 * classid is 0, then fills DropDownList2 with the type rows whose classid equals DropDownList1's
 * selected id. DropDownList2 is refilled whenever DropDownList1 changes. Button2 saves an uploaded
 * image under ~/Upload with a timestamp name and passes its path to TextBox4, Image1 and the
 * editor text. Button1 inserts the form as a news row stamped with the current time, then
 * redirects to admin_news.aspx; on an exception it shows a failure message and keeps the form.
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

public partial class admin_add_news : System.Web.UI.Page 
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Title = "添加文章-"+DataAccess.web_name;
        // Runs on every request, postbacks included, before anything is bound.
        login.RequireAdminSession();
        // Both lists are bound only on the first request; on postbacks view state keeps their
        // items and the user's selection, and rebinding would reset it.
        if (!IsPostBack)
        {
            // BindClass must come first because BindItem filters by DropDownList1's selected
            // value, which after DataBind is the first item.
            BindClass();
            BindItem();
        }
    }
    private void BindClass()
    {
        SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
        conn.Open();
        // Rows with classid 0 are the top-level entries, and their ids are the parent keys that
        // BindItem filters on.
        string sqlstr = "select id,class_name,classid from type where classid=0 order by id asc";
        SqlDataAdapter da = new SqlDataAdapter(sqlstr, conn);
        DataSet ds = new DataSet();
        da.Fill(ds, "type");
        DropDownList1.DataSource = ds.Tables[0].DefaultView;
        DropDownList1.DataTextField = "class_name";
        DropDownList1.DataValueField = "ID";
        DropDownList1.DataBind();
        conn.Close();
    }

    private void BindItem()
    {
        // With an empty first list there is no selection, so DropDownList2 is left unbound.
        if (DropDownList1.SelectedItem == null) return;
        SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
        conn.Open();
        string sqlstr = "select id,classid,board_name from type where classid=@classid order by id asc";
        SqlDataAdapter da = new SqlDataAdapter(sqlstr, conn);
        // The selected value goes in as a parameter, so the posted text never becomes part of the
        // query string.
        da.SelectCommand.Parameters.AddWithValue("@classid", DropDownList1.SelectedValue);
        DataSet ds = new DataSet();
        da.Fill(ds, "type");
        DropDownList2.DataSource = ds.Tables[0].DefaultView;
        DropDownList2.DataTextField = "board_name";
        DropDownList2.DataValueField = "ID";
        DropDownList2.DataBind();
        conn.Close();
    }

    /// <summary>
    /// Rebinds the second list for the new top-level choice, so the earlier second-level selection
    /// is dropped.
    /// </summary>
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindItem();
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Nothing is saved unless the page's validators passed.
        if (Page.IsValid)
        {
            try
            {
                string picurl = TextBox4.Text;
                // ListControl.Text returns the selected value, so classid and boardid receive type
                // ids and not the displayed names.
                string typeid = DropDownList1.Text;
                string sonid = DropDownList2.Text;
                string title = TextBox1.Text;
                string author = TextBox3.Text;
                string source = TextBox2.Text;
                string content = FreeTextBox1.Text;
                string sql = "insert into news (classid,boardid,title,contents,oSource,oAuthor,picurl,data)values(@classid,@boardid,@title,@contents,@oSource,@oAuthor,@picurl,@data)";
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
                // The time is stored as text in the server's local time, formatted by the current
                // culture.
                cmd.Parameters.AddWithValue("@data", DateTime.Now.ToString());
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch
            {
                // Any exception from opening, building or running the insert ends up here; the
                // fields keep their values so the user can retry.
                Label1.Text = "<div class=\"boxdiv\">提交失败！</div>";
                return;
            }
            Label1.Text = "<div class=\"boxdiv\">提交成功！</div>";
            TextBox4.Text = null;
            TextBox1.Text = null;
            TextBox2.Text = null;
            TextBox3.Text = null;
            FreeTextBox1.Text = null;
            // Puts the placeholder image back in place of the uploaded picture.
            Image1.ImageUrl = "~/images/nonebig.gif";
            // Sends the browser to the news list after a successful insert.
            Response.Redirect("admin_news.aspx");
        }

    }



    protected void Button2_Click(object sender, EventArgs e)
    {
        // HasFile is false both when no file was chosen and when the posted file is empty, and
        // both cases reach the alert.
        if (FileUpload1.HasFile)
        {
            try
            {
                // Only the lower-cased extension of the client file name decides acceptance. For
                // example, 'Photo.JPG' gives '.jpg' and passes, while a name with no extension
                // gives '' and is rejected.
                string type = Path.GetExtension(FileUpload1.FileName).ToLower();
                DateTime dd = DateTime.Now;
                // The saved name is a 14-digit stamp down to the second plus the extension, so two
                // uploads with the same extension in the same second share one name and the second
                // SaveAs replaces the first file.
                string name = dd.ToString("yyyyMMddHHmmss") + type;
                if (type == ".jpg"
                   || type == ".bmp"
                   || type == ".png"
                   || type == ".gif"
                   )
                {
                    FileUpload1.SaveAs(Server.MapPath("~/Upload") + "/" + name);
                    // TextBox4 keeps the path without '~/', and Button1 stores that text as
                    // picurl; Image1 needs the app-relative form to resolve.
                    TextBox4.Text = "Upload/" + name;
                    Image1.ImageUrl = "~/Upload/" + name;
                    // The tag is prepended, so each upload adds another image at the top of the
                    // existing editor text; its src begins at the site root.
                    FreeTextBox1.Text = "<img src='/Upload/" + name + "'>" + FreeTextBox1.Text;
                }
                else
                {
                    Label1.Text = "不是图像文件！";
                }
            }
            catch (Exception ex)
            {
                // Errors from MapPath or SaveAs are shown in the label instead of being thrown.
                Label1.Text = "发生错误：" + ex.Message;
            }
        }
        else
        {
            // Written ahead of the page markup, so the alert appears before the page renders.
            Response.Write("<script>alert('请先选择要上传的文件！');</script>");
        }
    }
}
