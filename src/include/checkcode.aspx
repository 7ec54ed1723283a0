<%@ Page Language="C#" EnableViewState="false" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="System.Drawing" %>
<%@ Import Namespace="System.Drawing.Imaging" %>
<script runat="server">
    //验证码图片：四位数字，存入Session["CheckCode"]
    protected void Page_Load(object sender, EventArgs e)
    {
        Random random = new Random();
        string code = random.Next(1000, 10000).ToString();
        Session["CheckCode"] = code;
        using (Bitmap image = new Bitmap(60, 22))
        using (Graphics g = Graphics.FromImage(image))
        using (Font font = new Font("DejaVu Sans", 12, FontStyle.Bold))
        using (MemoryStream ms = new MemoryStream())
        {
            g.Clear(Color.White);
            for (int i = 0; i < 4; i++)
                g.DrawLine(Pens.Silver, random.Next(60), random.Next(22), random.Next(60), random.Next(22));
            g.DrawString(code, font, Brushes.Black, 4, 1);
            image.Save(ms, ImageFormat.Png);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "image/png";
            Response.BinaryWrite(ms.ToArray());
        }
    }
</script>
