<%@ Page Language="C#" AutoEventWireup="true" Inherits="query" %>
<%@ Register Src="top.ascx" TagName="top" TagPrefix="uc1" %>
<%@ Register Src="search.ascx" TagName="search" TagPrefix="uc1" %>
<%@ Register Src="bottom.ascx" TagName="bottom" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<uc1:top ID="Top1" runat="server" />
<uc1:search ID="Search1" runat="server" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" AllowPaging="True" PageSize="5" OnPageIndexChanging="GridView1_PageIndexChanging">
    <Columns>
        <asp:TemplateField HeaderText="标题"><ItemTemplate><a href="NewsShow.aspx?id=<%# Eval("id") %>"><%# Eval("title") %></a></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="oAuthor" HeaderText="作者" />
        <asp:BoundField DataField="data" HeaderText="时间" />
    </Columns>
</asp:GridView>
<p><asp:HyperLink ID="HyperLink1" runat="server">首页</asp:HyperLink>
<asp:HyperLink ID="Hyperlink2" runat="server">上一页</asp:HyperLink>
<asp:HyperLink ID="Hyperlink3" runat="server">下一页</asp:HyperLink>
<asp:HyperLink ID="Hyperlink4" runat="server">尾页</asp:HyperLink>
<asp:Label ID="Label1" runat="server"></asp:Label><asp:Label ID="Label2" runat="server"></asp:Label><asp:Label ID="Label3" runat="server"></asp:Label></p>
<uc1:bottom ID="bottom" runat="server" />
</form>
</body>
</html>
