/*
 * An abstract client-side browse button. Clicking it calls the page function BrowserBtnPopupWnd
 * with a URL built from NavigateUrl and ExtParam, plus the popup position and size. OnLoad
 * registers that function once per page, choosing a dialog version or a window.open version by
 * Helper35.BPMSiteVersion. OnPreRender adds the XFormShell object and the embedded style sheet
 * that the client code needs. Subclasses supply ExtParam and may rewrap the onclick script.
 * DataMap is kept in ViewState and is also rendered as an attribute; FirstMapToTable reads the
 * table part of its first mapping.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using XFormDesigner.Framework;
using XFormDesigner.Framework.UserInterface;
using XFormDesigner.Framework.Web.UI;

namespace BelteMex
{
    /// <summary>
    /// Summary description for XBrowserButton
    /// </summary>
    [ToolboxData("<{0}:XBrowserButton runat=server Width=\"21px\"></{0}:XBrowserButton>"), TypeConverter(typeof(XBrowserButtonConverter)), DefaultProperty("DataMap")]
    public abstract class XBrowserButton : XButton 
    {
        /// <summary>
        /// With UseSubmitBehavior off, the button renders as a plain button, and the onclick
        /// script's "return false" keeps the click from posting back.
        /// </summary>
        public XBrowserButton()
        {
            UseSubmitBehavior = false;
            Text = "...";
        }

        #region XForm
        #region DataMap
        [Category("XForm 属性"), DefaultValue(""), Editor(typeof(XDataMapEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string DataMap
        {
            get
            {
                // Returns an empty string rather than null when nothing has been set.
                string str = this.ViewState["DataMap"] as string;
                if (str != null)
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                // The value is parsed into an XKeyValueCollection and written back with its
                // ToString, so ViewState holds that collection's text form rather than the raw
                // input.
                this.ViewState["DataMap"] = new XKeyValueCollection(value, XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit).ToString(XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit, true);
            }
        }
        #endregion

        #region NavigateUrl
        [Category("XForm 属性"), Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor)), DefaultValue("")]
        public virtual string NavigateUrl
        {
            get
            {
                // May return null; the rendering code treats null and empty alike.
                return this.ViewState["NavigateUrl"] as string;
            }
            set
            {
                this.ViewState["NavigateUrl"] = value;
            }
        }
        #endregion

        #region ExtParam
        protected virtual string ExtParam
        {
            get
            {
                // Returns null in this class, so nothing is appended; subclasses override it to
                // add query parameters without a leading '?' or '&'.
                return null;
            }
        }
        #endregion

        #region PopupWndHeight
        [DefaultValue("500"), Category("XForm 属性")]
        public virtual int PopupWndHeight
        {
            get
            {
                // Any non-int value in ViewState, including no value, falls back to 500; the other
                // three popup properties work the same with their own defaults.
                object obj = this.ViewState["PopupWndHeight"];
                if (obj is int)
                {
                    return (int)obj;
                }
                return 500;
            }
            set
            {
                this.ViewState["PopupWndHeight"] = value;
            }
        }
        #endregion

        #region PopupWndWidth
        [DefaultValue("800"), Category("XForm 属性")]
        public virtual int PopupWndWidth
        {
            get
            {
                object obj = this.ViewState["PopupWndWidth"];
                if (obj is int)
                {
                    return (int)obj;
                }
                return 800;
            }
            set
            {
                this.ViewState["PopupWndWidth"] = value;
            }
        }
        #endregion

        #region PopupWndX
        [DefaultValue("100"), Category("XForm 属性")]
        public virtual int PopupWndX
        {
            get
            {
                object obj = this.ViewState["PopupWndX"];
                if (obj is int)
                {
                    return (int)obj;
                }
                return 100;
            }
            set
            {
                this.ViewState["PopupWndX"] = value;
            }
        }
        #endregion

        #region PopupWndY
        [DefaultValue("100"), Category("XForm 属性")]
        public virtual int PopupWndY
        {
            get
            {
                object obj = this.ViewState["PopupWndY"];
                if (obj is int)
                {
                    return (int)obj;
                }
                return 100;
            }
            set
            {
                this.ViewState["PopupWndY"] = value;
            }
        }
        #endregion

        #endregion


        #region Event
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Rendered as a DataMap attribute on the button, which the client script passes to
            // ConvertDataSourceStringToURLParam.
            if (!string.IsNullOrEmpty(this.DataMap))
            {
                base.Attributes.Add("DataMap", this.DataMap);
            }

            // Example: NavigateUrl "~/Pick.aspx" with ExtParam "t=1" becomes the resolved path
            // plus "?t=1&". With neither set, the URL is just "?". It always ends in '?' or '&',
            // so the client function can append its own parameters directly.
            string url = string.IsNullOrEmpty(NavigateUrl) ? "" : this.Page.ResolveUrl(NavigateUrl);
            if (!string.IsNullOrEmpty(ExtParam))
            {
                if (url.IndexOf('?') == -1)
                {
                    url += ("?" + ExtParam);
                }
                else
                {
                    url += ("&" + ExtParam);
                }
            }
            if (url.IndexOf('?') == -1)
            {
                url += "?";
            }
            else
            {
                url += "&";
            }

            // The URL goes inside single quotes, and the numbers follow in the order x, y, width,
            // height to match the client function's parameters.
            string script = string.Format("BrowserBtnPopupWnd(this,'{0}',{1},{2},{3},{4})", url, this.PopupWndX, this.PopupWndY, this.PopupWndWidth, this.PopupWndHeight);

            base.Attributes.Add("OnClick", FormatOnClickScript(script));

            // The base call comes after both attributes are added, so they are written in the same
            // render pass.
            base.AddAttributesToRender(writer);

        }

        protected virtual string FormatOnClickScript(string script)
        {
            // The trailing "return false" stops the browser's default click handling.
            return string.Format("javascript:{0};return false;", script);
        }

        protected override void OnLoad(EventArgs e)
        {
            ClientScriptManager cs = Page.ClientScript;
            // Keyed on XBrowserButton's type, so several buttons of any subclass on one page
            // register the function only once.
            if (!cs.IsClientScriptBlockRegistered(typeof(XBrowserButton), "BrowserBtnPopupWnd"))
            {
                System.Text.StringBuilder script = new System.Text.StringBuilder();

                // In the version 2 branch, x and y are accepted but unused, and the dialog size
                // comes from w and h. The version 1 branch opens a named window, adds an idx
                // parameter from the element's sourceIndex, and focuses the window if it opened.
                if (Helper35.BPMSiteVersion != 1)
                {
                    Helper35.RegisterScript(this.Page, "Common", "~/Scripts/Common.js");
                    Helper35.RegisterScript(this.Page, "Main", "~/Scripts/Main.js");

                    script.AppendLine("function BrowserBtnPopupWnd(obj,url,x,y,w,h) {");
                    script.AppendLine("    var extParam = XFormShell.XFormAgent.ConvertDataSourceStringToURLParam(obj);");
                    script.AppendLine("    ShowDialog(url + extParam, 'BrowserBtnPopupWnd',w,h,obj);");
                    script.AppendLine("}");
                }
                else
                {
                    script.AppendLine("function BrowserBtnPopupWnd(obj,url,x,y,w,h) {");
                    script.AppendLine("    var extParam = XFormShell.XFormAgent.ConvertDataSourceStringToURLParam(obj);");
                    script.AppendLine("    newwindow = window.open (url + 'idx=' + obj.sourceIndex + '&' + extParam, 'BrowserBtnPopupWnd', 'height='+h+', width='+w+', top='+y+', left='+x+', toolbar=no, menubar=no, scrollbars=yes, resizable=yes, location=no, status=yes');");
                    script.AppendLine("    if( newwindow != null)");
                    script.AppendLine("        newwindow.focus();");
                    script.AppendLine("}");
                }

                cs.RegisterClientScriptBlock(typeof(XBrowserButton), "BrowserBtnPopupWnd", script.ToString(), true);
            }

            base.OnLoad(e);
        }


        protected override void OnPreRender(EventArgs e)
        {
            // CheckHeader runs first, so a page without a server-side head gets the explanatory
            // message before RegisterXFormShell touches the header. RegisterXFormShell can also
            // throw if the agent cab file is missing.
            Helper35.CheckHeader(this.Page);
            Helper35.RegisterXFormShell(this.Page);
            Helper35.RegisterEmbeddedStyleSheet(this.Page);
            base.OnPreRender(e);
        }
        #endregion

        internal string FirstMapToTable
        {
            get
            {
                // Walks the keys in the collection's enumeration order and returns the text before
                // the first '.' of the first non-empty value. For example, "Orders.Amount" gives
                // "Orders", and a value without a dot is returned whole. If every value is empty,
                // the result is "". Split always returns at least one element, so the length check
                // always passes.
                XKeyValueCollection map = new XKeyValueCollection(this.DataMap, XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit);
                foreach (string key in map.Keys)
                {
                    string map_value = map[key] as string;

                    if( !string.IsNullOrEmpty(map_value))
                    {
                        string[] value_s = map_value.Split('.');

                        if( value_s != null
                            &&  value_s.Length >= 1)
                        {
                            return value_s[0];
                        }
                    }
                }

                return string.Empty;
            }
        }

    }
}
