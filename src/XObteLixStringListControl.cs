/*
 * Renders a panel whose content is a client-side string list: an optional "add" block followed by
 * an empty ul.InputUL. During PreRender the page is passed to Helper35.CheckHeader and
 * Helper35.RegisterEnv before the base handler runs. RenderChildren builds the markup in a
 * StringBuilder. OnRenderUL opens the add block, and RenderChildren closes it, so both must test
 * AllowAdd the same way. The string settings live in ViewState, while AllowAdd is a plain field.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using XFormDesigner.Framework;
using System.Text;

namespace BelteMex
{
    [ToolboxData("<{0}:XObteLixStringListControl runat=server></{0}:XObteLixStringListControl>")]
    public class XObteLixStringListControl : Panel
    {
        /// <summary>
        /// Not kept in ViewState, so it starts true on each new instance unless the page sets it
        /// again.
        /// </summary>
        private bool _allowAdd = true;

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
        }

        protected override void OnPreRender(EventArgs e)
        {
            Helper35.CheckHeader(Page);
            Helper35.RegisterEnv(Page);
            base.OnPreRender(e);
        }

        protected virtual void OnRenderUL(StringBuilder sb)
        {
            // The div opened here is left open; RenderChildren appends its closing tag under the
            // same AllowAdd test.
            if (AllowAdd)
            {
                // The image URL takes its root from BPMSiteVersion: 1 gives
                // ~/Images/DeleteContact.gif and any other value gives
                // ~/BPM/Images/DeleteContact.gif, resolved to a client path.
                sb.AppendFormat("<div class='BlockAdd BlockUser' alt='add'  ondataavailable=\"YZSoft.XForm.CommonFunc.StringListDataValid(this,'{0}','{1}','{2}');\" onclick=\"{3}\">", XType, NewItemID, Helper35.BPMSiteVersion == 1 ? ResolveClientUrl("~/Images/DeleteContact.gif") : ResolveClientUrl("~/BPM/Images/DeleteContact.gif"), OnAddButtonClick);
                // The span's id is the control ID plus _DisplayText, and it shows DisplayText
                // through placeholder {1}.
                sb.AppendFormat("<span id='" + this.ID + "_DisplayText'>{1}</span>", Helper35.BPMSiteVersion == 1 ? ResolveClientUrl("~/Images/AddContact.gif") : ResolveClientUrl("~/BPM/Images/AddContact.gif"), DisplayText);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Setting the default before base.Render puts the StringList class on the outer panel
            // element when no class was given.
            if (string.IsNullOrEmpty(CssClass))
                CssClass = "StringList";

            base.Render(writer);
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            // Because base.RenderChildren is not called, child controls placed in the panel are
            // not rendered; only this markup is.
            StringBuilder sb = new StringBuilder();
            OnRenderUL(sb);

            // Closing the add div before the list makes ul.InputUL its sibling rather than its
            // child.
            if (AllowAdd)
                sb.Append("</div>");
            sb.Append("<ul class='InputUL'>");
            sb.Append("</ul>");

            writer.Write(sb.ToString());
        }

        public virtual bool AllowAdd
        {
            get { return _allowAdd; }
            set { _allowAdd = value; }
        }

        public virtual string NewItemID
        {
            get
            {
                // An unset value reads back as empty, so the format calls in OnRenderUL never
                // receive null.
                string item = (string)ViewState["NewItemID"];
                return item == null ? string.Empty : item;
            }
            set
            {
                ViewState["NewItemID"] = value;
            }
        }

        public virtual string OnAddButtonClick
        {
            get
            {
                string item = (string)ViewState["OnAddButtonClick"];
                return item == null ? string.Empty : item;
            }
            set
            {
                ViewState["OnAddButtonClick"] = value;
            }
        }

        public virtual string XType
        {
            get
            {
                string item = (string)ViewState["XType"];
                return item == null ? string.Empty : item;
            }
            set
            {
                ViewState["XType"] = value;
            }
        }

        public virtual string DisplayText
        {
            get
            {
                string item = (string)ViewState["DisplayText"];
                return item == null ? "" : item;
            }
            set
            {
                ViewState["DisplayText"] = value;
            }
        }
    }
}
