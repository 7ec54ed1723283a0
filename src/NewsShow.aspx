<%@ Page Language="C#" AutoEventWireup="true" CodeFile="news_show.aspx.cs" Inherits="news_show" ValidateRequest="false" %>
<%@ Register Src="top.ascx" TagName="top" TagPrefix="uc1" %>
<%@ Register Src="bottom.ascx" TagName="bottom" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<uc1:top ID="Top1" runat="server" />
<p>当前位置：<asp:Label ID="Label1" runat="server"></asp:Label></p>
<asp:Repeater ID="Repeater1" runat="server">
    <ItemTemplate>
        <h1><%# Eval("title") %></h1>
        <p>时间：<%# Eval("data") %> 来源：<%# Eval("oSource") %> 作者：<%# Eval("oAuthor") %> 人气：<%# Eval("hklick") %> 评论：<%# Eval("pinglun") %></p>
        <div><%# Eval("contents") %></div>
    </ItemTemplate>
</asp:Repeater>
<p>上一篇：<asp:HyperLink ID="HyperLink2" runat="server"></asp:HyperLink><br />
下一篇：<asp:HyperLink ID="HyperLink1" runat="server"></asp:HyperLink></p>
<h2>《<asp:Label ID="Label2" runat="server"></asp:Label>》的评论</h2>
<asp:DataList ID="DataList2" runat="server">
    <ItemTemplate><p><b><%# Eval("username") %></b> <%# Eval("data") %><br /><%# Eval("conent") %></p></ItemTemplate>
</asp:DataList>
<p><asp:HyperLink ID="HyperLink3" runat="server"></asp:HyperLink></p>
<h2>发表评论</h2>
<p>姓名：<asp:TextBox ID="TextBox1" runat="server"></asp:TextBox></p>
<p>内容：<asp:TextBox ID="TextBox3" runat="server" TextMode="MultiLine" Rows="5" Columns="50"></asp:TextBox></p>
<p>验证码：<asp:TextBox ID="TextBox2" runat="server" Columns="6"></asp:TextBox>
<asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="~/include/checkcode.aspx" AlternateText="看不清，换一张" OnClick="ImageButton1_Click" /></p>
<p><asp:Button ID="Button1" runat="server" Text="发表评论" OnClick="Button1_Click" /></p>
<h2>图片新闻</h2>
<asp:DataList ID="DataList4" runat="server" RepeatColumns="3" RepeatDirection="Horizontal">
    <ItemTemplate><a href="NewsShow.aspx?id=<%# Eval("id") %>"><asp:Image ID="Image1" runat="server" ImageUrl='<%# Eval("picurl") %>' Width="120" Height="90" /><br /><%# SubStr(Eval("title").ToString(), 10) %></a></ItemTemplate>
</asp:DataList>
<h2>本类最新</h2>
<asp:DataList ID="DataList1" runat="server">
    <ItemTemplate><a href="NewsShow.aspx?id=<%# Eval("id") %>"><%# SubStr(Eval("title").ToString(), 20) %></a></ItemTemplate>
</asp:DataList>
<uc1:bottom ID="bottom" runat="server" />
</form>
</body>
</html>
