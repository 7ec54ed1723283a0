/*
 * Runs raw SQL text against the database whose connection string is the oyayadata app setting,
 * opening a new connection for each call. GDS fills and returns a DataSet, Dsql runs a statement
 * for its effect, and web_name reads W_WebSiteName from config's first row.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;

/// <summary>
/// 数据访问
/// </summary>
public class DataAccess
{
    //返回数据集
    public static DataSet GDS(string strsql)
    {
        using (SqlConnection conn = new SqlConnection(ConfigurationManager.AppSettings["oyayadata"]))
        {
            DataSet ds = new DataSet();
            // Fill opens the closed connection itself and closes it again, so no Open call is
            // needed here.
            new SqlDataAdapter(strsql, conn).Fill(ds);
            return ds;
        }
    }
    //执行语句
    public static void Dsql(string strsql)
    {
        using (SqlConnection conn = new SqlConnection(ConfigurationManager.AppSettings["oyayadata"]))
        {
            conn.Open();
            new SqlCommand(strsql, conn).ExecuteNonQuery();
        }
    }
    //网站名称
    public static string web_name
    {
        get { return GDS("select W_WebSiteName from config").Tables[0].Rows[0]["W_WebSiteName"].ToString(); }
    }
}
