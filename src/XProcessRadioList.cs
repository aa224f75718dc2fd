/*
 * An ASP.NET composite control that shows a workflow form's choices as one group of radio buttons
 * instead of push buttons. CreateChildControls builds only the urgency dropdown. Render then asks
 * the BPM server for the current step or post, collects user links, system links, save, close or
 * read-acknowledge radios in display order, and lays them out in an outer table. That table also
 * holds optional consign, indicate, sub-option and position areas plus the urgency dropdown.
 * Settings are ViewState-backed properties. OnPreRender registers the client script variables and
 * popup function that the rendered markup calls.
 */
using System;
using System.Text;
using XFormDesigner.Framework.Web.UI;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using XFormDesigner.Framework.UserInterface;
using XFormDesigner.Framework;
using BPM.Client;
using BPM;
using System.Threading;
using System.Globalization;
using XFormDesigner.Framework.Common;
using System.Web;
using COSystemLib.BPMWorkFlow;

namespace BelteMex
{
    /// <summary>
    /// Designer attributes only. At run time every table, radio and list built in Render is written
    /// out directly through tbOpts.RenderControl. None of them is added to this control's Controls
    /// collection, so only the urgency dropdown exists as a real child control.
    /// </summary>
    [ToolboxData("<{0}:XProcessRadioList runat=server></{0}:XProcessRadioList>")]
    [DefaultProperty("DataMap")]
    [TypeConverter(typeof(XProcessRadioListConverter))]
    public class XProcessRadioList : CompositeControl, XFormDesigner.Framework.ITableDefineService
    {
        /// <summary>
        /// Holds the form context on first use, so every read of the XFormContext property during
        /// one request returns the same object, including the changes Render makes to its
        /// XFormModel.
        /// </summary>
        private XFormContext _context;

        /// <summary>
        /// Lazily resolves the context: XFormContext.Current at run time,
        /// XFormContext.DesignTimeContext inside the designer. Render reads it once into a local,
        /// and RenderUrgentTable reads it again through this property, so both see the same cached
        /// instance.
        /// </summary>
        private XFormContext XFormContext
        {
            get
            {
                if (_context == null)
                {
                    if (!this.DesignMode)
                    {
                        _context = XFormContext.Current;
                    }
                    else
                    {
                        _context = XFormContext.DesignTimeContext;
                    }
                }

                return _context;
            }
        }
        /// <summary>
        /// 紧急程度下拉框
        /// </summary>
        private XDropDownList _ddlUrgentLevel;
        /// <summary>
        /// 紧急程度下拉框
        /// </summary>
        public XDropDownList DdlUrgentLevel
        {
            get { return _ddlUrgentLevel; }
            set { _ddlUrgentLevel = value; }
        }

        /// <summary>
        /// Builds the only persistent child, the urgency dropdown. RenderUrgentTable uses
        /// DdlUrgentLevel without creating it, so this must have run before Render. Setting
        /// ChildControlsCreated stops EnsureChildControls from running it a second time.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Clearing first keeps a repeated call from adding a second dropdown with the same ID.
            Controls.Clear();
            DdlUrgentLevel = new XDropDownList();
            // The fixed ID "ddlUrgentLevel" gets this control's naming-container prefix, which
            // keeps it unique when several of these controls are on one page.
            DdlUrgentLevel.ID = "ddlUrgentLevel";
            // The three levels post back the values "0", "1" and "2"; the first item is selected
            // when nothing else is set.
            DdlUrgentLevel.Items.Add(new ListItem("一般", "0"));
            DdlUrgentLevel.Items.Add(new ListItem("紧急", "1"));
            DdlUrgentLevel.Items.Add(new ListItem("加急", "2"));
            // The CSS class is copied only once, at child creation; a later change to
            // DorpDownListCssClass does not reach an already-built dropdown.
            DdlUrgentLevel.CssClass = this.DorpDownListCssClass;
            Controls.Add(DdlUrgentLevel);
            ChildControlsCreated = true;

        }

        /// <summary>
        /// 创建系统命令按钮
        /// </summary>
        /// <param name="systemLink">系统链接</param>
        /// <param name="taskid">任务ID</param>
        /// <param name="procid">步骤ID</param>
        /// <returns>按钮，链接无效且需隐藏时返回null</returns>
        private XButton CreateSystemLinkButton(SystemLink systemLink, int taskid, int procid)
        {
            // A disabled link is dropped only when InvalidImplicitLink is Hidden, which is also
            // the getter's default. With any other style it is still built, but as a disabled
            // button.
            if (!systemLink.Enabled && this.InvalidImplicitLink == InvalidSystemLinkDisplayStyle.Hidden)
            {
                return null;
            }

            BPM.Resources.UIStrings strs = new BPM.Resources.UIStrings();
            XButton btn = new XButton();
            btn.Enabled = systemLink.Enabled;
            if (!string.IsNullOrEmpty(this.SystemBtnCssClass))//兼容电脑界面样式配置
            {
                btn.CssClass = this.SystemBtnCssClass;
            }
            // The caption is looked up by the key "SystemLinkType." plus the enum name, so for a
            // Reject link the lookup key is "SystemLinkType.Reject".
            btn.Text = strs["SystemLinkType." + systemLink.SystemLinkType.ToString()];
            // The client call receives the link type and validation group as quoted strings and
            // the task and step IDs as bare numbers, for example
            // XFormSubmitSysAction(this,'Reject','',12,34) for task 12, step 34 and an empty
            // group.
            btn.Attributes.Add("OnClick", string.Format("XFormSubmitSysAction(this,'{0}','{1}',{2},{3})",
                systemLink.SystemLinkType.ToString(), systemLink.ValidationGroup, taskid, procid));
            btn.ValidationGroup = systemLink.ValidationGroup;
            return btn;
        }

        /// <summary>
        /// 创建系统命令单选按钮
        /// </summary>
        /// <param name="systemLink">系统链接</param>
        /// <param name="taskid">任务ID</param>
        /// <param name="procid">步骤ID</param>
        /// <returns>单选按钮，链接无效且需隐藏时返回null</returns>
        private RadioButton CreateSystemLinkRadioButton(SystemLink systemLink, int taskid, int procid)
        {
            // Same hiding rule as the push-button version: a disabled link returns null only under
            // the Hidden style, so every caller must check for null before adding the result.
            if (!systemLink.Enabled && this.InvalidImplicitLink == InvalidSystemLinkDisplayStyle.Hidden)
            {
                return null;
            }

            BPM.Resources.UIStrings strs = new BPM.Resources.UIStrings();
            RadioButton rdb = new RadioButton();
            // A link that is kept but disabled is rendered as a disabled radio, so it cannot be
            // chosen.
            rdb.Enabled = systemLink.Enabled;
            if (!string.IsNullOrEmpty(this.SystemBtnCssClass))//兼容电脑界面样式配置
            {
                rdb.CssClass = this.SystemBtnCssClass;
            }
            // Captions come from the same "SystemLinkType."-prefixed resource keys as the
            // push-button version, so both variants show the same localized text.
            rdb.Text = strs["SystemLinkType." + systemLink.SystemLinkType.ToString()];
            // The action call is stored in the custom OnClickFunc attribute rather than OnClick.
            // Render later gives every radio its own OnClick that calls SetCommentValue, and the
            // two are kept apart that way.
            rdb.Attributes.Add("OnClickFunc", string.Format("XFormSubmitSysAction(this,'{0}','{1}',{2},{3})",
                systemLink.SystemLinkType.ToString(), systemLink.ValidationGroup, taskid, procid));
            rdb.ValidationGroup = systemLink.ValidationGroup;
            // Marks the radio as a system command; radios built from user links in Render carry
            // LinkType "user" instead.
            rdb.Attributes["LinkType"] = "system";
            return rdb;
        }

        /// <summary>
        /// 注册客户端脚本
        /// </summary>
        /// <param name="e">事件参数</param>
        protected override void OnPreRender(EventArgs e)
        {
            // These helper calls run before any script is registered, ahead of the registrations
            // below.
            Helper35.CheckHeader(this.Page);
            Helper35.RegisterEnv(this.Page);

            ClientScriptManager scriptManager = this.Page.ClientScript;
            if (!scriptManager.IsClientScriptIncludeRegistered("SystemCommandMessage"))
            {
                // Four global JavaScript variables carry localized confirm and message texts for
                // the reject, recede-restart, direct-send and save actions. They are looked up
                // under the current UI culture at PreRender time, not the culture Render switches
                // to.
                BPM.Resources.UIStrings strs = new BPM.Resources.UIStrings();
                StringBuilder sbMessage = new StringBuilder();
                sbMessage.AppendLine(string.Format("var JS_RejectCfm='{0}';", strs["SystemOptionConfirm.Reject"]));
                sbMessage.AppendLine(string.Format("var JS_RecedeRestartCfm='{0}';", strs["SystemOptionConfirm.RecedeRestart"]));
                sbMessage.AppendLine(string.Format("var JS_DirectSendMsg='{0}';", strs["SystemOptionMessage.DirectSend"]));
                sbMessage.AppendLine(string.Format("var JS_SaveMsg='{0}';", strs["SystemOptionMessage.Save"]));
                // Registered as a startup script keyed by the page type and
                // "SystemCommandMessage", so several instances of this control on one page still
                // produce a single block.
                scriptManager.RegisterStartupScript(this.Page.GetType(), "SystemCommandMessage", sbMessage.ToString(), true);
            }

            // Keyed on XBrowserButton's type rather than this class. Whichever control registers
            // "BrowserBtnPopupWnd" first supplies the function, and later registrations under that
            // key are skipped.
            if (!scriptManager.IsClientScriptBlockRegistered(typeof(XBrowserButton), "BrowserBtnPopupWnd"))
            {
                StringBuilder sbScript = new StringBuilder();
                // When BPMSiteVersion is anything other than 1, the popup goes through ShowDialog
                // with only the width and height. Version 1 instead opens a plain browser window
                // at x,y, passes the element's sourceIndex as idx, and focuses it if the window
                // opened.
                if (Helper35.BPMSiteVersion != 1)
                {
                    sbScript.AppendLine("function BrowserBtnPopupWnd(obj,url,x,y,w,h) {");
                    sbScript.AppendLine("    var extParam = XFormShell.XFormAgent.ConvertDataSourceStringToURLParam(obj);");
                    sbScript.AppendLine("    ShowDialog(url + extParam, 'BrowserBtnPopupWnd',w,h,obj);");
                    sbScript.AppendLine("}");
                }
                else
                {
                    sbScript.AppendLine("function BrowserBtnPopupWnd(obj,url,x,y,w,h) {");
                    sbScript.AppendLine("    var extParam = XFormShell.XFormAgent.ConvertDataSourceStringToURLParam(obj);");
                    sbScript.AppendLine("    newwindow = window.open (url + 'idx=' + obj.sourceIndex + '&' + extParam, 'BrowserBtnPopupWnd', 'height='+h+', width='+w+', top='+y+', left='+x+', toolbar=no, menubar=no, scrollbars=yes, resizable=yes, location=no, status=yes');");
                    sbScript.AppendLine("    if( newwindow != null)");
                    sbScript.AppendLine("        newwindow.focus();");
                    sbScript.AppendLine("}");
                }
                scriptManager.RegisterClientScriptBlock(typeof(XBrowserButton), "BrowserBtnPopupWnd", sbScript.ToString(), true);
            }

            // The base call runs last, after this control's script registrations.
            base.OnPreRender(e);
        }

        /// <summary>
        /// 获取或设置关闭按钮样式
        /// </summary>
        [DefaultValue("")]
        [Category("XForm 属性")]
        public string CloseBtnCssClass
        {
            get
            {
                // Like most string properties here, a missing or non-string ViewState entry reads
                // as an empty string. An empty CSS class leaves the close radios without a class.
                if (this.ViewState["CloseBtnCssClass"] is string)
                    return (string)this.ViewState["CloseBtnCssClass"];
                else
                    return string.Empty;
            }
            set
            {
                this.ViewState["CloseBtnCssClass"] = value;
            }
        }

        /// <summary>
        /// 标识如果字段并未定义为系统链接是否仍显示
        /// </summary>
        [DefaultValue(InvalidSystemLinkDisplayStyle.Hidden)]
        [Category("XForm 属性")]
        public virtual InvalidSystemLinkDisplayStyle InvalidImplicitLink
        {
            get
            {
                // The value is read through a nullable cast, so a missing entry falls back to
                // Hidden. Under Hidden, CreateSystemLinkRadioButton returns null for disabled
                // links.
                if ((InvalidSystemLinkDisplayStyle?)
                    this.ViewState["InvalidImplicitLink"] != null)
                    return (InvalidSystemLinkDisplayStyle)
                        this.ViewState["InvalidImplicitLink"];
                else
                    return InvalidSystemLinkDisplayStyle.Hidden;
            }
            set
            {
                this.ViewState["InvalidImplicitLink"] = value;
            }
        }

        /// <summary>
        /// 语言
        /// </summary>
        [DefaultValue(SupportLanguages.chs)]
        [Category("XForm 属性")]
        public virtual XFormDesigner.Framework.Common.SupportLanguages Language
        {
            get
            {
                // Any non-null entry is cast straight to SupportLanguages. With no entry the
                // language is chs, the one value for which Render leaves the thread culture alone.
                if (this.ViewState["Language"] != null)
                    return (SupportLanguages)this.ViewState["Language"];
                else
                    return SupportLanguages.chs;
            }
            set
            {
                this.ViewState["Language"] = value;
            }
        }

        /// <summary>
        /// 岗位岗位显示方式
        /// </summary>
        [DefaultValue(XPositionDisplayType.OUAndAccount)]
        [Category("XForm 属性")]
        public virtual XPositionDisplayType PositionDisplayType
        {
            get
            {
                // The default OUAndAccount makes Render open one extra BPM connection per login
                // position to look up the parent OU. UserFullName avoids those calls.
                if (this.ViewState["PositionDisplayType"] is XPositionDisplayType)
                    return (XPositionDisplayType)
                        this.ViewState["PositionDisplayType"];
                else
                    return XPositionDisplayType.OUAndAccount;
            }
            set
            {
                this.ViewState["PositionDisplayType"] = value;
            }
        }

        /// <summary>
        /// 岗位显示文字
        /// </summary>
        [DefaultValue("")]
        [Category("XForm 属性")]
        public string PositionTextCssClass
        {
            get
            {
                if (this.ViewState["PositionTextCssClass"] is string)
                    return (string)this.ViewState["PositionTextCssClass"];
                else
                    return string.Empty;
            }
            set
            {
                this.ViewState["PositionTextCssClass"] = value;
            }
        }

        /// <summary>
        /// 获取或设置审批链接按钮样式
        /// </summary>
        [DefaultValue("")]
        [Category("XForm 属性")]
        public string ProcessBtnCssClass
        {
            get
            {
                // Applied only to radios built from user links. System commands use
                // SystemBtnCssClass, and close radios use CloseBtnCssClass.
                if (this.ViewState["ProcessBtnCssClass"] is string)
                    return (string)this.ViewState["ProcessBtnCssClass"];
                else
                    return string.Empty;
            }
            set
            {
                this.ViewState["ProcessBtnCssClass"] = value;
            }
        }

        /// <summary>
        /// 获取或设置系统命令按钮样式
        /// </summary>
        [DefaultValue("")]
        [Category("XForm 属性")]
        public string SystemBtnCssClass
        {
            get
            {
                if (this.ViewState["SystemBtnCssClass"] is string)
                    return (string)this.ViewState["SystemBtnCssClass"];
                else
                    return string.Empty;
            }
            set
            {
                this.ViewState["SystemBtnCssClass"] = value;
            }
        }

        /// <summary>
        /// 系统命令按钮是否可见
        /// </summary>
        [DefaultValue(true)]
        [Category("XForm 属性")]
        public virtual bool SystemButtonVisible
        {
            get
            {
                // Together with ActionButtonVisible, this gates reject, redirect, recede and the
                // other server-defined system links. It also decides whether the consign and
                // indicate permission bits are honoured at all.
                if (this.ViewState["SystemButtonVisible"] is bool)
                    return (bool)this.ViewState["SystemButtonVisible"];
                else
                    return true;
            }
            set
            {
                this.ViewState["SystemButtonVisible"] = value;
            }
        }

        /// <summary>
        /// 子选项
        /// </summary>
        [DefaultValue(true)]
        [Category("XForm 属性")]
        public virtual bool ShowSubOptions
        {
            get
            {
                // When true, a user link whose caption is exactly "同意" makes Render build the
                // sub-option group. It also makes that radio pass true to SetCommentValue so the
                // sub-option table can be shown.
                if (this.ViewState["ShowSubOptions"] is bool)
                    return (bool)this.ViewState["ShowSubOptions"];
                else
                    return true;
            }
            set
            {
                this.ViewState["ShowSubOptions"] = value;
            }
        }

        /// <summary>
        /// 隐藏紧急程度
        /// </summary>
        [DefaultValue(false)]
        [Category("XForm 属性")]
        public virtual bool HiddenUrgentLevel
        {
            get
            {
                if (this.ViewState["HiddenUrgentLevel"] is bool)
                    return (bool)this.ViewState["HiddenUrgentLevel"];
                else
                    return false;
            }
            set
            {
                this.ViewState["HiddenUrgentLevel"] = value;
            }
        }

        /// <summary>
        /// 子选项的值
        /// </summary>
        [DefaultValue("")]
        [Category("XForm 属性")]
        public virtual string SubRadioBtnValue
        {
            get
            {
                // An empty value selects the three built-in sub-options. Any other value is split
                // on '§' into one option per segment, as CreateSubRadioBtns shows.
                if (this.ViewState["SubRadioBtnValue"] is string)
                    return (string)this.ViewState["SubRadioBtnValue"];
                else
                    return string.Empty;
            }
            set
            {
                this.ViewState["SubRadioBtnValue"] = value;
            }
        }

        /// <summary>
        ///  关闭窗口按钮是否可见
        /// </summary>
        [DefaultValue(true)]
        [Category("XForm 属性")]
        public virtual bool CloseButtonVisible
        {
            get
            {
                // Checked only in read model; the close radio that Post-model forms get when
                // saving is off does not depend on this flag.
                if (this.ViewState["CloseButtonVisible"] is bool)
                    return (bool)this.ViewState["CloseButtonVisible"];
                else
                    return true;
            }
            set
            {
                this.ViewState["CloseButtonVisible"] = value;
            }
        }

        /// <summary>
        /// 处理按钮是否可见
        /// </summary>
        [DefaultValue(true)]
        [Category("XForm 属性")]
        public virtual bool ActionButtonVisible
        {
            get
            {
                // When false, no user links, system commands, save radios, consign area or
                // indicate area are produced. Only close, read-acknowledge and post-model radios
                // can remain.
                if (this.ViewState["ActionButtonVisible"] is bool)
                    return (bool)this.ViewState["ActionButtonVisible"];
                else
                    return true;
            }
            set
            {
                this.ViewState["ActionButtonVisible"] = value;
            }
        }

        /// <summary>
        /// 获取或设置加签控件样式
        /// </summary>
        [DefaultValue("")]
        [Category("XForm 属性")]
        public virtual System.Drawing.Color ConsignAreaBorderColor
        {
            get
            {
                // Falls back to Gainsboro when nothing valid is stored. The value is used only as
                // the consign container's border colour.
                if (this.ViewState["ConsignAreaBorderColor"] is System.Drawing.Color)
                    return (System.Drawing.Color)this.ViewState["ConsignAreaBorderColor"];
                else
                    return System.Drawing.Color.Gainsboro;
            }
            set
            {
                this.ViewState["ConsignAreaBorderColor"] = value;
            }
        }

        /// <summary>
        /// 获取或设置加签控件样式
        /// </summary>
        [DefaultValue(typeof(BorderStyle), "Solid")]
        [Category("XForm 属性")]
        public virtual BorderStyle ConsignAreaBorderStyle
        {
            get
            {
                if (this.ViewState["ConsignAreaBorderStyle"] is BorderStyle)
                    return (BorderStyle)this.ViewState["ConsignAreaBorderStyle"];
                else
                    return System.Web.UI.WebControls.BorderStyle.Solid;
            }
            set
            {
                this.ViewState["ConsignAreaBorderStyle"] = value;
            }
        }

        /// <summary>
        /// 获取或设置加签控件样式
        /// </summary>
        [DefaultValue(typeof(Unit), "1px")]
        [Category("XForm 属性")]
        public virtual Unit ConsignAreaBorderWidth
        {
            get
            {
                // Falls back to a one-pixel width when no Unit is stored.
                if (this.ViewState["ConsignAreaBorderWidth"] is Unit)
                    return (Unit)this.ViewState["ConsignAreaBorderWidth"];
                else
                    return new Unit(1, UnitType.Pixel);
            }
            set
            {
                this.ViewState["ConsignAreaBorderWidth"] = value;
            }
        }

        /// <summary>
        /// 获取或设置加签控件样式
        /// </summary>
        [DefaultValue("")]
        [Category("XForm 属性")]
        public virtual System.Drawing.Color ConsignAreaHeaderBackColor
        {
            get
            {
                // Falls back to RGB(245,245,220) for the header row that holds the two
                // consign-type radios.
                if (this.ViewState["ConsignAreaHeaderBackColor"] is System.Drawing.Color)
                    return (System.Drawing.Color)this.ViewState["ConsignAreaHeaderBackColor"];
                else
                    return System.Drawing.Color.FromArgb(245, 245, 220);
            }
            set
            {
                this.ViewState["ConsignAreaHeaderBackColor"] = value;
            }
        }

        /// <summary>
        /// 追加选项按此映射关系存取表单中的数据
        /// </summary> 
        [DefaultValue("")]
        [Category("XForm 属性")]
        [System.ComponentModel.Editor(typeof(XDataMapEditor), typeof(UITypeEditor))]
        public virtual string DataMap
        {
            get
            {
                if (this.ViewState["DataMap"] is string)
                    return (string)this.ViewState["DataMap"];
                else
                    return string.Empty;
            }
            set
            {
                // The assigned text is parsed into key/value pairs and written back in the
                // collection's own format, so the stored string can differ from what was assigned.
                // Render splits it with the same separators to decide which member fields go into
                // each position's mapvalues attribute.
                XKeyValueCollection colls = new XKeyValueCollection(value, XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit);
                this.ViewState["DataMap"] = colls.ToString(XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit, true);

            }
        }

        /// <summary>
        /// 获取或设置下拉框控件样式
        /// </summary>
        [DefaultValue("")]
        [Category("XForm 属性")]
        public string DorpDownListCssClass
        {
            get
            {
                // Used both for the urgency dropdown at child creation and for the position
                // selector at render time.
                if (this.ViewState["DorpDownListCssClass"] is string)
                    return (string)this.ViewState["DorpDownListCssClass"];
                else
                    return string.Empty;
            }
            set
            {
                this.ViewState["DorpDownListCssClass"] = value;
            }
        }


        /// <summary>
        /// 保存按钮是否可见
        /// </summary>
        [DefaultValue(true)]
        [Category("XForm 属性")]
        public virtual bool SaveButtonVisible
        {
            get
            {
                // Only matters when ActionButtonVisible is also true, and only for the Unknown,
                // Process and Restart models handled in Render.
                if (this.ViewState["SaveButtonVisible"] is bool)
                    return (bool)this.ViewState["SaveButtonVisible"];
                else
                    return true;
            }
            set
            {
                this.ViewState["SaveButtonVisible"] = value;
            }
        }

        /// <summary>
        /// 表单只读打印模式
        /// </summary>
        [DefaultValue(false)]
        [Category("XForm 属性")]
        public bool PrintOut
        {
            get
            {
                // A missing or non-bool entry reads as false.
                object obj = ViewState["PrintOut"];
                return obj is bool && (bool)obj;
            }

            set
            {
                ViewState["PrintOut"] = value;
            }
        }


        /// <summary>
        /// 呈现
        /// </summary>
        /// <param name="writer">写入器</param>
        protected override void Render(HtmlTextWriter writer)
        {
            // The UI culture is switched only for languages other than chs. The enum name has
            // underscores turned into hyphens, so a name of the form ab_CD becomes the culture
            // name ab-CD. The previous culture is put back in the finally block.
            System.Globalization.CultureInfo oldCulture = null;
            if (this.Language != SupportLanguages.chs)
            {
                oldCulture = Thread.CurrentThread.CurrentUICulture;
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(this.Language.ToString().Replace('_', '-'));
            }

            // Every resource lookup below happens while the chosen culture is in effect.
            BPM.Resources.UIStrings strs = new BPM.Resources.UIStrings();
            try
            {
                // tbOpts is the only table actually rendered; every other table built here ends up
                // inside one of its cells.
                Table tbOpts = new Table();
                tbOpts.ID = "tbOptions";
                Table tbConsignArea = new Table();
                Table tbConsignContainer = new Table();
                Table tbIndicateArea = new Table();
                Table tbBtnsArea = new Table();
                // This fixed ID, and the PrintOut attribute added below, give client script a
                // handle on the row of option radios.
                tbBtnsArea.ID = "_sys_btns_container";

                if (!string.IsNullOrEmpty(this.CssClass))//兼容电脑界面样式配置
                {
                    tbBtnsArea.CssClass = this.CssClass;
                }

                // The attribute is written only when not in print-out mode, so it always carries
                // "False". In print-out mode it is absent altogether.
                if (!PrintOut)
                {
                    tbBtnsArea.Attributes.Add("PrintOut", PrintOut.ToString());
                }

                // Radios are collected here in display order. The first one added ends up
                // pre-checked, so the order of the branches below decides the default choice.
                ArrayList arBtns = new ArrayList();
                // Stays null unless a user link captioned "同意" is found while ShowSubOptions is
                // on.
                ArrayList subOpts = null;
                MemberCollection loginPositions = null;
                bool isPostAgent = false;
                bool IsStartStep = false;
                bool isProcAgent = false;
                bool canConsign = false;
                bool canIndicate = false;

                XFormContext context = XFormContext;
                // In the designer no server is contacted. The context is forced to Process, and
                // three sample radios plus one placeholder position are shown, so the position
                // picker logic has an entry to list.
                if (this.DesignMode)
                {
                    context.XFormModel = XFormModel.Process;
                    isPostAgent = false;

                    RadioButton rdbFirst = new RadioButton();
                    rdbFirst.Text = "同意";
                    RadioButton rdbSecond = new RadioButton();
                    rdbSecond.Text = "不同意";
                    RadioButton rdbOthers = new RadioButton();
                    rdbOthers.Text = "其他";

                    arBtns.Add(rdbFirst);
                    arBtns.Add(rdbSecond);
                    arBtns.Add(rdbOthers);

                    loginPositions = new MemberCollection();
                    Member member = new Member();
                    member.FullName = strs["XFormDesigner.XProcessButtonList.DefaultItem"];
                    loginPositions.Add(member);
                }
                else
                {
                    string userAccount = this.Page.User.Identity.Name;
                    string strFormFile = string.Empty;
                    LinkCollection links = new LinkCollection();
                    SystemLinkCollection slinks = new SystemLinkCollection();
                    NodePermision nodePermision = NodePermision.None;
                    StepProcessPermision processPermision = StepProcessPermision.None;
                    BPMProcStep step = null;
                    BPMProcStep recedeFromStep = null;

                    // Process model: all link and permission data come from the process info for
                    // the current StepID. The step itself is loaded afterwards to see whether it
                    // is finished and where it was receded from.
                    if (context.IsProcessModel)
                    {
                        BPM.Client.BPMConnection cnn = new BPM.Client.BPMConnection();
                        try
                        {
                            cnn.WebOpen(this.Page);

                            BPM.Client.ProcessInfo info = BPM.Client.BPMProcess.GetProcessInfo(cnn, context.StepID);
                            links = info.Links;
                            strFormFile = info.FormFile;
                            nodePermision = info.NodePermision;
                            IsStartStep = info.IsStartStep;
                            slinks = info.SystemLinks;
                            isProcAgent = info.IsProcessByAgent;
                            processPermision = info.StepProcessPermision;

                            step = BPM.Client.BPMProcStep.Load(cnn, context.StepID);
                            // A finished step is shown read-only. The model switches to Read and
                            // every link, system link and permission is dropped, so no action,
                            // consign or indicate controls are built for it.
                            if (step.Finished)
                            {
                                context.XFormModel = XFormModel.Read;
                                links.Clear();
                                slinks.Clear();
                                nodePermision = NodePermision.None;
                            }
                            else
                            {
                                // RecedeFromStep of -1 means the step was not receded to.
                                // Otherwise the source step is loaded so the recede radio can name
                                // it.
                                if (step.RecedeFromStep != -1)
                                {
                                    recedeFromStep = BPM.Client.BPMProcStep.Load(cnn, step.RecedeFromStep);
                                }

                                // Login positions are loaded only at the start step and only when
                                // the user is not acting as an agent. The position picker below
                                // tests the same condition.
                                if (IsStartStep && !isProcAgent)
                                {
                                    loginPositions = cnn.GetLoginUserPositions();
                                }
                            }
                        }
                        finally
                        {
                            // The connection is closed even when a lookup throws; the exception
                            // still propagates out of Render.
                            cnn.Close();
                        }
                    }
                    else if (context.IsPostModel)
                    {
                        BPM.Client.BPMConnection cnn = new BPM.Client.BPMConnection();
                        try
                        {
                            cnn.WebOpen(this.Page);

                            // Post model: the latest stored version of the named process is used,
                            // together with the "owner" query-string value, to fetch the post
                            // links and permissions.
                            Version ver = cnn.GetGlobalObjectLastVersion(StoreZoneType.Layer3, context.ProcessName);
                            BPM.Client.PostInfo info = BPM.Client.BPMProcess.GetPostInfo(
                                cnn, context.ProcessName, ver, this.Page.Request.QueryString["owner"]);

                            links = info.Links;
                            strFormFile = info.FormFile;
                            nodePermision = info.NodePermision;
                            slinks = info.SystemLinks;
                            isPostAgent = info.IsPostByAgent;

                            // Posting through an agent skips the position lookup, matching the
                            // position-picker condition below.
                            if (!isPostAgent)
                            {
                                loginPositions = cnn.GetLoginUserPositions();
                            }
                        }
                        finally
                        {
                            cnn.Close();
                        }
                    }

                    // Post model: the form state decides between a save radio and a close radio,
                    // so a form opened this way always gets exactly one of them.
                    if (context.XFormModel == XFormModel.Post)
                    {
                        FormState formState = null;
                        BPM.Client.BPMConnection cnn = new BPM.Client.BPMConnection();
                        try
                        {
                            cnn.WebOpen();
                            // This connection is opened without the page, unlike the other lookups
                            // in this method.
                            formState = BPM.Client.FormService.GetFormStateBasicInfo(cnn, XFormContext.FormAppName, XFormContext.FormState.Name);
                        }
                        finally
                        {
                            cnn.Close();
                        }

                        if (formState.ShowSaveButton)
                        {
                            RadioButton rdbSave = new RadioButton();
                            rdbSave.Text = strs["SystemLinkType.Save"];
                            if (!string.IsNullOrEmpty(this.SystemBtnCssClass))//兼容电脑界面样式配置
                            {
                                rdbSave.CssClass = this.SystemBtnCssClass;
                            }
                            // The idx and closebehavior query-string values are JavaScript-escaped
                            // and default to empty strings, so a missing parameter yields '' in
                            // the call.
                            rdbSave.Attributes.Add("OnClickFunc", string.Format("XFormApplicationSave('{0}','{1}','{2}')",
                                YZUtility.EncodeJsString(this.Page.Request.QueryString["idx"] ?? string.Empty),
                                formState.ValidationGroup,
                                YZUtility.EncodeJsString(this.Page.Request.QueryString["closebehavior"] ?? string.Empty)));
                            arBtns.Add(rdbSave);
                        }
                        else
                        {
                            //原来的范例无"关闭窗口"，写到这里，否则工作中打开的窗口表单不能关闭。
                            RadioButton rdbClose = new RadioButton();
                            // The caption must stay exactly "关闭窗口", because the layout loop below
                            // hides cells by matching this text.
                            rdbClose.Text = "关闭窗口";

                            if (!string.IsNullOrEmpty(this.CloseBtnCssClass))//兼容电脑界面样式配置
                            {
                                rdbClose.CssClass = this.CloseBtnCssClass;
                            }
                            rdbClose.Attributes.Add("OnClickFunc", "window.close();");
                            arBtns.Add(rdbClose);
                        }
                    }

                    // Any read-model form, including a finished step switched to Read above, gets
                    // a close radio unless CloseButtonVisible is off.
                    if (context.IsReadModel && this.CloseButtonVisible)
                    {
                        RadioButton rdbClose = new RadioButton();
                        rdbClose.Text = "关闭窗口";
                        if (!string.IsNullOrEmpty(this.CloseBtnCssClass))//兼容电脑界面样式配置
                        {
                            rdbClose.CssClass = this.CloseBtnCssClass;
                        }
                        rdbClose.Attributes.Add("OnClickFunc", "window.close();");
                        arBtns.Add(rdbClose);
                    }

                    // Indicate model shows a single read-acknowledge radio. Because of the else
                    // branch, user links, system commands and save radios are never added in this
                    // model.
                    if (context.XFormModel == XFormModel.Indicate)
                    {
                        RadioButton rdb = new RadioButton();
                        rdb.Text = "已阅";
                        rdb.Attributes.Add("OnClickFunc", "XFormIndicateSubmit(this);");
                        rdb.Attributes.Add("name", "xrbtnOpt");
                        rdb.Attributes.Add("ProcessName", context.ProcessName);
                        rdb.Attributes["LinkType"] = "user";
                        arBtns.Add(rdb);
                    }
                    else
                    {
                        if (this.ActionButtonVisible)
                        {
                            // One radio per server-defined link, in the order the server returns
                            // them.
                            foreach (Link link in links)
                            {
                                RadioButton rdb = new RadioButton();
                                rdb.Text = link.DisplayString;

                                // The caption must match "同意" exactly; any link with that text
                                // rebuilds the sub-option list from SubRadioBtnValue.
                                if ("同意".Equals(link.DisplayString) && this.ShowSubOptions)
                                {
                                    subOpts = this.CreateSubRadioBtns();
                                }

                                if (!string.IsNullOrEmpty(this.ProcessBtnCssClass))//兼容电脑界面样式配置
                                {
                                    rdb.CssClass = this.ProcessBtnCssClass;
                                }

                                string jsActName = YZUtility.EncodeJsString(link.DisplayString);
                                string jsValidationGroup = YZUtility.EncodeJsString(link.ValidationGroup);

                                // The third argument is written without quotes. It is true only
                                // when there is no step (StepID -1) and no draft (DraftGuid
                                // empty), which marks a fresh post. The other four arguments are
                                // quoted, and the action name, validation group and prompt message
                                // are JavaScript-escaped.
                                object[] jsParams = new object[]{jsActName,
                                 jsValidationGroup, 
                                (context.StepID == -1 && context.DraftGuid == Guid.Empty) ? "true" : "false",
                                link.ProcessConfirmType.ToString(),
                                YZUtility.EncodeJsString(link.PromptMessage)};

                                // The escaped action name and validation group are also kept as
                                // plain attributes, so client script can read them without parsing
                                // the OnClickFunc string.
                                rdb.Attributes.Add("ActName", jsActName);
                                rdb.Attributes.Add("ValidationGroup", jsValidationGroup);
                                rdb.Attributes.Add("OnClickFunc", string.Format("XFormSubmit(this,'{0}','{1}',{2},'{3}','{4}');", jsParams));
                                rdb.Attributes.Add("name", "xrbtnOpt");
                                rdb.ValidationGroup = link.ValidationGroup;
                                rdb.Attributes.Add("ProcessName", context.ProcessName);
                                rdb.Attributes["LinkType"] = "user";
                                arBtns.Add(rdb);
                            }

                            // Consign, indicate, reject and redirect controls appear only when
                            // there is at least one user link, so a step without links shows none
                            // of them.
                            if (links.Count > 0)
                            {
                                // Consign and indicate permissions are honoured in both post and
                                // process models. The reject and redirect checks below apply only
                                // to process model.
                                if (this.SystemButtonVisible
                                    && this.ActionButtonVisible
                                    && (context.IsPostModel || context.IsProcessModel))
                                {
                                    if ((nodePermision & NodePermision.CanInternalConsign) == NodePermision.CanInternalConsign)
                                    {
                                        canConsign = true;
                                    }

                                    if ((nodePermision & NodePermision.CanAddInternIndicate) == NodePermision.CanAddInternIndicate)
                                    {
                                        canIndicate = true;
                                    }
                                }

                                if (this.SystemButtonVisible
                                    && this.ActionButtonVisible
                                    && context.IsProcessModel)
                                {
                                    if ((nodePermision & NodePermision.CanReject) == NodePermision.CanReject)
                                    {
                                        // These system radios are built from the permission bits,
                                        // not from the server's system-link collection. They use
                                        // the current task and step IDs and are skipped if
                                        // CreateSystemLinkRadioButton returns null.
                                        SystemLink link = new SystemLink(SystemLinkType.Reject, true);
                                        RadioButton rdb = this.CreateSystemLinkRadioButton(
                                                       link,
                                                       context.TaskID,
                                                       context.StepID);

                                        if (rdb != null)
                                        {
                                            arBtns.Add(rdb);
                                        }
                                    }

                                    if ((nodePermision & NodePermision.CanRedirectStart) == NodePermision.CanRedirectStart)
                                    {
                                        SystemLink link = new SystemLink(SystemLinkType.RedirectStart, true);

                                        RadioButton rdb = this.CreateSystemLinkRadioButton(
                                            link,
                                            context.TaskID,
                                            context.StepID);

                                        if (rdb != null)
                                        {
                                            arBtns.Add(rdb);
                                        }
                                    }
                                    if ((nodePermision & NodePermision.CanRedirectPrevious) == NodePermision.CanRedirectPrevious)
                                    {
                                        SystemLink link = new SystemLink(SystemLinkType.RedirectPrevious, true);
                                        RadioButton rdb = this.CreateSystemLinkRadioButton(
                                            link,
                                            context.TaskID,
                                            context.StepID);

                                        if (rdb != null)
                                        {
                                            arBtns.Add(rdb);
                                        }
                                    }
                                }
                            }
                        }

                        if (this.SaveButtonVisible && this.ActionButtonVisible)
                        {
                            // In Unknown model the save radio keeps the XFormSubmitSysAction call
                            // built by CreateSystemLinkRadioButton with the current task and step
                            // IDs.
                            if (context.XFormModel == XFormModel.Unknown)
                            {
                                SystemLink link = new SystemLink(SystemLinkType.Save, true);
                                RadioButton rdb = this.CreateSystemLinkRadioButton(
                                               link,
                                               context.TaskID,
                                               context.StepID);
                                arBtns.Add(rdb);
                            }

                            if (context.XFormModel == XFormModel.Process)
                            {
                                SystemLink link = new SystemLink(SystemLinkType.Save, true);
                                RadioButton rdb = this.CreateSystemLinkRadioButton(
                                               link,
                                               -1,
                                               -1);
                                // In Process model the radio is built with -1 IDs, and its
                                // OnClickFunc is then replaced by a SaveAsDraft call carrying the
                                // escaped process name.
                                rdb.Attributes.Add("OnClickFunc", string.Format("SaveAsDraft(this,'{0}')", YZUtility.EncodeJsString(context.ProcessName)));
                                rdb.Attributes.Add("name", "xrbtnOpt");
                                arBtns.Add(rdb);
                            }

                            if (context.XFormModel == XFormModel.Restart)
                            {
                                SystemLink link = new SystemLink(SystemLinkType.Save, true);
                                RadioButton rdb = this.CreateSystemLinkRadioButton(
                                               link,
                                               -1,
                                               -1);
                                // In Restart model the radio saves through SaveDraft, using the
                                // "did" query-string value escaped for JavaScript, or '' when the
                                // value is missing.
                                rdb.Attributes.Add("OnClickFunc", string.Format("SaveDraft(this,'{0}')", YZUtility.EncodeJsString(this.Page.Request.QueryString["did"] ?? string.Empty)));
                                rdb.Attributes.Add("name", "xrbtnOpt");
                                arBtns.Add(rdb);
                            }
                        }

                        if (this.SystemButtonVisible && this.ActionButtonVisible)
                        {
                            // Recede links are handled in a separate first pass, so they appear
                            // before all other server-defined system links. A recede link is shown
                            // only when both the current step and its recede source are known.
                            foreach (SystemLink link in slinks)
                            {
                                if (link.SystemLinkType == SystemLinkType.Recede
                                    && step != null
                                    && recedeFromStep != null
                                    && step.RecedeFromStep != -1)
                                {
                                    RadioButton rdb = this.CreateSystemLinkRadioButton(
                                            link,
                                            context.TaskID,
                                            context.StepID);

                                    if (rdb != null)
                                    {
                                        // The caption gets the source node appended, for example
                                        // the localized recede text followed by "->" and the node
                                        // name of the step it was receded from.
                                        rdb.Text = rdb.Text + "->" + recedeFromStep.NodeName;
                                        arBtns.Add(rdb);
                                    }
                                }
                            }

                            // The second pass adds every remaining system link in server order.
                            // Recede links are skipped here, so one whose source step is unknown
                            // is not shown at all.
                            foreach (SystemLink link in slinks)
                            {
                                if (link.SystemLinkType == SystemLinkType.Recede)
                                {
                                    continue;
                                }

                                RadioButton rdb = this.CreateSystemLinkRadioButton(
                                            link,
                                            context.TaskID,
                                            context.StepID);

                                if (rdb != null)
                                {
                                    arBtns.Add(rdb);
                                }
                            }
                        }
                    }
                }

                // The consign detail table is built for post and process models only, and starts
                // hidden. It is rendered only if canConsign later places it inside the consign
                // container.
                if ((context.IsPostModel || context.IsProcessModel)
                    && !this.DesignMode)
                {
                    tbConsignArea.Style.Add(HtmlTextWriterStyle.Display, "none");
                    tbConsignArea.ID = "_sys_consign_tb";
                    tbConsignArea.Width = new Unit(100, UnitType.Percentage);
                    // Five rows: a hidden row for the consign checkbox, a row with the return-type
                    // list and need-return checkbox, a hidden routing-type row, the consign-user
                    // label and picker, and a 5-pixel spacer row.
                    tbConsignArea.Rows.Add(new TableRow());
                    tbConsignArea.Rows.Add(new TableRow());
                    tbConsignArea.Rows.Add(new TableRow());
                    tbConsignArea.Rows.Add(new TableRow());
                    tbConsignArea.Rows.Add(new TableRow());
                    tbConsignArea.Rows[4].Height = new Unit(5, UnitType.Pixel);
                    tbConsignArea.Rows[0].Cells.Add(new TableCell());
                    tbConsignArea.Rows[0].Cells[0].ColumnSpan = 2;
                    tbConsignArea.Rows[0].Style.Add(HtmlTextWriterStyle.Display, "none");
                    tbConsignArea.Rows[1].Cells.Add(new TableCell());
                    tbConsignArea.Rows[1].Cells[0].ColumnSpan = 2;
                    tbConsignArea.Rows[2].Cells.Add(new TableCell());
                    tbConsignArea.Rows[2].Cells[0].ColumnSpan = 2;
                    tbConsignArea.Rows[2].Style.Add(HtmlTextWriterStyle.Display, "none");
                    tbConsignArea.Rows[3].Cells.Add(new TableCell());
                    tbConsignArea.Rows[3].Cells.Add(new TableCell());
                    tbConsignArea.Rows[3].Cells[0].ID = "_sys_consign_user_text_td";
                    tbConsignArea.Rows[3].Cells[1].ID = "_sys_consign_user_content_td";
                    tbConsignArea.Rows[3].Cells[0].Attributes.Add("class", "sys_consign_user_text_td");
                    tbConsignArea.Rows[3].Cells[1].Attributes.Add("class", "sys_consign_user_content_td");
                    tbConsignArea.Rows[4].Cells.Add(new TableCell());
                    tbConsignArea.Rows[4].Cells.Add(new TableCell());


                    CheckBox consignTypeChk = new CheckBox();
                    consignTypeChk.ID = "_sys_consign_chk";
                    consignTypeChk.Checked = false;

                    // The return-type list starts hidden with NextStep chosen. Item values are the
                    // integer enum values as strings, so the posted value is a number, not a name.
                    RadioButtonList returnType = new RadioButtonList();
                    returnType.Style.Add(HtmlTextWriterStyle.Display, "none");
                    returnType.ID = "_sys_consign_returntype";
                    returnType.RepeatDirection = RepeatDirection.Horizontal;
                    returnType.Items.Add(new ListItem("进入下一步骤", ((int)ConsignReturnType.NextStep).ToString()));
                    returnType.Items.Add(new ListItem("回到本步骤", ((int)ConsignReturnType.CurrentStep).ToString()));
                    returnType.Text = ((int)ConsignReturnType.NextStep).ToString();

                    CheckBox consignNeedReturnChk = new CheckBox();
                    consignNeedReturnChk.ID = "_sys_consign_needreturn";
                    consignNeedReturnChk.Text = "是否回本步骤";
                    // The need-return checkbox toggles client-side through ConsignNeedReturnClick,
                    // which runs as soon as it is clicked.
                    consignNeedReturnChk.Attributes.Add("onclick", "ConsignNeedReturnClick(this)");


                    RadioButtonList consignRoutingType = new RadioButtonList();
                    consignRoutingType.ID = "_sys_consign_routingtype";
                    consignRoutingType.RepeatDirection = RepeatDirection.Horizontal;
                    consignRoutingType.Items.Add(new ListItem("平行签核", ((int)ConsignRoutingType.Parallel).ToString()));
                    consignRoutingType.Items.Add(new ListItem("顺序签核", ((int)ConsignRoutingType.Sequencing).ToString()));
                    // Routing type defaults to parallel signing, again posted as the integer enum
                    // value.
                    consignRoutingType.Text = ((int)ConsignRoutingType.Parallel).ToString();

                    XObteLixStringListControl consignUsersCtrl = new XObteLixStringListControl();
                    consignUsersCtrl.ID = "_sys_consign_users";
                    // The add button opens the sign-handler selector for user entries.
                    consignUsersCtrl.OnAddButtonClick = "YZSoft.XForm.CommonFunc.SelectSignHandler(this,true);";
                    consignUsersCtrl.XType = "user";

                    tbConsignArea.Rows[0].Cells[0].Controls.Add(consignTypeChk);

                    tbConsignArea.Rows[1].Cells[0].Style.Add(HtmlTextWriterStyle.PaddingLeft, "20px");
                    tbConsignArea.Rows[1].Cells[0].Controls.Add(returnType);
                    tbConsignArea.Rows[1].Cells[0].Controls.Add(consignNeedReturnChk);

                    tbConsignArea.Rows[2].Cells[0].Controls.Add(consignRoutingType);

                    Label consignUserLabel = new Label();
                    consignUserLabel.ID = "_sys_consign_user_text";
                    consignUserLabel.Text = "会签人：　　";
                    tbConsignArea.Rows[3].Cells[0].Controls.Add(consignUserLabel);
                    tbConsignArea.Rows[3].Cells[1].Controls.Add(consignUsersCtrl);

                    tbConsignArea.Width = new Unit(100, UnitType.Percentage);

                    tbConsignArea.Rows[2].Cells[0].Wrap = false;
                    tbConsignArea.Rows[0].Cells[0].VerticalAlign = VerticalAlign.Middle;
                    tbConsignArea.Rows[1].Cells[0].VerticalAlign = VerticalAlign.Bottom;
                    tbConsignArea.Rows[2].Cells[0].VerticalAlign = VerticalAlign.Bottom;
                    tbConsignArea.Rows[3].Cells[0].VerticalAlign = VerticalAlign.Top;
                }

                // The button row's first cell holds a hidden text box that records which option
                // radio is selected. Each radio then gets its own cell after it.
                TableRow tr = new TableRow();
                tbBtnsArea.Rows.Add(tr);

                TableCell tc = new TableCell();
                tr.Cells.Add(tc);

                XTextBox tbx = new XTextBox();
                tbx.ID = "tbxCurrOptObteLixControl";
                tbx.HiddenInput = true;
                tc.Controls.Add(tbx);

                int iCount = 1;
                // Only the first radio button is pre-checked, and the hidden text box
                // tbxCurrOptObteLixControl starts out holding its ID. So the selection the page
                // posts back always starts on the first action added to arBtns, which makes the
                // order in which buttons are added above significant.
                foreach (RadioButton rdb in arBtns)
                {
                    TableCell c = new TableCell();
                    tr.Cells.Add(c);

                    if (iCount == 1)
                    {
                        rdb.Checked = true;
                        // The hidden text box starts out holding the ID of the first radio,
                        // matching the radio that is pre-checked.
                        tbx.Text = "xrbtnOptID_" + iCount.ToString();
                    }

                    // Save and close radios are matched by their exact caption. Their cells are
                    // hidden and given fixed IDs, and RadioSaveID points at the radio inside. A
                    // save radio whose localized caption is not exactly "保存" is left visible. If
                    // the first radio is one of these, it is both pre-checked and hidden.
                    if (rdb.Text == "保存")
                    {
                        c.Style["display"] = "none";
                        c.ID = "_sys_btns_container_radiobutton_save";
                        c.Attributes.Add("RadioSaveID", "xrbtnOptID_" + iCount.ToString());
                    }

                    if (rdb.Text == "关闭窗口")
                    {
                        c.Style["display"] = "none";
                        c.ID = "_sys_btns_container_radiobutton_close";
                        c.Attributes.Add("RadioSaveID", "xrbtnOptID_" + iCount.ToString());
                    }

                    // IDs are numbered from 1 in display order, for example xrbtnOptID_1,
                    // xrbtnOptID_2, and the shared GroupName makes the radios mutually exclusive.
                    // The tab index follows the same numbering.
                    rdb.ID = "xrbtnOptID_" + iCount.ToString();
                    rdb.GroupName = "xrbtnOptGroup";
                    rdb.TabIndex = System.Convert.ToInt16(iCount);
                    rdb.Attributes.Add("name", "xrbtnOptID_" + iCount.ToString());

                    // Only a "同意" radio with sub-options enabled passes true. That boolean is
                    // written unquoted into the SetCommentValue call, together with the radio ID,
                    // the hidden text box ID and the sub-option table ID "tbSubOpt".
                    string bChked = "true";
                    if (ShowSubOptions && rdb.Text.Equals("同意"))
                        bChked = "true";
                    else
                        bChked = "false";

                    rdb.Attributes.Add("OnClick", string.Format("SetCommentValue('{0}','{1}',{2},'{3}')", "xrbtnOptID_" + iCount.ToString(), "tbxCurrOptObteLixControl", bChked, "tbSubOpt"));

                    c.Controls.Add(rdb);
                    iCount++;
                }

                // The consign container gets a header row with two radios in their own group and
                // the detail table in a second row. Their IDs continue the option numbering: with
                // three option radios iCount is 4 here, giving xrbtnConsginOptID_4 and
                // xrbtnConsginOptID_5.
                if (canConsign)
                {
                    tbConsignContainer.ID = "_sys_consign_tb_container";
                    tbConsignContainer.Width = new Unit(100, UnitType.Percentage);
                    tbConsignContainer.BorderColor = this.ConsignAreaBorderColor;
                    tbConsignContainer.BorderStyle = this.ConsignAreaBorderStyle;
                    tbConsignContainer.BorderWidth = this.ConsignAreaBorderWidth;
                    tbConsignContainer.Rows.Add(new TableRow());
                    tbConsignContainer.Rows.Add(new TableRow());
                    tbConsignContainer.Rows[0].BackColor = this.ConsignAreaHeaderBackColor;
                    tbConsignContainer.Rows[0].Cells.Add(new TableCell());
                    tbConsignContainer.Rows[1].Cells.Add(new TableCell());

                    RadioButton rdbInnerConsign = new RadioButton();
                    rdbInnerConsign.ID = "xrbtnConsginOptID_" + iCount.ToString();
                    rdbInnerConsign.GroupName = "xrbtnConsginOptGroup";
                    rdbInnerConsign.Text = "内部会签";
                    rdbInnerConsign.Attributes.Add("StartText", "启用加签");
                    rdbInnerConsign.Attributes.Add("StopText", "停用加签");
                    // Each consign radio calls ShowConsginOption with its consign type. StartText
                    // and StopText supply the captions client script can show for turning
                    // consignment on and off.
                    rdbInnerConsign.Attributes.Add("OnClick", string.Format("ShowConsginOption({0},'{1}')", "this", "InnerConsign"));
                    rdbInnerConsign.Attributes.Add("_type", "_sys_consign_rd");
                    rdbInnerConsign.Attributes["ConsignType"] = "InnerConsign";
                    tbConsignContainer.Rows[0].Cells[0].Controls.Add(rdbInnerConsign);
                    iCount++;

                    RadioButton rdbDelegate = new RadioButton();
                    rdbDelegate.ID = "xrbtnConsginOptID_" + iCount.ToString();
                    rdbDelegate.GroupName = "xrbtnConsginOptGroup";
                    rdbDelegate.Text = "委托处理";
                    rdbDelegate.Attributes.Add("StartText", "启用加签");
                    rdbDelegate.Attributes.Add("StopText", "停用加签");
                    rdbDelegate.Attributes.Add("OnClick", string.Format("ShowConsginOption({0},'{1}')", "this", "Delegate"));
                    rdbDelegate.Attributes.Add("_type", "_sys_consign_rd");
                    rdbDelegate.Attributes["ConsignType"] = "Delegate";
                    tbConsignContainer.Rows[0].Cells[0].Controls.Add(rdbDelegate);
                    // Only here does the detail table built above join the page. Without the
                    // consign permission, the container still occupies a row of tbOpts but stays
                    // empty.
                    tbConsignContainer.Rows[1].Cells[0].Controls.Add(tbConsignArea);
                }

                if (canIndicate)
                {
                    // The indicate area is one row: a label and a user-list picker whose add
                    // button opens the indicate-handler selector.
                    tbIndicateArea.ID = "_sys_indicate_tb_container";
                    tbIndicateArea.Rows.Add(new TableRow());
                    tbIndicateArea.Rows[0].Cells.Add(new TableCell());
                    tbIndicateArea.Rows[0].Cells.Add(new TableCell());

                    Label lblSubMemers = new Label();
                    lblSubMemers.ID = "_sys_indicate_user_text";
                    lblSubMemers.Text = "阅示人员：";
                    lblSubMemers.Style.Add(HtmlTextWriterStyle.PaddingLeft, "5px");

                    XObteLixStringListControl ctrl = new XObteLixStringListControl();
                    ctrl.ID = "_sys_indicate_users";
                    ctrl.OnAddButtonClick = "YZSoft.XForm.CommonFunc.SelectIndicateHandler(this,true);";
                    ctrl.XType = "user";

                    tbIndicateArea.Rows[0].Cells[0].Controls.Add(lblSubMemers);
                    tbIndicateArea.Rows[0].Cells[1].Controls.Add(ctrl);

                }

                Table tbSubBtns = null;
                // Sub-options are copied into one horizontal RadioButtonList inside a table with
                // ID "tbSubOpt", the ID every option radio passes to SetCommentValue.
                if (subOpts != null && subOpts.Count > 0)
                {
                    RadioButtonList subBtns = new RadioButtonList();
                    subBtns.RepeatDirection = RepeatDirection.Horizontal;
                    subBtns.RepeatLayout = RepeatLayout.Table;
                    subBtns.ID = "rblSubBtnGroup";


                    for (int i = 0; i < subOpts.Count; i++)
                    {
                        subBtns.Items.Add(subOpts[i] as ListItem);
                    }

                    tbSubBtns = new Table();
                    tbSubBtns.ID = "tbSubOpt";
                    TableRow row = new TableRow();
                    tbSubBtns.Rows.Add(row);
                    TableCell cell = new TableCell();
                    row.Cells.Add(cell);
                    cell.Controls.Add(subBtns);
                }

                #region 岗位选择处理

                // The position area is always created, but it gets a row only under the condition
                // below, and it is placed in tbOpts only when the picker has something to offer.
                Table tbPositionArea = new Table();
                tbPositionArea.ID = "_sys_btns_container_position";
                if (!string.IsNullOrEmpty(this.CssClass))//兼容电脑界面样式配置
                {
                    tbPositionArea.CssClass = this.CssClass;
                }
                if (!PrintOut)
                {
                    tbPositionArea.Attributes.Add("PrintOut", PrintOut.ToString());
                }

                XDropDownList selector = new XDropDownList();
                // This is the same condition under which loginPositions was loaded, so the loop
                // below runs only for those cases.
                if ((context.IsPostModel && !isPostAgent)
                    || (context.IsProcessModel
                    && IsStartStep
                    && !isProcAgent))
                {
                    TableRow positionRow = new TableRow();
                    tbPositionArea.Rows.Add(positionRow);

                    TableCell positionCell = new TableCell();
                    positionCell.Attributes["align"] = "left";
                    positionRow.Cells.Add(positionCell);

                    Label lblPositionSelect = new Label();
                    lblPositionSelect.CssClass = "spSelPosition";
                    lblPositionSelect.Text = strs["XFormDesigner.XProcessButtonList.SelPosition"];
                    if (!string.IsNullOrEmpty(this.PositionTextCssClass))
                    {
                        lblPositionSelect.CssClass = this.PositionTextCssClass;
                    }
                    positionCell.Controls.Add(lblPositionSelect);



                    selector.ID = "sys_sel_position";
                    if (!string.IsNullOrEmpty(this.DorpDownListCssClass))//兼容电脑界面样式配置
                    {
                        selector.CssClass = this.DorpDownListCssClass;
                    }
                    positionCell.Controls.Add(selector);

                    // The selector receives the normalized DataMap, and each item's mapvalues
                    // attribute below supplies the values for those keys.
                    selector.DataMap = this.DataMap;
                    // loginPositions is filled only for post without an agent, or for a start step
                    // without an agent. This matches the condition above; a finished step has
                    // already switched the form to read model, so it does not get here.
                    foreach (Member member in loginPositions)
                    {
                        // The display text depends on design mode and PositionDisplayType; the
                        // item value is always the member's full name.
                        string displayText;
                        if (this.DesignMode)
                        {
                            displayText = member.FullName;
                        }
                        else
                        {
                            if (this.PositionDisplayType == XPositionDisplayType.UserFullName)
                            {
                                displayText = member.FullName;
                                if (member.IsLeader)
                                    displayText = displayText + "(" + member.LeaderTitle + ")";
                            }
                            else
                            {
                                BPM.Client.BPMConnection cnn = new BPM.Client.BPMConnection();
                                try
                                {
                                    cnn.WebOpen(this.Page);
                                    displayText = member.GetParentOU(cnn).Name + @"\" + member.UserAccount;
                                    if (member.IsLeader)
                                        displayText = displayText + "(" + member.LeaderTitle + ")";
                                }
                                finally
                                {
                                    cnn.Close();
                                }
                            }
                        }
                        // The posted value is the full name, whatever the display style shows.
                        ListItem item = new ListItem(displayText, member.FullName);
                        string itemMapValues = string.Empty;//岗位的值对象
                        // DataMap is parsed again for each member. Each key matching
                        // MemberFullName, LeaderTitle or Department adds "key=value;". For
                        // example, keys MemberFullName and Department produce
                        // "MemberFullName=<name>;Department=<department>;". The attribute is
                        // written only when at least one key matched.
                        XKeyValueCollection colls = new XKeyValueCollection(this.DataMap, XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit);
                        foreach (string key in colls.Keys)
                        {
                            if (NameCompare.EquName(key, "MemberFullName"))
                            {
                                itemMapValues += string.Format("{0}={1};", key, member.FullName);
                            }

                            if (NameCompare.EquName(key, "LeaderTitle"))
                            {
                                itemMapValues += string.Format("{0}={1};", key, member.LeaderTitle);
                            }

                            if (NameCompare.EquName(key, "Department"))
                            {
                                itemMapValues += string.Format("{0}={1};", key, member.Department);
                            }
                        }

                        if (!string.IsNullOrEmpty(itemMapValues))
                        {
                            item.Attributes.Add("mapvalues", itemMapValues);
                        }

                        selector.Items.Add(item);
                    }

                    //没有岗位可选择时给出提示，并禁用所有的处理按钮。
                    if (selector.Items.Count == 0)
                    {
                        // The warning text becomes the only item, and every collected radio is
                        // disabled, so no action can be chosen until the user has a position.
                        selector.Items.Add(strs["XFormDesigner.XProcessButtonList.WarningNotMember"]);
                        foreach (RadioButton rdb in arBtns)
                        {
                            rdb.Enabled = false;
                        }
                    }
                }

                #endregion

                // tbOpts rows are, in order: option radios (with sub-options beside them), the
                // consign container, the indicate area, then positions and urgency.
                int iRowIndex = tbOpts.Rows.Count;
                tbOpts.Rows.Add(new TableRow());
                tbOpts.Rows[iRowIndex].Cells.Add(new TableCell());
                tbOpts.Rows[iRowIndex].Cells[0].Controls.Add(tbBtnsArea);

                // When sub-options exist, a second cell is added and tbSubBtns goes into it, next
                // to tbBtnsArea.
                if (tbSubBtns != null)
                {
                    tbOpts.Rows[iRowIndex].Cells.Add(new TableCell());
                    tbOpts.Rows[iRowIndex].Cells[1].Controls.Add(tbSubBtns);
                }

                // The consign and indicate rows are added even when empty, so the position and
                // urgency row is always the fourth.
                iRowIndex = tbOpts.Rows.Count;
                tbOpts.Rows.Add(new TableRow());
                tbOpts.Rows[iRowIndex].Cells.Add(new TableCell());
                tbOpts.Rows[iRowIndex].Cells[0].Controls.Add(tbConsignContainer);

                iRowIndex = tbOpts.Rows.Count;
                tbOpts.Rows.Add(new TableRow());
                tbOpts.Rows[iRowIndex].Cells.Add(new TableCell());
                tbOpts.Rows[iRowIndex].Cells[0].Controls.Add(tbIndicateArea);

                iRowIndex = tbOpts.Rows.Count;
                // This row may stay without cells: when neither the picker nor the urgency table
                // is placed, as in Indicate model with at most one position.
                tbOpts.Rows.Add(new TableRow());

                // The position picker is shown when there is more than one entry, or the warning
                // of a user without positions. With a single position, the choice is implicit and
                // the row holds only the urgency table.
                if (selector.Items.Count > 1 || (loginPositions != null && loginPositions.Count == 0))
                {
                    // A 10-pixel spacer cell follows the picker, so the urgency table, which is
                    // appended next, sits slightly apart from it.
                    tbOpts.Rows[iRowIndex].Cells.Add(new TableCell());
                    tbOpts.Rows[iRowIndex].Cells[0].Controls.Add(tbPositionArea);
                    TableCell spacerCell = new TableCell();
                    spacerCell.Style.Add(HtmlTextWriterStyle.Width, "10px");
                    tbOpts.Rows[iRowIndex].Cells.Add(spacerCell);
                }
                // The urgency dropdown is omitted in Indicate model. Because base Render is never
                // called, it is then not written to the page at all.
                if (context.XFormModel != XFormModel.Indicate)
                {
                    this.RenderUrgentTable(tbOpts, iRowIndex, writer);
                }

                // Only this table is written; the control's own child collection is output solely
                // through the urgency table placed inside it.
                tbOpts.RenderControl(writer);
            }
            finally
            {
                // The culture is restored only if it was switched, and it is restored even when a
                // server call above threw.
                if (oldCulture != null)
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = oldCulture;
                }
            }
        }

        /// <summary>
        /// Appends the urgency label and dropdown as a new cell at the end of the given row. It
        /// relies on CreateChildControls having created DdlUrgentLevel.
        /// </summary>
        private void RenderUrgentTable(Table parentTable, int rowIndex, HtmlTextWriter writer)
        {
            Table tableUrgent = new Table();
            // Zero cell spacing and padding keep the label and dropdown tight inside the
            // surrounding cell.
            tableUrgent.Attributes["cellSpacing"] = "0";//只是表格的边框距离设置为0
            tableUrgent.Attributes["cellPadding"] = "0";
            //如果隐藏紧急程度，则设置该表格为不显示即可。
            if (this.HiddenUrgentLevel)
            {
                // Hiding with display:none keeps the dropdown in the page, so its value still
                // posts back; it only disappears from view.
                tableUrgent.Style.Add(HtmlTextWriterStyle.Display, "none");
            }
            tableUrgent.Rows.Add(new TableRow());
            tableUrgent.Rows[0].Cells.Add(new TableCell());
            Label label = new Label();
            label.CssClass = "spUrgentLevel";
            label.Text = "紧急程度：";
            tableUrgent.Rows[0].Cells[0].Controls.Add(label);
            tableUrgent.Rows[0].Cells.Add(new TableCell());
            // In read model the dropdown is disabled, so its value cannot be changed.
            if (this.XFormContext.IsReadModel)
            {
                this.DdlUrgentLevel.Enabled = false;
            }
            tableUrgent.Rows[0].Cells[1].Controls.Add(DdlUrgentLevel);
            // The new cell's index is the current cell count: 2 after a position picker and
            // spacer, 0 when the row was empty.
            int idx = parentTable.Rows[rowIndex].Cells.Count;
            parentTable.Rows[rowIndex].Cells.Add(new TableCell());
            parentTable.Rows[rowIndex].Cells[idx].Controls.Add(tableUrgent);
        }

        /// <summary>
        /// 创建子选项
        /// </summary>
        /// <returns>子选项数组</returns>
        private ArrayList CreateSubRadioBtns()
        {
            // Builds the sub-option list items, each carrying a name, a _type marker, a valueText
            // attribute and a SetCommentValueBySub click handler.
            ArrayList arSubs = new ArrayList();
            // The built-in set has values "1" to "3". Only the first can start selected, and only
            // when BPMUtility.IsSelectOptionDefault is true.
            if (string.IsNullOrEmpty(this.SubRadioBtnValue))
            {
                ListItem rdSub1 = new ListItem();
                rdSub1.Text = "同意原文意见";
                rdSub1.Attributes.Add("name", "xrbtnSubOpt");
                rdSub1.Attributes.Add("OnClick", string.Format("SetCommentValueBySub({0})", "this"));

                rdSub1.Attributes.Add("valueText", "同意原文意见");
                rdSub1.Selected = BPMUtility.IsSelectOptionDefault;
                rdSub1.Value = "1";

                rdSub1.Attributes.Add("_type", "_suboption_rd");

                arSubs.Add(rdSub1);

                ListItem rdSub2 = new ListItem();
                rdSub2.Text = "同意修改意见";
                rdSub2.Attributes.Add("OnClick", string.Format("SetCommentValueBySub({0})", "this"));
                rdSub2.Attributes.Add("name", "xrbtnSubOpt");
                rdSub2.Attributes.Add("valueText", "同意修改意见");
                rdSub2.Attributes.Add("_type", "_suboption_rd");

                rdSub2.Value = "2";
                arSubs.Add(rdSub2);

                ListItem rdSub3 = new ListItem();
                rdSub3.Text = "我有修改意见";
                rdSub3.Attributes.Add("OnClick", string.Format("SetCommentValueBySub({0})", "this"));
                rdSub3.Attributes.Add("name", "xrbtnSubOpt");
                rdSub3.Attributes.Add("valueText", "我有修改意见");
                rdSub3.Attributes.Add("_type", "_suboption_rd");
                rdSub3.Value = "3";
                arSubs.Add(rdSub3);
            }
            else
            {
                // Custom options are split on '§' and numbered from 0. For example, "A§B" gives
                // "A" with value "0" and "B" with value "1"; an empty segment between two
                // separators becomes an empty option.
                string[] aryOpts = this.SubRadioBtnValue.Split(new char[] { '§' });
                for (int i = 0; i < aryOpts.Length; i++)
                {
                    arSubs.Add(new ListItem());
                    (arSubs[i] as ListItem).Text = aryOpts[i];

                    (arSubs[i] as ListItem).Selected = (i == 0 ? BPMUtility.IsSelectOptionDefault : false);

                    (arSubs[i] as ListItem).Value = i.ToString();

                    (arSubs[i] as ListItem).Attributes.Add("name", "xrbtnSubOpt");
                    (arSubs[i] as ListItem).Attributes.Add("_type", "_suboption_rd");
                    (arSubs[i] as ListItem).Attributes.Add("valueText", aryOpts[i]);
                    (arSubs[i] as ListItem).Attributes.Add("OnClick", string.Format("SetCommentValueBySub({0})", "this"));
                }
            }

            return arSubs;
        }

        /// <summary>
        /// Declares a "SelectMember" table with the three columns whose names Render recognises as
        /// DataMap keys for a chosen position. The connection data argument is not used.
        /// </summary>
        FlowDataTable XFormDesigner.Framework.ITableDefineService.GetTableDefine(CnnData cnnData)
        {
            FlowDataTable table = new FlowDataTable("SelectMember");
            table.Columns.Add(new FlowDataColumn("MemberFullName"));
            table.Columns.Add(new FlowDataColumn("LeaderTitle"));
            table.Columns.Add(new FlowDataColumn("Department"));
            return table;
        }

        private enum Model
        {
            Post = 0,
            Process = 1,
            Read = 2,
        }
    }
}
