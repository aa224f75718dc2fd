/*
 * Renders the same kind of panel as the first string list control: an optional add block and an
 * empty ul.InputUL, with its strings kept in ViewState and AllowAdd kept in a field. PreRender
 * passes the page to Helper35.CheckHeader and Helper35.RegisterEnv before the base handler runs.
 * OnRenderUL opens the add div, and RenderChildren must close it whenever AllowAdd is true, so
 * both read the same flag.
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
    /// <summary>
    /// Same as XObteLixStringListControl except for the markup order in RenderChildren.
    /// </summary>
    [ToolboxData("<{0}:XObteLixStringListControlV2 runat=server></{0}:XObteLixStringListControlV2>")]
    public class XObteLixStringListControlV2 : Panel
    {
        /// <summary>
        /// A plain field, so it is not kept across postbacks and starts true on each instance.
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
            // When AllowAdd is false nothing is written here, and RenderChildren emits only the
            // bare list.
            if (AllowAdd)
            {
                // The ondataavailable call receives XType, NewItemID and a delete-image URL;
                // BPMSiteVersion 1 selects ~/Images, and any other value selects ~/BPM/Images.
                sb.AppendFormat("<div class='BlockAdd BlockUser' alt='add'  ondataavailable=\"YZSoft.XForm.CommonFunc.StringListDataValid(this,'{0}','{1}','{2}');\" onclick=\"{3}\">", XType, NewItemID, Helper35.BPMSiteVersion == 1 ? ResolveClientUrl("~/Images/DeleteContact.gif") : ResolveClientUrl("~/BPM/Images/DeleteContact.gif"), OnAddButtonClick);
                sb.AppendFormat("<span id='" + this.ID + "_DisplayText'>{1}</span>", Helper35.BPMSiteVersion == 1 ? ResolveClientUrl("~/Images/AddContact.gif") : ResolveClientUrl("~/BPM/Images/AddContact.gif"), DisplayText);
            }


        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Set before base.Render so the outer element gets class StringList when no class was
            // given.
            if (string.IsNullOrEmpty(CssClass))
                CssClass = "StringList";

            base.Render(writer);
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            // Child controls of the panel are not rendered, since base.RenderChildren is not
            // called.
            StringBuilder sb = new StringBuilder();
            OnRenderUL(sb);
            sb.Append("<ul class='InputUL'>");
            sb.Append("</ul>");
            // Closing the div after the list puts ul.InputUL inside the add block; with AllowAdd
            // true the output is div, span, ul, then /div. Moving this step above the list would
            // change that nesting.
            if (AllowAdd)
                sb.Append("</div>");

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
                // A missing entry reads as an empty string, so an unset value is written as empty
                // quotes in the generated script call.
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
