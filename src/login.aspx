<%@ Page Language="C#" AutoEventWireup="true" %>
<script runat="server">
    protected void Button1_Click(object sender, EventArgs e)
    {
        login.Authenticate(TextBox1.Text, TextBox2.Text, TextBox3.Text, (string)Session["CheckCode"]);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>管理登录</title></head>
<body>
<form id="form1" runat="server">
<h1>管理登录</h1>
<p>用户名：<asp:TextBox ID="TextBox1" runat="server"></asp:TextBox></p>
<p>密　码：<asp:TextBox ID="TextBox2" runat="server" TextMode="Password"></asp:TextBox></p>
<p>验证码：<asp:TextBox ID="TextBox3" runat="server" Columns="6"></asp:TextBox> <img src="include/checkcode.aspx" alt="验证码" /></p>
<p><asp:Button ID="Button1" runat="server" Text="登录" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
