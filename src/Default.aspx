<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<h1><%= Page.Title %></h1>
<p>
    <asp:DropDownList ID="DropDownList1" runat="server">
        <asp:ListItem Value="1">标题</asp:ListItem>
        <asp:ListItem Value="2">内容</asp:ListItem>
    </asp:DropDownList>
    <asp:TextBox ID="TextBox1" runat="server"></asp:TextBox>
    <asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" />
</p>
<h2>最新新闻</h2>
<ul>
<asp:Repeater ID="Repeater1" runat="server">
    <ItemTemplate><li>[<%# Eval("data", "{0:MM-dd}") %>] <a href="NewsShow.aspx?id=<%# Eval("id") %>"><%# SubStr(Eval("title").ToString(), 22) %></a></li></ItemTemplate>
</asp:Repeater>
</ul>
<h2>图片新闻</h2>
<asp:DataList ID="DataList5" runat="server" RepeatColumns="4" RepeatDirection="Horizontal">
    <ItemTemplate><a href="NewsShow.aspx?id=<%# Eval("id") %>"><asp:Image ID="Image1" runat="server" ImageUrl='<%# Eval("picurl") %>' Width="120" Height="90" /><br /><%# SubStr(Eval("title").ToString(), 10) %></a></ItemTemplate>
</asp:DataList>
<asp:DataList ID="DataList2" runat="server" RepeatColumns="2" RepeatDirection="Horizontal">
    <ItemTemplate><h2><a href="Class.aspx?id=<%# Eval("id") %>"><%# Eval("class_name") %></a></h2><ul><%# newsindex((int)Eval("id")) %></ul></ItemTemplate>
</asp:DataList>
<h2>友情链接</h2>
<asp:DataList ID="DataList3" runat="server" RepeatColumns="8" RepeatDirection="Horizontal">
    <ItemTemplate><a href="<%# Eval("url") %>" target="_blank"><%# Eval("title") %></a></ItemTemplate>
</asp:DataList>
<asp:DataList ID="DataList1" runat="server" RepeatColumns="8" RepeatDirection="Horizontal">
    <ItemTemplate><a href="<%# Eval("url") %>" target="_blank"><asp:Image ID="Image2" runat="server" ImageUrl='<%# Eval("logo") %>' AlternateText='<%# Eval("title") %>' Width="88" Height="31" /></a></ItemTemplate>
</asp:DataList>
</form>
</body>
</html>
