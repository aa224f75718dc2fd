/*
 * A paging bar that shows the item total, current page and page count, first, previous, next and
 * last links, a sliding window of numbered links, and a text box for jumping to a typed page
 * number. Every link reuses one lazily created UrlBuilder in _builder, which each helper changes
 * in place by setting or removing the page query key. CurPage must be set first, normally through
 * InitState, and PageSize before ItemCount, because the ItemCount setter compares CurPage against
 * a page count derived from PageSize and may redirect at once.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Permissions;
using System.Web.UI.HtmlControls;

namespace BelteMex
{
    [ToolboxData("<{0}:XObteLixNavigateBar runat=server></{0}:XObteLixNavigateBar>")]
    [DefaultProperty("Text")]
    public class XObteLixNavigateBar : WebControl
    {
        UrlBuilder _builder;
        /// <summary>
        /// Sets page on the shared builder and returns the full URL; any exception gives an empty
        /// string, which makes RenderA leave out the href.
        /// </summary>
        private string GetHRef(int page)
        {
            try
            {

                if (_builder == null)
                {
                    _builder = new UrlBuilder(Page);
                }

                _builder.QueryString["page"] = page.ToString();

                return _builder.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        private string GetHRefNoPage() 
        {
            try
            {

                if (_builder == null)
                {
                    _builder = new UrlBuilder(Page);
                }

                // Removes page from the shared builder and returns the URL ending in ? or &, so
                // the client script can append page= and the typed number; a later GetHRef call
                // sets page again.
                _builder.QueryString.Remove("page");
                string url = _builder.ToString();

                if (_builder.QueryString.Count == 0)
                {
                    return url + "?";
                }
                else
                {
                    return url + "&";
                }

            }
            catch
            {
                return string.Empty;
            }
        }

       
        /// <summary>
        /// 初始化当前页（需在OnLoad中调用）
        /// </summary>
        public void InitState()
        {
            // A missing or non-numeric page value falls back to 1; negatives such as -3 parse but
            // are raised to 1 by the CurPage setter.
            int page;
            if (!int.TryParse(Page.Request.QueryString["page"], out page))
            {
                page = 1;
            }

            CurPage = page;
        }


        #region 变量

        private int _curpage = 1;

        private int _itemcount = 1;

        private int _pagesize = 10;

        private int _showpages = 10;

        #endregion


        #region 属性

        public int CurPage
        {
            get
            {
                return _curpage;
            }
            set
            {
                _curpage = value;
                if (_curpage < 1)
                {
                    _curpage = 1;
                }
            }
        }

        public int ItemCount
        {
            get
            {
                return _itemcount;
            }
            set
            {
                _itemcount = value;
                // If the stored page is past the end, the response redirects to the last page. For
                // example, 25 items at 10 per page give 3 pages, so a CurPage of 5 redirects with
                // page=3.
                if (CurPage > TotalPages)
                {
                    if (_builder == null)
                    {
                        _builder = new UrlBuilder(Page);
                    }

                    _builder.QueryString["page"] = TotalPages.ToString();

                    Page.Response.Redirect(_builder.ToString());

                }
            }
        }

        public int PageSize
        {
            get
            {
                return _pagesize;
            }
            set
            {
                // Zero is replaced by 10, which keeps the division in TotalPages from failing.
                if (value != 0)
                {
                    _pagesize = value;
                }
                else
                {
                    _pagesize = 10;
                }
            }
        }

        public int ShowPages
        {
            get
            {
                return _showpages;
            }
            set
            {
                _showpages = value;
            }
        }

        public int StartRowIndex
        {
            get
            {
                // This is the zero-based offset of the first item on the page, for example page 3
                // with 10 items per page gives 20.
                int start = (CurPage - 1) * PageSize;
                if (start <= 0)
                {
                    start = 0;
                }

                return start;
            }
        }

        private int TotalPages
        {
            get
            {
                // Uses ceiling division, so 25 items at 10 per page give 2 + 1 = 3 pages; 0 items
                // still count as one page.
                int totalpages = ItemCount / PageSize + (ItemCount % PageSize == 0 ? 0 : 1);

                if (totalpages == 0)
                {
                    totalpages = 1;
                }

                return totalpages;
            }
        }

     



        #endregion

        #region 属性

        [
        Localizable(true),
        Category("Appearance"),
        DefaultValue(""),
        Bindable(true)
        ]
        public string Text
        {
            get
            {
                string text = (string)ViewState["Text"];
                if (text != null)
                {
                    return text;
                }
                else
                {
                    return string.Empty;
                }

            }
            set
            {
                ViewState["Text"] = value;
            }
        }

        #endregion

        #region 构造函数

        public XObteLixNavigateBar()
        {

        }

        #endregion

        #region 主方法

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div class=\"" + CssClass + "\">");

            RenderA(writer, "total", "&nbsp;" + ItemCount.ToString() + "&nbsp;", null);
            RenderA(writer, "pages", "&nbsp;" + CurPage.ToString() + "/" + TotalPages.ToString() + "&nbsp;", null);

            if (CurPage >= 4)
            {
                RenderA(writer, "redirect", "|&lsaquo;", GetHRef(1));
            }

            if (CurPage >= 2)
            {
                RenderA(writer, "redirect", "&lsaquo;&lsaquo;", GetHRef(CurPage - 1));
            }

            // The window starts two pages before the current one and is shifted back so it stays
            // full near the end. For example, with 20 pages, 10 shown and current page 18, start
            // 16 leaves only 5 pages, so start becomes 11 and 11 to 20 are shown.
            int start = CurPage - 2;
            if (start < 1)
            {
                start = 1;
            }
            if (TotalPages - start + 1 < ShowPages)
            {
                start = TotalPages - ShowPages + 1;
            }
            if (start < 1)
            {
                start = 1;
            }

            for (int i = 0; i < ShowPages; i++)
            {
                int curPage = start + i;
                if (curPage > TotalPages)
                {
                    break;
                }

                if (curPage == CurPage)
                {
                    RenderA(writer, "curpage", curPage.ToString(), null);
                }
                else
                {
                    RenderA(writer, "num", curPage.ToString(), GetHRef(curPage));
                }
            }

            if (CurPage < TotalPages)
            {
                RenderA(writer, "redirect", "&rsaquo;&rsaquo;", GetHRef(CurPage + 1));
            }

            // The last-page link appears only when the end lies well beyond the current page, for
            // example with 20 pages, 10 shown and current page 5, since 15 ≥ 7.
            if (TotalPages - CurPage >= ShowPages - 3)
            {
                RenderA(writer, "redirect", "&rsaquo;|", GetHRef(TotalPages));
            }

            // The URL is JavaScript-encoded for the quoted string and then HTML-attribute-encoded
            // for the onKeyDown attribute; pressing Enter navigates to that URL plus page= and the
            // typed text.
            writer.Write("<a class=\"pages\" style=\"padding: 0px\"><input class=\"pinput\" type=\"text\" name=\"custompage\" onKeyDown=\"if(event.keyCode==13) {window.location='" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(GetHRefNoPage())) + "page='+this.value; return false;}\"></a>");

            writer.Write("</div>");
        }

        void RenderA(HtmlTextWriter writer, string cssClass, string text, string href)
        {
            writer.Write("<a");
            if (!string.IsNullOrEmpty(cssClass))
            {
                writer.Write(" class=\"" + cssClass + "\"");
            }
            if (!string.IsNullOrEmpty(href))
            {
                // Only the href is encoded; the link text is written raw so the entities passed in
                // by Render display as symbols.
                writer.Write(" href=\"" + HttpUtility.HtmlAttributeEncode(href) + "\"");
            }
            writer.Write(">");
            writer.Write(text);
            writer.Write("</a>");
        }

        protected override void RenderContents(HtmlTextWriter output)
        {
            output.Write("aaaaa");
        }



        #endregion

    }
}
