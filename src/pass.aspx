<%@ Page Language="C#" AutoEventWireup="true" CodeFile="pass.aspx.cs" Inherits="admin_pass" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<p><a href="admin_index.aspx">管理首页</a></p>
<h1>管理员</h1>
<p>用户名：<asp:TextBox ID="TextBox1" runat="server"></asp:TextBox> 密码：<asp:TextBox ID="TextBox2" runat="server" TextMode="Password"></asp:TextBox>
<asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click" /></p>
<asp:DataList ID="DataList1" runat="server" OnEditCommand="DataList1_EditCommand" OnUpdateCommand="DataList1_UpdateCommand" OnCancelCommand="DataList1_CancelCommand" OnItemCommand="DataList1_ItemCommand">
    <ItemTemplate>
        <%# Eval("usersname") %>
        <asp:Button ID="Button3" runat="server" CommandName="Edit" Text="编辑" />
        <asp:Button ID="Button4" runat="server" CommandName="Delete" Text="删除" />
    </ItemTemplate>
    <EditItemTemplate>
        用户名：<asp:TextBox ID="TextBox2" runat="server" Text='<%# Eval("usersname") %>'></asp:TextBox>
        新密码：<asp:TextBox ID="TextBox5" runat="server"></asp:TextBox>
        <asp:Button ID="Button5" runat="server" CommandName="Update" Text="更新" />
        <asp:Button ID="Button6" runat="server" CommandName="Cancel" Text="取消" />
    </EditItemTemplate>
</asp:DataList>
</form>
</body>
</html>
