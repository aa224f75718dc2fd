/*
 * A second div-based attachment form control, driven by client script, that keeps its file ids in
 * Text. Rendering writes the client attributes on the outer div, then an upload area, then a
 * hidden file-id box bound to form data, an add link, a hidden download-all link and a tip.
 * OnPreRender registers the control for post data, and LoadPostData reads the box's value back
 * into Text under UniqueID plus "_FileID". In design mode, two sample items replace the box. All
 * settings are stored in ViewState.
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

namespace BelteMex
{
    /// <summary>
    /// Attachment area (version 2). It is the same as XObteLixAttachments except for a clickable
    /// upload area rendered first and an add link without the hover handler.
    /// </summary>
    [ValidationProperty("Text")]
    [DefaultProperty("MaximumFileSize")]
    [Designer(typeof(XFormControlDesigner))]
    [ToolboxData("<{0}:XObteLixAttachmentsV2 runat=server FileTypes='*.doc;*.docx;*.xls;*.xlsx' FileTypesDescription='Word,Excel' width='100%'></{0}:XObteLixAttachmentsV2>")]
    [TypeConverter(typeof(XAttachmentsConverter))]
    public class XObteLixAttachmentsV2 : WebControl, ITextControl, IPostBackDataHandler
    {
        public XObteLixAttachmentsV2()
            : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>
        /// Markup for one item: {0} is the file name, {1} the size text and {2} the icon URL. It is
        /// used only for the design-mode samples.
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
        /// are non-empty, and MaximumFileSize appears only when its Size is positive.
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

            // The user's CssClass is combined with "attach", or with "attach attach-msn" when the
            // items run horizontally. CssClass is nulled during the base call so that only one
            // class attribute is written, and it is restored afterwards so that the user's value
            // persists.
            string temp = this.CssClass;
            writer.AddAttribute(HtmlTextWriterAttribute.Class, 
                Helper35.AddClassNameAhead(this.CssClass,
                RepeatDirection == RepeatDirection.Vertical ? "attach" : "attach attach-msn"
                ));
            this.CssClass = null;

            base.AddAttributesToRender(writer);

            this.CssClass = temp;
        }

        [Browsable(false)]
        [DefaultValue("")]
        [Category("Appearance")]
        public virtual string Text
        {
            get
            {
                // A missing or non-string value reads as an empty string.
                object obj = this.ViewState["Text"];
                return obj is string ? (string)obj : String.Empty;
            }
            set
            {
                this.ViewState["Text"] = value;
            }
        }

        [DefaultValue("")]
        [Category("XForm 属性")]
        [System.ComponentModel.Editor(typeof(XBindEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("")]
        public virtual string XDataBind
        {
            get
            {
                string value = this.ViewState["XDataBind"] as string;
                return value != null ? value : String.Empty;
            }
            set
            {
                this.ViewState["XDataBind"] = value;
            }
        }

        [DefaultValue("")]
        [Category("XForm 属性")]
        [Editor(typeof(XFormDesigner.Framework.UserInterface.XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string DisableExpress
        {
            get
            {
                string value = this.ViewState["DisableExpress"] as string;
                return value != null ? value : String.Empty;
            }
            set
            {
                this.ViewState["DisableExpress"] = value;
            }
        }

        [DefaultValue("")]
        [Category("XForm 属性")]
        [Editor(typeof(XFormDesigner.Framework.UserInterface.XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string HiddenExpress
        {
            get
            {
                string value = this.ViewState["HiddenExpress"] as string;
                return value != null ? value : String.Empty;
            }
            set
            {
                this.ViewState["HiddenExpress"] = value;
            }
        }

        [Category("XForm 属性")]
        [DefaultValue(typeof(XFileSize), "")]
        public virtual XFileSize MaximumFileSize
        {
            get
            {
                object value = this.ViewState["MaximumFileSize"];
                // When nothing is stored, a fresh XFileSize is returned on every read and is not
                // saved.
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
                string value = this.ViewState["FileTypes"] as string;
                return value != null ? value : String.Empty;
            }
            set
            {
                this.ViewState["FileTypes"] = value;
            }
        }

        [DefaultValue("")]
        [Category("XForm 属性")]
        public virtual string FileTypesDescription
        {
            get
            {
                string value = this.ViewState["FileTypesDescription"] as string;
                return value != null ? value : String.Empty;
            }
            set
            {
                this.ViewState["FileTypesDescription"] = value;
            }
        }

        [Category("XForm 属性")]
        [DefaultValue(RepeatDirection.Vertical)]
        public virtual RepeatDirection RepeatDirection
        {
            get
            {
                object obj = this.ViewState["RepeatDirection"];
                return obj is RepeatDirection ? (RepeatDirection)obj : RepeatDirection.Vertical;
            }
            set
            {
                this.ViewState["RepeatDirection"] = value;
            }
        }

        public override Unit Height
        {
            get { return base.Height; }
            // The setter discards its argument and always stores Unit.Empty, so a height set in
            // markup has no effect.
            set { base.Height = Unit.Empty; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            // The environment is registered before the base pre-render on each request.
            Helper35.RegisterEnv(this.Page);
            // The file ids post under the hidden box's name, not this control's, so the control
            // asks for its post data.
            this.Page.RegisterRequiresPostBack(this);
            base.OnPreRender(e);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Supplies the localized add-link label.
            BPM.Resources.UIStrings strings = new BPM.Resources.UIStrings();

            // Written before the item panel, so the upload area always appears at the top. The
            // image path is relative to the current page's URL.
            writer.Write("<div class=\"uploadArea\"><img src=\"../style/Img/cloud.png\" /><h2>点击上传</h2></div>");

            Panel buttonArea = new Panel() { CssClass = "items" };
            if (!this.DesignMode)
            {
                // The panel never joins this control's tree, so the box has no naming container.
                // Its name stays UniqueID plus "_FileID", the key LoadPostData looks up.
                TextBox tb = new TextBox();
                buttonArea.Controls.Add(tb);
                tb.ID = this.UniqueID + "_FileID";
                tb.Style.Add(HtmlTextWriterStyle.Display, "none");
                // Writing the current Text into the box keeps the file ids across posts.
                tb.Text = this.Text;

                if (!String.IsNullOrEmpty(XDataBind))
                    tb.Attributes.Add("XDataBind", XDataBind);

                if (!String.IsNullOrEmpty(DisableExpress))
                    tb.Attributes.Add("DisableExpress", DisableExpress);

                // These attributes give the names of the client functions the form script uses to
                // set the value or disable the control. The onchange handler passes edits to
                // XFormOnChange.
                tb.Attributes.Add("SetValueFunc", "YZSoft_XForm_Attachment_SetValue");
                tb.Attributes.Add("SetDisableFunc", "YZSoft_XForm_Attachment_SetDisable");
                tb.Attributes.Add("onchange", "javascript:XFormOnChange(this);");
            }

            // In the designer, two fixed sample items with embedded icons show how the list will
            // look.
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
            // This add link has no hover handler, so any item setup must come from the client
            // script.
            writer.Write("<a class='add' href='###'><em style='display:none'></em><span>{0}</span></a>", strings["ProcessDesigner.PropPage.Attach.PermAdd"]);
            // The download-all link starts hidden and uses inline styling.
            writer.Write("<a class='addAll' style='display:none;margin-top: 10px;margin-left: 5px;float: left;background: #72a00f no-repeat 5px 3px;border: 1px solid #537a00;color: #FFF;height: 22px;position: relative;z-index: 3;overflow: hidden;line-height: 24px;padding-left: 10px;padding-right: 10px;text-decoration: none;' href='###'><span>下载全部</span></a>");

            // Every instance renders this same tip id, because the div has no naming container.
            HtmlGenericControl div = new HtmlGenericControl();
            div.TagName = "div";
            div.ID = "sys_attach_tips";
            div.InnerText = "提示：如需修改附件，请先下载到本地电脑，修改保存后，再重新上传。";
            div.RenderControl(writer);
        }


        #region IPostBackDataHandler Members
        /// <summary>
        /// The value posted by the hidden file-id box replaces Text, and a missing field turns into
        /// an empty string. Returning true always triggers the empty change event.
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
