<%@ Page Language="C#" AutoEventWireup="true" CodeFile="update_news.aspx.cs" Inherits="admin_update_news" ValidateRequest="false" %>
<%@ Register Assembly="Stubs" Namespace="Stubs" TagPrefix="stub" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<p><a href="admin_index.aspx">管理首页</a> | <a href="admin_news.aspx">新闻管理</a></p>
<h1>修改文章</h1>
<asp:Label ID="Label1" runat="server"></asp:Label>
<p>类别：<asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="True" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged"></asp:DropDownList>
<asp:DropDownList ID="DropDownList2" runat="server"></asp:DropDownList></p>
<p>标题：<asp:TextBox ID="TextBox1" runat="server" Columns="60"></asp:TextBox></p>
<p>作者：<asp:TextBox ID="TextBox3" runat="server"></asp:TextBox> 来源：<asp:TextBox ID="TextBox2" runat="server"></asp:TextBox></p>
<p>图片：<asp:TextBox ID="TextBox4" runat="server" Columns="40"></asp:TextBox><br />
<asp:Image ID="Image1" runat="server" ImageUrl="~/images/nonebig.gif" Width="120" Height="90" /><br />
<asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="Button2" runat="server" Text="上传" OnClick="Button2_Click" /></p>
<p>内容：<br /><stub:FreeTextBox ID="FreeTextBox1" runat="server"></stub:FreeTextBox></p>
<p><asp:Button ID="Button1" runat="server" Text="提交" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
