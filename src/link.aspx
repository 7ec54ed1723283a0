<%@ Page Language="C#" AutoEventWireup="true" CodeFile="link.aspx.cs" Inherits="admin_link" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<p><a href="admin_index.aspx">管理首页</a></p>
<h1>友情链接</h1>
<asp:Label ID="Label1" runat="server"></asp:Label>
<p>名称：<asp:TextBox ID="TextBox1" runat="server"></asp:TextBox> 地址：<asp:TextBox ID="TextBox2" runat="server"></asp:TextBox></p>
<p>LOGO（不填为文字链接）：<asp:TextBox ID="TextBox3" runat="server"></asp:TextBox>
<asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="Button2" runat="server" Text="上传" OnClick="Button2_Click" /></p>
<p>说明：<asp:TextBox ID="TextBox4" runat="server"></asp:TextBox></p>
<p><asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click" /></p>
<asp:DataList ID="DataList1" runat="server" OnEditCommand="DataList1_EditCommand" OnUpdateCommand="DataList1_UpdateCommand" OnCancelCommand="DataList1_CancelCommand" OnItemCommand="DataList1_ItemCommand">
    <ItemTemplate>
        <asp:Image ID="Image1" runat="server" ImageUrl='<%# Eval("logo") %>' Width="88" Height="31" />
        <%# Eval("title") %> <%# Eval("url") %>
        <asp:Button ID="Button3" runat="server" CommandName="Edit" Text="编辑" />
        <asp:Button ID="Button4" runat="server" CommandName="Delete" Text="删除" />
    </ItemTemplate>
    <EditItemTemplate>
        名称：<asp:TextBox ID="TextBox6" runat="server" Text='<%# Eval("title") %>'></asp:TextBox>
        地址：<asp:TextBox ID="TextBox2" runat="server" Text='<%# Eval("url") %>'></asp:TextBox>
        LOGO：<asp:TextBox ID="TextBox5" runat="server" Text='<%# Eval("txt_or_logo").ToString() == "1" ? Eval("logo") : "" %>'></asp:TextBox>
        <asp:Button ID="Button5" runat="server" CommandName="Update" Text="更新" />
        <asp:Button ID="Button6" runat="server" CommandName="Cancel" Text="取消" />
    </EditItemTemplate>
</asp:DataList>
</form>
</body>
</html>
