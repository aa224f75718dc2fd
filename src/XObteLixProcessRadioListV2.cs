/*
 * A workflow form control that shows the submit actions of a process step as one group of radio
 * buttons instead of push buttons. At render time it asks the BPM server, through short-lived
 * BPMConnection objects, for the links, system links and node permissions of the current post or
 * step. It turns each into a RadioButton in one ArrayList, then numbers them, checks the first one
 * and records the choice in a hidden text box. Around that row it can add approval sub-options, a
 * hidden consign area, an inner indicate area, a position picker and an urgency list, all laid out
 * in one outer table that Render writes directly. Settings live in ViewState, and the urgency list
 * is the only child built in CreateChildControls, which must run before Render uses it.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.ComponentModel;
using COSystemLib.BPMWorkFlow;
using System.Text;
using System.Diagnostics;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading;
using System.Globalization;
using BPM;
using BPM.Client;
using BPM.Resources;
using BelteMex;
using XFormDesigner.Framework;
using XFormDesigner.Framework.Web.UI;
using XFormDesigner.Framework.Common;

namespace BelteMex
{
    /// <summary>
    /// Besides rendering, the control implements ITableDefineService, so the designer can ask it
    /// for the shape of the SelectMember table that its DataMap keys refer to.
    /// </summary>
    [ToolboxData("<{0}:XObteLixProcessRadioListV2 runat=server></{0}:XObteLixProcessRadioListV2>"), 
        DefaultProperty("DataMap")]
    [TypeConverter(typeof(XObteLixProcessRadioListV2))]
    public class XObteLixProcessRadioListV2 : CompositeControl ,ITableDefineService
    { 
        #region 成员变量定义
        /// <summary>
        /// Cached form context, filled lazily by the XFormContext property below and reused for the
        /// rest of this control instance's life.
        /// </summary>
        private XFormContext _context;
        /// <summary>
        /// Urgency radio list. It is created in CreateChildControls and moved into the urgency
        /// table by RenderUrgentTable. It stays null until CreateChildControls has run.
        /// </summary>
        private RadioButtonList _ddlUrgentLevel;

        public RadioButtonList DdlUrgentLevel
        {
            get {  return _ddlUrgentLevel; }
            set {  _ddlUrgentLevel = value; }
        }

        /// <summary>
        /// Builds the only real child control, the three-level urgency list, so that its posted
        /// value can be restored across postbacks under the stable ID "ddlUrgentLevel".
        /// </summary>
        protected override void CreateChildControls()
        {
            // Clearing first means a second call starts from an empty collection instead of adding
            // a duplicate list.
            Controls.Clear();
            DdlUrgentLevel = new RadioButtonList();
            DdlUrgentLevel.ID = "ddlUrgentLevel";
            // Item values are the strings "0", "1" and "2" in the order shown, so the posted value
            // is the index of the chosen level.
            DdlUrgentLevel.Items.Add(new System.Web.UI.WebControls.ListItem("一般", "0"));
            DdlUrgentLevel.Items.Add(new System.Web.UI.WebControls.ListItem("紧急", "1"));
            DdlUrgentLevel.Items.Add(new System.Web.UI.WebControls.ListItem("加急", "2"));

            DdlUrgentLevel.RepeatDirection = RepeatDirection.Horizontal;

            Controls.Add(DdlUrgentLevel);
            // Marks children as built so EnsureChildControls does not call this method again in
            // the same request.
            ChildControlsCreated = true;
        }

        private enum Model { Post, Process, Read }

        #endregion

        #region 系统回调组件
        private XButton CreateSystemLinkButton(SystemLink systemLink, int taskid, int procid)
        {
            if (!systemLink.Enabled && InvalidImplicitLink == InvalidSystemLinkDisplayStyle.Hide)
                return null;

            var uiStrings = new UIStrings();
            var button = new XButton();
            button.Enabled = systemLink.Enabled;
            if (!String.IsNullOrEmpty(this.SystemBtnCssClass))
                button.CssClass = this.SystemBtnCssClass;

            button.Text = uiStrings["SystemLinkType." + systemLink.SystemLinkType];
            button.Attributes.Add("OnClick", String.Format("XFormSubmitSysAction(this,'{0}','{1}',{2},{3})", systemLink.SystemLinkType, systemLink.ValidationGroup, taskid, procid));
            button.ValidationGroup = systemLink.ValidationGroup;

            return button;
        }
        /// <summary>
        /// Builds one system-action option (save, jump, recede and so on) as a radio button. It
        /// returns null when the link is disabled and InvalidImplicitLink is Hide, so every caller
        /// must check for null before adding the result.
        /// </summary>
        private RadioButton CreateSystemLinkRadioButton(SystemLink systemLink, int taskid, int procid)
        {
            // A disabled link with any other display style still yields a button, but with Enabled
            // false, so it shows greyed out.
            if(!systemLink.Enabled && InvalidImplicitLink == InvalidSystemLinkDisplayStyle.Hide)
                return null;

            var uiStrings = new UIStrings();
            var button = new RadioButton();
            button.Enabled = systemLink.Enabled;
            if (!String.IsNullOrEmpty(this.SystemBtnCssClass))
                button.CssClass = this.SystemBtnCssClass;

            // The caption is looked up in UIStrings under "SystemLinkType." followed by the enum
            // name, for example "SystemLinkType.Jump".
            button.Text = uiStrings["SystemLinkType." + systemLink.SystemLinkType];
            // The submit script goes into a custom OnClickFunc attribute, not OnClick, because
            // Render later gives every option an OnClick of its own that only records the
            // selection. For example, a Jump link on task 12 and step 34 with an empty validation
            // group yields XFormSubmitSysAction(this,'Jump','',12,34).
            button.Attributes.Add("OnClickFunc", String.Format("XFormSubmitSysAction(this,'{0}','{1}',{2},{3})", systemLink.SystemLinkType, systemLink.ValidationGroup, taskid, procid));
            button.ValidationGroup = systemLink.ValidationGroup;
            // LinkType "system" sets these options apart from the "user" options built from
            // process links in Render.
            button.Attributes["LinkType"] = "system";

            return button;
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// Registers the page-level client scripts the options depend on, each under a fixed key so
        /// several instances on one page add them only once.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        { 
            Helper35.CheckHeader(Page);
            Helper35.RegisterEnv(Page);

            ClientScriptManager csm = Page.ClientScript;
            // The block defines global JavaScript strings, such as the reject confirmation and the
            // save message, taken from UIStrings in the current UI culture. It is emitted as a
            // startup script keyed "SystemCommandMessage".
            if (!csm.IsClientScriptIncludeRegistered("SystemCommandMessage"))
            {
                var uiStrings = new UIStrings();

                var sbJS = new StringBuilder();
                sbJS.AppendLine(String.Format("var JS_RejectCfm='{0}';", uiStrings["SystemOptionConfirm.Reject"]));
                sbJS.AppendLine(String.Format("var JS_RecedeRestartCfm='{0}';", uiStrings["SystemOptionConfirm.RecedeRestart"]));
                sbJS.AppendLine(String.Format("var JS_DirectSendMsg='{0}';", uiStrings["SystemOptionMessage.DirectSend"]));
                sbJS.AppendLine(String.Format("var JS_SaveMsg='{0}';", uiStrings["SystemOptionMessage.Save"]));

                csm.RegisterStartupScript(Page.GetType(), "SystemCommandMessage", sbJS.ToString(), true);
            }

            // The popup helper is keyed on the XBrowserButton type, so it is shared with that
            // control: whichever registers it first wins and the other skips it.
            if (!csm.IsClientScriptBlockRegistered(typeof(XBrowserButton), "BrowserBtnPopupWnd"))
            {
                var sb = new StringBuilder();

                // Any site version other than 1 opens the picker through ShowDialog. Version 1
                // uses a plain window.open instead.
                if (Helper35.BPMSiteVersion != 1)
                {
                    sb.AppendLine("function BrowserBtnPopupWnd(obj,url,x,y,w,h) {");
                    sb.AppendLine("    var extParam = XFormShell.XFormAgent.ConvertDataSourceStringToURLParam(obj);");
                    sb.AppendLine("    ShowDialog(url + extParam, 'BrowserBtnPopupWnd',w,h,obj);");
                    sb.AppendLine("}");
                }
                else
                {
                    sb.AppendLine("function BrowserBtnPopupWnd(obj,url,x,y,w,h) {");
                    sb.AppendLine("    var extParam = XFormShell.XFormAgent.ConvertDataSourceStringToURLParam(obj);");
                    // In this branch the opener element's sourceIndex is passed in the query
                    // string as idx, before the extra data-source parameters, and the popup is
                    // placed at the given x, y, w and h.
                    sb.AppendLine("    newwindow = window.open (url + 'idx=' + obj.sourceIndex + '&' + extParam, 'BrowserBtnPopupWnd', 'height='+h+', width='+w+', top='+y+', left='+x+', toolbar=no, menubar=no, scrollbars=yes, resizable=yes, location=no, status=yes');");
                    sb.AppendLine("    if( newwindow != null)");
                    sb.AppendLine("        newwindow.focus();");
                    sb.AppendLine("}");
                }

                csm.RegisterClientScriptBlock(typeof(XBrowserButton), "BrowserBtnPopupWnd", sb.ToString(), true);
            }

            // The base call comes last, after both scripts are registered.
            base.OnPreRender(e);
        } 
        #endregion

        #region Render（最复杂的过程）
        //在这里实现UI的展现

        protected override void Render(HtmlTextWriter writer)
        {
            // When Language is set, the thread's UI culture is switched for the whole render and
            // restored in the finally block, even if rendering throws.
            CultureInfo originalCulture = null;
            if (Language != SupportLanguages.none)
            {
                originalCulture = Thread.CurrentThread.CurrentUICulture;
                // The enum name is turned into a culture name by replacing underscores with
                // hyphens, so a member named like en_US becomes "en-US".
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Language.ToString().Replace('_', '-'));
            }
            // Created after the culture switch, so every lookup below runs while the chosen UI
            // culture is active.
            var uiStrings = new UIStrings();

            try
            {
                //tbOptions将显示流程操作按钮列表+其他附加对象
                Table tbOptions = new Table();
                // The outer layout table. Its rows, top to bottom, are the option buttons, the
                // optional sub-options, the consign container, the indicate container, and a last
                // row shared by the position picker and the urgency table.
                tbOptions.ID = "tbOptions";

                //tbConsign为加签区域容器
                Table tbConsign = new Table();
                //tbCollContainer为内部会签子区域容器
                Table tbCollContainer = new Table();
                //tbInnerIndicate为内部阅示子区域容器
                Table tbInnerIndicate = new Table();
                //容纳提交按钮的容器
                Table tbBtnslContainer = new Table();
                // Client script finds the option row by this fixed ID.
                tbBtnslContainer.ID = "_sys_btns_container";

                if (!String.IsNullOrEmpty(this.CssClass))
                    tbBtnslContainer.CssClass = this.CssClass;
                // The PrintOut attribute is written only when PrintOut is false, and then its
                // value is "False".
                if (!this.PrintOut)
                    tbBtnslContainer.Attributes.Add("PrintOut", this.PrintOut.ToString());

                // Collects every option as a RadioButton in display order. The numbering loop
                // below casts each entry to RadioButton, so nothing else may be added.
                ArrayList alButtonList = new ArrayList();
                // Stays null unless a "同意" link is found while ShowSubOptions is on. Render only
                // builds the sub-option table when this list is non-empty.
                ArrayList alSubButtonList = null;
                // Positions the user may act under. It stays null outside design mode unless the
                // post or start-step branch fills it.
                MemberCollection mcOptPosition = null;

                // These flags are set while options are gathered and read later to decide which
                // extra areas and which position picker to render.
                Boolean isPostByAgent = false;
                Boolean isStartStep = false;
                Boolean isProcessByAgent = false;
                Boolean isConsignConsole = false;
                Boolean isInnerIndicate = false;

                // Same cached context the XFormContext property returns. Changes made to its
                // XFormModel here are seen by every later check in this method.
                var xFormContext = XFormContext;

                // In the designer there is no server call: the model is forced to PostModify and
                // three sample options plus one sample member are shown, so the layout, including
                // the position picker, can be previewed.
                if (this.DesignMode)
                {
                    //2010-10-8 在这个枚举类型作修改时，会报找不到这个成员的错误。
                    xFormContext.XFormModel = XFormModel.PostModify;

                    isPostByAgent = false;


                    RadioButton rdbFirst = new RadioButton();
                    rdbFirst.Text = "同意";

                    RadioButton rdbSecond = new RadioButton();
                    rdbSecond.Text = "不同意";

                    RadioButton rdbOthers = new RadioButton();
                    rdbOthers.Text = "其他";

                    alButtonList.Add(rdbFirst);
                    alButtonList.Add(rdbSecond);
                    alButtonList.Add(rdbOthers);

                    // A single placeholder member lets the position loop below run at design time
                    // without a connection.
                    mcOptPosition = new MemberCollection();
                    Member member = new Member();
                    member.FullName = uiStrings["XFormDesigner.XProcessButtonList.DefaultItem"];
                    mcOptPosition.Add(member);
                }
                else
                {
                    var username = this.Page.User.Identity.Name;

                    // Empty defaults, so a context that is neither a process nor a post model
                    // falls through with no links, no system links and no permissions.
                    LinkCollection links = new LinkCollection();
                    string path = String.Empty;
                    SystemLinkCollection systemLinks = new SystemLinkCollection();
                    NodePermision nodePermision = NodePermision.None;
                    StepProcessPermision permision = default(StepProcessPermision);
                    BPMProcStep step = null;
                    BPMProcStep recedeFromStep = null;

                    // Process model: everything is fetched for the current StepID over one
                    // connection, which the finally block closes even if a call throws.
                    if (xFormContext.IsProcessModel)
                    {
                        //获取流程URL和流程环节权限
                        var connProcStep = new BPMConnection();
                        try
                        {
                            connProcStep.WebOpen(this.Page);

                            // One call returns the step's links, form file, node permissions,
                            // start-step flag, system links, agent flag and step permissions, all
                            // copied into locals below.
                            var processInfo = BPMProcess.GetProcessInfo(connProcStep, xFormContext.StepID);

                            links = processInfo.Links;
                            path = processInfo.FormFile;
                            nodePermision = processInfo.NodePermision;
                            isStartStep = processInfo.IsStartStep;
                            systemLinks = processInfo.SystemLinks;
                            isProcessByAgent = processInfo.IsProcessByAgent;
                            permision = processInfo.StepProcessPermision;
                            // The step is loaded separately because its Finished flag and
                            // RecedeFromStep are needed and are not part of the process info.
                            step = BPMProcStep.Load(connProcStep, xFormContext.StepID);

                            // A finished step can no longer be acted on. The form switches to
                            // ProcessRead and all links, system links and permissions are cleared,
                            // so no submit options are built from them.
                            if (step.Finished)
                            {
                                xFormContext.XFormModel = XFormModel.ProcessRead;
                                links.Clear();
                                systemLinks.Clear();
                                nodePermision = NodePermision.None;
                            }
                            else
                            {
                                // -1 means the step was not reached by a recede. Otherwise the
                                // source step is loaded so the Recede option can show its node
                                // name.
                                if (step.RecedeFromStep != -1)
                                {
                                    recedeFromStep = BPMProcStep.Load(connProcStep, step.RecedeFromStep);
                                }

                                //获取办理岗位权限，设置办理岗位显示
                                if (isStartStep && isProcessByAgent == false)
                                {
                                    // Positions are offered only on the start step when the user
                                    // is not acting as an agent. This is the same condition the
                                    // position picker uses further down.
                                    mcOptPosition = connProcStep.GetLoginUserPositions();
                                }
                            }
                        }
                        finally
                        {
                            // Closed in finally so the connection is released even when loading
                            // the step fails.
                            connProcStep.Close();
                        }

                    }
                    else if (xFormContext.IsPostModel)
                    {
                        //获取流程Version
                        var connPost = new BPMConnection();
                        try
                        {
                            connPost.WebOpen(this.Page);

                            // Post model: the latest process version in the Host store zone is
                            // resolved first, then the post info for that version is fetched,
                            // passing the "owner" query string value.
                            var version = connPost.GetGlobalObjectLastVersion(StoreZoneType.Host, xFormContext.ProcessName);
                            //获取流程URL和发起环节权限
                            var postInfo = BPMProcess.GetPostInfo(connPost, xFormContext.ProcessName, version, this.Page.Request.QueryString["owner"]);

                            links = postInfo.Links;
                            path = postInfo.FormFile;
                            nodePermision = postInfo.NodePermision;
                            systemLinks = postInfo.SystemLinks;
                            isPostByAgent = postInfo.IsPostByAgent;

                            // As in the process branch, the user's own positions are loaded only
                            // when not posting on someone's behalf.
                            if (!isPostByAgent)
                            {
                                mcOptPosition = connPost.GetLoginUserPositions();
                            }
                        }
                        finally
                        {
                            connPost.Close();
                        }
                    }


                    // Form-application mode gets exactly one option of its own: Save when the form
                    // state allows it, otherwise Close Window.
                    if (xFormContext.XFormModel == XFormModel.FormApplication)
                    {
                        FormState formState = null;

                        var conn = new BPMConnection();
                        try
                        {
                            conn.WebOpen(); 
                            // Unlike the branches above, WebOpen is called here without the page
                            // argument.
                            formState = BPM.Client.FormService.GetFormStateBasicInfo(conn, XFormContext.FormAppName, XFormContext.FormState.Name);
                        }
                        finally
                        {
                            conn.Close();
                        }

                        //2011-4-17 保存草稿在这里。

                        if (formState.ShowSaveButton)
                        {
                            RadioButton saveController = new RadioButton();
                            saveController.Text = uiStrings["SystemLinkType.Save"];
                            if (!String.IsNullOrEmpty(this.SystemBtnCssClass))
                                saveController.CssClass = this.SystemBtnCssClass;
                            // Each value is JavaScript-escaped before it is placed inside the
                            // quoted arguments of XFormApplicationSave: the idx and closebehavior
                            // query values, and the form state's validation group.
                            saveController.Attributes.Add("OnClickFunc", String.Format("XFormApplicationSave('{0}','{1}','{2}')", YZUtility.EncodeJsString(Page.Request.QueryString["idx"]), YZUtility.EncodeJsString(formState.ValidationGroup), YZUtility.EncodeJsString(Page.Request.QueryString["closebehavior"])));
                            alButtonList.Add(saveController);
                        }
                        else
                        {
                            // The text "关闭窗口" is also what the numbering loop matches to hide this
                            // option's cell, so changing it here breaks that match.
                            RadioButton closeWindow = new RadioButton();
                            closeWindow.Text = "关闭窗口";
                            if (!String.IsNullOrEmpty(this.CloseBtnCssClass))
                                closeWindow.CssClass = this.CloseBtnCssClass;
                            closeWindow.Attributes.Add("OnClickFunc", "window.close();");
                            alButtonList.Add(closeWindow);
                        }
                    }

                    // In read mode, including a finished step switched to ProcessRead above, a
                    // close option is added when CloseButtonVisible allows it.
                    if (xFormContext.IsReadModel && CloseButtonVisible)
                    {
                        RadioButton closeWindow = new RadioButton();
                        closeWindow.Text = "关闭窗口";
                        if (!String.IsNullOrEmpty(this.CloseBtnCssClass))
                            closeWindow.CssClass = this.CloseBtnCssClass;
                        closeWindow.Attributes.Add("OnClickFunc", "window.close();");
                        alButtonList.Add(closeWindow);
                    }

                    // Indicate mode shows a single "已阅" option that calls XFormIndicateSubmit.
                    // Link, save and system options are skipped, and the urgency table is skipped
                    // later too.
                    if (xFormContext.XFormModel == XFormModel.ProcessIndicate)
                    {
                        RadioButton indController = new RadioButton();
                        indController.Text = "已阅";
                        // Like the process links, this uses OnClickFunc for the submit script,
                        // leaving OnClick to the selection handler added later.
                        indController.Attributes.Add("OnClickFunc", "XFormIndicateSubmit(this);");
                        indController.Attributes.Add("name", "xrbtnOpt");
                        indController.Attributes.Add("ProcessName", xFormContext.ProcessName);
                        indController.Attributes["LinkType"] = "user";
                        alButtonList.Add(indController);
                    }
                    else
                    {
                        // With ActionButtonVisible off, no link options, save options or system
                        // options are built at all.
                        if (ActionButtonVisible)
                        {
                            foreach (Link link in links)
                            {
                                RadioButton rbController = new RadioButton();
                                rbController.Text = link.DisplayString;

                                // The sub-option list is built when a link's display text is
                                // exactly "同意". It depends only on properties, so several matching
                                // links give the same list.
                                if ("同意".Equals(link.DisplayString) && ShowSubOptions)
                                {
                                    alSubButtonList = CreateSubRadioBtns();
                                }

                                if (!String.IsNullOrEmpty(this.ProcessBtnCssClass))
                                    rbController.CssClass = this.ProcessBtnCssClass;

                                // Action name and validation group are escaped once and reused
                                // both in the attributes and inside the script string.
                                var ActName = YZUtility.EncodeJsString(link.DisplayString);
                                var ValidationGroup = YZUtility.EncodeJsString(link.ValidationGroup);

                                // The third argument is "true" only for a brand-new post, where
                                // StepID is -1 and DraftGuid is empty. It is emitted unquoted, as
                                // a JavaScript boolean.
                                object[] arguments = { 
                                                                    ActName, 
                                                                    ValidationGroup,
                                                                    (xFormContext.StepID == -1 && xFormContext.DraftGuid == Guid.Empty) ? "true" : "false", 
                                                                    link.ProcessConfirmType, 
                                                                    YZUtility.EncodeJsString(link.PromptMessage) 
                                                             };

                                rbController.Attributes.Add("ActName", ActName);
                                rbController.Attributes.Add("ValidationGroup", ValidationGroup);
                                // For a link named "同意" in group "g1" on a new post, this yields
                                // XFormSubmit(this,'同意','g1',true,'<ConfirmType>','<prompt>');,
                                // with the enum name of ProcessConfirmType in the fourth slot.
                                rbController.Attributes.Add("OnClickFunc", String.Format("XFormSubmit(this,'{0}','{1}',{2},'{3}','{4}');", arguments));
                                rbController.Attributes.Add("name", "xrbtnOpt");
                                rbController.ValidationGroup = link.ValidationGroup;
                                rbController.Attributes.Add("ProcessName", xFormContext.ProcessName);
                                rbController.Attributes["LinkType"] = "user";
                                alButtonList.Add(rbController);
                            }

                            // The consign and indicate areas and the Jump, Haste and Redo options
                            // are offered only when the node has at least one ordinary link.
                            if (links.Count > 0)
                            {
                                // Each permission is tested as a flag bit, so a node can allow
                                // consign and indicate at the same time.
                                if (SystemButtonVisible && ActionButtonVisible && (this.XFormContext.IsPostModel || this.XFormContext.IsProcessModel))
                                {
                                    if ((nodePermision & NodePermision.ConsignConsole) == NodePermision.ConsignConsole)
                                    {
                                        isConsignConsole = true;
                                    }
                                    if ((nodePermision & NodePermision.IndicateConsole) == NodePermision.IndicateConsole)
                                    {
                                        isInnerIndicate = true;
                                    }
                                }

                                // Jump, Haste and Redo exist only for a running process step,
                                // since they pass the real TaskID and StepID. They are built
                                // enabled, so the Hide style never drops them.
                                if (SystemButtonVisible && ActionButtonVisible && xFormContext.IsProcessModel)
                                {
                                    //加入系统提交选项
                                    if ((nodePermision & NodePermision.AllowJump) == NodePermision.AllowJump)
                                    {
                                        var systemLink = new SystemLink(SystemLinkType.Jump, true);
                                        var systemLinkController = CreateSystemLinkRadioButton(systemLink, XFormContext.TaskID, XFormContext.StepID);
                                        if (systemLinkController != null)
                                        { 
                                            alButtonList.Add(systemLinkController);
                                        }
                                    }

                                    if ((nodePermision & NodePermision.AllowHaste) == NodePermision.AllowHaste)
                                    {
                                        var systemLink = new SystemLink(SystemLinkType.Haste, true);
                                        var systemLinkController = CreateSystemLinkRadioButton(systemLink, XFormContext.TaskID, XFormContext.StepID);
                                        if (systemLinkController != null)
                                        {
                                            alButtonList.Add(systemLinkController);
                                        }
                                    }

                                    if ((nodePermision & NodePermision.AllowRedo) == NodePermision.AllowRedo)
                                    {
                                        var systemLink = new SystemLink(SystemLinkType.Redo, true);
                                        var systemLinkController = CreateSystemLinkRadioButton(systemLink, XFormContext.TaskID, XFormContext.StepID);
                                        if (systemLinkController != null)
                                        {
                                            alButtonList.Add(systemLinkController);
                                        }
                                    }
                                }
                            }
                        }

                        //加入审批表单通用的按钮:保存
                        if (SaveButtonVisible && ActionButtonVisible)
                        {
                            // The save option differs by model. ProcessModify keeps the system
                            // submit with the real task and step, and the two draft models below
                            // pass -1 for both.
                            if (xFormContext.XFormModel == XFormModel.ProcessModify)
                            {
                                var systemLink = new SystemLink(SystemLinkType.Save, true);
                                var saveController = CreateSystemLinkRadioButton(systemLink, XFormContext.TaskID, XFormContext.StepID);
                                alButtonList.Add(saveController);
                            }
                            if (xFormContext.XFormModel == XFormModel.PostModify)
                            {
                                var systemLink = new SystemLink(SystemLinkType.Save, true);
                                var saveController = CreateSystemLinkRadioButton(systemLink, -1, -1);
                                // For a new post, OnClickFunc is set to SaveAsDraft with the
                                // escaped process name.
                                saveController.Attributes.Add("OnClickFunc", String.Format("SaveAsDraft(this,'{0}')", YZUtility.EncodeJsString(xFormContext.ProcessName)));
                                saveController.Attributes.Add("name", "xrbtnOpt");
                                alButtonList.Add(saveController);
                            }
                            // When editing an existing draft, the draft is saved by the "did"
                            // query string value.
                            if (xFormContext.XFormModel == XFormModel.SaveDraft)
                            {
                                var systemLink = new SystemLink(SystemLinkType.Save, true);
                                var saveController = CreateSystemLinkRadioButton(systemLink, -1, -1);
                                saveController.Attributes.Add("OnClickFunc", String.Format("SaveDraft(this,'{0}')", YZUtility.EncodeJsString(Page.Request.QueryString["did"])));
                                saveController.Attributes.Add("name", "xrbtnOpt");
                                alButtonList.Add(saveController);
                            }
                        }

                        if (SystemButtonVisible && ActionButtonVisible)
                        {
                            // Two passes over the system links put any Recede option ahead of all
                            // other system options.
                            foreach (SystemLink systemLink in systemLinks)
                            {
                                if (systemLink.SystemLinkType == SystemLinkType.Recede && step != null && recedeFromStep != null && step.RecedeFromStep != -1)
                                {
                                    var systemLinkController = CreateSystemLinkRadioButton(systemLink, XFormContext.TaskID, XFormContext.StepID);
                                    if (systemLinkController != null)
                                    {
                                        // The caption gets an arrow and the node it returns to,
                                        // for example "Recede->Manager Approval" if the step came
                                        // back from a node with that name.
                                        systemLinkController.Text = systemLinkController.Text + "->" + recedeFromStep.NodeName;
                                        alButtonList.Add(systemLinkController);
                                    }
                                }
                            }
                            // Second pass: every other system link in server order. A Recede link
                            // that failed the test above is not shown at all.
                            foreach (SystemLink systemLink in systemLinks)
                            {
                                if (systemLink.SystemLinkType != SystemLinkType.Recede)
                                {
                                    var systemLinkController = CreateSystemLinkRadioButton(systemLink, XFormContext.TaskID, XFormContext.StepID);
                                    if (systemLinkController != null)
                                    {
                                        alButtonList.Add(systemLinkController);
                                    }
                                }
                            }
                        }
                    }
                }

                //加入会签常规的UI部分
                if ((this.XFormContext.IsPostModel || this.XFormContext.IsProcessModel) && !this.DesignMode)
                {
                    // The consign table starts hidden and is only placed on the page when the node
                    // has consign permission, further down.
                    tbConsign.Style.Add(HtmlTextWriterStyle.Display, "none");

                    tbConsign.ID = "_sys_consign_tb";

                    tbConsign.Width = Unit.Percentage(100);

                    // Five rows: a hidden enable checkbox, the return-type controls, the routing
                    // type (hidden), the consignee label and picker, and an empty spacer row.
                    tbConsign.Rows.Add(new TableRow());
                    tbConsign.Rows.Add(new TableRow());
                    tbConsign.Rows.Add(new TableRow());
                    tbConsign.Rows.Add(new TableRow());
                    tbConsign.Rows.Add(new TableRow());

                    tbConsign.Rows[0].Cells.Add(new TableCell());
                    tbConsign.Rows[0].Cells[0].ColumnSpan = 2;
                    tbConsign.Rows[0].Style.Add(HtmlTextWriterStyle.Display, "none");

                    tbConsign.Rows[1].Cells.Add(new TableCell());
                    tbConsign.Rows[1].Cells[0].ColumnSpan = 2;

                    tbConsign.Rows[2].Cells.Add(new TableCell());
                    tbConsign.Rows[2].Cells[0].ColumnSpan = 2;
                    tbConsign.Rows[2].Style.Add(HtmlTextWriterStyle.Display, "none");

                    tbConsign.Rows[3].Cells.Add(new TableCell());
                    tbConsign.Rows[3].Cells.Add(new TableCell());
                    tbConsign.Rows[3].Cells[0].ID = "_sys_consign_user_text_td";
                    tbConsign.Rows[3].Cells[1].ID = "_sys_consign_user_content_td";

                    tbConsign.Rows[3].Cells[0].Attributes.Add("class", "sys_consign_user_text_td");
                    tbConsign.Rows[3].Cells[1].Attributes.Add("class", "sys_consign_user_content_td");

                    tbConsign.Rows[4].Cells.Add(new TableCell());
                    tbConsign.Rows[4].Cells.Add(new TableCell());

                    // Hidden state flag for client script, unchecked by default.
                    var SystemConsignCheckBox = new System.Web.UI.WebControls.CheckBox();
                    SystemConsignCheckBox.ID = "_sys_consign_chk";
                    SystemConsignCheckBox.Checked = false;

                    // Posted values are the integer values of ConsignReturnType, not the display
                    // text. The list itself starts hidden.
                    var SystemConsignReturnType = new System.Web.UI.WebControls.RadioButtonList();
                    SystemConsignReturnType.Style.Add(HtmlTextWriterStyle.Display, "none");
                    SystemConsignReturnType.ID = "_sys_consign_returntype";
                    SystemConsignReturnType.RepeatDirection = RepeatDirection.Horizontal;
                    SystemConsignReturnType.Items.Add(new System.Web.UI.WebControls.ListItem("进入下一步骤", ((int)ConsignReturnType.NextStep).ToString()));
                    SystemConsignReturnType.Items.Add(new System.Web.UI.WebControls.ListItem("回到本步骤", ((int)ConsignReturnType.CurrentStep).ToString()));
                    // Setting Text to NextStep selects the first item, "进入下一步骤", as the default
                    // return behavior.
                    SystemConsignReturnType.Text = ((int)ConsignReturnType.NextStep).ToString();

                    // The visible checkbox for returning to this step calls ConsignNeedReturnClick
                    // on the client.
                    var SystemConsignNeedReturn = new System.Web.UI.WebControls.CheckBox();
                    SystemConsignNeedReturn.ID = "_sys_consign_needreturn";
                    SystemConsignNeedReturn.Text = "是否回本步骤";
                    SystemConsignNeedReturn.Attributes.Add("onclick", "ConsignNeedReturnClick(this)");
                    // Star-prefixed CSS properties are read only by old Internet Explorer
                    // versions, so this label offset applies only there.
                    SystemConsignNeedReturn.LabelAttributes.CssStyle.Add("*position", "absolute");
                    SystemConsignNeedReturn.LabelAttributes.CssStyle.Add("*top", "13px");

                    // Like the return type, the routing choice posts the integer value of
                    // ConsignRoutingType.
                    var SystemConsignRoutingType = new System.Web.UI.WebControls.RadioButtonList();
                    SystemConsignRoutingType.ID = "_sys_consign_routingtype";
                    SystemConsignRoutingType.RepeatDirection = RepeatDirection.Horizontal;
                    SystemConsignRoutingType.Items.Add(new System.Web.UI.WebControls.ListItem("平行签核", ((int)ConsignRoutingType.Parallel).ToString()));
                    SystemConsignRoutingType.Items.Add(new System.Web.UI.WebControls.ListItem("顺序签核", ((int)ConsignRoutingType.Sequencing).ToString()));
                    // Parallel signing is preselected.
                    SystemConsignRoutingType.Text = ((int)ConsignRoutingType.Parallel).ToString();

                    // The consignee picker holds user entries and opens the sign-selection handler
                    // when its add button is clicked.
                    var SystemConsignUsers = new XObteLixStringListControlV2();
                    SystemConsignUsers.ID = "_sys_consign_users";
                    SystemConsignUsers.OnAddButtonClick = "YZSoft.XForm.CommonFunc.SelectSignHandler(this,true);";
                    SystemConsignUsers.XType = "user";

                    tbConsign.Rows[0].Cells[0].Controls.Add(SystemConsignCheckBox);

                    tbConsign.Rows[1].Cells[0].Controls.Add(SystemConsignReturnType);
                    tbConsign.Rows[1].Cells[0].Style.Add(HtmlTextWriterStyle.Position, "relative");
                    tbConsign.Rows[1].Cells[0].Style.Add(HtmlTextWriterStyle.Padding, "10px 0");
                    tbConsign.Rows[1].Cells[0].Controls.Add(SystemConsignNeedReturn);

                    tbConsign.Rows[2].Cells[0].Controls.Add(SystemConsignRoutingType);

                    var SystemConsignUsersText = new Label();
                    SystemConsignUsersText.ID = "_sys_consign_user_text";
                    SystemConsignUsersText.Text = "会签人：　　";
                    tbConsign.Rows[3].Cells[0].Controls.Add(SystemConsignUsersText);
                    tbConsign.Rows[3].Cells[1].Controls.Add(SystemConsignUsers);

                    tbConsign.Width = Unit.Percentage(100);
                    tbConsign.Rows[2].Cells[0].Wrap = false;
                    tbConsign.Rows[0].Cells[0].VerticalAlign = VerticalAlign.Middle;
                    tbConsign.Rows[1].Cells[0].VerticalAlign = VerticalAlign.Bottom;
                    tbConsign.Rows[2].Cells[0].VerticalAlign = VerticalAlign.Bottom;
                }

                //加入提交按钮、流程Actions
                var rowForName = new TableRow();
                // The option row: its first cell holds the hidden selection box, and each option
                // gets its own cell after it.
                tbBtnslContainer.Rows.Add(rowForName);
                var ButtonTabCell = new TableCell();
                rowForName.Cells.Add(ButtonTabCell);

                // Hidden input that client script uses to track which option is selected. Its ID
                // is passed by name in every option's OnClick.
                var tbxCurrOptIndex = new XFormDesigner.Framework.Web.UI.XTextBox();
                tbxCurrOptIndex.ID = "tbxCurrOptObteLixControl";
                tbxCurrOptIndex.HiddenInput = true;
                ButtonTabCell.Controls.Add(tbxCurrOptIndex);

                // Numbering starts at 1, so IDs run xrbtnOptID_1, xrbtnOptID_2 and so on in the
                // order options were added.
                int iIndex = 1;
                foreach (RadioButton rbController in alButtonList)
                {
                    TableCell radioBtnContainer = new TableCell();
                    rowForName.Cells.Add(radioBtnContainer);

                    // The first option is preselected and its ID written into the hidden box, so a
                    // submit without any click still names an option.
                    if (iIndex == 1)
                    {
                        rbController.Checked = true;
                        tbxCurrOptIndex.Text = "xrbtnOptID_" + iIndex.ToString();
                    }

                    // Save and Close options are matched by exact text. Their cells are hidden and
                    // given fixed IDs, and RadioSaveID lets client script find the hidden radio. A
                    // save caption that UIStrings returns as anything other than "保存" will not
                    // match.
                    if (rbController.Text == "保存")
                    {
                        radioBtnContainer.Style["display"] = "none";
                        radioBtnContainer.ID = "_sys_btns_container_radiobutton_save";
                        radioBtnContainer.Attributes.Add("RadioSaveID", "xrbtnOptID_" + iIndex.ToString());
                    }

                    if (rbController.Text == "关闭窗口")
                    {
                        radioBtnContainer.Style["display"] = "none";
                        radioBtnContainer.ID = "_sys_btns_container_radiobutton_close";
                        radioBtnContainer.Attributes.Add("RadioSaveID", "xrbtnOptID_" + iIndex.ToString());
                    }

                    // Any ID set earlier is replaced here, so option IDs depend only on position
                    // in the list.
                    rbController.ID = "xrbtnOptID_" + iIndex.ToString();
                    // One shared group name makes the browser treat all options as a single
                    // exclusive choice.
                    rbController.GroupName = "xrbtnOptGroup";
                    rbController.TabIndex = Convert.ToInt16(iIndex);

                    rbController.Attributes.Add("name", "xrbtnOptID_" + iIndex.ToString());

                    // Sub-options pop up only for the "同意" option and only when ShowSubOptions is
                    // on. Every other option passes false.
                    string showSubOptWnd = "true";
                    if (this.ShowSubOptions && rbController.Text.Equals("同意"))
                    {
                        showSubOptWnd = "true";
                    }
                    else
                    {
                        showSubOptWnd = "false";
                    }

                    // For the second option, not "同意", this gives
                    // SetCommentValue('xrbtnOptID_2','tbxCurrOptObteLixControl',false,'tbSubOpt').
                    // tbSubOpt is the ID of the sub-option table built below.
                    rbController.Attributes.Add("OnClick", String.Format("SetCommentValue('{0}','{1}',{2},'{3}')", "xrbtnOptID_" + iIndex.ToString(), "tbxCurrOptObteLixControl", showSubOptWnd, "tbSubOpt"));

                    radioBtnContainer.Controls.Add(rbController);

                    iIndex++;
                }

                // The consign radios continue the counter from the option loop. With three
                // options, iIndex is 4 here, so the IDs become xrbtnConsginOptID_4 and, after the
                // pre-increment, xrbtnConsginOptID_5.
                if (isConsignConsole)
                {
                    tbCollContainer.ID = "_sys_consign_tb_container";

                    tbCollContainer.Rows.Add(new TableRow());
                    tbCollContainer.Rows.Add(new TableRow());

                    tbCollContainer.Rows[0].Cells.Add(new TableCell());
                    tbCollContainer.Rows[1].Cells.Add(new TableCell());

                    RadioButton inConControl = new RadioButton();
                    // These two use their own group, so choosing a consign type does not clear the
                    // selected submit option.
                    inConControl.ID = "xrbtnConsginOptID_" + iIndex.ToString();
                    inConControl.GroupName = "xrbtnConsginOptGroup";
                    inConControl.Text = "内部会签";

                    inConControl.Attributes.Add("StartText", "启用加签");
                    inConControl.Attributes.Add("StopText", "停用加签");
                    inConControl.Attributes.Add("OnClick", String.Format("ShowConsginOption({0},'{1}')", "this", "InnerConsign"));
                    inConControl.Attributes.Add("_type", "_sys_consign_rd");
                    inConControl.Attributes["ConsignType"] = "InnerConsign";

                    tbCollContainer.Rows[0].Cells[0].Controls.Add(inConControl);

                    RadioButton delConControl = new RadioButton();
                    // The pre-increment also advances iIndex, though nothing after this reads it.
                    delConControl.ID = "xrbtnConsginOptID_" + (++iIndex).ToString();
                    delConControl.GroupName = "xrbtnConsginOptGroup";
                    delConControl.Text = "委托处理";

                    delConControl.Attributes.Add("StartText", "启用加签");
                    delConControl.Attributes.Add("StopText", "停用加签");
                    delConControl.Attributes.Add("OnClick", String.Format("ShowConsginOption({0},'{1}')", "this", "Delegate"));
                    delConControl.Attributes.Add("_type", "_sys_consign_rd");
                    delConControl.Attributes["ConsignType"] = "Delegate";

                    tbCollContainer.Rows[0].Cells[0].Controls.Add(delConControl);

                    // The hidden consign table is nested under the two consign-type radios, and
                    // ShowConsginOption reveals it on the client.
                    tbCollContainer.Rows[1].Cells[0].Controls.Add(tbConsign);

                    tbCollContainer.Rows[1].Cells[0].Style.Add(HtmlTextWriterStyle.PaddingBottom, "10px");
                    tbCollContainer.Rows[1].Cells[0].Style.Add("border-bottom", "1px solid #dedede");
                    tbCollContainer.Rows[1].Cells[0].Style.Add("*height", "10px");
                }

                // Inner indicate gets a label and a user picker in one row, shown only when the
                // node has IndicateConsole permission.
                if (isInnerIndicate)
                {
                    tbInnerIndicate.ID = "_sys_indicate_tb_container";

                    tbInnerIndicate.Rows.Add(new TableRow());

                    tbInnerIndicate.Rows[0].Cells.Add(new TableCell());
                    tbInnerIndicate.Rows[0].Cells.Add(new TableCell());

                    var indicateUserText = new Label();
                    indicateUserText.ID = "_sys_indicate_user_text";
                    indicateUserText.Text = "阅示人";
                    // Same picker type as the consign users, but it opens the indicate-selection
                    // handler instead.
                    var indicateUsers = new XObteLixStringListControlV2();
                    indicateUsers.ID = "_sys_indicate_users";
                    indicateUsers.OnAddButtonClick = "YZSoft.XForm.CommonFunc.SelectIndicateHandler(this,true);";
                    indicateUsers.XType = "user";

                    tbInnerIndicate.Rows[0].Cells[0].Controls.Add(indicateUserText);
                    tbInnerIndicate.Rows[0].Cells[1].Controls.Add(indicateUsers);
                    //End

                    tbInnerIndicate.Rows[0].Cells[1].Style.Add("*padding-right", "2px");
                }

                // Stays null when there are no sub-options, and the outer layout then skips its
                // row.
                Table tbSubOptions = null;
                if (alSubButtonList != null && alSubButtonList.Count > 0)
                {
                    // The ListItems from CreateSubRadioBtns are copied into one horizontal list,
                    // keeping their values, selection and attributes.
                    var rblSubBtnGroup = new RadioButtonList();
                    rblSubBtnGroup.RepeatDirection = RepeatDirection.Horizontal;
                    rblSubBtnGroup.RepeatLayout = RepeatLayout.Table;

                    rblSubBtnGroup.ID = "rblSubBtnGroup";
                    for (int i = 0; i < alSubButtonList.Count; i++)
                    {
                        rblSubBtnGroup.Items.Add(alSubButtonList[i] as System.Web.UI.WebControls.ListItem);
                    }

                    #region 生成签署意见列表便于管理
                    // The table ID "tbSubOpt" must match the name SetCommentValue receives in each
                    // option's OnClick.
                    tbSubOptions = new Table();
                    tbSubOptions.ID = "tbSubOpt";

                    var row_0 = new TableRow();
                    tbSubOptions.Rows.Add(row_0);

                    var cell_0_0 = new TableCell();
                    row_0.Cells.Add(cell_0_0);

                    cell_0_0.Controls.Add(rblSubBtnGroup);
                    #endregion
                }

                // The position container is always created, but it stays empty and unrendered
                // unless the condition below holds and the picker check near the end passes.
                Table tbPositionContainer = new Table();
                tbPositionContainer.ID = "_sys_btns_container_position";

                if (!String.IsNullOrEmpty(this.CssClass))
                    tbPositionContainer.CssClass = this.CssClass;
                // Same rule as the button container: the attribute is written only when PrintOut
                // is false.
                if (!this.PrintOut)
                    tbPositionContainer.Attributes.Add("PrintOut", this.PrintOut.ToString());

                // Created even when unused, because the rendering check below reads its item
                // count.
                XFormDesigner.Framework.Web.UI.XDropDownList DdlOptPosition = new XFormDesigner.Framework.Web.UI.XDropDownList();
                // This matches the cases where mcOptPosition was filled: a post not made by an
                // agent, or a start step not handled by an agent. Design mode counts as a post.
                if ((this.XFormContext.IsPostModel && isPostByAgent == false) ||
                     (this.XFormContext.IsProcessModel && isStartStep == true && isProcessByAgent == false))
                {
                    //加入办理岗位下拉列表框
                    var rowForPosition = new TableRow();
                    tbPositionContainer.Rows.Add(rowForPosition);
                    var positionTabCell = new TableCell();
                    positionTabCell.Attributes["align"] = "left";
                    rowForPosition.Cells.Add(positionTabCell);

                    var spSelPosition = new Label();
                    spSelPosition.CssClass = "spSelPosition";
                    spSelPosition.Text = uiStrings["XFormDesigner.XProcessButtonList.SelPosition"];
                    if (!String.IsNullOrEmpty(this.PositionTextCssClass))
                        spSelPosition.CssClass = this.PositionTextCssClass;
                    positionTabCell.Controls.Add(spSelPosition);

                    DdlOptPosition.ID = "sys_sel_position";
                    if (!String.IsNullOrEmpty(this.DorpDownListCssClass))
                        DdlOptPosition.CssClass = this.DorpDownListCssClass;

                    positionTabCell.Controls.Add(DdlOptPosition);

                    // Fill用户岗位名称到DdlControl
                    DdlOptPosition.DataMap = DataMap;
                    // Each position becomes an item whose value is the member's full name. The
                    // display text depends on PositionDisplayType.
                    foreach (Member member in mcOptPosition)
                    {
                        string memberDisplayText;
                        // Design mode shows the full name only, since no server is available.
                        if (this.DesignMode)
                        {
                            memberDisplayText = member.FullName;
                        }
                        else if (this.PositionDisplayType == XPositionDisplayType.UserNameAndLeaderTitle)
                        {
                            memberDisplayText = member.FullName;
                            if (member.IsLeader)
                                memberDisplayText += "(" + member.LeaderTitle + ")";
                        }
                        else
                        {
                            // The default display opens and closes a connection for every member
                            // to read its parent unit's name, giving text such as "OU\account"
                            // plus "(title)" for a leader.
                            var conn = new BPMConnection();
                            try
                            {
                                conn.WebOpen(this.Page);

                                memberDisplayText = member.GetParentOU(conn).Name + "\\" + member.UserAccount;
                                if (member.IsLeader)
                                    memberDisplayText += "(" + member.LeaderTitle + ")";
                            }
                            finally
                            {
                                conn.Close();
                            }
                        }

                        // The display text is shown, but the posted value is the member's full
                        // name.
                        var item = new System.Web.UI.WebControls.ListItem(memberDisplayText, member.FullName);

                        string mapvalues = String.Empty;
                        // The DataMap is parsed again for each member. Only the keys
                        // MemberFullName, LeaderTitle and Department, compared with
                        // NameCompare.EquName, contribute values.
                        XKeyValueCollection map = new XKeyValueCollection(DataMap, XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit);

                        foreach (string key in map.Keys)
                        {
                            if (NameCompare.EquName(key, "MemberFullName"))
                                mapvalues += String.Format("{0}={1};", key, member.FullName);
                            if (NameCompare.EquName(key, "LeaderTitle"))
                                mapvalues += String.Format("{0}={1};", key, member.LeaderTitle);
                            if (NameCompare.EquName(key, "Department"))
                                mapvalues += String.Format("{0}={1};", key, member.Department);
                        }

                        // With keys MemberFullName and Department mapped, the item gets mapvalues
                        // "MemberFullName=<full name>;Department=<dept>;". With none of the three
                        // keys present, no attribute is added.
                        if (!String.IsNullOrEmpty(mapvalues))
                        {
                            item.Attributes.Add("mapvalues", mapvalues);
                        }

                        DdlOptPosition.Items.Add(item);
                    }

                    // A user with no positions gets a single warning item, and every option is
                    // disabled so nothing can be submitted.
                    if (DdlOptPosition.Items.Count == 0)
                    {
                        DdlOptPosition.Items.Add(uiStrings["XFormDesigner.XProcessButtonList.WarningNotMember"]);
                        foreach (RadioButton rbController in alButtonList)
                        {
                            rbController.Enabled = false;
                        }
                    }
                }

                // Rows are appended in a fixed order, and rowIndex is read before each Add so it
                // points at the row just added.
                var rowIndex = tbOptions.Rows.Count;
                tbOptions.Rows.Add(new TableRow());
                tbOptions.Rows[rowIndex].Cells.Add(new TableCell());
                tbOptions.Rows[rowIndex].Cells[0].Controls.Add(tbBtnslContainer);

                if (tbSubOptions != null)
                {
                    rowIndex = tbOptions.Rows.Count;
                    tbOptions.Rows.Add(new TableRow());
                    tbOptions.Rows[rowIndex].Cells.Add(new TableCell());
                    tbOptions.Rows[rowIndex].Cells[0].Controls.Add(tbSubOptions);
                }

                // The consign and indicate rows are always added, even when their tables are
                // empty.
                rowIndex = tbOptions.Rows.Count;
                tbOptions.Rows.Add(new TableRow());
                tbOptions.Rows[rowIndex].Cells.Add(new TableCell());
                tbOptions.Rows[rowIndex].Cells[0].Controls.Add(tbCollContainer);
                rowIndex = tbOptions.Rows.Count;
                tbOptions.Rows.Add(new TableRow());
                tbOptions.Rows[rowIndex].Cells.Add(new TableCell());
                tbOptions.Rows[rowIndex].Cells[0].Controls.Add(tbInnerIndicate);
                // This last row is shared: the position cells, when shown, go first and the
                // urgency cell is appended after them.
                rowIndex = tbOptions.Rows.Count;
                tbOptions.Rows.Add(new TableRow());

                // The position picker is rendered when there is a real choice, meaning more than
                // one entry, or with the warning item added when the user has none, since the
                // options are disabled then. A single position is not rendered.
                if (DdlOptPosition.Items.Count > 1 || (mcOptPosition != null && mcOptPosition.Count == 0))
                {
                    tbOptions.Rows[rowIndex].Cells.Add(new TableCell());
                    tbOptions.Rows[rowIndex].Cells[0].Controls.Add(tbPositionContainer);

                    //加入办理岗位
                    TableCell tc = new TableCell();
                    tc.Style.Add(HtmlTextWriterStyle.Width, "10px");
                    tbOptions.Rows[rowIndex].Cells.Add(tc);
                }

                //写到最后，避免影响表格的其他子td的排列顺序
                if (xFormContext.XFormModel != XFormModel.ProcessIndicate)
                {
                    // Receives the index of the last row so the urgency cell is appended after any
                    // position cells.
                    RenderUrgentTable(tbOptions, rowIndex, writer);
                }

                // Only the outer table is written. Base rendering is not called, so the control
                // emits no wrapping tag of its own.
                tbOptions.RenderControl(writer);

            }
            finally
            {
                // Null unless the culture was switched above, so a control with no Language set
                // leaves the thread untouched.
                if (originalCulture != null)
                {
                    Thread.CurrentThread.CurrentUICulture = originalCulture;
                }
            }
        }

        /// <summary>
        /// Wraps the urgency list in a label-and-list table and appends it as a new cell at the end
        /// of the given row of parentTable. It relies on CreateChildControls having run earlier in
        /// the page lifecycle.
        /// </summary>
        private void RenderUrgentTable(Table parentTable, int rowIndex, HtmlTextWriter writer)
        {
            Table tbUrgentLevel = new Table();

            // Zero spacing and padding, with layout left to the "urgentLevel" CSS class.
            tbUrgentLevel.Attributes["cellSpacing"] = "0";
            tbUrgentLevel.Attributes["cellPadding"] = "0";
            tbUrgentLevel.CssClass = "urgentLevel";
            // Hiding uses display:none only, so the list is still in the markup and its value is
            // still posted.
            if (HiddenUrgentLevel)
            {
                tbUrgentLevel.Style.Add(HtmlTextWriterStyle.Display, "none");
            }
            //加入紧急程度
            tbUrgentLevel.Rows.Add(new TableRow());
            tbUrgentLevel.Rows[0].Cells.Add(new TableCell());
            var spUrgentLevel = new Label();
            spUrgentLevel.CssClass = "spUrgentLevel";
            spUrgentLevel.Text = "紧急程度：";
            tbUrgentLevel.Rows[0].Cells[0].Controls.Add(spUrgentLevel);

            tbUrgentLevel.Rows[0].Cells.Add(new TableCell());

            // In read mode the list is shown but disabled, so it cannot be changed.
            if (XFormContext.IsReadModel)
            {
                DdlUrgentLevel.Enabled = false;
            }

            tbUrgentLevel.Rows[0].Cells[1].Controls.Add(DdlUrgentLevel);

            //在rowIndex行上加一个单元格
            var index = parentTable.Rows[rowIndex].Cells.Count;
            parentTable.Rows[rowIndex].Cells.Add(new TableCell());
            parentTable.Rows[rowIndex].Cells[index].Controls.Add(tbUrgentLevel);
        }

        /// <summary>
        /// Returns ListItems for the approval sub-options. The default is three fixed choices. A
        /// non-empty SubRadioBtnValue replaces them with its own texts.
        /// </summary>
        private ArrayList CreateSubRadioBtns()
        {
            var btnList = new ArrayList();
            // Default set: values "1", "2" and "3". Each item carries its text again in valueText
            // and calls SetCommentValueBySub when clicked.
            if (String.IsNullOrEmpty(this.SubRadioBtnValue))
            {
                var radioBtn = new System.Web.UI.WebControls.ListItem();
                radioBtn.Text = "同意原文意见";
                radioBtn.Attributes.Add("name", "xrbtnSubOpt");
                radioBtn.Attributes.Add("OnClick", String.Format("SetCommentValueBySub({0})", "this"));
                radioBtn.Attributes.Add("valueText", "同意原文意见");
                // Whether the first choice starts selected depends on
                // BPMUtility.IsSelectOptionDefault. The other two are never preselected.
                radioBtn.Selected = BPMUtility.IsSelectOptionDefault;
                radioBtn.Value = "1";
                radioBtn.Attributes.Add("_type", "_suboption_rd");
                btnList.Add(radioBtn);

                radioBtn = new System.Web.UI.WebControls.ListItem();
                radioBtn.Text = "同意修改意见";
                radioBtn.Attributes.Add("OnClick", String.Format("SetCommentValueBySub({0})", "this"));
                radioBtn.Attributes.Add("name", "xrbtnSubOpt");
                radioBtn.Attributes.Add("valueText", "同意修改意见");
                radioBtn.Attributes.Add("_type", "_suboption_rd");
                radioBtn.Value = "2";
                btnList.Add(radioBtn);

                radioBtn = new System.Web.UI.WebControls.ListItem();
                radioBtn.Text = "我有修改意见";
                radioBtn.Attributes.Add("OnClick", String.Format("SetCommentValueBySub({0})", "this"));
                radioBtn.Attributes.Add("name", "xrbtnSubOpt");
                radioBtn.Attributes.Add("valueText", "我有修改意见");
                radioBtn.Attributes.Add("_type", "_suboption_rd");
                radioBtn.Value = "3";
                btnList.Add(radioBtn);
            }
            else
            {
                // Custom texts are split on '§'. "A§B§C" gives items A, B and C with values "0",
                // "1" and "2". Empty segments, as in "A§§B", still become items with empty text.
                var btnTextArray = SubRadioBtnValue.Split('§');
                for (int i = 0; i < btnTextArray.Length; i++)
                {
                    // Only the first custom item may start selected, again following
                    // IsSelectOptionDefault.
                    btnList.Add(new System.Web.UI.WebControls.ListItem()
                    {
                        Text = btnTextArray[i],
                        Selected = i == 0 ? BPMUtility.IsSelectOptionDefault : false,
                        Value = i.ToString()
                    });
                    (btnList[i] as System.Web.UI.WebControls.ListItem).Attributes.Add("name", "xrbtnSubOpt");
                    (btnList[i] as System.Web.UI.WebControls.ListItem).Attributes.Add("_type", "_suboption_rd");
                    (btnList[i] as System.Web.UI.WebControls.ListItem).Attributes.Add("valueText", btnTextArray[i]);
                    (btnList[i] as System.Web.UI.WebControls.ListItem).Attributes.Add("OnClick", String.Format("SetCommentValueBySub({0})", "this"));
                }
            }
            return btnList;
        }
        #endregion

        #region ITableDefineService 成员

        /// <summary>
        /// Describes the SelectMember table to the designer. Its three columns are the only DataMap
        /// keys Render fills from a member. The connection argument is not used.
        /// </summary>
        FlowDataTable ITableDefineService.GetTableDefine(CnnData cnnData)
        {
            FlowDataTable selectMemberTable = new FlowDataTable("SelectMember");
            selectMemberTable.Columns.Add(new FlowDataColumn("MemberFullName"));
            selectMemberTable.Columns.Add(new FlowDataColumn("LeaderTitle"));
            selectMemberTable.Columns.Add(new FlowDataColumn("Department"));
            return selectMemberTable;
        }
        #endregion

        #region 属性
        /// <summary>
        /// The ViewState-backed properties below each return a fixed default until set. A stored
        /// value of the wrong type is ignored and the default is returned.
        /// </summary>
        [Category("XForm 属性"), DefaultValue(true)]
        public virtual Boolean ActionButtonVisible
        {
            get
            {
                object s = ViewState["ActionButtonVisible"];
                if (s is Boolean)
                {
                    return (Boolean)s;
                }
                return true;
            }
            set
            {
                ViewState["ActionButtonVisible"] = value;
            }
        }

        [Category("XForm 属性"), DefaultValue("")]
        public String CloseBtnCssClass
        {
            get
            {
                string text = ViewState["CloseBtnCssClass"] as string;

                if (text != null)
                {
                    return text;
                }

                return String.Empty;

            }
            set
            {
                ViewState["CloseBtnCssClass"] = value;
            }
        }
         
        [Category("XForm 属性"), DefaultValue(true)]
        public virtual Boolean CloseButtonVisible
        {
            get
            {
                object s = ViewState["CloseButtonVisible"];
                if (s is Boolean)
                {
                    return (Boolean)s;
                }
                return true;
            }
            set
            {
                ViewState["CloseButtonVisible"] = value;
            }
        }

        [Category("XForm 属性"), DefaultValue("")]
        public virtual Color ConsignAreaBorderColor
        {
            get
            {
                object s = ViewState["ConsignAreaBorderColor"];
                if (s is Color)
                {
                    return (Color)s;
                }
                return Color.Gainsboro;
            }
            set
            {
                ViewState["ConsignAreaBorderColor"] = value;
            }
        }
        [Category("XForm 属性"), DefaultValue(typeof(BorderStyle), "Solid")]
        public virtual BorderStyle ConsignAreaBorderStyle
        {
            get
            {
                object s = ViewState["ConsignAreaBorderStyle"];
                if (s is BorderStyle)
                {
                    return (BorderStyle)s;
                }
                return BorderStyle.Solid;
            }
            set
            {
                ViewState["ConsignAreaBorderStyle"] = value;
            }
        }
        [Category("XForm 属性"), DefaultValue(typeof(Unit), "1px")]
        public virtual Unit ConsignAreaBorderWidth
        {
            get
            {
                object s = ViewState["ConsignAreaBorderWidth"];
                if (s is Unit)
                {
                    return (Unit)s;
                }
                return new Unit(1, UnitType.Pixel);
            }
            set
            {
                ViewState["ConsignAreaBorderWidth"] = value;
            }
        }
        [Category("XForm 属性"), DefaultValue("")]
        public virtual Color ConsignAreaHeaderBackColor
        {
            get
            {
                object s = ViewState["ConsignAreaHeaderBackColor"];
                if (s is Color)
                {
                    return (Color)s;
                }
                return Color.FromArgb(245, 245, 220);
            }
            set
            {
                ViewState["ConsignAreaHeaderBackColor"] = value;
            }
        }

        [Category("XForm 属性"), DefaultValue(""), Editor(typeof(XFormDesigner.Framework.UserInterface.XDataMapEditor),
          typeof(UITypeEditor))]
        public virtual String DataMap
        {
            get
            {
                string text = ViewState["DataMap"] as string;

                if (text != null)
                {
                    return text;
                }

                return String.Empty;
            }
            set
            {
                // The map is normalized on the way in: it is parsed into an XKeyValueCollection
                // and written back with the same separators, so Render and the designer read one
                // canonical form.
                ViewState["DataMap"] = new XKeyValueCollection(value, XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit).ToString(XKeyValueCollection.EleSplit, XKeyValueCollection.MapEquSplit, true);
            }
        }

        [Category("XForm 属性"), DefaultValue("")]
        public String DorpDownListCssClass
        {
            get
            {
                string text = ViewState["DorpDownListCssClass"] as string;

                if (text != null)
                {
                    return text;
                }

                return String.Empty;

            }
            set
            {
                ViewState["DorpDownListCssClass"] = value;
            }
        }

        [Category("XForm 属性"), DefaultValue(InvalidSystemLinkDisplayStyle.Hide)]
        public virtual InvalidSystemLinkDisplayStyle InvalidImplicitLink
        {
            get
            {
                object s = ViewState["InvalidImplicitLink"];
                if (s is InvalidSystemLinkDisplayStyle)
                {
                    return (InvalidSystemLinkDisplayStyle)s;
                }
                return InvalidSystemLinkDisplayStyle.Hide;
            }
            set
            {
                ViewState["InvalidImplicitLink"] = value;
            }
        }

        /// <summary>
        /// Unlike the other enum properties, this getter casts any non-null stored value without
        /// checking its type.
        /// </summary>
        [Category("XForm 属性"), DefaultValue(SupportLanguages.none)]
        public virtual SupportLanguages Language
        {
            get
            {
                object s = ViewState["Language"];
                // None is the default and means Render leaves the thread's UI culture unchanged.
                if (s != null)
                {
                    return (SupportLanguages)s;
                }
                return SupportLanguages.none;
            }

            set
            {
                ViewState["Language"] = value;
            }
        }

        /// <summary>
        /// The default, OUNameAndUserAccount, is the display mode that opens a server connection
        /// for each member.
        /// </summary>
        [Category("XForm 属性"), DefaultValue(XPositionDisplayType.OUNameAndUserAccount)]
        public virtual XPositionDisplayType PositionDisplayType
        {
            get
            {
                object s = ViewState["PositionDisplayType"];
                if (s is XPositionDisplayType)
                {
                    return (XPositionDisplayType)s;
                }
                return XPositionDisplayType.OUNameAndUserAccount;
            }
            set
            {
                ViewState["PositionDisplayType"] = value;
            }
        }

        [Category("XForm 属性"), DefaultValue("")]
        public String PositionTextCssClass
        {
            get
            {
                string text = ViewState["PositionTextCssClass"] as string;

                if (text != null)
                {
                    return text;
                }

                return String.Empty;

            }
            set
            {
                ViewState["PositionTextCssClass"] = value;
            }
        }

        /// <summary>
        /// Only a stored true counts as true. A missing or non-boolean value reads as false.
        /// </summary>
        [Category("XForm 属性"), DefaultValue(false)]
        public Boolean PrintOut
        {
            get
            {
                object s = ViewState["PrintOut"];
                return (s is Boolean && (Boolean)s == true);
            }
            set
            {
                ViewState["PrintOut"] = value;
            }
        }

        [Category("XForm 属性"), DefaultValue("")]
        public String ProcessBtnCssClass
        {
            get
            {
                string text = ViewState["ProcessBtnCssClass"] as string;

                if (text != null)
                {
                    return text;
                }

                return String.Empty;
            }
            set
            {
                ViewState["ProcessBtnCssClass"] = value;
            }
        }

        [Category("XForm 属性"), DefaultValue(true)]
        public virtual Boolean SaveButtonVisible
        {
            get
            {
                object s = ViewState["SaveButtonVisible"];
                if (s is Boolean)
                {
                    return (Boolean)s;
                }
                return true;
            }
            set
            {
                ViewState["SaveButtonVisible"] = value;
            }
        }


        [Category("XForm 属性"), DefaultValue("")]
        public String SystemBtnCssClass
        {
            get
            {
                string text = ViewState["SystemBtnCssClass"] as string;

                if (text != null)
                {
                    return text;
                }

                return String.Empty;
            }
            set
            {
                ViewState["SystemBtnCssClass"] = value;
            }
        }

        [Category("XForm 属性"), DefaultValue(true)]
        public virtual Boolean SystemButtonVisible
        {
            get
            {
                object s = ViewState["SystemButtonVisible"];
                if (s is Boolean)
                {
                    return (Boolean)s;
                }
                return true;
            }
            set
            {
                ViewState["SystemButtonVisible"] = value;
            }
        }

        /// <summary>
        /// When true, which is the default, a "同意" link brings in the sub-option list and its
        /// option's OnClick asks for the sub-option popup.
        /// </summary>
        [Category("XForm 属性"), DefaultValue(true)]
        public virtual Boolean ShowSubOptions
        {
            get
            {
                object s = ViewState["ShowSubOptions"];
                if (s is Boolean)
                {
                    return (Boolean)s;
                }
                return true;
            }
            set
            {
                ViewState["ShowSubOptions"] = value;
            }

        }

        /// <summary>
        /// When true, the urgency table is hidden with CSS but still rendered.
        /// </summary>
        [Category("XForm 属性"), DefaultValue(false)]
        public virtual Boolean HiddenUrgentLevel
        {
            get
            {
                object s = ViewState["HiddenUrgentLevel"];
                if (s is Boolean)
                {
                    return (Boolean)s;
                }
                return false;
            }
            set
            {
                ViewState["HiddenUrgentLevel"] = value;
            }
        }

        /// <summary>
        /// Sub-option texts separated by '§'. Empty means the three built-in choices.
        /// </summary>
        [Category("XForm 属性"), DefaultValue("")]
        public virtual String SubRadioBtnValue
        {
            get
            {
                string text = ViewState["SubRadioBtnValue"] as string;

                if (text != null)
                {
                    return text;
                }

                return String.Empty;

            }
            set
            {
                ViewState["SubRadioBtnValue"] = value;
            }
        }
        #endregion

        #region 辅助属性

        /// <summary>
        /// Resolved once per control instance: the current request's context at run time, or the
        /// design-time context in the designer.
        /// </summary>
        private XFormContext XFormContext
        {
            get
            {
                // The null check makes later reads return the same object, so changes made to it
                // in Render stay visible for the rest of the render.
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
        #endregion
    } 
}
