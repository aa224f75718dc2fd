/*
 * Renders a workflow sign-off block on an ASP.NET form. It has an optional yes/no radio group for
 * whether a step takes part in review, a label that carries the step's comment text with print
 * bookmark attributes, and a handler area with read-only text boxes for the chosen handlers'
 * accounts and display names. Nearly every setting lives in ViewState under a key equal to its
 * property name, and each getter supplies a default when the key is absent, so values survive
 * postbacks. Render copies these settings onto child controls as HTML attributes and onclick
 * script calls. OnPreRender runs first and seeds the display-name box with DefaultTitle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using XFormDesigner.Framework;
using XFormDesigner.Framework.UserInterface;
using XFormDesigner.Framework.Web.UI;
namespace BelteMex {
    /// <summary>
    /// The ToolboxData template is what the designer inserts into markup when the control is
    /// dropped from the toolbox, with {0} replaced by the registered tag prefix.
    /// </summary>
    [ToolboxData("<{0}:XObteLixSignV2 runat=server></{0}:XObteLixSignV2>")]
    public class XObteLixSignV2 : WebControl {
        /// <summary>
        /// Created anew on every Render call and written straight to the writer; it is not added to
        /// Controls, so it keeps no state of its own between requests.
        /// </summary>
        private Label lblProcess = null;
        /// <summary>
        /// Display-name box, created with the control instance so that OnPreRender can set its Text
        /// before Render assigns its ID, classes, binding and attributes.
        /// </summary>
        private XTextBox xtbxPerson = new XTextBox();
        /// <summary>
        /// Account box. Render gives it the ID suffix _Account, and its ID is the first argument of
        /// the picker call in the display-name box's onclick.
        /// </summary>
        private XTextBox xtbxAccount = new XTextBox();
        /// <summary>
        /// Stays null unless IsNeedJoinTitle is non-empty; in that case Render builds a fresh list
        /// each time and adds it to Controls.
        /// </summary>
        private XObteLixRadioButtonListV2 xrblNeedJoinOption;
        /// <summary>
        /// Held in a plain field rather than ViewState, so a value assigned in code lasts only for
        /// the current request, while declarative markup sets it again on every request.
        /// </summary>
        private FontTypeEnum fontType = FontTypeEnum.默认值;
        /// <summary>
        /// Like fontType, this colour is a plain field, so ViewState does not carry it across
        /// postbacks.
        /// </summary>
        [Category("NewSee属性"), Browsable(true), Description("审核意见显示颜色"), DefaultValue(typeof(Color), ""), TypeConverter(typeof(WebColorConverter))]
        private Color fontColor = System.Drawing.Color.Empty;
        #region Bookmark相关的属性

        /// <summary>
        /// 步骤名称
        /// </summary>
        [Category("NewSee属性"), Description("步骤名称：对应工作流的步骤名称"), Browsable(true), DefaultValue("")]
        public string ProcessName {
            // Empty when unset. Render uses it in the label's ID and in the label's ProcessName
            // and Bookmark attributes, and copies it to the person box, so an empty name gives a
            // label ID ending in _lbl.
            get { return ViewState["ProcessName"] != null ? (string) ViewState["ProcessName"] : ""; }
            set { this.ViewState["ProcessName"] = value; }
        }

        /// <summary>
        /// 处理意见打印标记的类型
        /// </summary>
        [Category("NewSee属性"), Description("表单打印类型：comment/commentname/commentdate/commentnamedate/commentcontentnamedate/commentcontentname"),
         Browsable(true), DefaultValue(BookmarkTypes.comment)]
        public BookmarkTypes BookmarkType {
            // An unset value falls back to comment. Render writes the member's name, e.g.
            // commentnamedate, into the label's BookmarkType attribute whether or not NeedPrint is
            // true.
            get { return ViewState["BookmarkType"] != null ? (BookmarkTypes) ViewState["BookmarkType"] : BookmarkTypes.comment; }
            set { this.ViewState["BookmarkType"] = value; }
        }

        #endregion

        /// <summary>
        /// 操作员标题
        /// </summary>
        [Category("NewSee属性"), Description("处理人标题：显示在处理人选择框左侧的文字"), Browsable(true), DefaultValue(" ")]
        public string HandlerTitle {
            // Defaults to a single space rather than an empty string, and Render writes it as-is
            // into the first cell of the handler table.
            get { return ViewState["HandlerTitle"] != null ? (string) ViewState["HandlerTitle"] : " "; }
            set { this.ViewState["HandlerTitle"] = value; }
        }

        /// <summary>
        /// 操作员标题宽度
        /// </summary>
        [Category("NewSee属性"), Description("处理人标题宽带：显示在处理人选择框左侧的文字的宽度"), Browsable(true), DefaultValue("1")]
        public string HandlerTitleWidth {
            // Kept as a string and written as-is into the cell's width attribute, so values such
            // as 80 or 20% pass through unchanged; unset gives "1".
            get { return ViewState["HandlerTitleWidth"] != null ? (string) ViewState["HandlerTitleWidth"] : "1"; }
            set { this.ViewState["HandlerTitleWidth"] = value; }
        }

        /// <summary>
        /// 操作员的显示名的数据绑定字段
        /// </summary>
        [Category("NewSee属性"), Description("处理人数据绑定"), Browsable(true), DefaultValue(""), Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public string PersonXDataBind {
            // Becomes the XDataBind of the display-name box.
            get { return ViewState["PersonXDataBind"] != null ? (string) ViewState["PersonXDataBind"] : ""; }
            set { this.ViewState["PersonXDataBind"] = value; }
        }

        /// <summary>
        /// 操作员的帐号的数据绑定字段
        /// </summary>
        [Category("NewSee属性"), Description("处理人账号数据绑定"), Browsable(true), DefaultValue(""), Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public string AccountXDataBind {
            // Becomes the XDataBind of the hidden account box.
            get { return ViewState["AccountXDataBind"] != null ? (string) ViewState["AccountXDataBind"] : ""; }
            set { this.ViewState["AccountXDataBind"] = value; }
        }

        /// <summary>
        /// 是否允许多选
        /// </summary>
        [Category("NewSee属性"), Description("处理人是否多选"), Browsable(true), DefaultValue(false)]
        public bool IsSelectMore {
            // Chooses which picker the person box's onclick calls: fPopGreenUserMore when true,
            // fPopGreenUserMono when false.
            get { return ViewState["IsSelectMore"] != null ? (bool) ViewState["IsSelectMore"] : false; }
            set { this.ViewState["IsSelectMore"] = value; }
        }

        /// <summary>
        /// 是否可以选择所有操作员，不受权限控制
        /// </summary>
        [Category("NewSee属性"), Description("[该属性不建议使用,可用ViewRight属性替代]是否可选择所有操作员,不受权限控制"), Browsable(true), DefaultValue(false)]
        public bool IsShowFullName {
            // Besides being passed as the third picker argument, this flag is the fallback value
            // for both IsDisplayFullName and ViewSignerRight while those are unset.
            get { return this.ViewState["IsShowFullName"] != null ? (bool) this.ViewState["IsShowFullName"] : false; }
            set { this.ViewState["IsShowFullName"] = value; }
        }

        /// <summary>
        /// 是否显示操作员完整的显示名,目前对表单中已经允许选择的操作员，这个属性下表单中显示部门+姓名
        /// </summary>
        [Category("NewSee属性"), Description("是否显示全称(部门+姓名)"), Browsable(true), DefaultValue(false)]
        public bool IsDisplayFullName {
            // Unset falls back to IsShowFullName rather than false, so setting only IsShowFullName
            // to true makes this read true as well; an explicitly stored false still wins.
            get { return this.ViewState["IsDisplayFullName"] != null ? (bool) this.ViewState["IsDisplayFullName"] : this.IsShowFullName; }
            set { this.ViewState["IsDisplayFullName"] = value; }
        }

        /// <summary>
        /// 用户选择时，用户的范围，值域：Doc-发文,All-所有,Default-管理部门,Alls-所有但不包括停用部门下的操作员
        /// </summary>
        [Category("NewSee属性"), Description("查看权限：Doc-发文,All-所有,Default-管理部门,Alls-所有但不包括停用部门下的操作员"), Browsable(true), DefaultValue(Enums.EViewRight.Default)]
        public Enums.EViewRight ViewSignerRight {
            // With nothing stored, the result is derived: IsShowFullName true gives All, otherwise
            // Default. GetOtherArgs lowercases it, so the client receives e.g. 'all'.
            get {
                if (ViewState["ViewSignerRight"] != null) {
                    return (Enums.EViewRight) ViewState["ViewSignerRight"];
                }
                else {
                    if (IsShowFullName) {
                        return Enums.EViewRight.All;
                    }
                    else {
                        return Enums.EViewRight.Default;
                    }
                }
            }
            set { ViewState["ViewSignerRight"] = value; }
        }

        /// <summary>
        /// 搜索编码,姓名时，用户的范围(该功能暂未启用)，值域：Doc-发文,All-所有,Default-管理部门,Alls-所有但不包括停用部门下的操作员
        /// </summary>
        [Category("NewSee属性"), Description("搜索权限：Doc-发文(暂未启用),All-所有,Default-管理部门,Alls-所有但不包括停用部门下的操作员"), Browsable(true), DefaultValue(Enums.EViewRight.Default)]
        public Enums.EViewRight SearchSignerRight {
            // Unlike ViewSignerRight, an unset value is Default no matter what IsShowFullName
            // holds.
            get { return ViewState["SearchSignerRight"] != null ? (Enums.EViewRight) ViewState["SearchSignerRight"] : Enums.EViewRight.Default; }
            set { ViewState["SearchSignerRight"] = value; }
        }

        /// <summary>
        /// 评论内容，前台的
        /// </summary>
        [Category("NewSee属性"), Description("评论内容"), Browsable(false), DefaultValue("")]
        public string ProcessCommentsText {
            // Render uses this as the label's text inside the signArea div.
            get { return ViewState["ProcessCommentsText"] != null ? (string) ViewState["ProcessCommentsText"] : ""; }
            set { this.ViewState["ProcessCommentsText"] = value; }
        }

        /// <summary>
        /// 其他办理人能够选择该处理人控件时的前提条件,控件属性为逗号隔开的工作流步骤名称
        /// </summary>
        [Category("NewSee属性"), Description("可以选择该处理人的步骤名称,如有多个步骤以逗号间隔"), Browsable(true), DefaultValue("")]
        public string CanSelectStepNames {
            // Render wraps a non-empty list in commas before adding it as an attribute:
            // "Draft,Review" becomes ",Draft,Review,", so every name, first and last included, is
            // bounded by commas and ",Review," matches only a whole name.
            get { return ViewState["CanSelectStepNames"] != null ? (string) ViewState["CanSelectStepNames"] : ""; }
            set { this.ViewState["CanSelectStepNames"] = value; }
        }

        /// <summary>
        /// 打开表单时必须选择该处理人的步骤名称,控件属性为逗号隔开的工作流步骤名称
        /// </summary>
        [Category("NewSee属性"), Description("必须选择该处理人的步骤名称,如有多个步骤以逗号间隔"), Browsable(true), DefaultValue("")]
        public string NeedSelectStepNames {
            // Handled like CanSelectStepNames: a non-empty list gets a leading and trailing comma
            // on the person box's NeedSelectStepNames attribute.
            get { return ViewState["NeedSelectStepNames"] != null ? (string) ViewState["NeedSelectStepNames"] : ""; }
            set { this.ViewState["NeedSelectStepNames"] = value; }
        }
        /// <summary>
        /// 是否需要审核的显示文本
        /// </summary>
        [Category("NewSee属性"), Description("设置是否需要审核的显示文本,设置了该值,将会在页面上该步骤的处理人输入框上方显示单选框组。用户可以选择该步骤是否需要参与审核"), Browsable(true), DefaultValue("")]
        public string IsNeedJoinTitle {
            // Turns the radio group on. When non-empty, Render writes this text in a span ahead of
            // the yes and no options; when empty, no radio group markup is produced.
            get { return ViewState["IsNeedJoinTitle"] != null ? (string) ViewState["IsNeedJoinTitle"] : ""; }
            set { this.ViewState["IsNeedJoinTitle"] = value; }
        }

        /// <summary>
        /// '是否需要审核'的数据绑定
        /// </summary>
        [Category("NewSee属性"), Description("'是否需要审核'的数据绑定字段"), Browsable(true), DefaultValue(""), Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public string IsNeedJoinXDataBind {
            // Used as the radio list's XDataBind and also as an XDataBind attribute on each of its
            // two items, whose values are "1" for yes and "2" for no.
            get { return ViewState["IsNeedJoinXDataBind"] != null ? (string) ViewState["IsNeedJoinXDataBind"] : ""; }
            set { this.ViewState["IsNeedJoinXDataBind"] = value; }
        }

        #region 查询权限

        /// <summary>
        /// 可以选择对话框中部门树的哪些节点-部门编码
        /// </summary>
        [Category("NewSee属性"), Description("可选择的部门范围，值为部门编码，多个部门以逗号间隔"), Browsable(true), DefaultValue("")]
        public string DepartmentRange {
            // Added to the account box as a DepartmentRange attribute only when non-empty; an
            // empty value emits no attribute at all.
            get { return ViewState["DepartmentRange"] != null ? (string) ViewState["DepartmentRange"] : ""; }
            set { this.ViewState["DepartmentRange"] = value; }
        }

        /// <summary>
        /// 可以显示对话框中角色列表,角色列表控件绑定了部门编码,可对部门筛选后展现角色
        /// </summary>
        [Category("NewSee属性"), Description("可选择的角色范围，值为数据库里的RoleID字段，多个角色以逗号间隔"), Browsable(true), DefaultValue("")]
        public string RoleRange {
            // Becomes the account box's RoleRange attribute under the same rule: no attribute when
            // empty.
            get { return ViewState["RoleRange"] != null ? (string) ViewState["RoleRange"] : ""; }
            set { this.ViewState["RoleRange"] = value; }
        }

        /// <summary>
        /// 可以显示对话框中角色列表,例如：角色列表{Role1 ，Role2，Role3} 显示结果：角色列表中{Role1，Role2}
        /// </summary>
        [Category("NewSee属性"), Description("可选择的角色范围,并按当前操作员所在部门进行筛选，值为数据库里的RoleID字段，多个角色以逗号间隔"), Browsable(true), DefaultValue("")]
        public string CurrDepartmentRoleRange {
            // Passed through unchanged as CurrDepartmentRoleRange on the account box, and only
            // when non-empty.
            get { return ViewState["CurrDepartmentRoleRange"] != null ? (string) ViewState["CurrDepartmentRoleRange"] : ""; }
            set { this.ViewState["CurrDepartmentRoleRange"] = value; }
        }

        /// <summary>
        /// 可以显示对话框，该范围内的人员的信息会在对话框中展现
        /// </summary>
        [Category("NewSee属性"), Description("可选择的人员范围，值为人员帐号，多个帐号以逗号间隔"), Browsable(true), DefaultValue("")]
        public string AccountRange {
            // Copied as AccountRange onto the account box when non-empty.
            get { return ViewState["AccountRange"] != null ? (string) ViewState["AccountRange"] : ""; }
            set { this.ViewState["AccountRange"] = value; }
        }

        /// <summary>
        /// 可以显示对话框中部门树的哪些节点-部门名称
        /// </summary>
        [Category("NewSee属性"), Description("可选择的部门范围，值为部门名称，多个部门以逗号间隔"), Browsable(true), DefaultValue("")]
        public string DepartmentNameRange {
            // Name-based counterpart of DepartmentRange, emitted as DepartmentNameRange only when
            // non-empty.
            get { return ViewState["DepartmentNameRange"] != null ? (string) ViewState["DepartmentNameRange"] : ""; }
            set { this.ViewState["DepartmentNameRange"] = value; }
        }

        /// <summary>
        /// 可以显示对话框中角色列表,角色列表控件绑定了部门编码,可对部门筛选后展现角色
        /// </summary>
        [Category("NewSee属性"), Description("可选择的角色范围，值为角色名称，多个角色以逗号间隔"), Browsable(true), DefaultValue("")]
        public string RoleNameRange {
            // Emitted as RoleNameRange on the account box when non-empty.
            get { return ViewState["RoleNameRange"] != null ? (string) ViewState["RoleNameRange"] : ""; }
            set { this.ViewState["RoleNameRange"] = value; }
        }

        /// <summary>
        /// 可以显示对话框中角色列表,例如：角色列表{Role1 ，Role2，Role3} 显示结果：角色列表中{Role1，Role2}
        /// </summary>
        [Category("NewSee属性"), Description("可选择的角色范围,并按当前操作员所在部门进行筛选，值为角色名称，多个角色以逗号间隔"), Browsable(true), DefaultValue("")]
        public string CurrDepartmentRoleNameRange {
            // Emitted as CurrDepartmentRoleNameRange on the account box when non-empty.
            get { return ViewState["CurrDepartmentRoleNameRange"] != null ? (string) ViewState["CurrDepartmentRoleNameRange"] : ""; }
            set { this.ViewState["CurrDepartmentRoleNameRange"] = value; }
        }

        /// <summary>
        /// 可以显示对话框，该范围内的人员的信息会在对话框中展现
        /// </summary>
        [Category("NewSee属性"), Description("可选择的人员范围，值为人员姓名，多个姓名以逗号间隔"), Browsable(true), DefaultValue("")]
        public string UserNameRange {
            // Emitted as UserNameRange on the account box when non-empty.
            get { return ViewState["UserNameRange"] != null ? (string) ViewState["UserNameRange"] : ""; }
            set { this.ViewState["UserNameRange"] = value; }
        }

        #endregion

        /// <summary>
        /// 该控件对应的步骤意见是否需要打印
        /// </summary>
        [Category("NewSee属性"), Description("该步骤处理意见是否需要打印"), Browsable(true), DefaultValue("")]
        public bool NeedPrint {
            // Unset reads as true, so the label gets a Bookmark attribute unless NeedPrint is
            // explicitly false; false drops only Bookmark, not BookmarkType.
            get { return ViewState["NeedPrint"] != null ? (bool) ViewState["NeedPrint"] : true; }
            set { this.ViewState["NeedPrint"] = value; }
        }
        #region
        /// <summary>
        /// 可以显示对话框中角色列表,角色列表和部门绑定,结构如下：部门+角色-姓名,范围："部门ID,角色名称"
        /// </summary>
        [Category("NewSee属性"), Description("可选择的部门角色范围，值为 部门ID|角色名称 组，多个部门角色组以逗号间隔"), Browsable(true), DefaultValue("")]
        public string DepartmentRoleNameRange {
            // Each comma-separated entry pairs a department ID with a role name; Render passes the
            // whole string unchanged as the account box's DepartmentRoleNameRange attribute.
            get { return ViewState["DepartmentRoleNameRange"] != null ? (string) ViewState["DepartmentRoleNameRange"] : ""; }
            set { this.ViewState["DepartmentRoleNameRange"] = value; }
        }
        #endregion

        /// <summary>
        ///选人框是否多行模式 
        /// </summary>
        [Category("NewSee属性"), Description("选人框是否多行显示"), Browsable(true), DefaultValue("")]
        public TextBoxMode PersonTextMode {
            // Unset gives SingleLine. MultiLine also makes Render add AutoHeight="true" to the
            // person box; any other mode leaves that attribute off.
            get { return ViewState["PersonTextMode"] != null ? (TextBoxMode) ViewState["PersonTextMode"] : TextBoxMode.SingleLine;}
            set { this.ViewState["PersonTextMode"] = value; }
        }

        [Category("NewSee属性"), Description("审核意见显示类型  默认值显示部门全称  半精简模式显示末级部门  精简模式只显示用户名称"), Browsable(true), DefaultValue(FontTypeEnum.默认值)]
        public FontTypeEnum FontType {
            get {
                return this.fontType;
            }
            set {
                this.fontType = value;
            }
        }

        public Color FontColor {
            get {
                return this.fontColor;
            }
            set {
                this.fontColor = value;
            }
        }

        /// <summary>
        /// Render writes the chosen member's name verbatim, so renaming a member changes the string
        /// emitted in the BookmarkType attribute.
        /// </summary>
        public enum BookmarkTypes {
            comment,
            commentname,
            commentdate,
            commentnamedate,
            commentcontentnamedate,
            commentcontentname,
        }

        public enum FontTypeEnum {
            默认值,
            半精简模式,
            精简模式
        }

        /// <summary>
        /// 把这个控件的html标记生成出来
        /// </summary>
        protected override void Render(HtmlTextWriter writer) {
            // At design time only a placeholder image is written, so none of the ViewState
            // settings affect what the designer shows.
            if (this.DesignMode) {
                //这是SignControl的固定背景标记,缺少这个标记在表单中就看不到这个控件在哪
                writer.Write("<img src=\"" + ResolveClientUrl("~/images/bpmsign.gif") + "\" />");
                return;
            }
            #region 是否需要审核的单选框组,本组的数据绑定指向数据表中的一个字段,用以控制步骤是否需要参与审核
            // 前提：该单选框需要参与审核(IsNeedJoinTitle不为空)
            if (!string.IsNullOrEmpty(this.IsNeedJoinTitle))
            {
                // 'xxxx_NeedJoinOption'的格式
                string needJoinOptionID = this.ID + "_NeedJoinOption";
                // The wrapper's ID is "div" plus the option ID: control ID sign1 gives
                // divsign1_NeedJoinOption. Its closing tag is written only after the radio list
                // renders.
                writer.Write
                (
                    "<div id='div" + needJoinOptionID + "'>" +
                    "<span style=\"margin-left:9px;margin-right:16px;*margin-left:0;\">" +
                    this.IsNeedJoinTitle + "</span>"
                );
                // Built fresh on every render, so the list always holds exactly the two items
                // below, in that order.
                xrblNeedJoinOption = new XObteLixRadioButtonListV2();
                xrblNeedJoinOption.ID = needJoinOptionID;
                xrblNeedJoinOption.XDataBind = this.IsNeedJoinXDataBind;
                xrblNeedJoinOption.RepeatDirection = RepeatDirection.Horizontal;
                xrblNeedJoinOption.RepeatLayout = RepeatLayout.Flow;

                ListItem yesItem = new ListItem("是", "1");
                yesItem.Attributes.Add("XDataBind", this.IsNeedJoinXDataBind);
                xrblNeedJoinOption.Items.Add(yesItem);

                ListItem noItem = new ListItem("否", "2");
                noItem.Attributes.Add("XDataBind", this.IsNeedJoinXDataBind);
                xrblNeedJoinOption.Items.Add(noItem);
                // 单选框chang事件,对本控件层范围内的人员控件执行显示与隐藏的操作 
                xrblNeedJoinOption.Attributes.Add("onclick", "ObteLix.Form.CommFunc.ShowStepHandlerByNeedJoinOption('" + needJoinOptionID + "','" + this.ID + "_divHandler')");
                //加入到CoontrolCollection用以保存ViewState
                this.Controls.Add(xrblNeedJoinOption);

                //单选框组的呈现(页面最终显示出来与数据交互的现象是1、控件层下的人员控件显示框显示与否)
                xrblNeedJoinOption.RenderControl(writer);
                // Closes the wrapper div opened before the title span.
                writer.Write("</div>");
            }
            #endregion
            #region 签署意见表格
            // The comment label sits in its own signArea div, which Render writes whether or not
            // the radio group was produced.
            writer.Write("<div class=\"signArea\"> \r\n");
            lblProcess = new Label();
            // The control ID and ProcessName are joined by _lbl: sign1 and Review give
            // sign1_lblReview.
            lblProcess.ID = this.ID + "_lbl" + this.ProcessName;
            lblProcess.Attributes.Add("ProcessName", this.ProcessName);
            // 如果需要打印,添加Bookmark标记
            if (this.NeedPrint)
                lblProcess.Attributes.Add("Bookmark", this.ProcessName);
            // BookmarkType is added every time, even when NeedPrint left out the Bookmark
            // attribute.
            lblProcess.Attributes.Add("BookmarkType", this.BookmarkType.ToString());
            lblProcess.Text = this.ProcessCommentsText;
            lblProcess.RenderControl(writer);
            writer.Write("</div> \r\n");
            #endregion

            #region 处理者表格
            // The handler area starts with class divHide. Its ID, the control ID plus _divHandler,
            // is the second argument of the radio group's onclick script, which links the yes/no
            // choice to this block.
            writer.Write("<div id=\"" + this.ID + "_divHandler\" class=\"divHide\"> \r\n");
            writer.Write("     <table width=\"100%\" class=\"tableSign\"> \r\n");
            // HandlerTitleWidth and HandlerTitle go into the first cell; the two text boxes share
            // the second cell.
            writer.Write("          <tr><td width=\"" + this.HandlerTitleWidth + "\">" + this.HandlerTitle + "</td> \r\n");
            writer.Write("              <td style=\"*padding-right:2px\"> \r\n");
            // The ID suffix _Account must match the first argument of the picker call built
            // further down, which reads xtbxAccount.ID after this assignment.
            xtbxAccount.ID = this.ID + "_Account";
            xtbxAccount.CssClass = "textInputNew";
            xtbxAccount.DisableCssClass = "textInputNewDisable";
            xtbxAccount.XDataBind = this.AccountXDataBind;
            // Rendered as a hidden, read-only input, so users see and click only the display-name
            // box.
            xtbxAccount.HiddenInput = true;
            xtbxAccount.ReadOnly = true;

            // Each range below is copied only when non-empty, so an empty property leaves no
            // attribute rather than an empty one.
            if (!string.IsNullOrEmpty(this.DepartmentRange)) {
                xtbxAccount.Attributes.Add("DepartmentRange", this.DepartmentRange);
            }
            if (!string.IsNullOrEmpty(this.RoleRange)) {
                xtbxAccount.Attributes.Add("RoleRange", this.RoleRange);
            }
            if (!string.IsNullOrEmpty(this.AccountRange)) {
                xtbxAccount.Attributes.Add("AccountRange", this.AccountRange);
            }
            
            if(!string.IsNullOrEmpty(this.DepartmentNameRange)) {
                xtbxAccount.Attributes.Add("DepartmentNameRange", this.DepartmentNameRange);
            }
            if (!string.IsNullOrEmpty(this.RoleNameRange)) {
                xtbxAccount.Attributes.Add("RoleNameRange", this.RoleNameRange);
            }
            if (!string.IsNullOrEmpty(this.UserNameRange)) {
                xtbxAccount.Attributes.Add("UserNameRange", this.UserNameRange);
            }
            
            if (!string.IsNullOrEmpty(this.DepartmentRoleNameRange)) {
                xtbxAccount.Attributes.Add("DepartmentRoleNameRange", this.DepartmentRoleNameRange);
            }
            if (!string.IsNullOrEmpty(this.CurrDepartmentRoleRange)) {
                xtbxAccount.Attributes.Add("CurrDepartmentRoleRange", this.CurrDepartmentRoleRange);
            }
            if (!string.IsNullOrEmpty(this.CurrDepartmentRoleNameRange)) {
                xtbxAccount.Attributes.Add("CurrDepartmentRoleNameRange", this.CurrDepartmentRoleNameRange);
            }
            
            // The account box is written before the person box, so both end up in the same cell in
            // that order.
            xtbxAccount.RenderControl(writer);

            // TextMode is set from PersonTextMode on every render, so it always follows the
            // current property value.
            xtbxPerson.TextMode = this.PersonTextMode;
            if (this.PersonTextMode == TextBoxMode.MultiLine) {
                xtbxPerson.Attributes.Add("AutoHeight", "true");
            }
            xtbxPerson.CssClass = "textInputNew SelectUser";
            // The ID suffix _Person is the second argument of the onclick picker call.
            xtbxPerson.ID = this.ID + "_Person";
            xtbxPerson.DisableCssClass = "textInputNewDisable";
            xtbxPerson.XDataBind = this.PersonXDataBind;

            xtbxPerson.ReadOnly = true;
            if (!string.IsNullOrEmpty(this.CanSelectStepNames))
                xtbxPerson.Attributes.Add("CanSelectStepNames", "," + this.CanSelectStepNames + ",");
            if(!string.IsNullOrEmpty(this.NeedSelectStepNames))
                xtbxPerson.Attributes.Add("NeedSelectStepNames", "," + this.NeedSelectStepNames + ",");
            // ProcessName is added even when empty, unlike the comma-wrapped step lists above it.
            xtbxPerson.Attributes.Add("ProcessName", ProcessName);
            //提示
            if (!string.IsNullOrEmpty(this.DefaultTitle)) {
                // Only a non-empty DefaultTitle produces this attribute; OnPreRender has already
                // put the same text into the box's Text.
                xtbxPerson.Attributes.Add("DefaultTile", this.DefaultTitle);
            }

            // Built once and appended as the last argument of whichever picker call is chosen
            // below.
            string otherArgsJSONStr = GetOtherArgs();
            if (this.IsSelectMore) {
                // Multi-select call: account ID, person ID, IsShowFullName as lowercase true or
                // false, 'IncludeResign', then the options object from GetOtherArgs.
                xtbxPerson.Attributes.Add("onclick", "fPopGreenUserMore(" + xtbxAccount.ID + "," + xtbxPerson.ID + "," + this.IsShowFullName.ToString().ToLower() + ",'IncludeResign'," + otherArgsJSONStr + ");");
            }
            else {
                // The single-select call adds an empty object {} after the full-name flag, so
                // 'IncludeResign' and the options come one position later than in the multi-select
                // call.
                xtbxPerson.Attributes.Add("onclick", "fPopGreenUserMono(" + xtbxAccount.ID + "," + xtbxPerson.ID + "," + this.IsShowFullName.ToString().ToLower() + ",{},'IncludeResign'," + otherArgsJSONStr + ");");
            }
            xtbxPerson.RenderControl(writer);
            writer.Write("              </td></tr> \r\n");
            writer.Write("     </table> \r\n");
            writer.Write("</div>  \r\n");
            #endregion
        }

        /// <summary>
        /// Puts the same DefaultTile attribute on the person box that Render adds, then the base
        /// call adds this control's own attributes to the writer.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer) {
            if (!string.IsNullOrEmpty(this.DefaultTitle)) {
                xtbxPerson.Attributes.Add("DefaultTile", this.DefaultTitle);
            }
            base.AddAttributesToRender(writer);
        }

        /// <summary>
        /// PreRender comes before Render in the page lifecycle, so the person box's initial text is
        /// DefaultTitle; an empty DefaultTitle leaves Text as it was.
        /// </summary>
        protected override void OnPreRender(EventArgs e) {
            if (!string.IsNullOrEmpty(this.DefaultTitle)) {
                xtbxPerson.Text = this.DefaultTitle;
            }
            base.OnPreRender(e);
        }

        /// <summary>
        /// 操作员多选时，选后显示的提示内容
        /// </summary>
        [Category("NewSee属性"), Description("输入提示内容"), DefaultValue(""), Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public virtual string DefaultTitle {
            get {
                // ViewState holds null when the key was never set, and the getter turns that into
                // an empty string, so callers can test the result with IsNullOrEmpty.
                string s = (string) ViewState["DefaultTitle"];
                return ((s == null) ? string.Empty : s);
            }
            set { this.ViewState["DefaultTitle"] = value; }
        }
        /// <summary>
        /// Builds the options object from three properties. With all defaults it yields
        /// {'ViewRight':'default','SearchRight':'default','IsDisplayFullName':false}, since the
        /// enum names and the bool are lowercased.
        /// </summary>
        private string GetOtherArgs() {
            StringBuilder stb = new StringBuilder("{");
            stb.Append("'ViewRight':'").Append(this.ViewSignerRight.ToString().ToLower()).Append("'").Append(",");
            stb.Append("'SearchRight':'").Append(this.SearchSignerRight.ToString().ToLower()).Append("',");
            stb.Append("'IsDisplayFullName':").Append(this.IsDisplayFullName.ToString().ToLower()).Append("");
            stb.Append("}");
            return stb.ToString();
        }
    }
}
