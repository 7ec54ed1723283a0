<%@ Page Language="C#" AutoEventWireup="true" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        login.RequireAdminSession();
        Repeater1.DataSource = DataAccess.GDS("select id,title,data from news order by id desc");
        Repeater1.DataBind();
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>新闻管理</title></head>
<body>
<form id="form1" runat="server">
<p><a href="admin_index.aspx">管理首页</a> | <a href="add_news.aspx">添加新闻</a></p>
<h1>新闻管理</h1>
<ul>
<asp:Repeater ID="Repeater1" runat="server">
    <ItemTemplate><li>[<%# Eval("data") %>] <a href="update_news.aspx?id=<%# Eval("id") %>"><%# Eval("title") %></a></li></ItemTemplate>
</asp:Repeater>
</ul>
</form>
</body>
</html>
