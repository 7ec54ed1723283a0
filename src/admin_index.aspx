<%@ Page Language="C#" AutoEventWireup="true" CodeFile="index.aspx.cs" Inherits="admin_index" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>管理首页</title></head>
<body>
<form id="form1" runat="server">
<h1>管理首页</h1>
<ul>
    <li><a href="admin_news.aspx">新闻管理</a></li>
    <li><a href="add_news.aspx">添加新闻</a></li>
    <li><a href="link.aspx">友情链接</a></li>
    <li><a href="pass.aspx">管理员</a></li>
    <li><a href="config.aspx">网站配置</a></li>
    <li><a href="Default.aspx">网站首页</a></li>
</ul>
</form>
</body>
</html>
