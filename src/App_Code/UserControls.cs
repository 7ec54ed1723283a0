using System;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// 页头 (top.ascx)
/// </summary>
public class top : UserControl
{
}

/// <summary>
/// 搜索框 (search.ascx)
/// </summary>
public class search : UserControl
{
    protected DropDownList DropDownList1;
    protected TextBox TextBox1;

    protected void Button1_Click(object sender, EventArgs e)
    {
        Response.Redirect("query.aspx?id=" + DropDownList1.SelectedItem.Value + "&nid=" + Server.UrlEncode(TextBox1.Text) + "");
    }
}

/// <summary>
/// 页脚 (bottom.ascx)
/// </summary>
public class bottom : UserControl
{
}
