/*
 * Lets an admin edit the site settings stored in the config table. On the first request it copies
 * ten columns from the first row of the DataSet returned by DataAccess.GDS into TextBox0 through
 * TextBox9. Button1 passes TextBox0 through TextBox8 through InputFilter.replace, takes TextBox9
 * as typed, and writes all ten values back with one parameterized UPDATE.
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

public partial class config : System.Web.UI.Page 
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Page.Title = "网站配置-"+DataAccess.web_name;
        // Runs on every request, before the settings are read.
        login.RequireAdminSession();
        if (!IsPostBack)
        {
            // Rows[0] is read without a row count check, so the table must hold at least one row;
            // when there are several, only the first is shown.
            string sql = "select * from config";
            DataSet ds = DataAccess.GDS(sql);
            // The textbox numbers do not follow the column order (TextBox0 holds W_Webtitle,
            // TextBox1 W_WebSiteName), so this mapping must stay in step with Button1.
            TextBox1.Text = ds.Tables[0].Rows[0]["W_WebSiteName"].ToString();
            TextBox0.Text = ds.Tables[0].Rows[0]["W_Webtitle"].ToString();
            TextBox2.Text = ds.Tables[0].Rows[0]["W_WebSiteUrl"].ToString();
            TextBox3.Text = ds.Tables[0].Rows[0]["W_StatMastName"].ToString();
            TextBox4.Text = ds.Tables[0].Rows[0]["W_StatMastEmail"].ToString();
            TextBox5.Text = ds.Tables[0].Rows[0]["W_StatMastQQ"].ToString();
            TextBox6.Text = ds.Tables[0].Rows[0]["W_StatMastICP"].ToString();
            TextBox7.Text = ds.Tables[0].Rows[0]["W_WebSiteKeyword"].ToString();
            TextBox8.Text = ds.Tables[0].Rows[0]["W_WebSiteIntr"].ToString();
            TextBox9.Text = ds.Tables[0].Rows[0]["W_Webtongji"].ToString();
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Nine of the ten fields pass through InputFilter.replace before they are saved.
        string W_WebSiteName = InputFilter.replace(TextBox1.Text);
        string W_Webtitle = InputFilter.replace(TextBox0.Text);
        string W_WebSiteUrl = InputFilter.replace(TextBox2.Text);
        string W_StatMastName = InputFilter.replace(TextBox3.Text);
        string W_StatMastEmail = InputFilter.replace(TextBox4.Text);
        string W_StatMastQQ = InputFilter.replace(TextBox5.Text);
        string W_StatMastICP = InputFilter.replace(TextBox6.Text);
        string W_WebSiteKeyword = InputFilter.replace(TextBox7.Text);
        string W_WebSiteIntr = InputFilter.replace(TextBox8.Text);
        // W_Webtongji bypasses InputFilter.replace, so its text reaches the database exactly as
        // entered.
        string W_Webtongji = TextBox9.Text;
        // With no WHERE clause every config row gets the same values, which fits the load step
        // showing only the first row.
        string sql = "update config set W_WebSiteName=@W_WebSiteName,W_Webtitle=@W_Webtitle,W_WebSiteUrl=@W_WebSiteUrl,W_StatMastName=@W_StatMastName,W_StatMastEmail=@W_StatMastEmail,W_StatMastQQ=@W_StatMastQQ,W_WebSiteKeyword=@W_WebSiteKeyword,W_WebSiteIntr=@W_WebSiteIntr,W_StatMastICP=@W_StatMastICP,W_Webtongji=@W_Webtongji"; 
        SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["oyayadata"]);
        conn.Open();
        SqlCommand cmd = new SqlCommand(sql, conn);
        // SqlClient matches parameters by name, so the order of these calls need not follow the
        // order of the placeholders.
        cmd.Parameters.AddWithValue("@W_WebSiteName", W_WebSiteName);
        cmd.Parameters.AddWithValue("@W_Webtitle", W_Webtitle);
        cmd.Parameters.AddWithValue("@W_WebSiteUrl", W_WebSiteUrl);
        cmd.Parameters.AddWithValue("@W_StatMastName", W_StatMastName);
        cmd.Parameters.AddWithValue("@W_StatMastEmail", W_StatMastEmail);
        cmd.Parameters.AddWithValue("@W_StatMastQQ", W_StatMastQQ);
        cmd.Parameters.AddWithValue("@W_WebSiteKeyword", W_WebSiteKeyword);
        cmd.Parameters.AddWithValue("@W_WebSiteIntr", W_WebSiteIntr);
        cmd.Parameters.AddWithValue("@W_StatMastICP", W_StatMastICP);
        cmd.Parameters.AddWithValue("@W_Webtongji", W_Webtongji);
        cmd.ExecuteNonQuery();
        conn.Close();
    }
}
