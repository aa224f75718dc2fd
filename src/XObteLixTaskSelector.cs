/*
 * Lets a form user pick related workflow tasks through client script. Its settings are
 * ViewState-backed strings with defaults, and Render writes them into the page. The output is a
 * wrapper div, an empty detail list div, a hidden XTextBox that carries the bound value and names
 * the client functions that set and disable it, and a button whose attributes and onclick pass the
 * filter values to ObteLix.Form.TaskSelector.SelectFunc. In design mode only a static preview is
 * drawn. The inner controls are built during each Render and rendered directly rather than added
 * to the control tree.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using XFormDesigner.Framework;
using XFormDesigner.Framework.UserInterface;
using XFormDesigner.Framework.Web.UI;

namespace BelteMex
{
    public class XObteLixTaskSelector : WebControl
    {
        [Description("关联流程的流程类别名称")]
        [Category("NewSee属性")]
        [DefaultValue("")]
        [Browsable(true)]
        public string TaskName
        {
            get
            {
                // The filter strings default to empty and are copied as they are into attributes
                // of the selector button.
                return this.ViewState["TaskName"] != null ? (string)this.ViewState["TaskName"] : "";
            }
            set
            {
                this.ViewState["TaskName"] = value;
            }
        }
        [Browsable(true)]
        [Description("关联流程创建开始日期")]
        [DefaultValue("")]
        [Category("NewSee属性")]
        public string CreateDateBegin
        {
            get
            {
                return this.ViewState["CreateDateBegin"] != null ? (string)this.ViewState["CreateDateBegin"] : "";
            }
            set
            {
                this.ViewState["CreateDateBegin"] = value;
            }
        }
        [Description("关联流程创建结束日期")]
        [Category("NewSee属性")]
        [Browsable(true)]
        [DefaultValue("")]
        public string CreateDateEnd
        {
            get
            {
                return this.ViewState["CreateDateEnd"] != null ? (string)this.ViewState["CreateDateEnd"] : "";
            }
            set
            {
                this.ViewState["CreateDateEnd"] = value;
            }
        }

        [Category("NewSee属性")]
        [Description("按钮上显示的问题")]
        [DefaultValue("")]
        [Browsable(true)]
        public string Text
        {
            get
            {
                // The label falls back to 选择流程 when no text was set.
                return this.ViewState["Text"] != null ? (string)this.ViewState["Text"] : "选择流程";
            }
            set
            {
                this.ViewState["Text"] = value;
            }
        }
        [Browsable(true)]
        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        [Description("数据绑定字段,数据类型必须为字符型")]
        [Category("NewSee属性")]
        public string XDataBind
        {
            get
            {
                // Defaults to TaskIDs, so an unconfigured selector binds its hidden box to that
                // field.
                return (this.ViewState["XDataBind"] != null ? ((string)this.ViewState["XDataBind"]) : "TaskIDs");
            }
            set
            {
                this.ViewState["XDataBind"] = value;
            }
        }
        [Category("NewSee属性")]
        [DefaultValue("")]
        [Description("显示格式,默认为:[{pn}]{title};{}为占位符,{sn}:流水号,{title}:流程标题,{createat}:发起时间,{finishat}:批准时间,{owner}:发起人,{pn}:流程类别")]
        [Browsable(true)]
        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public string DisplayFormat
        {
            get
            {
                // Sent to the client as the DisplayFormat attribute of the hidden box;
                // [{pn}]{title} is used when nothing is set.
                return (this.ViewState["DisplayFormat"] != null ? ((string)this.ViewState["DisplayFormat"]) : "[{pn}]{title}");
            }
            set
            {
                this.ViewState["DisplayFormat"] = value;
            }
        }

        public string IsApproved
        {
            get 
            {
                // A string with default "0", inserted inside double quotes as the second argument
                // of SelectFunc.
                return (this.ViewState["IsApproved"] != null ? ((string)this.ViewState["IsApproved"]) : "0");
            }
            set
            {
                this.ViewState["IsApproved"] = value;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The designer preview shows a fixed sample line and a button labelled 选择流程, whatever
            // Text holds.
            if (this.DesignMode)
            {
                btnSelector = new Button();
                btnSelector.Text = "选择流程";
                writer.Write("<div>[流水号]流程标题</div>");
                btnSelector.RenderControl(writer);
            }
            else
            {
               
                // With ID sel1 the output holds elements sel1, sel1_DetailList and sel1_Selector,
                // and the hidden box gets ID sel1_Data. The outer div is closed at the end of this
                // branch.
                writer.Write("<div id='" + this.ID + "'> <div id='" + this.ID + "_DetailList'></div>");

                // A new box is created on each render. If ID is null, the concatenations yield ids
                // such as _Data and _Selector.
                xtbxTaskIDs = new XTextBox();
                xtbxTaskIDs.ID = this.ID + "_Data";
                xtbxTaskIDs.Attributes.Add("DisplayFormat",DisplayFormat);
                xtbxTaskIDs.XDataBind = this.XDataBind;
                xtbxTaskIDs.HiddenInput = true;
                xtbxTaskIDs.Attributes.Add("SetValueFunc", "ObteLix_Form_TaskSelector_SetValue");
                xtbxTaskIDs.Attributes.Add("SetDisableFunc", "ObteLix_Form_TaskSelector_SetDisable");
                xtbxTaskIDs.Attributes.Add("onchange", "javascript:XFormOnChange(this);");
                xtbxTaskIDs.RenderControl(writer);

                // Values are joined into the markup as they are. TaskName and the dates are
                // single-quoted attributes, and IsApproved sits in double quotes inside the
                // onclick.
                writer.Write("<input type='button' class='button' TaskName = '" + TaskName + "' CreateDateBegin = '" + CreateDateBegin + "' CreateDateEnd = '" + CreateDateEnd + "' "
                             + " onclick='ObteLix.Form.TaskSelector.SelectFunc(this,\"" + IsApproved + "\");' id='" + this.ID + "_Selector' value='" + Text + "'/>");
                writer.Write("</div> \r\n");
            }
        }

        /// <summary>
        /// Both are reassigned on every Render and carry nothing from one request to the next.
        /// </summary>
        private Button btnSelector;
        private XTextBox xtbxTaskIDs;
    }
}
