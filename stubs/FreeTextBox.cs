// Stand-in for the third-party FreeTextBox editor that add_news.aspx and update_news.aspx use, which no
// registry here serves: a multi-line text box for the article's HTML.
using System.Web.UI.WebControls;

namespace Stubs
{
    public class FreeTextBox : TextBox
    {
        public FreeTextBox()
        {
            TextMode = TextBoxMode.MultiLine;
            Rows = 15;
            Columns = 80;
        }
    }
}
