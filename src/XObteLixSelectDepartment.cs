/*
 * Renders a department picker as two read-only text boxes: a hidden one bound to the department ID
 * and a visible one bound to the department name. Clicking the visible box calls a client popup
 * function. All settings live in view state and are read only during Render; in design mode a
 * placeholder image is written instead. Both boxes are built anew on every render. The ID box is
 * written first, because the click script reaches it as the name box's previous sibling.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using XFormDesigner.Framework.UserInterface;
using XFormDesigner.Framework.Web.UI;

namespace BelteMex
{
    [ToolboxData("<{0}:XObteLixSelectDepartment runat=server></{0}:XObteLixSelectDepartment>")]
    public class XObteLixSelectDepartment : System.Web.UI.WebControls.WebControl
    {
        /// <summary>
        /// Both boxes are created in Render on every non-design pass and rendered directly, without
        /// being added to Controls; they are null before the first render.
        /// </summary>
        private XTextBox xtbxDepartment;
        private XTextBox xtbxDepartmentID;

        /// <summary>
        /// word中书签的名称
        /// </summary>
        [Description("word表单对应书签名称")]
        [Browsable(true)]
        [Category("NewSee属性")]
        [DefaultValue("")]
        public string Bookmark
        {
            // Render writes this value as the visible box's Bookmark attribute, even when it is
            // empty.
            get { return ViewState["Bookmark"] != null ? (string)ViewState["Bookmark"] : ""; }
            set { ViewState["Bookmark"] = value; }
        }

        /// <summary>
        /// 该项表示绑定的XML节点
        /// </summary>
        [DefaultValue("")]
        [Browsable(true)]
        [Category("NewSee属性")]
        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        [Description("部门名称数据绑定")]
        public string DepartmentXDataBind
        {
            get { return ViewState["DepartmentXDataBind"] != null ? (string)ViewState["DepartmentXDataBind"] : ""; }
            set { ViewState["DepartmentXDataBind"] = value; }
        }

        /// <summary>
        /// 该项表示绑定的XML节点
        /// </summary>
        [Browsable(true)]
        [Category("NewSee属性")]
        [DefaultValue("")]
        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        [Description("部门ID数据绑定")]
        public string DepartmentIDXDataBind
        {
            get { return ViewState["DepartmentIDXDataBind"] != null ? (string)ViewState["DepartmentIDXDataBind"] : ""; }
            set { ViewState["DepartmentIDXDataBind"] = value; }
        }

        /// <summary>
        /// ID是否显示BPM格式
        /// </summary>
        [Browsable(true)]
        [Description("部门ID是否显示BPM格式")]
        [Category("NewSee属性")]
        [DefaultValue(true)]
        public bool IsShowBPMType
        {
            // Defaults to true when unset; Render writes it lower-cased into the click script, so
            // it arrives as a JavaScript true or false.
            get { return ViewState["IsShowBPMType"] != null ? (bool)ViewState["IsShowBPMType"] : true; }
            set { ViewState["IsShowBPMType"] = value; }
        }
        /// <summary>
        /// 是否多选
        /// </summary>
        [Category("NewSee属性")]
        [Browsable(true)]
        [Description("是否多选")]
        [DefaultValue(false)]
        public bool IsSelectMore
        {
            get { return ViewState["IsSelectMore"] != null ? (bool)ViewState["IsSelectMore"] : false; }
            set { ViewState["IsSelectMore"] = value; }
        }

        /// <summary>
        /// 是否只能选择末级部门
        /// </summary>
        [Browsable(true)]
        [Description("是否只能选择末级部门")]
        [Category("NewSee属性")]
        [DefaultValue(0)]
        public int Child
        {
            // Reads as 0 when unset; Render passes it to the popup script as a quoted string, for
            // example '0'.
            get { return ViewState["Child"] != null ? (int)ViewState["Child"] : 0; }
            set { ViewState["Child"] = value; }
        }

        /// <summary>
        /// 人员选择范围
        /// </summary>
        [DefaultValue(EViewRight.Default)]
        [Category("NewSee属性")]
        [Description("表单打印类型：comment/commentname/commentdate/commentnamedate/commentcontentnamedate/commentcontentname")]
        [Browsable(true)]
        public EViewRight ViewRight
        {
            // Render passes the member's name, not its number, so the unset default arrives as
            // 'Default' rather than 2.
            get { return ViewState["ViewRight"] != null ? (EViewRight)ViewState["ViewRight"] : EViewRight.Default; }
            set { ViewState["ViewRight"] = value; }
        }


        /// <summary>
        /// 在指定的步骤中, 需要输入验证的提示
        /// </summary>
        [Description("流程处在指定的步骤时,必须输入该项内容,步骤名称以逗号分隔")]
        [DefaultValue("")]
        [Category("NewSee属性")]
        public virtual String NeedInputStepNames
        {
            get
            {
                // Wraps the stored list in commas: "a,b" becomes ",a,b," and ",a," stays as it is.
                // When nothing is stored the result is "" and Render adds no attribute.
                string result = ViewState["NeedInputStepNames"] as string;
                if (result != null)
                {
                    if (!result.StartsWith(","))
                    {
                        result = "," + result;
                    }

                    if (!result.EndsWith(","))
                    {
                        result = result + ",";
                    }

                    return result;
                }

                return "";
            }

            set { ViewState["NeedInputStepNames"] = value; }
        }

        /// <summary>
        /// 设计时渲染区
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // At design time only the image at ~/images/bpmselectuser.gif, resolved for the
            // client, is written; no text boxes or script are produced.
            if (this.DesignMode)
            {
                //在设计器里不要有格式
                
                writer.Write(@"<img src=""" + this.ResolveClientUrl("~/images/bpmselectuser.gif") + @""" />");
            }
            else
            {


                // The hidden ID box is rendered first, with an ID made from the control's ID plus
                // "_DepartmentID", so "dept" gives "dept_DepartmentID".
                xtbxDepartmentID = new XTextBox();
                xtbxDepartmentID.ID = this.ID + "_DepartmentID";
                xtbxDepartmentID.CssClass = "textInputNew";
                xtbxDepartmentID.DisableCssClass = @"textInputNewDisable";
                xtbxDepartmentID.XDataBind = DepartmentIDXDataBind;
                xtbxDepartmentID.HiddenInput = true;
                xtbxDepartmentID.ReadOnly = true;
                xtbxDepartmentID.RenderControl(writer);

                xtbxDepartment = new XTextBox();
                xtbxDepartment.ID = this.ID + "_Department";
                // Uses the control's own CssClass when one is set; otherwise it uses the two
                // default classes.
                if (string.IsNullOrEmpty(this.CssClass))
                {
                    xtbxDepartment.CssClass = "textInputNew SelectUser";
                }
                else
                {
                    xtbxDepartment.CssClass = this.CssClass;
                }
                xtbxDepartment.DisableCssClass = @"textInputNewDisable";
                xtbxDepartment.XDataBind = DepartmentXDataBind;
                xtbxDepartment.ReadOnly = true;
                // Only the visible name box takes the control's Width; the hidden ID box keeps its
                // own.
                xtbxDepartment.Width = this.Width;

                xtbxDepartment.Attributes.Add("Bookmark", Bookmark.ToString());

                if (!string.IsNullOrEmpty(NeedInputStepNames))
                {
                    xtbxDepartment.Attributes.Add("NeedInputStepNames", NeedInputStepNames);
                }

                // IsSelectMore selects the multi-select popup function; otherwise the
                // single-select one is used.
                string funName = IsSelectMore ? "fPopDepartmentMore" : "fPopDepartmentMono";

                // For example, IsSelectMore false, IsShowBPMType true, ViewRight Default and Child
                // 0 give fPopDepartmentMono(this.previousSibling,this,true,'Default','0').
                // this.previousSibling reaches the ID box only while that box is written
                // immediately before this one.
                xtbxDepartment.Attributes.Add("onclick", funName + "(this.previousSibling,this," + this.IsShowBPMType.ToString().ToLower() + ",'" + ViewRight.ToString() + "','" + Child.ToString() + "');");

                xtbxDepartment.RenderControl(writer);
            }
        }

        /// <summary>
        /// Sent to the popup by member name through ViewRight; Default (2) is what ViewRight
        /// returns when unset.
        /// </summary>
        public enum EViewRight
        {
            Doc = 0,
            All = 1,
            Default = 2,
            Alls = 3
        }
    }
}
