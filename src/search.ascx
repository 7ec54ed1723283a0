<%@ Control Language="C#" AutoEventWireup="true" Inherits="search" %>
<p>
    <asp:DropDownList ID="DropDownList1" runat="server">
        <asp:ListItem Value="1">标题</asp:ListItem>
        <asp:ListItem Value="2">内容</asp:ListItem>
    </asp:DropDownList>
    <asp:TextBox ID="TextBox1" runat="server"></asp:TextBox>
    <asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" />
</p>
