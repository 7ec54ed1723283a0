<%@ Page Language="C#" AutoEventWireup="true" Inherits="NewsPage" %>
<%@ Register Src="top.ascx" TagName="top" TagPrefix="uc1" %>
<%@ Register Src="search.ascx" TagName="search" TagPrefix="uc1" %>
<%@ Register Src="bottom.ascx" TagName="bottom" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<uc1:top ID="Top1" runat="server" />
<p>当前位置：<asp:Label ID="Label4" runat="server"></asp:Label></p>
<uc1:search ID="Search1" runat="server" />
<asp:DataList ID="DataList1" runat="server">
    <ItemTemplate><p><a href="NewsShow.aspx?id=<%# Eval("id") %>"><%# Eval("title") %></a> 作者：<%# Eval("oAuthor") %> <%# Eval("data") %> 人气：<%# Eval("hklick") %></p></ItemTemplate>
</asp:DataList>
<p><asp:HyperLink ID="HyperLink1" runat="server">首页</asp:HyperLink>
<asp:HyperLink ID="Hyperlink2" runat="server">上一页</asp:HyperLink>
<asp:HyperLink ID="Hyperlink3" runat="server">下一页</asp:HyperLink>
<asp:HyperLink ID="Hyperlink4" runat="server">尾页</asp:HyperLink>
<asp:Label ID="Label1" runat="server"></asp:Label><asp:Label ID="Label2" runat="server"></asp:Label><asp:Label ID="Label3" runat="server"></asp:Label></p>
<h2>热点新闻</h2>
<asp:DataList ID="DataList2" runat="server">
    <ItemTemplate><a href="NewsShow.aspx?id=<%# Eval("id") %>"><%# Eval("title") %></a> (<%# Eval("hklick") %>)</ItemTemplate>
</asp:DataList>
<h2>图片新闻</h2>
<asp:DataList ID="DataList4" runat="server" RepeatColumns="3" RepeatDirection="Horizontal">
    <ItemTemplate><a href="NewsShow.aspx?id=<%# Eval("id") %>"><asp:Image ID="Image1" runat="server" ImageUrl='<%# Eval("picurl") %>' Width="120" Height="90" /><br /><%# Eval("title") %></a></ItemTemplate>
</asp:DataList>
<uc1:bottom ID="bottom" runat="server" />
</form>
</body>
</html>
