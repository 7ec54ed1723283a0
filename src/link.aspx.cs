/*
 * Lets an admin manage the links table. A DataList shows every link, highest ID first, with inline
 * edit, update, cancel and delete, and finds each row's ID by item index through DataKeyField.
 * Button1 inserts a new link. Button2 uploads a logo image and puts its app-relative path into
 * TextBox3, where Button1 picks it up. Every handler that changes the data or the edit index ends
 * by calling Bind, so the list shows the new state.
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
public partial class admin_link : System.Web.UI.Page 
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Title = "友情连接-"+DataAccess.web_name;
        // Runs on every request, before anything is bound.
        login.RequireAdminSession();
        if (!IsPostBack)
        {
            // Bound only on the first request; later handlers rebind after their own changes.
            Bind();
        }
    }
    protected void Bind()
    {
        string sql = "select * from links order by ID desc";
        DataSet ds = DataAccess.GDS(sql);
        DataList1.DataSource = ds;
        // DataKeyField lets the update and delete handlers find a row's ID from its position in
        // the list.
        DataList1.DataKeyField = "ID";
        DataList1.DataBind();
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        string title = TextBox1.Text;
        string logo = TextBox3.Text;
        string url = TextBox2.Text;
        string txt = TextBox4.Text;
        string number;
        // txt_or_logo records whether a logo was given: '0' together with the placeholder image
        // when TextBox3 is empty, and '1' otherwise.
        if (logo == "")
        { number = "0"; logo = "~/images/nopic.gif"; }
        else { number = "1"; }
        string sql = "insert into links (title,logo,url,txt_or_logo,contents)values(@title,@logo,@url,@txt_or_logo,@contents)";
        SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
        conn.Open();
        SqlCommand cmd = new SqlCommand(sql, conn);
        cmd.Parameters.AddWithValue("@title", title);
        cmd.Parameters.AddWithValue("@logo", logo);
        cmd.Parameters.AddWithValue("@url", url);
        cmd.Parameters.AddWithValue("@txt_or_logo", number);
        cmd.Parameters.AddWithValue("@contents", txt);
        cmd.ExecuteNonQuery();
        conn.Close();
        // Rebinding puts the new row at the top, because the list is ordered by ID descending.
        Bind();
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        if (FileUpload1.HasFile)
        {

            try
            {
                // Same acceptance rule as the news pages: the lower-cased extension must be one of
                // four image types, and the name is a 14-digit timestamp plus that extension.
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
                    // Keeps the '~/' prefix, so the stored logo path is app-relative.
                    TextBox3.Text = "~/Upload/" + name;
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
    protected void DataList1_EditCommand(object source, DataListCommandEventArgs e)
    {
        // Marks the clicked row as the edited one; the edit template appears only after Bind
        // re-renders the list.
        DataList1.EditItemIndex = e.Item.ItemIndex;
        Bind();
    }
    protected void DataList1_UpdateCommand(object source, DataListCommandEventArgs e)
    {
        string id;
        // Finds the edited row's ID from DataKeys by the item's position.
        id = DataList1.DataKeys[e.Item.ItemIndex].ToString();
        string title = ((TextBox)e.Item.FindControl("TextBox6")).Text;
        // The filtered text is used only to test for emptiness; when it is non-empty, the
        // unfiltered TextBox5 text is what gets stored.
        string logo2 = InputFilter.replace(((TextBox)e.Item.FindControl("TextBox5")).Text);
        string linkurl = ((TextBox)e.Item.FindControl("TextBox2")).Text;
        string numb, imgurl;
        // An empty logo goes back to the placeholder with flag '0'; a non-empty one sets the flag
        // string '01'.
        if (logo2 == "")
        { numb = "0"; imgurl = "~/images/nopic.gif"; }
        else { numb = "01"; imgurl = ((TextBox)e.Item.FindControl("TextBox5")).Text; }
        // The contents column is left alone, so the description entered at insert survives an
        // edit.
        string strs = "update links set title=@title,url=@url,logo=@logo,txt_or_logo=@txt_or_logo where ID=@id";
        SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
        conn.Open();
        SqlCommand cmd = new SqlCommand(strs, conn);
        cmd.Parameters.AddWithValue("@title", title);
        cmd.Parameters.AddWithValue("@url", linkurl);
        cmd.Parameters.AddWithValue("@logo", imgurl);
        cmd.Parameters.AddWithValue("@txt_or_logo", numb);
        cmd.Parameters.AddWithValue("@id", id);
        cmd.ExecuteNonQuery();
        conn.Close();
        // Leaving edit mode before Bind makes every item render with its normal template.
        DataList1.EditItemIndex = -1;
        Bind();
    }
    protected void DataList1_CancelCommand(object source, DataListCommandEventArgs e)
    {
        // Cancel throws away the edits by leaving edit mode and rebinding from the database.
        DataList1.EditItemIndex = -1;
        Bind();
    }

    protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
    {
        // ItemCommand is raised for every command, and here only 'Delete' is acted on.
        if (e.CommandName == "Delete")
        {
            // The cast requires the ID column to be an int; the id is added to the SQL text as a
            // number.
            int id = (int)DataList1.DataKeys[e.Item.ItemIndex];
            string strsql = "delete from links where id=" + id;
            DataAccess.Dsql(strsql);
            Bind();
        }
    }
}
