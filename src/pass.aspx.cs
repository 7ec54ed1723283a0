/*
 * Lets an admin manage the admin table. A DataList lists the accounts, highest ID first, with
 * inline edit and delete. Button1 adds an account, but only after a lookup finds no row with that
 * user name. Passwords are hashed with FormsAuthentication's MD5 option before they are stored, on
 * both insert and update, and every data change ends with Bind.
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

public partial class admin_pass : System.Web.UI.Page 
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Title = "管理密码-"+DataAccess.web_name;
        login.RequireAdminSession();
        if (!IsPostBack)
        {
            Bind();
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        string name = TextBox1.Text;
        string pass = TextBox2.Text;
        // Produces the hash as uppercase hex; an empty password still produces a hash, so empty
        // input is not rejected here.
        string pw = FormsAuthentication.HashPasswordForStoringInConfigFile(pass, "MD5");
        string ip = Request.UserHostAddress;
        SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
        conn.Open();
        // The lookup's reader keeps this connection busy until the end, so the insert below opens
        // a second connection; without MARS, one connection cannot run another command while a
        // reader is open.
        SqlCommand cmd = new SqlCommand("select top 1 * from admin  where usersname=@usersname", conn);
        cmd.Parameters.AddWithValue("@usersname", name);
        SqlDataReader dr = cmd.ExecuteReader();
        // A matching name only triggers an alert, and nothing is written.
        if (dr.Read())
        {
            Response.Write("<script>alert('用户名存在！');</script>");
            
        }
        else
        {
            string sql = "insert into admin (usersname,password)values(@usersname,@password)";
            SqlConnection insertConn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
            insertConn.Open();
            SqlCommand insertCmd = new SqlCommand(sql, insertConn);
            insertCmd.Parameters.AddWithValue("@usersname", name);
            insertCmd.Parameters.AddWithValue("@password", pw);
            insertCmd.ExecuteNonQuery();
            insertConn.Close();
            TextBox1.Text = null;
            TextBox2.Text = null;
            Response.Write("<script>alert('添加成功！');</script>");
            Bind();
        }
        // Both branches reach this point, so the lookup connection is closed whether or not a row
        // was inserted.
        cmd.Dispose();
        conn.Close();
    }
    protected void Bind()
    {
        SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
        conn.Open();
        SqlDataAdapter da = new SqlDataAdapter("select * from admin order by ID desc", conn);
        DataSet ds = new DataSet();
        da.Fill(ds, "admin");
        DataList1.DataSource =ds;
        // The ID key lets the edit, update and delete handlers find a row's key by its position.
        DataList1.DataKeyField = "ID";
        DataList1.DataBind();
        conn.Close();
    }
    protected void DataList1_EditCommand(object source, DataListCommandEventArgs e)
    {
        DataList1.EditItemIndex = e.Item.ItemIndex;
        Bind();
    }
    protected void DataList1_UpdateCommand(object source, DataListCommandEventArgs e)
    {

       // Finds the edited row's ID from DataKeys by the item's position.
       string id = DataList1.DataKeys[e.Item.ItemIndex].ToString();
       string name = ((TextBox)e.Item.FindControl("TextBox2")).Text;
       string pass = ((TextBox)e.Item.FindControl("TextBox5")).Text;
       // Whatever TextBox5 holds, empty included, is hashed and written, so every update replaces
       // the stored password hash.
       string pw = FormsAuthentication.HashPasswordForStoringInConfigFile(pass, "MD5");
       string strs = "update admin set usersname=@usersname,password=@password where ID=@id";
       SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
       conn.Open();
       SqlCommand cmd = new SqlCommand(strs, conn);
       cmd.Parameters.AddWithValue("@usersname", name);
       cmd.Parameters.AddWithValue("@password", pw);
       cmd.Parameters.AddWithValue("@id", id);
       cmd.ExecuteNonQuery();
       conn.Close();
       // Leaves edit mode before rebinding, so the list goes back to its normal template.
       DataList1.EditItemIndex = -1;
       Bind();
    }
    protected void DataList1_CancelCommand(object source, DataListCommandEventArgs e)
    {
        // Cancel discards the edits by leaving edit mode and rebinding.
        DataList1.EditItemIndex = -1;
        Bind();
    }

    protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
    {
        if (e.CommandName == "Delete")
        {
            // The cast requires an int ID; the id is added to the SQL text as a number.
            int id = (int)DataList1.DataKeys[e.Item.ItemIndex];
           string strsql = "delete from admin where id="+id ;
            DataAccess.Dsql(strsql);
            Bind();
        }
    }
}
