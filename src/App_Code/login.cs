/*
 * Checks an admin login against the admin table and guards admin pages through the session.
 * Authenticate compares the submitted check code with the expected one, hashes the password with
 * MD5 and looks for a matching user row. On a match it stores the row's id and name in
 * Session["uid"] and Session["admin"]. RequireAdminSession later tests the "admin" key.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;



public class login
{

	public login(){}
    //驗證
    public static  void Authenticate(string usn, string pwd,string check,string yanzheng)
    {
        //驗證碼
        if (check != yanzheng)
        {
            System.Web.HttpContext.Current.Response.Write("<script>alert('验证码不对！'); this.location.href='login.aspx';</script>");
            // Ending the response right after the alert script stops the page, so nothing else is
            // rendered or run after a failed code check.
            System.Web.HttpContext.Current.Response.End();

        }
        else
        {
            //數據
            string newpwd = FormsAuthentication.HashPasswordForStoringInConfigFile(pwd, "MD5");
            // Single quotes are doubled so that ab'c becomes ab''c inside the quoted SQL literal;
            // a null name stays null and concatenates as empty text.
            string safeUsn = usn == null ? null : usn.Replace("'", "''");
            string strsql ="select id,usersname from admin where usersname='"+safeUsn+"' and password='"+newpwd+"'";
            DataTable dt = DataAccess.GDS(strsql).Tables[0];
            if (dt.Rows.Count > 0)
            {
                //创建SESSION实例
                System.Web.HttpContext.Current.Session["uid"] = dt.Rows[0]["id"];
                System.Web.HttpContext.Current.Session["admin"] = dt.Rows[0]["usersname"];
                // Session timeout is counted in minutes, so the admin session lapses after 20 idle
                // minutes.
                System.Web.HttpContext.Current.Session.Timeout = 20;
                System.Web.HttpContext.Current.Response.Write("<script>location.href='admin_index.aspx'; alert('登陆成功!');</script>");
            }
            else
            {
                System.Web.HttpContext.Current.Response.Write("<script>alert('对不起，你输入有误!'); this.location.href='login.aspx';</script>");
                System.Web.HttpContext.Current.Response.End();
            }
        }

    }
    //判斷是否登陸
    public static void RequireAdminSession()
    {
        // Only the "admin" key set by Authenticate is tested; a null value ends the response after
        // the alert script.
        if (System.Web.HttpContext.Current.Session["admin"]== null)
        {
            System.Web.HttpContext.Current.Response.Write("<script>alert('对不起,你还没有登陆!'); this.location.href='login.aspx';</script>");
            System.Web.HttpContext.Current.Response.End();

        }

    }
}
