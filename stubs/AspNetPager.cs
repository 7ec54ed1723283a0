// Stand-in for the third-party AspNetPager control that Comment.aspx uses, which no registry here serves:
// it renders a link for each page and raises PageChanged, with CurrentPageIndex (from 1) set, when one is followed.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Stubs
{
    public class AspNetPager : WebControl, IPostBackEventHandler
    {
        public event EventHandler PageChanged;

        public int PageSize
        {
            get { return (int)(ViewState["PageSize"] ?? 10); }
            set { ViewState["PageSize"] = value; }
        }

        public int RecordCount
        {
            get { return (int)(ViewState["RecordCount"] ?? 0); }
            set { ViewState["RecordCount"] = value; }
        }

        public int CurrentPageIndex
        {
            get { return (int)(ViewState["CurrentPageIndex"] ?? 1); }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        public string UrlRewritePattern
        {
            get { return (string)ViewState["UrlRewritePattern"]; }
            set { ViewState["UrlRewritePattern"] = value; }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            CurrentPageIndex = int.Parse(eventArgument);
            if (PageChanged != null) PageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Draws only numbered postback links, where the real AspNetPager by default also draws
        /// first, previous, next and last page links.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            int pages = Math.Max(1, (RecordCount + PageSize - 1) / PageSize);
            for (int i = 1; i <= pages; i++)
            {
                if (i == CurrentPageIndex)
                    writer.Write(" <b>" + i + "</b>");
                else
                    writer.Write(" <a href=\"" + Page.ClientScript.GetPostBackClientHyperlink(this, i.ToString()) + "\">" + i + "</a>");
            }
        }
    }
}
