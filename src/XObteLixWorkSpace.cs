/*
 * Builds a workflow work area. CreateChildControls makes a document-subject box, create and delete
 * buttons, template and file-name fields, an attachment list, a process choice list and three
 * reminder checkboxes. Render places these by hand inside fixed HTML, along with a comments
 * textarea and submit, save and close buttons. Each binding property calls EnsureChildControls
 * first, forwards its value to one child's XDataBind and also keeps it in this control's view
 * state, which the getters prefer. Element ids in the markup are built from this control's ID, and
 * some attributes name children by their bare IDs, so IDs must stay in step across the two
 * methods.
 */
using System;

using System.Data.Common;
using System.Web;
using System.Web.UI;
using System.Security.Principal;
using BPM.Resources;
using BPM.Client;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing.Design;
using XFormDesigner.Framework.UserInterface;
using XFormDesigner.Framework.Web.UI;

namespace BelteMex
{
    [ToolboxData("<{0}:XObteLixWorkSpace runat=server></{0}:XObteLixWorkSpace>")]
    public class XObteLixWorkSpace : CompositeControl
    {
        #region 界面显示事件区
        /// <summary>
        /// Child fields are assigned only in CreateChildControls; the properties call
        /// EnsureChildControls before using them, while Render uses them without that call.
        /// </summary>
        private XTextBox xtbxFileSubject;
        private HtmlInputButton btnCreateDoc;
        private HtmlInputButton btnDelDoc;
        private HtmlInputHidden hdnFileTemplate;
        private XTextBox xtbxFileFullName;
        private XObteLixAttachments attachments;
        private XProcessRadioList processList;

        private XCheckBox xcbxIMWake;
        private XCheckBox xcbxEMailWake;
        private XCheckBox xcbxSMSWake;

        protected override void CreateChildControls() 
        {
            // Clearing first means a repeated build replaces the children rather than adding a
            // second set.
            this.Controls.Clear();
            xtbxFileSubject = new XTextBox();
            xtbxFileSubject.ID = "xtbxFileSubject";
            xtbxFileSubject.DisableCssClass = "textInputNewDisable OnlineDoc_FileSubject";
            xtbxFileSubject.Text = "";
            xtbxFileSubject.CssClass = "textInputNew OnlineDoc_FileSubject";
            xtbxFileSubject.Style.Add("width", "50%");
			this.Controls.Add(xtbxFileSubject);

            btnCreateDoc = new HtmlInputButton();
            btnCreateDoc.ID = "btnCreateDoc";
            btnCreateDoc.Value = "起草新文档";
			btnCreateDoc.Attributes.Add("class", "button buttonHid");
			// These attributes carry the bare IDs of sibling children set in this method
			// (btnDelDoc, xtbxFileSubject, xtbxFileFullName, hdnFileTemplate), so renaming one of
			// those IDs means changing the matching attribute here.
			btnCreateDoc.Attributes.Add("fordel", "btnDelDoc");
			btnCreateDoc.Attributes.Add("forfilesubject", "xtbxFileSubject");
			btnCreateDoc.Attributes.Add("forfilefullname", "xtbxFileFullName");
			btnCreateDoc.Attributes.Add("forfiletemplate", "hdnFileTemplate");
			btnCreateDoc.Attributes.Add("style", "Background:#72A00F;Color:#FFFFFF");
			this.Controls.Add(btnCreateDoc);

            btnDelDoc = new HtmlInputButton();
            btnDelDoc.ID = "btnDelDoc";
            btnDelDoc.Value = "删除";
			btnDelDoc.Attributes.Add("class", "button buttonHid");
            this.Controls.Add(btnDelDoc);

            hdnFileTemplate = new HtmlInputHidden();
            hdnFileTemplate.ID = "hdnFileTemplate";
            hdnFileTemplate.Value = "";
            this.Controls.Add(hdnFileTemplate);

            xtbxFileFullName = new XTextBox();
            xtbxFileFullName.ID = "xtbxFileFullName";
            // Only HiddenInput is set on this box here; its binding arrives later through
            // FileFullNameXDataBind.
            xtbxFileFullName.HiddenInput=true;
            this.Controls.Add(xtbxFileFullName);

            attachments = new XObteLixAttachments();
            attachments.ID = "XObteLixAttachments1";
			attachments.ToolTip = "添加附件";
            this.Controls.Add(attachments); 


            processList = new XProcessRadioList();
            processList.ID = "XProcessRadioList1";
            this.Controls.Add(processList);

            // Three parameter lookups decide which reminder checkboxes show. A value of exactly
            // "1" shows a checkbox, and anything else hides it with display:none while keeping it
            // in the control tree and the rendered markup.
            COSystemLib.Ado.SystemParamValue spv = new COSystemLib.Ado.SystemParamValue();

            bool showIM = spv.getParamValue("100807", "1").Equals("1");
            bool showEMail = spv.getParamValue("100807", "2").Equals("1");
            bool showSms = spv.getParamValue("100807", "3").Equals("1");

            xcbxIMWake = new XCheckBox();
            xcbxIMWake.ID = "xcbxIMWake";
            xcbxIMWake.Text = "即时消息";
            // The instant-message reminder starts checked, the email one starts unchecked, and the
            // SMS one is disabled whatever its parameter says.
            xcbxIMWake.Checked = true;
            if (!showIM) { xcbxIMWake.Style.Add("display", "none");}
            this.Controls.Add(xcbxIMWake);

            xcbxEMailWake = new XCheckBox();
            xcbxEMailWake.ID = "xcbxEMailWake";
            xcbxEMailWake.Text = "电子邮件";
            if (!showEMail) { xcbxEMailWake.Style.Add("display", "none"); }
            this.Controls.Add(xcbxEMailWake);

            xcbxSMSWake = new XCheckBox();
            xcbxSMSWake.ID = "xcbxSMSWake";
            xcbxSMSWake.Enabled = false;
            xcbxSMSWake.Text = "手机短信";
            if (!showSms) { xcbxSMSWake.Style.Add("display", "none"); }
            this.Controls.Add(xcbxSMSWake);


            // Marking creation done keeps EnsureChildControls, called by every binding property,
            // from running this method again and replacing children that already hold pushed
            // values.
            this.ChildControlsCreated = true;
        }
        #endregion

        #region 控件属性区

        //属性：	在线文档主题数据绑定
        [Category("NewSee属性"),
        Browsable(true),
        DefaultValue(""),
        Editor(typeof(XBindEditor), typeof(UITypeEditor)),
        Description("在线文档主题数据绑定：一般对应数据表中的FileSubject字段；值格式：表名.FileSubject")]
        public string FileSubjectXDataBind
        {
            get
            {
                EnsureChildControls();
                // The view-state value wins when present; otherwise the child's own XDataBind is
                // returned. For example, after FileSubjectXDataBind = "T.FileSubject", both
                // sources hold the same string, so either branch gives it.
                return (ViewState["FileSubjectXDataBind"] != null) ? (string)ViewState["FileSubjectXDataBind"] : xtbxFileSubject.XDataBind;
            }
            set
            {
                EnsureChildControls();
                // The setter writes to both places so the child renders the binding and this
                // control keeps it in its own view state across postbacks.
                xtbxFileSubject.XDataBind = value;
                ViewState["FileSubjectXDataBind"] = value;
            }
        }

        //属性：附件编号数据绑定
        [Category("NewSee属性"),
        Browsable(true),
        DefaultValue(""),
        Editor(typeof(XBindEditor), typeof(UITypeEditor)),
        Description("附件编号数据绑定：一般对应数据表中的FileID字段；值格式：表名.FileID")]
        public string AttachmentXDataBind
        {
            get
            {
                EnsureChildControls();
                // Same prefer-view-state, fall-back-to-child pattern as FileSubjectXDataBind, here
                // for the attachment list.
                return (ViewState["AttachmentXDataBind"] != null) ? (string)ViewState["AttachmentXDataBind"] :  attachments.XDataBind;
            }
            set
            {
                EnsureChildControls();
                attachments.XDataBind = value;
                ViewState["AttachmentXDataBind"] = value;
            }
        }

        //属性：	在线文档路径数据绑定
        [Category("NewSee属性"),
        Browsable(true),
        DefaultValue(""),
        Editor(typeof(XBindEditor), typeof(UITypeEditor)),
        Description("在线文档路径数据绑定：一般对应数据表中的FileFullName字段；值格式：表名.FileFullName")]
        public string FileFullNameXDataBind
        {
            get
            {
                EnsureChildControls();
                return (ViewState["FileFullNameXDataBind"] != null) ? (string)ViewState["FileFullNameXDataBind"] : xtbxFileFullName.XDataBind;
            }
            set
            {
                EnsureChildControls();
                xtbxFileFullName.XDataBind = value;
                ViewState["FileFullNameXDataBind"] = value;
            }
        }

        //属性：	即时消息提醒数据绑定
        [Category("NewSee属性"),
        Browsable(true),
        DefaultValue(""),
        Editor(typeof(XBindEditor), typeof(UITypeEditor)),
        Description("即时消息提醒数据绑定：一般对应数据表中的IMWake字段；值格式：表名.IMWake")]
        public string IMWakeXDataBind
        {
            get
            {
                EnsureChildControls();
                return (ViewState["IMWakeXDataBind"] != null) ? (string)ViewState["IMWakeXDataBind"] : xcbxIMWake.XDataBind;
            }
            set
            {
                EnsureChildControls();
                xcbxIMWake.XDataBind = value;
                ViewState["IMWakeXDataBind"] = value;
            }
        }
        //属性：	电子邮件提醒数据绑定
        [Category("NewSee属性"),
        Browsable(true),
        DefaultValue(""),
        Editor(typeof(XBindEditor), typeof(UITypeEditor)),
        Description("电子邮件提醒数据绑定：一般对应数据表中的EMailWake字段；值格式：表名.EMailWake")]
        public string EMailWakeXDataBind
        {
            get
            {
                EnsureChildControls();
                return (ViewState["EMailWakeXDataBind"] != null) ? (string)ViewState["EMailWakeXDataBind"] : xcbxEMailWake.XDataBind;
            }
            set
            {
                EnsureChildControls();
                xcbxEMailWake.XDataBind = value;
                ViewState["EMailWakeXDataBind"] = value;
            }
        }

        //属性：	手机短信提醒数据绑定
        [Category("NewSee属性"),
        Browsable(true),
        DefaultValue(""),
        Editor(typeof(XBindEditor), typeof(UITypeEditor)),
        Description("手机短信提醒数据绑定：一般对应数据表中的SMSWake字段；值格式：表名.SMSWake")]
        public string SMSWakeXDataBind
        {
            get
            {
                EnsureChildControls();
                return (ViewState["SMSWakeXDataBind"] != null) ? (string)ViewState["SMSWakeXDataBind"] : xcbxSMSWake.XDataBind;
            }
            set
            {
                EnsureChildControls();
                xcbxSMSWake.XDataBind = value;
                ViewState["SMSWakeXDataBind"] = value;
            }
        }

        //属性：	倾向性意见
        [Category("NewSee属性"),
        Browsable(true),
        DefaultValue(""),
        Editor(typeof(XBindEditor), typeof(UITypeEditor)),
        Description("当连接线用语为同意时，倾向性意见的选项，各选项用§隔开")]
        public string SubRadioBtnValue
        {
            get
            {
                EnsureChildControls();
                // Unlike the binding properties, this getter reads only view state and never reads
                // processList back, so it returns empty until set.
                string result = ViewState["SubRadioBtnValue"] as string;
                return (result != null) ? result : string.Empty;
            }
            set
            {
                EnsureChildControls();
                processList.SubRadioBtnValue = value;
                ViewState["SubRadioBtnValue"] = value;
            }
        }

        //属性：是否包含默认快捷短语
        [Category("NewSee属性"),
        Browsable(true),
        DefaultValue(""),
        Editor(typeof(XBindEditor), typeof(UITypeEditor)),
        Description("快捷短语是否包含默认值：默认包含、1 包含、 0 不包含")]
        public string QuickWordsType
        {
            get
            {
                // Unset reads as "1"; Render writes the value into the attr-QuickWordsType
                // attribute of divQuickWords.
                return (ViewState["QuickWordsType"]) != null ? (string)ViewState["QuickWordsType"] : "1";
            }
            set
            {
                ViewState["QuickWordsType"] = value;
            }
        }

        //属性：退回时意见是否默认为空并要求必填
        [Category("NewSee属性"),
        Browsable(true),
        DefaultValue(""),
        Editor(typeof(XBindEditor), typeof(UITypeEditor)),
        Description("退回重填、退回某部意见是否默认空值并且要求必填  默认值：不为空且不要求必填、1 为空且要求必填、 0 不为空且不要求必填")]
        public string IsRestartOrBackEmpty
        {
            get
            {
                // Unset reads as "0"; Render writes the value into attr-IsRestartOrBackEmpty on
                // the _winVP div.
                return (ViewState["IsRestartOrBackEmpty"]) != null ? (string)ViewState["IsRestartOrBackEmpty"] : "0";
            }
            set
            {
                ViewState["IsRestartOrBackEmpty"] = value;
            }
        }
	
		#endregion

        /// <summary>
        /// No base markup or default child rendering is written. Each child appears only where
        /// RenderControl is called below, so a child added in CreateChildControls but not rendered
        /// here stays out of the page.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (this.DesignMode)
            {
                // Design mode returns after the image, before any child is touched.
                writer.Write("<img src=\"" + this.ResolveClientUrl("~/images/bpmworkspace.gif") + "\" />");
                return;
            }

            writer.Write("<div class=\"divWorkSpace\"> \r\n");
            // Ids are prefixed with this control's ID; with ID "ws1", this div is
            // ws1_mainWorkSpace and the comments box below is ws1_XCommentsTextBox1.
            writer.Write("  <div id=\"" + this.ID + "_mainWorkSpace\"> \r\n");
            writer.Write("      <div id=\"" + this.ID + "_winVP\" attr-IsRestartOrBackEmpty='" + IsRestartOrBackEmpty + "'></div><br /> \r\n");
            writer.Write("      <div class=\"divFile\"> \r\n");
            writer.Write("          <div class=\"divFileTop\">附件</div> \r\n");
            writer.Write("          <div class=\"divFileList\"> \r\n");
            //附件----开始
            xtbxFileSubject.RenderControl(writer);
            btnCreateDoc.RenderControl(writer);
            btnDelDoc.RenderControl(writer);
            hdnFileTemplate.RenderControl(writer);
            xtbxFileFullName.RenderControl(writer);
            writer.Write("          </div> \r\n");
            
            writer.Write("          <div class=\"divFileList\"> \r\n");
            attachments.RenderControl(writer);
            writer.Write("          </div> \r\n");
            writer.Write("      </div> \r\n");

            //附件----结束
            writer.Write("  </div> \r\n");
            writer.Write("</div> \r\n");

            writer.Write("<div id=\"" + this.ID + "_divOpt\"> \r\n");
            writer.Write("  <p> \r\n");
            processList.RenderControl(writer);
            writer.Write("  </p> \r\n");
            writer.Write("  <p id=\"pWakeType\" style=\"padding-left:5px;\"> \r\n");
            writer.Write("      提醒方式：");
            xcbxIMWake.RenderControl(writer);
            xcbxEMailWake.RenderControl(writer);
            xcbxSMSWake.RenderControl(writer);
            writer.Write("  </p> \r\n");
            writer.Write("  <div> \r\n");
            writer.Write("      <div id=\"divCurrStep\"  ></div> \r\n");
            writer.Write("      <div id=\"divQuickWords\" attr-QuickWordsType='" + QuickWordsType + "'></div> \r\n");
            writer.Write("  </div> \r\n");
            writer.Write("  <p class=\"clearFloat\"> \r\n");
            // The hidden input's value names the textarea written next, using the same ID-based
            // id.
            writer.Write("<input type=\"hidden\" name=\"sys_commants_cur\" id=\"sys_commants_cur\" value=\"" + ID + "_XCommentsTextBox1\" />");
            // The textarea is plain markup, not a child control, so this class keeps none of its
            // posted text; its CompanyID attribute comes from a new SystemCompany on each render.
            writer.Write("<textarea name=\"" + this.ID + "_XCommentsTextBox1\" rows=\"5\" cols=\"20\" CompanyID=\"" + (new COSystemLib.Ado.SystemCompany()).CompanyID.ToString() + "\" id=\"" + this.ID + "_XCommentsTextBox1\" class=\"textInputNew\" onkeyup=\"SetFormSuggest(this.value);\" DisableBehavior=\"Disable\" style=\"border-color:Gainsboro;border-width:1px;border-style:solid;width:100%;\"></textarea>");
            writer.Write("  </p><br /> \r\n");
            writer.Write("  <p class=\"divOptPButton\"> \r\n");
            // These are type=button inputs with no handler in the markup, so clicking one does not
            // by itself submit the form.
            writer.Write("      <input id=\"" + this.ID + "_xbtnSubmit\" class=\"button\" type=\"button\" value=\"提 交\" /> \r\n");
            writer.Write("      <input id=\"" + this.ID + "_xbtnSave\"  class=\"button\" type=\"button\" value=\"暂 存\" /> \r\n");
            writer.Write("      <input id=\"" + this.ID + "_xbtnClose\"  class=\"button\" type=\"button\" value=\"关闭窗口\" /> \r\n");
            writer.Write("  </p> \r\n");
            writer.Write("</div> \r\n");
        }//Render
    }
}
