<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Comment.aspx.cs" Inherits="Comment" ValidateRequest="false" %>
<%@ Register Assembly="Stubs" Namespace="Stubs" TagPrefix="stub" %>
<%@ Register Src="top.ascx" TagName="top" TagPrefix="uc1" %>
<%@ Register Src="bottom.ascx" TagName="bottom" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<uc1:top ID="Top1" runat="server" />
<h1><asp:HyperLink ID="HyperLink1" runat="server"></asp:HyperLink></h1>
<p><asp:Label ID="Label3" runat="server"></asp:Label> <asp:Label ID="Label4" runat="server"></asp:Label>
<asp:Label ID="Label5" runat="server"></asp:Label> <asp:Label ID="Label6" runat="server"></asp:Label></p>
<h2><asp:Label ID="Label12" runat="server"></asp:Label></h2>
<asp:DataList ID="DataList2" runat="server">
    <ItemTemplate><p><b><%# Eval("username") %></b> <%# Eval("data") %><br /><%# Eval("conent") %></p></ItemTemplate>
</asp:DataList>
<p><stub:AspNetPager ID="AspNetPager1" runat="server" OnPageChanged="AspNetPager1_PageChanged" /></p>
<h2>发表评论</h2>
<p>姓名：<asp:TextBox ID="TextBox1" runat="server"></asp:TextBox></p>
<p>内容：<asp:TextBox ID="TextBox3" runat="server" TextMode="MultiLine" Rows="5" Columns="50"></asp:TextBox></p>
<p>验证码：<asp:TextBox ID="TextBox2" runat="server" Columns="6"></asp:TextBox>
<asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="~/include/checkcode.aspx" AlternateText="看不清，换一张" OnClick="ImageButton1_Click" /></p>
<p><asp:Button ID="Button1" runat="server" Text="发表评论" OnClick="Button1_Click" /></p>
<h2>推荐新闻</h2>
<asp:DataList ID="DataList1" runat="server">
    <ItemTemplate><a href="NewsShow.aspx?id=<%# Eval("id") %>"><%# Eval("title") %></a></ItemTemplate>
</asp:DataList>
<uc1:bottom ID="bottom" runat="server" />
</form>
</body>
</html>
