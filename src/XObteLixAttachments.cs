/*
 * A div-based form control for an attachment list whose behaviour runs in client script. On the
 * server it only emits markup: attributes on the outer div that the script reads, a hidden text
 * box holding the file ids, an add link, a hidden download-all link and a tip. The value makes a
 * round trip through Text. RenderContents writes Text into the hidden box, the box posts back
 * under UniqueID plus "_FileID", and LoadPostData copies it back, which works because OnPreRender
 * registers the control for post data. In design mode, two sample items are drawn instead of the
 * hidden box. Every setting lives in ViewState.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using XFormDesigner.Framework.Web.UI;
using System.ComponentModel;
using System.Web.UI;
using System.Collections.Specialized;
using XFormDesigner.Framework;
using XFormDesigner.Framework.UserInterface;
using System.Drawing.Design;
using BPM.Resources;

namespace BelteMex
{
    [ValidationProperty("Text")]
    [DefaultProperty("MaximumFileSize")]
    [Designer(typeof(XFormControlDesigner))]
    [ToolboxData("<{0}:XAttachments runat=server FileTypes='*.doc;*.docx;*.xls;*.xlsx' FileTypesDescription='Word,Excel' width='100%'></{0}:XAttachments>")]
    [TypeConverter(typeof(XAttachmentsConverter))]
    public class XObteLixAttachments : WebControl, ITextControl, IPostBackDataHandler
    {
        public XObteLixAttachments()
            : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>
        /// Markup for one attachment item: {0} is the file name, {1} the size text and {2} the icon
        /// URL. RenderContents uses it only for the design-mode samples.
        /// </summary>
        protected virtual string AttachTemplate
        {
            get
            {
                return String.Join("\n", new string[]{
                    "<div class='item'>",
                    "    <a href='###' style='background-image:url({2})'>",
                    "        <span class='flag'></span>{0}<span class='size'>- {1}</span>",
                    "    </a>",
                    "    <b></b>",
                    "    <span class='del'></span>",
                    "</div>"});
            }
        }

        /// <summary>
        /// Writes the attributes the client script reads. The optional ones appear only when they
        /// are non-empty, and MaximumFileSize appears only when its Size is above 0.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            //激化 xform.js 中绑定的处理
            writer.AddAttribute("xtype", "attachment");

            if (!String.IsNullOrEmpty(HiddenExpress))
                writer.AddAttribute("HiddenExpress", HiddenExpress);

            if (!String.IsNullOrEmpty(FileTypes))
                writer.AddAttribute("FileTypes", FileTypes);

            if (!String.IsNullOrEmpty(FileTypesDescription))
                writer.AddAttribute("FileTypesDescription", FileTypesDescription);

            if (MaximumFileSize.Size > 0)
                writer.AddAttribute("MaximumFileSize", MaximumFileSize.ToString());

            // The class attribute combines the user's CssClass with "attach", or with "attach
            // attach-msn" when the items run horizontally. CssClass is set to null during the base
            // call so that the base does not write a second class attribute, and it is restored
            // afterwards, which keeps the user's value for later renders and for ViewState.
            string temp = this.CssClass;
            writer.AddAttribute(HtmlTextWriterAttribute.Class, 
                Helper35.AddClassNameAhead(this.CssClass,
                RepeatDirection == RepeatDirection.Vertical ? "attach" : "attach attach-msn"
                ));
            this.CssClass = null;

            base.AddAttributesToRender(writer);

            this.CssClass = temp;
        }

        [DefaultValue("")]
        [Browsable(false)]
        [Category("Appearance")]
        public virtual string Text
        {
            get
            {
                // An unset value, or one that is not a string, reads as an empty string.
                object obj = ViewState["Text"];
                return obj is string ? (string)obj : String.Empty;
            }
            set
            {
                ViewState["Text"] = value;
            }
        }

        [DefaultValue("")]
        [Category("XForm 属性")]
        [Description("")]
        [Editor(typeof(XBindEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string XDataBind
        {
            get
            {
                string value = ViewState["XDataBind"] as string;
                return value != null ? value : String.Empty;
            }
            set
            {
                ViewState["XDataBind"] = value;
            }
        }

        [DefaultValue("")]
        [Category("XForm 属性")]
        [Editor(typeof(XFormDesigner.Framework.UserInterface.XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string DisableExpress
        {
            get
            {
                string value = ViewState["DisableExpress"] as string;
                return value != null ? value : String.Empty;
            }
            set
            {
                ViewState["DisableExpress"] = value;
            }
        }

        [DefaultValue("")]
        [Category("XForm 属性")]
        [Editor(typeof(XFormDesigner.Framework.UserInterface.XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string HiddenExpress
        {
            get
            {
                string value = ViewState["HiddenExpress"] as string;
                return value != null ? value : String.Empty;
            }
            set
            {
                ViewState["HiddenExpress"] = value;
            }
        }

        [Category("XForm 属性")]
        [DefaultValue(typeof(XFileSize), "")]
        public virtual XFileSize MaximumFileSize
        {
            get
            {
                object value = this.ViewState["MaximumFileSize"];
                // When nothing is stored, a new XFileSize is returned on each read and nothing is
                // written to ViewState.
                return value is XFileSize ? value as XFileSize : new XFileSize();
            }
            set
            {
                this.ViewState["MaximumFileSize"] = value;
            }
        }

        [Category("XForm 属性")]
        [DefaultValue("")]
        public virtual string FileTypes
        {
            get
            {
                string value = ViewState["FileTypes"] as string;
                return value != null ? value : String.Empty;
            }
            set
            {
                ViewState["FileTypes"] = value;
            }
        }

        [DefaultValue("")]
        [Category("XForm 属性")]
        public virtual string FileTypesDescription
        {
            get
            {
                string value = ViewState["FileTypesDescription"] as string;
                return value != null ? value : String.Empty;
            }
            set
            {
                ViewState["FileTypesDescription"] = value;
            }
        }

        [Category("XForm 属性")]
        [DefaultValue(RepeatDirection.Vertical)]
        public virtual RepeatDirection RepeatDirection
        {
            get
            {
                object obj = ViewState["RepeatDirection"];
                return obj is RepeatDirection ? (RepeatDirection)obj : RepeatDirection.Vertical;
            }
            set
            {
                ViewState["RepeatDirection"] = value;
            }
        }

        public override Unit Height
        {
            get { return base.Height; }
            // The incoming value is ignored and Unit.Empty is always stored, so the control's
            // height can never be fixed.
            set { base.Height = Unit.Empty; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            // The environment is registered on every request, before the base pre-render.
            Helper35.RegisterEnv(this.Page);
            // The file ids post under the hidden box's name, not this control's, so the control
            // asks for its post data.
            this.Page.RegisterRequiresPostBack(this);
            base.OnPreRender(e);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Supplies the localized label for the add link.
            UIStrings strings = new UIStrings();

            Panel buttonArea = new Panel() { CssClass = "items" };
            if (!this.DesignMode)
            {
                // The panel is never added to this control's tree, so the box has no naming
                // container. Its rendered name therefore stays exactly UniqueID plus "_FileID",
                // which is the key LoadPostData reads.
                TextBox tb = new TextBox();
                buttonArea.Controls.Add(tb);
                tb.ID = this.UniqueID + "_FileID";
                tb.Style.Add(HtmlTextWriterStyle.Display, "none");
                // Writing the current Text into the box carries the file ids into the next post.
                tb.Text = this.Text;

                if (!String.IsNullOrEmpty(XDataBind))
                    tb.Attributes.Add("XDataBind", XDataBind);

                if (!String.IsNullOrEmpty(DisableExpress))
                    tb.Attributes.Add("DisableExpress", DisableExpress);

                // These attributes name client functions that the form script calls to set the
                // value or to disable the control. The onchange handler reports edits to
                // XFormOnChange.
                tb.Attributes.Add("SetValueFunc", "YZSoft_XForm_Attachment_SetValue");
                tb.Attributes.Add("SetDisableFunc", "YZSoft_XForm_Attachment_SetDisable");
                tb.Attributes.Add("onchange", "javascript:XFormOnChange(this);");
            }

            // In the designer, two fixed sample items with embedded icons show the layout. No real
            // file data is involved.
            if (this.DesignMode)
            {
                Literal liDoc = new Literal();
                Literal liXls = new Literal();
                liDoc.Text = String.Format(this.AttachTemplate, "文件1.doc", "166 KB", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "XFormDesigner.Framework.Css.attachment_doc.png"));
                liXls.Text = String.Format(this.AttachTemplate, "文件2.xls", "333 KB", this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "XFormDesigner.Framework.Css.attachment_xls.png"));

                buttonArea.Controls.Add(liDoc);
                buttonArea.Controls.Add(liXls);
            }

            buttonArea.RenderControl(writer);
            // Hovering the add link passes the control's div (this.parentNode) to the client
            // ItemInit.
            writer.Write("<a class='add' href='###' onmouseover='javascript:YZSoft.XForm.Attachment.ItemInit(this.parentNode)'><em style='display:none'></em><span>{0}</span></a>", strings["ProcessDesigner.PropPage.Attach.PermAdd"]);
            // The download-all link is rendered hidden and carries its own inline style.
            writer.Write("<a class='addAll' style='display:none;margin-top: 10px;margin-left: 5px;float: left;background: #72a00f no-repeat 5px 3px;border: 1px solid #537a00;color: #FFF;height: 22px;position: relative;z-index: 3;overflow: hidden;line-height: 24px;padding-left: 10px;padding-right: 10px;text-decoration: none;' href='###'><span>下载全部</span></a>");

            // This tip div has the same fixed id in every instance. Because it is not inside a
            // naming container, that literal id is what the page receives.
            HtmlGenericControl div = new HtmlGenericControl();
            div.TagName = "div";
            div.ID = "sys_attach_tips";
            div.InnerText = "提示：如需修改附件，请先下载到本地电脑，修改保存后，再重新上传。";
            div.RenderControl(writer);
        }


        #region IPostBackDataHandler Members
        /// <summary>
        /// The value posted by the hidden file-id box replaces Text; a missing field sets it to null,
        /// which Text then reads as an empty string. Returning true always asks for
        /// RaisePostDataChangedEvent, which does nothing.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string presentValue = postCollection[postDataKey + "_FileID"];
            this.Text = presentValue;
            return true;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {

        }
        #endregion
    }
}
