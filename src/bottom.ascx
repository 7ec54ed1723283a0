<%@ Control Language="C#" Inherits="bottom" %>
<hr />
<p><a href="Default.aspx">首页</a> | <a href="login.aspx">管理</a></p>
