<%@ Control Language="C#" Inherits="top" %>
<p><a href="Default.aspx">首页</a></p>
