/*
 * Renders a user picker as two read-only XTextBox inputs: a hidden one bound to the account field
 * and a visible one bound to the person name. Every setting lives in a ViewState-backed property
 * whose getter supplies a default, and several defaults are derived from IsShowFullName.
 * OnPreRender seeds the visible box with DefaultTitle. Render then sets up both boxes and attaches
 * an onclick call to fPopGreenUserMore or fPopGreenUserMono, whose argument objects come from
 * GetFillControlArgs and GetOtherArgs. In design mode only a placeholder image is written.
 */
using System;


using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using XFormDesigner.Framework.UserInterface;
using System.Xml.XPath;

using XFormDesigner.Framework.Common;
using XFormDesigner.Framework.Web.UI;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Web.UI.HtmlControls;

namespace BelteMex
{
    /// <summary>
    /// All state is kept in ViewState, so values set in markup or code survive postbacks. Each
    /// getter returns its own default when its key is missing.
    /// </summary>
    [ToolboxData("<{0}:XObteLixSelectUser runat=server></{0}:XObteLixSelectUser>")]
    public class XObteLixSelectUser : WebControl
    {
        #region --BPM自定义属性--

        /// <summary>
        /// 输入提示内容
        /// </summary>
        [DefaultValue(""), Category("NewSee属性"), Description("输入提示内容"), Editor(typeof(XBindEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual string DefaultTitle
        {
            get
            {
                // The as-cast turns a missing or non-string entry into null, so this getter never
                // returns null. Returning the empty string makes the IsNullOrEmpty checks in
                // AddAttributesToRender, Render and OnPreRender skip the title.
                string value = this.ViewState["DefaultTitle"] as string;
                if (value != null)
                    return value;
                else
                    return string.Empty;
            }
            set { this.ViewState["DefaultTitle"] = value; }
        }
        /// <summary>
        /// word表单对应书签名称
        /// </summary>
        [DefaultValue(""), Category("NewSee属性"), Description("word表单对应书签名称"), Browsable(true)]
        public string Bookmark
        {
            get
            {
                // This getter never returns null, and Render adds the Bookmark attribute
                // unconditionally, so the attribute is always emitted, empty when unset.
                return this.ViewState["Bookmark"] != null ? (string)this.ViewState["Bookmark"] : "";
            }
            set
            {
                this.ViewState["Bookmark"] = value;
            }
        }

        /// <summary>
        /// 用户名数据绑定
        /// </summary>
        [DefaultValue(""), Category("NewSee属性"), Description("用户名数据绑定"), Browsable(true), Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public string PersonXDataBind
        {
            get
            {
                // Render passes this value unchanged to the visible person box's XDataBind.
                return this.ViewState["PersonXDataBind"] != null ? (string)this.ViewState["PersonXDataBind"] : "";
            }
            set
            {
                this.ViewState["PersonXDataBind"] = value;
            }
        }
        /// <summary>
        /// 用户账号数据绑定
        /// </summary>
        [DefaultValue(""), Category("NewSee属性"), Description("用户账号数据绑定"), Browsable(true), Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public string AccountXDataBind
        {
            get
            {
                // Render passes this value to the hidden account box's XDataBind.
                return this.ViewState["AccountXDataBind"] != null ? (string)this.ViewState["AccountXDataBind"] : "";
            }
            set
            {
                this.ViewState["AccountXDataBind"] = value;
            }
        }

        /// <summary>
        /// 用户是否多选
        /// </summary>
        [DefaultValue(false), Category("NewSee属性"), Description("用户是否多选"), Browsable(true)]
        public bool IsSelectMore
        {
            get
            {
                // Chooses the onclick target in Render: true gives fPopGreenUserMore, and false
                // gives fPopGreenUserMono, which is the only call that receives the fill
                // arguments.
                return this.ViewState["IsSelectMore"] != null ? (bool)this.ViewState["IsSelectMore"] : false;
            }
            set
            {
                this.ViewState["IsSelectMore"] = value;
            }
        }

        /// <summary>
        /// [该属性不建议使用,可用ViewRight属性替代]是否可选择所有操作员,不受权限控制
        /// </summary>
        [DefaultValue(false), Category("NewSee属性"), Description("[该属性不建议使用,可用ViewRight属性替代]是否可选择所有操作员,不受权限控制"), Browsable(true)]
        public bool IsShowFullName
        {
            // Besides being written as the third script argument, this flag is the fallback for
            // IsDisplayFullName and decides the ViewRight default.
            get { return this.ViewState["IsShowFullName"] != null ? (bool)this.ViewState["IsShowFullName"] : false; }
            set { this.ViewState["IsShowFullName"] = value; }
        }

        /// <summary>
        /// 是否显示全称(部门+姓名)
        /// </summary>
        [DefaultValue(false), Category("NewSee属性"), Description("是否显示全称(部门+姓名)"), Browsable(true)]
        public bool IsDisplayFullName
        {
            // An explicit value wins. When it is unset, it mirrors IsShowFullName, so setting only
            // IsShowFullName = true also yields 'IsDisplayFullName':true in GetOtherArgs.
            get { return this.ViewState["IsDisplayFullName"] != null ? (bool)this.ViewState["IsDisplayFullName"] : IsShowFullName; }
            set { this.ViewState["IsDisplayFullName"] = value; }
        }

        /// <summary>
        /// 是否增加管理角色控制
        /// </summary>
        [DefaultValue(false), Category("NewSee属性"), Description("是否增加管理角色控制"), Browsable(true)]
        public bool IsRolesLimit
        {
            get { return this.ViewState["IsRolesLimit"] != null ? (bool)this.ViewState["IsRolesLimit"] : false; }
            set { this.ViewState["IsRolesLimit"] = value; }
        }

        /// <summary>
        /// 查看权限
        /// </summary>
        [DefaultValue(Enums.EViewRight.Default), Category("NewSee属性"), Description("查看权限：Doc-发文,All-所有,Default-管理部门,Alls-所有(不包括离职状态)"), Browsable(true)]
        public Enums.EViewRight ViewRight
        {
            get
            {
                // An unset ViewRight is derived: IsShowFullName true gives All, otherwise Default,
                // which GetOtherArgs writes as 'all' or 'default'.
                if (this.ViewState["ViewRight"] != null)
                {
                    return (Enums.EViewRight)this.ViewState["ViewRight"];
                }
                else
                {
                    if (IsShowFullName)
                    {
                        return Enums.EViewRight.All;
                    }
                    else
                    {
                        return Enums.EViewRight.Default;
                    }
                }
            }
            set { this.ViewState["ViewRight"] = value; }
        }

        /// <summary>
        /// 搜索权限
        /// </summary>
        [DefaultValue(Enums.EViewRight.Default), Category("NewSee属性"), Description("搜索权限：Doc-发文(暂未启用),All-所有,Default-管理部门,Alls-所有但不包括停用部门下的操作员"), Browsable(true)]
        public Enums.EViewRight SearchRight
        {
            // When unset, this returns Default, as the DefaultValue attribute says.
            get
            {
                if (this.ViewState["SearchRight"] != null)
                {
                    return (Enums.EViewRight)this.ViewState["SearchRight"];
                }
                else
                {
                    return Enums.EViewRight.Default;
                }
            }
            set { this.ViewState["SearchRight"] = value; }
        }

        /// <summary>
        /// 部门文本框的ID
        /// </summary>
        [DefaultValue(""), Category("NewSee属性"), IDReferenceProperty, Description("部门选择控件的ID,选择人员后自动填充部门信息到该控件中。该属性只在单选人员时才有效，属性IsSelectMore=true时该属性将不起作用"), TypeConverter(typeof(InputControlConverter)), Themeable(false), Browsable(true)]
        public string DepartmentToFill
        {
            // Holds a control ID prefix. GetFillControlArgs appends _DepartmentID and _Department
            // to it to name the inputs to fill.
            get { return this.ViewState["DepartmentToFill"] != null ? (string)this.ViewState["DepartmentToFill"] : ""; }
            set
            {
                this.ViewState["DepartmentToFill"] = value;
            }
        }

        /// <summary>
        /// 相关用户自动填充
        /// </summary>
        [DefaultValue(""), Category("NewSee属性"), Description("选择人员后需要自动填充用户的相关信息"), Browsable(true)]
        public string FillControlArgs
        {
            // GetFillControlArgs inserts this raw text inside its braces as is, so it must already
            // be valid object-member text for the script, e.g. 'Phone':'tbPhone'.
            get { return this.ViewState["FillControlArgs"] != null ? (string)this.ViewState["FillControlArgs"] : ""; }
            set { this.ViewState["FillControlArgs"] = value; }
        }

        /// <summary>
        /// 人员状态
        /// </summary>
        [DefaultValue(Enums.EUserState.IncludeResign), Category("NewSee属性"), Description("人员状态：All/Enabled/IncludeResign/IncludeDisabled。All：所有操作员可选，Enabled：禁用和离职都不可选；IncludeResign：禁用的不可选，离职的可选；IncludeDisabled：禁用的可选，离职的不可选"), Browsable(true)]
        public Enums.EUserState UserState
        {
            // Defaults to IncludeResign. Render writes the enum name in its own case inside
            // quotes, e.g. 'IncludeResign', not lower-cased like the values in GetOtherArgs.
            get { return this.ViewState["UserState"] != null ? (Enums.EUserState)this.ViewState["UserState"] : Enums.EUserState.IncludeResign; }
            set { this.ViewState["UserState"] = value; }
        }

        /// <summary>
        /// 多行输入模式
        /// </summary>
        [DefaultValue(""), Category("NewSee属性"), Description("选人框是否多行显示"), Browsable(true)]
        public TextBoxMode PersonTextMode
        {
            // Copied to the person box's TextMode; MultiLine also makes Render add
            // AutoHeight="true".
            get
            { return this.ViewState["PersonTextMode"] != null ? (TextBoxMode)this.ViewState["PersonTextMode"] : TextBoxMode.SingleLine; }
            set
            {
                this.ViewState["PersonTextMode"] = value;
            }
        }

        /// <summary>
        /// NeedInputStepNames
        /// </summary>
        [DefaultValue(""), Category("NewSee属性"), Description("流程处在指定的步骤时,必须输入该项内容,步骤名称以逗号分隔")]
        public virtual string NeedInputStepNames
        {
            get
            {
                // The pattern match sends both missing and non-string entries to the empty result.
                if (this.ViewState["NeedInputStepNames"] is string _needInputStepNames)
                {
                    // Wraps the list in commas so that every step name, first and last included,
                    // sits between commas: "Draft,Review" becomes ",Draft,Review,". A stored empty
                    // string comes back as ",", so Render still emits the attribute.
                    if (!_needInputStepNames.StartsWith(","))
                    {
                        _needInputStepNames = "," + _needInputStepNames;
                    }
                    if (!_needInputStepNames.EndsWith(","))
                    {
                        _needInputStepNames += ",";
                    }
                    return _needInputStepNames;
                }
                return "";
            }
            set
            {
                this.ViewState["NeedInputStepNames"] = value;
            }
        }
        #endregion

        #region --HTML属性--
        /// <summary>
        /// Each control instance builds these child boxes once, and this class never adds them to
        /// Controls. Render configures them and writes them itself with RenderControl.
        /// </summary>
        private XTextBox xtbxPerson = new XTextBox();
        private XTextBox xtbxAccount = new XTextBox();

        public XObteLixSelectUser()
        {

        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Puts the title on the visible child box as a DefaultTile attribute; Render sets the
            // same attribute as well.
            if (!string.IsNullOrEmpty(DefaultTitle))
            {
                xtbxPerson.Attributes.Add("DefaultTile", DefaultTitle);
            }
            base.AddAttributesToRender(writer);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The designer gets only a placeholder image, resolved against the application root.
            if (this.DesignMode)
            {
                writer.Write("<img src=\"" + this.ResolveClientUrl("~/images/bpmselectuser.gif") + "\" />");
            }
            else
            {
                // The hidden account box is written first, directly before the person box, which
                // the handler's this.previousSibling relies on. Its ID is this control's ID plus
                // _Account, e.g. picker1_Account.
                xtbxAccount.ID = this.ID + "_Account";
                xtbxAccount.CssClass = "textInputNew";
                xtbxAccount.DisableCssClass = "textInputNewDisable";
                xtbxAccount.XDataBind = this.AccountXDataBind;
                xtbxAccount.HiddenInput = true;
                xtbxAccount.ReadOnly = true;
                xtbxAccount.RenderControl(writer);

                // The person box's ID gets a _Person suffix. It keeps the two default classes
                // unless CssClass is set, in which case that class replaces both.
                xtbxPerson.ID = this.ID + "_Person";
                xtbxPerson.TextMode = PersonTextMode;
                if (string.IsNullOrEmpty(CssClass))
                    xtbxPerson.CssClass = "textInputNew SelectUser";
                else
                    xtbxPerson.CssClass = this.CssClass;
                xtbxPerson.DisableCssClass = "textInputNewDisable";
                if (PersonTextMode == TextBoxMode.MultiLine)
                    xtbxPerson.Attributes.Add("AutoHeight", "true");
                xtbxPerson.XDataBind = PersonXDataBind;
                xtbxPerson.ReadOnly = true;
                xtbxPerson.Width = this.Width;
                xtbxPerson.Attributes.Add("Bookmark", this.Bookmark.ToString());
                if (!string.IsNullOrEmpty(DefaultTitle))
                {
                    xtbxPerson.Attributes.Add("DefaultTile", this.DefaultTitle);
                }
                if (!string.IsNullOrEmpty(NeedInputStepNames))
                {
                    xtbxPerson.Attributes.Add("NeedInputStepNames", this.NeedInputStepNames);
                }

                // Both argument objects are built on every render, but the fill object is used
                // only by the single-select call.
                string fillControl = GetFillControlArgs();

                string otherArgs = GetOtherArgs();
                if (IsSelectMore)
                {
                    // With defaults, this produces
                    // fPopGreenUserMore(this.previousSibling,this,false,'IncludeResign',{'ViewRight':'default',...});
                    // the first two arguments are the account input and the person input.
                    xtbxPerson.Attributes.Add("onclick", "fPopGreenUserMore(this.previousSibling,this," + IsShowFullName.ToString().ToLower() + ",'" + UserState + "'," + otherArgs + ");");
                }
                else
                {
                    // Single-select puts the fill object between the flag and the state, e.g.
                    // fPopGreenUserMono(this.previousSibling,this,false,{},'IncludeResign',{...})
                    // when no fill settings are given.
                    xtbxPerson.Attributes.Add("onclick", "fPopGreenUserMono(this.previousSibling,this," + IsShowFullName.ToString().ToLower() + "," + fillControl + ",'" + UserState + "'," + otherArgs + ");");
                }
                xtbxPerson.RenderControl(writer);
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (!string.IsNullOrEmpty(DefaultTitle))
            {
                // PreRender runs before Render, so whenever a title is set the person box shows
                // DefaultTitle as its text.
                xtbxPerson.Text = DefaultTitle;
            }

            base.OnPreRender(e);
        }

        private string GetFillControlArgs()
        {
            // The builder starts at length 1, holding only the brace; the later Length > 1 test
            // uses this to tell whether anything was added.
            StringBuilder sb = new StringBuilder("{");

            if (!string.IsNullOrEmpty(DepartmentToFill))
            {
                sb.Append("'DepartmentID':'").Append(DepartmentToFill).Append("_DepartmentID").Append("'").Append(",");
                sb.Append("'DepartmentName':'").Append(DepartmentToFill).Append("_Department").Append("'");
            }

            // A separating comma is needed only when both the department pair and FillControlArgs
            // are present.
            if (string.IsNullOrEmpty(DepartmentToFill) || string.IsNullOrEmpty(FillControlArgs))
            {
                //无填充信息或自动填充信息为空
            }
            else
            {
                sb.Append(",");
            }

            if (!string.IsNullOrEmpty(FillControlArgs))
            {
                sb.Append(FillControlArgs);
            }

            // Example: DepartmentToFill "dept" and FillControlArgs "'Phone':'tbPhone'" give
            // {'DepartmentID':'dept_DepartmentID','DepartmentName':'dept_Department','Phone':'tbPhone','NeedFill':1}.
            // With neither set, the result is {} with no NeedFill.
            if (sb.Length > 1)//有自动填充信息
            {
                sb.Append(",'").Append("NeedFill':1");
            }
            sb.Append("}");

            return sb.ToString();
        }

        /// <summary>
        /// With everything unset, this gives
        /// {'ViewRight':'default','SearchRight':'default','IsDisplayFullName':false,'IsRolesLimit':false}.
        /// Enum names are lower-cased, and the client script matches these lower-case forms.
        /// </summary>
        private string GetOtherArgs()
        {
            StringBuilder ob = new StringBuilder("{");
            ob.Append("'ViewRight':'").Append(ViewRight.ToString().ToLower()).Append("'").Append(",");
            ob.Append("'SearchRight':'").Append(SearchRight.ToString().ToLower()).Append("'").Append(",");
            // bool.ToString gives True or False, so ToLower is what turns them into the script
            // literals true and false.
            ob.Append("'IsDisplayFullName':").Append(IsDisplayFullName.ToString().ToLower()).Append(",");
            ob.Append("'IsRolesLimit':").Append(IsRolesLimit.ToString().ToLower()).Append("");
            ob.Append("}");
            return ob.ToString();
        }
        #endregion

    }
}
