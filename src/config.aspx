<%@ Page Language="C#" AutoEventWireup="true" CodeFile="config.aspx.cs" Inherits="config" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<p><a href="admin_index.aspx">管理首页</a></p>
<h1>网站配置</h1>
<p>网站名称：<asp:TextBox ID="TextBox1" runat="server"></asp:TextBox></p>
<p>网站标题：<asp:TextBox ID="TextBox0" runat="server"></asp:TextBox></p>
<p>网站地址：<asp:TextBox ID="TextBox2" runat="server"></asp:TextBox></p>
<p>站长：<asp:TextBox ID="TextBox3" runat="server"></asp:TextBox></p>
<p>邮箱：<asp:TextBox ID="TextBox4" runat="server"></asp:TextBox></p>
<p>QQ：<asp:TextBox ID="TextBox5" runat="server"></asp:TextBox></p>
<p>备案号：<asp:TextBox ID="TextBox6" runat="server"></asp:TextBox></p>
<p>关键字：<asp:TextBox ID="TextBox7" runat="server" Columns="60"></asp:TextBox></p>
<p>网站简介：<asp:TextBox ID="TextBox8" runat="server" TextMode="MultiLine" Rows="3" Columns="60"></asp:TextBox></p>
<p>统计代码：<asp:TextBox ID="TextBox9" runat="server" TextMode="MultiLine" Rows="3" Columns="60"></asp:TextBox></p>
<p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
