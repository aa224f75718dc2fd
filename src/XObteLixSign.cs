/*
 * Renders one workflow step's sign-off area as a server web control: an optional yes/no radio
 * list, a label holding the step's comment text with print bookmark attributes, and a hidden
 * account box beside a read-only person box whose click calls a client user picker. Almost every
 * setting is kept in ViewState, so it survives postback; FontType and FontColor are plain fields
 * instead. OnPreRender copies DefaultTitle into the person box first, then Render creates or
 * configures the child controls and writes them straight to the output with literal HTML around
 * them. The selection limits (range properties, step names, rights) reach the browser only as
 * attributes and picker arguments.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Data.SqlClient;
using XFormDesigner.Framework.UserInterface;
using BPM.Resources;
using XFormDesigner.Framework.Common;
using System.Web;
using XFormDesigner.Framework.Web.UI;
using System.Drawing.Design;
using System.Drawing;
using System.Web.UI.Design;
using BPM;

namespace BelteMex
{
    [ToolboxData("<{0}:XObteLixSign runat=server></{0}:XObteLixSign>")]
    public class XObteLixSign : System.Web.UI.WebControls.WebControl
    {
        /// <summary>
        /// Created anew on every Render call and never kept between requests.
        /// </summary>
        private System.Web.UI.WebControls.Label lblProcess;
        /// <summary>
        /// Both text boxes are built in the constructor, so OnPreRender and AddAttributesToRender
        /// can reach xtbxPerson before Render gives it an ID.
        /// </summary>
        private XFormDesigner.Framework.Web.UI.XTextBox xtbxPerson;
        private XFormDesigner.Framework.Web.UI.XTextBox xtbxAccount;
        /// <summary>
        /// Only assigned inside Render when IsNeedJoinTitle is non-empty; it stays null otherwise.
        /// </summary>
        private XObteLixRadioButtonList xrblNeedJoinOption;

        /// <summary>
        /// Held in a field, not ViewState, so a value set from code lasts only for the current
        /// request; markup values are applied again on each request.
        /// </summary>
        private FontTypeEnum fontType;
        /// <summary>
        /// Starts as the empty Color and, like fontType, lives only in a field that FontColor reads
        /// and writes.
        /// </summary>
        [DefaultValue(typeof(Color), "")]
        [Browsable(true)]
        [Description("审核意见显示颜色")]
        [TypeConverter(typeof(WebColorConverter))]
        [Category("NewSee属性")]
        private Color fontColor = new Color();

        /// <summary>
        /// Only the two text boxes are created here; the label and the radio list are made during
        /// Render.
        /// </summary>
        public XObteLixSign()
        {
            xtbxAccount = new XTextBox();
            xtbxPerson = new XTextBox();
        }

        [Category("NewSee属性")]
        [Description("步骤名称：对应工作流的步骤名称")]
        [Browsable(true)]
        [DefaultValue("")]
        public string ProcessName
        {
            get
            {
                // Also feeds the label's ID, so the empty default gives an ID ending in "_lbl".
                return this.ViewState["ProcessName"] != null ? (string)this.ViewState["ProcessName"] : "";
            }
            set
            {
                this.ViewState["ProcessName"] = value;
            }
        }

        [Description("表单打印类型：comment/commentname/commentdate/commentnamedate/commentcontentnamedate/commentcontentname")]
        [Category("NewSee属性")]
        [DefaultValue(BookmarkTypes.comment)]
        [Browsable(true)]
        public BookmarkTypes BookmarkType
        {
            get
            {
                // Written to the label as its enum name, e.g. BookmarkTypes.commentdate becomes
                // BookmarkType="commentdate".
                return this.ViewState["BookmarkType"] != null ? (BookmarkTypes)this.ViewState["BookmarkType"] : BookmarkTypes.comment;
            }
            set
            {
                this.ViewState["BookmarkType"] = value;
            }
        }

        [DefaultValue(" ")]
        [Category("NewSee属性")]
        [Browsable(true)]
        [Description("处理人标题：显示在处理人选择框左侧的文字")]
        public string HandlerTitle
        {
            get
            {
                // The default is a single space, not empty; the value goes unencoded into the
                // first table cell.
                return this.ViewState["HandlerTitle"] != null ? (string)this.ViewState["HandlerTitle"] : " ";
            }
            set
            {
                this.ViewState["HandlerTitle"] = value;
            }
        }

        [Browsable(true)]
        [Category("NewSee属性")]
        [DefaultValue("1")]
        [Description("处理人标题宽带：显示在处理人选择框左侧的文字的宽度")]
        public string HandlerTitleWidth
        {
            get
            {
                // Written unchanged into that cell's width attribute, so "1" and "30%" both pass
                // through as given.
                return this.ViewState["HandlerTitleWidth"] != null ? (string)this.ViewState["HandlerTitleWidth"] : "1";
            }
            set
            {
                this.ViewState["HandlerTitleWidth"] = value;
            }
        }

        [Category("NewSee属性")]
        [DefaultValue("")]
        [Description("处理人数据绑定")]
        [Browsable(true)]
        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public string PersonXDataBind
        {
            get
            {
                return this.ViewState["PersonXDataBind"] != null ? (string)this.ViewState["PersonXDataBind"] : "";
            }
            set
            {
                this.ViewState["PersonXDataBind"] = value;
            }
        }

        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        [Description("处理人账号数据绑定")]
        [DefaultValue("")]
        [Browsable(true)]
        [Category("NewSee属性")]
        public string AccountXDataBind
        {
            get
            {
                return this.ViewState["AccountXDataBind"] != null ? (string)this.ViewState["AccountXDataBind"] : "";
            }
            set
            {
                this.ViewState["AccountXDataBind"] = value;
            }
        }

        [DefaultValue(false)]
        [Browsable(true)]
        [Description("处理人是否多选")]
        [Category("NewSee属性")]
        public bool IsSelectMore
        {
            get
            {
                // Picks the picker call: true emits fPopGreenUserMore, false emits
                // fPopGreenUserMono.
                return this.ViewState["IsSelectMore"] != null ? (bool)this.ViewState["IsSelectMore"] : false;
            }
            set
            {
                this.ViewState["IsSelectMore"] = value;
            }
        }

        [DefaultValue(false)]
        [Description("[该属性不建议使用,可用ViewRight属性替代]是否可选择所有操作员,不受权限控制")]
        [Category("NewSee属性")]
        [Browsable(true)]
        public bool IsShowFullName
        {
            get
            {
                // Besides being the third picker argument, this flag sets the fallback of
                // IsDisplayFullName and ViewSignerRight when those are unset.
                return this.ViewState["IsShowFullName"] != null ? (bool)this.ViewState["IsShowFullName"] : false;
            }
            set
            {
                this.ViewState["IsShowFullName"] = value;
            }
        }

        [Description("是否显示全称(部门+姓名)")]
        [Browsable(true)]
        [Category("NewSee属性")]
        [DefaultValue(false)]
        public bool IsDisplayFullName
        {
            get
            {
                // Unset falls back to IsShowFullName; e.g. IsShowFullName true with nothing stored
                // here reads true.
                return this.ViewState["IsDisplayFullName"] != null ? (bool)this.ViewState["IsDisplayFullName"] : this.IsShowFullName;
            }
            set
            {
                this.ViewState["IsDisplayFullName"] = value;
            }
        }

        [Browsable(true)]
        [DefaultValue(Enums.EViewRight.Default)]
        [Category("NewSee属性")]
        [Description("查看权限：Doc-发文,All-所有,Default-管理部门,Alls-所有但不包括停用部门下的操作员")]
        public Enums.EViewRight ViewSignerRight
        {
            get
            {
                // Unset resolves from IsShowFullName: true gives All, false gives Default; a
                // stored value always wins.
                if (this.ViewState["ViewSignerRight"] == null)
                {
                    if (this.IsShowFullName)
                        return Enums.EViewRight.All;
                    else
                        return Enums.EViewRight.Default;
                }
                else
                    return (Enums.EViewRight)this.ViewState["ViewSignerRight"];
            }
            set
            {
                this.ViewState["ViewSignerRight"] = value;
            }
        }

        [Description("搜索权限：Doc-发文(暂未启用),All-所有,Default-管理部门,Alls-所有但不包括停用部门下的操作员")]
        [Browsable(true)]
        [Category("NewSee属性")]
        [DefaultValue(Enums.EViewRight.Default)]
        public Enums.EViewRight SearchSignerRight
        {
            get
            {
                // Without a stored value this returns Default, the designer default.
                if (this.ViewState["SearchSignerRight"] == null)
                    return Enums.EViewRight.Default;
                else
                    return (Enums.EViewRight)this.ViewState["SearchSignerRight"];
            }
            set
            {
                this.ViewState["SearchSignerRight"] = value;
            }
        }

        [Description("评论内容")]
        [DefaultValue("")]
        [Browsable(false)]
        [Category("NewSee属性")]
        public string ProcessCommentsText
        {
            get
            {
                // Not shown in the designer; whatever is set becomes the label text without HTML
                // encoding.
                return this.ViewState["ProcessCommentsText"] != null ? (string)this.ViewState["ProcessCommentsText"] : "";
            }
            set
            {
                this.ViewState["ProcessCommentsText"] = value;
            }
        }

        [Description("可以选择该处理人的步骤名称,如有多个步骤以逗号间隔")]
        [Browsable(true)]
        [Category("NewSee属性")]
        [DefaultValue("")]
        public string CanSelectStepNames
        {
            get
            {
                // Render wraps the list in commas, e.g. "StepA,StepB" becomes ",StepA,StepB,", so
                // every name has a comma on both sides.
                return this.ViewState["CanSelectStepNames"] != null ? (string)this.ViewState["CanSelectStepNames"] : "";
            }
            set
            {
                this.ViewState["CanSelectStepNames"] = value;
            }
        }

        [Category("NewSee属性")]
        [Browsable(true)]
        [DefaultValue("")]
        [Description("必须选择该处理人的步骤名称,如有多个步骤以逗号间隔")]
        public string NeedSelectStepNames
        {
            get
            {
                // Wrapped in commas by Render in the same way as CanSelectStepNames.
                return this.ViewState["NeedSelectStepNames"] != null ? (string)this.ViewState["NeedSelectStepNames"] : "";
            }
            set
            {
                this.ViewState["NeedSelectStepNames"] = value;
            }
        }

        [Category("NewSee属性")]
        [Browsable(true)]
        [Description("设置是否需要审核的显示文本,设置了该值,将会在页面上该步骤的处理人输入框上方显示单选框组。用户可以选择该步骤是否需要参与审核")]
        [DefaultValue("")]
        public string IsNeedJoinTitle
        {
            get
            {
                // Any non-empty value makes Render emit the yes/no radio list with this text as
                // its caption, unencoded.
                return this.ViewState["IsNeedJoinTitle"] != null ? (string)this.ViewState["IsNeedJoinTitle"] : "";
            }
            set
            {
                this.ViewState["IsNeedJoinTitle"] = value;
            }
        }

        [Description("'是否需要审核'的数据绑定字段")]
        [Browsable(true)]
        [Category("NewSee属性")]
        [DefaultValue("")]
        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public string IsNeedJoinXDataBind
        {
            get
            {
                // Applied to the radio list and to both of its items as an XDataBind attribute.
                return this.ViewState["IsNeedJoinXDataBind"] != null ? (string)this.ViewState["IsNeedJoinXDataBind"] : "";
            }
            set
            {
                this.ViewState["IsNeedJoinXDataBind"] = value;
            }
        }

        [Browsable(true)]
        [Description("可选择的部门范围，值为部门编码，多个部门以逗号间隔")]
        [Category("NewSee属性")]
        [DefaultValue("")]
        public string DepartmentRange
        {
            get
            {
                // This and each other range property reach the browser only as a same-named
                // attribute on the account box, and only when non-empty.
                return this.ViewState["DepartmentRange"] != null ? (string)this.ViewState["DepartmentRange"] : "";
            }
            set
            {
                this.ViewState["DepartmentRange"] = value;
            }
        }

        [Category("NewSee属性")]
        [DefaultValue("")]
        [Description("可选择的角色范围，值为数据库里的RoleID字段，多个角色以逗号间隔")]
        [Browsable(true)]
        public string RoleRange
        {
            get
            {
                return this.ViewState["RoleRange"] != null ? (string)this.ViewState["RoleRange"] : "";
            }
            set
            {
                this.ViewState["RoleRange"] = value;
            }
        }

        [Category("NewSee属性")]
        [Browsable(true)]
        [DefaultValue("")]
        [Description("可选择的角色范围,并按当前操作员所在部门进行筛选，值为数据库里的RoleID字段，多个角色以逗号间隔")]
        public string CurrDepartmentRoleRange
        {
            get
            {
                return this.ViewState["CurrDepartmentRoleRange"] != null ? (string)this.ViewState["CurrDepartmentRoleRange"] : "";
            }
            set
            {
                this.ViewState["CurrDepartmentRoleRange"] = value;
            }
        }

        [Description("可选择的人员范围，值为人员帐号，多个帐号以逗号间隔")]
        [DefaultValue("")]
        [Browsable(true)]
        [Category("NewSee属性")]
        public string AccountRange
        {
            get
            {
                return this.ViewState["AccountRange"] != null ? (string)this.ViewState["AccountRange"] : "";
            }
            set
            {
                this.ViewState["AccountRange"] = value;
            }
        }

        [Description("可选择的部门范围，值为部门名称，多个部门以逗号间隔")]
        [DefaultValue("")]
        [Browsable(true)]
        [Category("NewSee属性")]
        public string DepartmentNameRange
        {
            get
            {
                return this.ViewState["DepartmentNameRange"] != null ? (string)this.ViewState["DepartmentNameRange"] : "";
            }
            set
            {
                this.ViewState["DepartmentNameRange"] = value;
            }
        }

        [Category("NewSee属性")]
        [Description("可选择的角色范围，值为角色名称，多个角色以逗号间隔")]
        [DefaultValue("")]
        [Browsable(true)]
        public string RoleNameRange
        {
            get
            {
                return this.ViewState["RoleNameRange"] != null ? (string)this.ViewState["RoleNameRange"] : "";
            }
            set
            {
                this.ViewState["RoleNameRange"] = value;
            }
        }

        [Browsable(true)]
        [DefaultValue("")]
        [Description("可选择的角色范围,并按当前操作员所在部门进行筛选，值为角色名称，多个角色以逗号间隔")]
        [Category("NewSee属性")]
        public string CurrDepartmentRoleNameRange
        {
            get
            {
                return this.ViewState["CurrDepartmentRoleNameRange"] != null ? (string)this.ViewState["CurrDepartmentRoleNameRange"] : "";
            }
            set
            {
                this.ViewState["CurrDepartmentRoleNameRange"] = value;
            }
        }

        [Browsable(true)]
        [Category("NewSee属性")]
        [Description("可选择的人员范围，值为人员姓名，多个姓名以逗号间隔")]
        [DefaultValue("")]
        public string UserNameRange
        {
            get
            {
                return this.ViewState["UserNameRange"] != null ? (string)this.ViewState["UserNameRange"] : "";
            }
            set
            {
                this.ViewState["UserNameRange"] = value;
            }
        }

        [Category("NewSee属性")]
        [Description("该步骤处理意见是否需要打印")]
        [DefaultValue("")]
        [Browsable(true)]
        public bool NeedPrint
        {
            get
            {
                // Unset reads true, so the label gets a Bookmark attribute unless this is
                // explicitly set to false.
                return this.ViewState["NeedPrint"] != null ? (bool)this.ViewState["NeedPrint"] : true;
            }
            set
            {
                this.ViewState["NeedPrint"] = value;
            }
        }

        [Description("可选择的部门角色范围，值为 部门ID|角色名称 组，多个部门角色组以逗号间隔")]
        [Browsable(true)]
        [Category("NewSee属性")]
        [DefaultValue("")]
        public string DepartmentRoleNameRange
        {
            get
            {
                // Passed through as a single string; the "ID|name" pairs are not split or checked
                // here.
                return this.ViewState["DepartmentRoleNameRange"] != null ? (string)this.ViewState["DepartmentRoleNameRange"] : "";
            }
            set
            {
                this.ViewState["DepartmentRoleNameRange"] = value;
            }
        }

        [Category("NewSee属性")]
        [DefaultValue("")]
        [Browsable(true)]
        [Description("选人框是否多行显示")]
        public TextBoxMode PersonTextMode
        {
            get
            {
                // Unset reads SingleLine; MultiLine also makes Render add AutoHeight="true" to the
                // person box.
                return this.ViewState["PersonTextMode"] != null ? (TextBoxMode)this.ViewState["PersonTextMode"] : TextBoxMode.SingleLine;
            }
            set
            {
                this.ViewState["PersonTextMode"] = value;
            }
        }

        [Description("审核意见显示类型  默认值显示部门全称  半精简模式显示末级部门  精简模式只显示用户名称")]
        [DefaultValue(FontTypeEnum.默认值)]
        [Browsable(true)]
        [Category("NewSee属性")]
        public FontTypeEnum FontType
        {
            get
            {
                return fontType;
            }
            set
            {
                fontType = value;
            }
        }


        public Color FontColor
        {
            get
            {
                return fontColor;
            }
            set
            {
                fontColor = value;
            }
        }

        #region 空间
        /// <summary>
        /// 描画标记
        /// </summary>
        /// <param name="writer">渲染输出</param>
        protected override void Render(HtmlTextWriter writer)
        {
            // In the designer, only a placeholder image is drawn.
            if (this.DesignMode)
            {
                // ResolveClientUrl turns the "~/" path into one relative to the current page;
                // nothing else is rendered in the designer.
                writer.Write("<img src=\"" + this.ResolveClientUrl("~/images/bpmsign.gif") + "\" />");
                return;
            }
            //判断是否需要设置是否需要审核的单选框
            bool needShowOption = false;
            if (!string.IsNullOrEmpty(this.IsNeedJoinTitle))
                needShowOption = true;
            if (needShowOption)//设置是否需要审核的单选框
            {
                // e.g. ID "Sign1" gives "Sign1_NeedJoinOption", inside a div with id
                // "divSign1_NeedJoinOption".
                string optionId = this.ID + "_NeedJoinOption";
                writer.Write("<div id='div" + optionId + "'><span>" + this.IsNeedJoinTitle + "</span>");
                this.xrblNeedJoinOption = new XObteLixRadioButtonList();
                this.xrblNeedJoinOption.ID = optionId;
                this.xrblNeedJoinOption.XDataBind = this.IsNeedJoinXDataBind;
                this.xrblNeedJoinOption.RepeatDirection = RepeatDirection.Horizontal;
                this.xrblNeedJoinOption.RepeatLayout = RepeatLayout.Flow;
                // Values "1" for yes and "2" for no are what the bound field receives.
                System.Web.UI.WebControls.ListItem yesItem = new System.Web.UI.WebControls.ListItem("是", "1");
                yesItem.Attributes.Add("XDataBind", this.IsNeedJoinXDataBind);
                this.xrblNeedJoinOption.Items.Add(yesItem);
                System.Web.UI.WebControls.ListItem noItem = new System.Web.UI.WebControls.ListItem("否", "2");
                noItem.Attributes.Add("XDataBind", this.IsNeedJoinXDataBind);
                this.xrblNeedJoinOption.Items.Add(noItem);
                // The second argument, ID + "_divHandler", is the id of the handler div written
                // below, letting the click handler find it.
                this.xrblNeedJoinOption.Attributes.Add("onclick", "ObteLix.Form.CommFunc.ShowStepHandlerByNeedJoinOption('" + optionId + "','" + this.ID + "_divHandler')");
                // Added to Controls before RenderControl, so the list has this control as its
                // parent when it renders; a new list is added on each Render call.
                this.Controls.Add(this.xrblNeedJoinOption);
                this.xrblNeedJoinOption.RenderControl(writer);
                writer.Write("</div>");
            }

            writer.Write("<div> \r\n");
            this.lblProcess = new System.Web.UI.WebControls.Label();
            // e.g. ID "Sign1" and ProcessName "Approve" give "Sign1_lblApprove".
            this.lblProcess.ID = this.ID + "_lbl" + this.ProcessName;
            this.lblProcess.Attributes.Add("ProcessName", this.ProcessName);
            if (NeedPrint)
                this.lblProcess.Attributes.Add("Bookmark", this.ProcessName);
            this.lblProcess.Attributes.Add("BookmarkType", BookmarkType.ToString());
            // Label writes Text as is, so markup in the comment text reaches the page unencoded.
            this.lblProcess.Text = this.ProcessCommentsText;
            this.lblProcess.RenderControl(writer);
            writer.Write("</div> \r\n");
            
            // The whole handler area carries class divHide and the id the radio list's onclick
            // refers to.
            writer.Write("<div id=\"" + this.ID + "_divHandler\" class=\"divHide\"> \r\n");
            writer.Write("     <table width=\"100%\" class=\"tableSign\"> \r\n");
            writer.Write("          <tr><td width=\"" + this.HandlerTitleWidth + "\">" + this.HandlerTitle + "</td> \r\n");
            writer.Write("              <td> \r\n");

            // e.g. "Sign1_Account"; the picker call below passes this ID as its first argument.
            this.xtbxAccount.ID = this.ID + "_Account";
            this.xtbxAccount.CssClass = "textInputNew";
            this.xtbxAccount.DisableCssClass = "textInputNewDisable";
            this.xtbxAccount.XDataBind = this.AccountXDataBind;
            this.xtbxAccount.HiddenInput = true;
            this.xtbxAccount.ReadOnly = true;
            // Each range is tested on its own, so any mix of them can appear, and an empty one
            // leaves no attribute.
            if (!string.IsNullOrEmpty(this.DepartmentRange))
            {
                this.xtbxAccount.Attributes.Add("DepartmentRange", this.DepartmentRange);
            }
            if (!string.IsNullOrEmpty(this.RoleRange))
            {
               this.xtbxAccount.Attributes.Add("RoleRange", this.RoleRange);
            }
            if (!string.IsNullOrEmpty(this.AccountRange))
            {
                this.xtbxAccount.Attributes.Add("AccountRange", this.AccountRange);
            }
            if (!string.IsNullOrEmpty(this.DepartmentNameRange))
            {
                this.xtbxAccount.Attributes.Add("DepartmentNameRange", this.DepartmentNameRange);
            }
            if (!string.IsNullOrEmpty(this.RoleNameRange))
            {
                this.xtbxAccount.Attributes.Add("RoleNameRange", this.RoleNameRange);
            }
            if (!string.IsNullOrEmpty(this.UserNameRange))
            {
                this.xtbxAccount.Attributes.Add("UserNameRange", this.UserNameRange);
            }
            if (!string.IsNullOrEmpty(this.DepartmentRoleNameRange))
            {
                this.xtbxAccount.Attributes.Add("DepartmentRoleNameRange", this.DepartmentRoleNameRange);
            }
            if (!string.IsNullOrEmpty(this.CurrDepartmentRoleRange))
            {
                this.xtbxAccount.Attributes.Add("CurrDepartmentRoleRange", this.CurrDepartmentRoleRange);
            }
            if (!string.IsNullOrEmpty(this.CurrDepartmentRoleNameRange))
            {
                this.xtbxAccount.Attributes.Add("CurrDepartmentRoleNameRange", this.CurrDepartmentRoleNameRange);
            }
            this.xtbxAccount.RenderControl(writer);
            
            this.xtbxPerson.TextMode = PersonTextMode;
            if (this.PersonTextMode == System.Web.UI.WebControls.TextBoxMode.MultiLine)
            {
                this.xtbxPerson.Attributes.Add("AutoHeight", "true");
            }
            // The two classes are space-separated in one string, so both apply to the box.
            this.xtbxPerson.CssClass = "textInputNew SelectUser";
            this.xtbxPerson.ID = this.ID + "_Person";
            this.xtbxPerson.DisableCssClass = "textInputNewDisable";
            this.xtbxPerson.XDataBind = this.PersonXDataBind;
            this.xtbxPerson.ReadOnly = true;
            // Surrounding commas mean a name such as "StepA" appears as ",StepA," inside the
            // value.
            if (!string.IsNullOrEmpty(this.CanSelectStepNames))
                this.xtbxPerson.Attributes.Add("CanSelectStepNames", "," + this.CanSelectStepNames + ",");
            if (!string.IsNullOrEmpty(this.NeedSelectStepNames))
                this.xtbxPerson.Attributes.Add("NeedSelectStepNames", "," + this.NeedSelectStepNames + ",");
            this.xtbxPerson.Attributes.Add("ProcessName", this.ProcessName);
            // The attribute is named DefaultTile as written; client code must read that exact
            // name.
            if (!string.IsNullOrEmpty(this.DefaultTitle))
            {
                this.xtbxPerson.Attributes.Add("DefaultTile", this.DefaultTitle);
            }
  
            // The options object carries the view right, the search right and the full-name flag,
            // e.g. {'ViewRight':'default','SearchRight':'default','IsDisplayFullName':false}. The
            // value is passed unquoted as the last argument of the picker call.
            string otherArgs = this.GetOtherArgs();
            
            // IDs go in without quotes, e.g.
            // fPopGreenUserMore(Sign1_Account,Sign1_Person,false,'IncludeResign',{...}); the Mono
            // form adds an empty {} as its fourth argument.
            if (this.IsSelectMore)
                this.xtbxPerson.Attributes.Add("onclick", "fPopGreenUserMore(" + this.xtbxAccount.ID + "," + this.xtbxPerson.ID + "," + this.IsShowFullName.ToString().ToLower() + ",'IncludeResign'," + otherArgs + ");");
            else
                this.xtbxPerson.Attributes.Add("onclick", "fPopGreenUserMono(" + this.xtbxAccount.ID + "," + this.xtbxPerson.ID + "," + this.IsShowFullName.ToString().ToLower() + ",{},'IncludeResign'," + otherArgs + ");");
            this.xtbxPerson.RenderControl(writer);
            writer.Write("              </td></tr> \r\n");
            writer.Write("     </table> \r\n");
            writer.Write("</div>  \r\n");
        }


        /// <summary>
        /// Puts the DefaultTile attribute on the person box, then lets the base class add this
        /// control's own attributes.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(this.DefaultTitle))
            {
                this.xtbxPerson.Attributes.Add("DefaultTile", this.DefaultTitle);

            }
            base.AddAttributesToRender(writer);
        }

        /// <summary>
        /// A non-empty DefaultTitle replaces the person box's Text on every request, before Render
        /// runs.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.DefaultTitle))
            {
                this.xtbxPerson.Text = this.DefaultTitle;
            }
            base.OnPreRender(e);
        }


        /// <summary>
        /// 获取或设置输入提示内容
        /// </summary>
        [DefaultValue("")]
        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        [Description("输入提示内容")]
        [Category("NewSee属性")]
        public virtual string DefaultTitle
        {

            get
            {
                // The "as" cast gives null for a missing entry, which is returned as an empty
                // string.
                string str = this.ViewState["DefaultTitle"] as string;
                if (str != null)
                    return (str);
                else
                    return string.Empty;
            }
            set
            {
                this.ViewState["DefaultTitle"] = value;
            }
        }

        /// <summary>
        /// Builds a JavaScript object literal; e.g. ViewSignerRight All, SearchSignerRight Default
        /// and IsDisplayFullName true give
        /// {'ViewRight':'all','SearchRight':'default','IsDisplayFullName':true}.
        /// </summary>
        private string GetOtherArgs()
        {
            StringBuilder strArg = new StringBuilder("{");
          
            // Enum names are lowercased, so the client sees "all" or "default" rather than the
            // declared case.
            strArg.Append("'ViewRight':'").Append(this.ViewSignerRight.ToString().ToLower()).Append("'").Append(",");

            strArg.Append("'SearchRight':'").Append(this.SearchSignerRight.ToString().ToLower()).Append("',");
            // bool.ToString gives "True" or "False"; lowercasing turns it into a JavaScript
            // literal, left unquoted.
            strArg.Append("'IsDisplayFullName':").Append(this.IsDisplayFullName.ToString().ToLower()).Append("");
            strArg.Append("}");
            return strArg.ToString();
        }
        #endregion

        #region 枚举类型
        /// <summary>
        /// Member names are written out verbatim through ToString, so renaming one changes the
        /// BookmarkType attribute the page receives.
        /// </summary>
        public enum BookmarkTypes
        {
            comment,
            commentname,
            commentdate,
            commentnamedate,
            commentcontentnamedate,
            commentcontentname
        }
        /// <summary>
        /// Explicit values 0 to 2; an unset fontType field holds 0, which is 默认值.
        /// </summary>
        public enum FontTypeEnum
        {
            默认值 = 0,
            半精简模式 =1,
            精简模式 = 2
        }
        #endregion
    }
}
