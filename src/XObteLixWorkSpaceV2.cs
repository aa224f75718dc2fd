/*
 * A composite web control that assembles a document-and-approval workspace from a fixed set of
 * child controls and writes its own HTML layout around them. CreateChildControls builds the
 * children once per request and stores them in fields. The data-binding properties call
 * EnsureChildControls, then forward values to those children while keeping a copy in ViewState.
 * Render depends on the child fields having been created, because it calls RenderControl on each
 * one directly. In design mode Render emits only a placeholder image.
 */
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using COSystemLib;
using BPM;
using XFormDesigner.Framework.Web.UI;
using BPM.Client;
using System.Web.UI.HtmlControls;
using XFormDesigner.Framework.UserInterface;


namespace BelteMex
{
    /// <summary>
    /// XObteLixWorkSpaceV2
    /// </summary>
    [System.Web.UI.ToolboxData("<{0}:XObteLixWorkSpaceV2 runat=server></{0}:XObteLixWorkSpaceV2>")]
    public class XObteLixWorkSpaceV2 : System.Web.UI.WebControls.CompositeControl
    {
        /// <summary>
        /// 起草新文档用到的文件及主题名称输入控件
        /// </summary>
        private XTextBox xtbxFileSubject = null;

        /// <summary>
        /// 起草新文档按钮
        /// </summary>
        private HtmlInputButton btnCreateDoc = null;

        /// <summary>
        /// 删除按钮
        /// </summary>
        private HtmlInputButton btnDelDoc = null;

        /// <summary>
        /// 隐藏控件（存放文件模板的ID）
        /// </summary>
        private HtmlInputHidden hdnFileTemplate = null;

        /// <summary>
        /// Hidden text box that carries the document's full file name; FileFullNameXDataBind binds
        /// it to data.
        /// </summary>
        private XTextBox xtbxFileFullName = null;

        /// <summary>
        /// Attachment list child, bound through AttachmentXDataBind and rendered in the second
        /// divFileList block.
        /// </summary>
        private XObteLixAttachmentsV2 attachments = null;

        /// <summary>
        /// Process choice list; it receives the option string from SubRadioBtnValue and renders
        /// inside the _divOpt block after the toolbar.
        /// </summary>
        private XObteLixProcessRadioListV2 processList = null;

        /// <summary>
        /// 即时消息CheckBox
        /// </summary>
        private XCheckBox xcbxIMWake = null;

        /// <summary>
        /// 电子邮件CheckBox
        /// </summary>
        private XCheckBox xcbxEMailWake = null;

        /// <summary>
        /// 手机短信CheckBox
        /// </summary>
        private XCheckBox xcbxSMSWake = null;

        /// <summary>
        /// Toolbar child; it is rendered first inside the _divOpt block.
        /// </summary>
        private XObteLixToolBarV2 toolBar; 

        /// <summary>
        /// 创建控件子控件
        /// </summary>
        protected override void CreateChildControls()
        {
            // Clearing first means a repeated call rebuilds the children instead of appending a
            // second set with the same IDs.
            Controls.Clear();

            toolBar = new XObteLixToolBarV2();
            toolBar.ID = "xnstb1";
            this.Controls.Add(toolBar);
            
            xtbxFileSubject = new XTextBox();
            xtbxFileSubject.ID = "xtbxFileSubject";
            // DisableCssClass replaces CssClass when the box is disabled; both keep
            // OnlineDoc_FileSubject so that class stays on the box in either state.
            xtbxFileSubject.DisableCssClass = "textInputNewDisable OnlineDoc_FileSubject";
            xtbxFileSubject.Text = "";
            xtbxFileSubject.CssClass = "textInputNew OnlineDoc_FileSubject";
            xtbxFileSubject.Style.Add("width","50%");            
            this.Controls.Add(xtbxFileSubject);

            btnCreateDoc = new HtmlInputButton();
            btnCreateDoc.ID = "btnCreateDoc";
            btnCreateDoc.Value = "起草新文档";
            btnCreateDoc.Attributes.Add("class","button buttonHid");
            // These attributes name sibling controls by the exact ID strings assigned in this
            // method, so renaming any of those children means updating the matching attribute
            // here.
            btnCreateDoc.Attributes.Add("fordel","btnDelDoc");
            btnCreateDoc.Attributes.Add("forfilesubject","xtbxFileSubject");
            btnCreateDoc.Attributes.Add("forfilefullname","xtbxFileFullName");
            btnCreateDoc.Attributes.Add("forfiletemplate","hdnFileTemplate");
            // An inline colour makes this button look different from the plain Delete button,
            // which shares the same class list.
            btnCreateDoc.Attributes.Add("style","Background:#72A00F;Color:#FFFFFF");
            this.Controls.Add(btnCreateDoc);

            btnDelDoc = new HtmlInputButton();
            btnDelDoc.ID = "btnDelDoc";
            btnDelDoc.Value = "删除";
            btnDelDoc.Attributes.Add("class","button buttonHid");
            this.Controls.Add(btnDelDoc);

            hdnFileTemplate = new HtmlInputHidden();
            hdnFileTemplate.ID = "hdnFileTemplate";
            hdnFileTemplate.Value = "";
            this.Controls.Add(hdnFileTemplate);

            xtbxFileFullName = new XTextBox();
            xtbxFileFullName.ID = "xtbxFileFullName";
            // HiddenInput makes this text box carry its bound value without a visible field.
            xtbxFileFullName.HiddenInput = true;
            this.Controls.Add(xtbxFileFullName);

            attachments = new XObteLixAttachmentsV2();
            attachments.ID = "XObteLixAttachments1";
            attachments.ToolTip = "添加附件";
            this.Controls.Add(attachments);

            processList = new XObteLixProcessRadioListV2();
            processList.ID = "XProcessRadioList1";            
            this.Controls.Add(processList);

            xcbxIMWake = new XCheckBox();
            xcbxIMWake.ID = "xcbxIMWake";
            xcbxIMWake.Text = "即时消息";
            // Instant-message reminders start checked; email starts unchecked.
            xcbxIMWake.Checked = true;
            this.Controls.Add(xcbxIMWake);

            xcbxEMailWake = new XCheckBox();
            xcbxEMailWake.ID = "xcbxEMailWake";
            xcbxEMailWake.Text = "电子邮件";
            this.Controls.Add(xcbxEMailWake);

            xcbxSMSWake = new XCheckBox();
            xcbxSMSWake.ID = "xcbxSMSWake";
            // The SMS reminder box is created disabled, so users cannot change it, but it can
            // still be bound through SMSWakeXDataBind.
            xcbxSMSWake.Enabled = false;
            xcbxSMSWake.Text = "手机短信";
            this.Controls.Add(xcbxSMSWake);


            // Marking the children as created stops later EnsureChildControls calls from the
            // property accessors from rebuilding them and dropping the XDataBind values already
            // assigned.
            this.ChildControlsCreated = true;
        }


        #region 属性
        [DefaultValue(""), Description("在线文档主题数据绑定：一般对应数据表中的FileSubject字段；值格式：表名.FileSubject"), Editor(typeof(XBindEditor), typeof(System.Drawing.Design.UITypeEditor)), Browsable(true), Category("NewSee属性")]
        public string FileSubjectXDataBind
        {
            get
            {
                EnsureChildControls();
                // The ViewState copy takes precedence, and the child's own XDataBind is returned
                // only when this property was never set on this control. For example, after
                // FileSubjectXDataBind = "T.FileSubject", the getter returns "T.FileSubject" from
                // ViewState.
                return this.ViewState["FileSubjectXDataBind"] != null ? (string)this.ViewState["FileSubjectXDataBind"] : xtbxFileSubject.XDataBind;
            }
            set
            {
                EnsureChildControls();
                // EnsureChildControls above guarantees the child field is non-null before the
                // value is pushed to it; ViewState then keeps the copy the getter reads.
                xtbxFileSubject.XDataBind = value;
                this.ViewState["FileSubjectXDataBind"] = value;
            }

        }


        [DefaultValue(""), Description("附件编号数据绑定：一般对应数据表中的FileID字段；值格式：表名.FileID"), Editor(typeof(XBindEditor), typeof(System.Drawing.Design.UITypeEditor)), Browsable(true), Category("NewSee属性")]
        public string AttachmentXDataBind
        {
            get {
                EnsureChildControls();
                // Follows the same ViewState-first pattern as FileSubjectXDataBind, falling back
                // to the attachments control.
                return this.ViewState["AttachmentXDataBind"] != null ? (string)this.ViewState["AttachmentXDataBind"] : attachments.XDataBind;
            }
            set
            {
                EnsureChildControls();
                attachments.XDataBind = value;
                this.ViewState["AttachmentXDataBind"] = value;
            }
        }

        [DefaultValue(""), Description("在线文档路径数据绑定：一般对应数据表中的FileFullName字段；值格式：表名.FileFullName"), Editor(typeof(XBindEditor), typeof(System.Drawing.Design.UITypeEditor)), Browsable(true), Category("NewSee属性")]
        public string FileFullNameXDataBind
        {
            get
            {
                EnsureChildControls();
                // Follows the same ViewState-first pattern, falling back to the hidden full-name
                // text box.
                return this.ViewState["FileFullNameXDataBind"] != null ? (string)this.ViewState["FileFullNameXDataBind"] : xtbxFileFullName.XDataBind;
            }
            set
            {
                EnsureChildControls();
                xtbxFileFullName.XDataBind = value;
                this.ViewState["FileFullNameXDataBind"] = value;
            }
        }

        [DefaultValue(""), Description("即时消息提醒数据绑定：一般对应数据表中的IMWake字段；值格式：表名.IMWake"), Editor(typeof(XBindEditor), typeof(System.Drawing.Design.UITypeEditor)), Browsable(true), Category("NewSee属性")]
        public string IMWakeXDataBind
        {
            get
            {
                EnsureChildControls();
                // Follows the same ViewState-first pattern, falling back to the instant-message
                // checkbox.
                return this.ViewState["IMWakeXDataBind"] != null ? (string)this.ViewState["IMWakeXDataBind"] : xcbxIMWake.XDataBind;
            }
            set
            {
                EnsureChildControls();
                xcbxIMWake.XDataBind = value;
                this.ViewState["IMWakeXDataBind"] = value;
            }
        }

        [DefaultValue(""), Description("电子邮件提醒数据绑定：一般对应数据表中的EMailWake字段；值格式：表名.EMailWake"), Editor(typeof(XBindEditor), typeof(System.Drawing.Design.UITypeEditor)), Browsable(true), Category("NewSee属性")]
        public string EMailWakeXDataBind
        {
            get
            {
                EnsureChildControls();
                // Follows the same ViewState-first pattern, falling back to the email checkbox.
                return this.ViewState["EMailWakeXDataBind"] != null ? (string)this.ViewState["EMailWakeXDataBind"] : xcbxEMailWake.XDataBind;
            }
            set
            {
                EnsureChildControls();
                xcbxEMailWake.XDataBind = value;
                this.ViewState["EMailWakeXDataBind"] = value;
            }
        }

        [DefaultValue(""), Description("手机短信提醒数据绑定：一般对应数据表中的SMSWake字段；值格式：表名.SMSWake"), Editor(typeof(XBindEditor), typeof(System.Drawing.Design.UITypeEditor)), Browsable(true), Category("NewSee属性")]
        public string SMSWakeXDataBind
        {
            get
            {
                EnsureChildControls();
                // Follows the same ViewState-first pattern, falling back to the SMS checkbox.
                return this.ViewState["SMSWakeXDataBind"] != null ? (string)this.ViewState["SMSWakeXDataBind"] : xcbxSMSWake.XDataBind;
            }
            set
            {
                EnsureChildControls();
                xcbxSMSWake.XDataBind = value;
                this.ViewState["SMSWakeXDataBind"] = value;
            }
        }

        [DefaultValue(""), Description("当连接线用语为同意时，倾向性意见的选项，各选项用§隔开"), Editor(typeof(XBindEditor), typeof(System.Drawing.Design.UITypeEditor)), Browsable(true), Category("NewSee属性")]
        public string SubRadioBtnValue
        {
            get
            {
                EnsureChildControls();
                // The getter reads only ViewState and never reads processList, so it returns an empty
                // string until the setter has run, even if processList holds a value.
                string subRadioBtnValue = this.ViewState["SubRadioBtnValue"] as string;
                if (subRadioBtnValue != null)
                    return subRadioBtnValue;
                else
                    return string.Empty;
            }
            set
            {
                EnsureChildControls();
                // Options are separated by the § character and only apply when the connecting
                // line's wording is "agree"; processList consumes them.
                processList.SubRadioBtnValue = value;
                this.ViewState["SubRadioBtnValue"] = value;
            }
        }




        /// <summary>
        /// The designer default is "", but at run time an unset value reads as "1". A
        /// designer-left-empty property therefore renders as attr-QuickWordsType='1'.
        /// </summary>
        [DefaultValue(""), Description("快捷短语是否包含默认值：默认包含、1 包含、 0 不包含"), Editor(typeof(XBindEditor), typeof(System.Drawing.Design.UITypeEditor)), Browsable(true), Category("NewSee属性")]
        public string QuickWordsType
        {
            get
            {
                // No child is involved, so this property needs no EnsureChildControls; Render
                // writes the value into the divQuickWords element.
                return this.ViewState["QuickWordsType"] != null ? (string)this.ViewState["QuickWordsType"] : "1";
            }
            set
            {
                this.ViewState["QuickWordsType"] = value;
            }
        }


        [DefaultValue(""), Description("退回重填、退回某部意见是否默认空值并且要求必填 "
            + " 默认值：不为空且不要求必填、1 为空且要求必填、 0 不为空且不要求必填"), Editor(typeof(XBindEditor), typeof(System.Drawing.Design.UITypeEditor)), Browsable(true), Category("NewSee属性")]
        public string IsRestartOrBackEmpty
        {
            get
            {
                // An unset value reads as "0". Render places it on the _winVP div as
                // attr-IsRestartOrBackEmpty.
                return this.ViewState["IsRestartOrBackEmpty"] != null ? (string)this.ViewState["IsRestartOrBackEmpty"] : "0";
            }
            set
            {
                this.ViewState["IsRestartOrBackEmpty"] = value;
            }
        }


        #endregion 属性

        /// <summary>
        /// 对控件进行信息填充
        /// </summary>
        /// <param name="writer">Html写入对象</param>
        protected override void Render(HtmlTextWriter writer)
        {
            // In the designer only a static image is drawn, so the child controls are not rendered
            // there.
            if (this.DesignMode)
            {
                writer.Write("<img src=\"" + ResolveClientUrl("~/images/bpmworkspace.gif") + "\" />");
            }
            else
            {
                writer.Write("<div class=\"divWorkSpace\"> \r\n");
                // Element ids are built from this.ID. With ID "ws1", for example, the ids are
                // "ws1_mainWorkSpace", "ws1_winVP", "ws1_divOpt" and "ws1_XCommentsTextBox1".
                writer.Write("  <div id=\"" + this.ID + "_mainWorkSpace\"> \r\n");
                writer.Write("      <div id=\"" + this.ID + "_winVP\" attr-IsRestartOrBackEmpty='" + IsRestartOrBackEmpty + "'></div>\r\n");
                writer.Write("      <div class=\"divFile\"> \r\n");
                writer.Write("        <div>");
            

                writer.Write("          <div class=\"divFileTop\">附件</div> \r\n");
                writer.Write("          <div class=\"divFileList\"> \r\n");
                // The file subject box, both buttons, the template ID field and the hidden full
                // name are written in this order into the first file list block.
                xtbxFileSubject.RenderControl(writer);
                btnCreateDoc.RenderControl(writer);
                btnDelDoc.RenderControl(writer);
                hdnFileTemplate.RenderControl(writer);
                xtbxFileFullName.RenderControl(writer);
                writer.Write("          </div> \r\n");
                writer.Write("          <div class=\"divFileList\"> \r\n");
                // The attachments control gets its own divFileList block, separate from the
                // document-drafting controls.
                attachments.RenderControl(writer);
                writer.Write("          </div> \r\n");
                writer.Write("        </div> \r\n");
                writer.Write("      </div> \r\n");
                writer.Write("  </div> \r\n");
                writer.Write("</div> \r\n");
                // This opens the options block that holds the toolbar, process list, reminders,
                // comment box and action buttons; it is closed at the end of Render.
                writer.Write("<div id=\"" + this.ID + "_divOpt\"> \r\n");

                toolBar.RenderControl(writer);

                processList.RenderControl(writer);

                //提醒
                writer.Write("<p id=\"pWakeType\"> \r\n");
                writer.Write("<span>提醒方式：</span>");
                writer.Write("<span>");
                xcbxIMWake.RenderControl(writer);
                writer.Write("</span>");
                writer.Write("<span>");
                xcbxEMailWake.RenderControl(writer);
                writer.Write("</span>");
                // Unlike the other two reminder boxes, the SMS checkbox is written without a span
                // wrapper.
                xcbxSMSWake.RenderControl(writer);
                writer.Write("</p> \r\n");

                writer.Write("  <div> \r\n");
                writer.Write("      <div id=\"divCurrStep\"  ></div> \r\n");
                // The quick-words container carries QuickWordsType as an attribute; its list
                // element is written empty.
                writer.Write("      <div id=\"divQuickWords\" attr-QuickWordsType='" + QuickWordsType + "'><div id=\"quickWordsBtn\"><img src=\"../style/Img/quickwords.png\" /><span>快捷短语</span><em></em></div><ul id=\"quickWordsItems\"></ul></div> \r\n");
                writer.Write("  </div> \r\n");
                writer.Write("  <div style=\"clear:both;\"></div> \r\n");
                writer.Write("  <p class=\"clearFloat\"> \r\n");

                    //正在操作的意见框id
                writer.Write("<input type=\"hidden\" name=\"sys_commants_cur\" id=\"sys_commants_cur\" value=\"" + this.ID + "_XCommentsTextBox1\" />");

                // The comment textarea is plain markup, not a child control, and calls the page
                // function SetFormSuggest with its current text on every key release.
                writer.Write("<textarea name=\"" + this.ID + "_XCommentsTextBox1\" rows=\"5\" cols=\"20\" id=\"" + this.ID + "_XCommentsTextBox1\" class=\"textInputNew\" onkeyup=\"SetFormSuggest(this.value);\" DisableBehavior=\"Disable\" style=\"border-color:Gainsboro;border-width:1px;border-style:solid;width:100%;\"></textarea>");
                writer.Write("  </p>\r\n");

                writer.Write("  <p class=\"divOptPButton\"> \r\n");
                // Submit, save and close are written as plain type="button" inputs with ids
                // prefixed by this.ID, so they do not post the form by themselves.
                writer.Write("      <input id=\"" + this.ID + "_xbtnSubmit\" class=\"button\" type=\"button\" value=\"提 交\" /> \r\n");
                writer.Write("      <input id=\"" + this.ID + "_xbtnSave\"  class=\"button\" type=\"button\" value=\"暂 存\" /> \r\n");
                writer.Write("      <input id=\"" + this.ID + "_xbtnClose\"  class=\"button\" type=\"button\" value=\"关闭窗口\" /> \r\n");
                writer.Write("  </p> \r\n");
                // This closes the _divOpt block opened before the toolbar.
                writer.Write("</div> \r\n");
            }

        
        }
       
    }
}
