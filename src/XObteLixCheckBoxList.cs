/*
 * Extends CheckBoxList so each checkbox carries form-engine settings as HTML attributes. Render
 * copies XDataBind, Express and DisableExpress onto every list item and puts HiddenExpress,
 * NeedInputStepNames and a BookmarkType marker on the list. It also chains an XFormOnChange call
 * into each item's onclick, and the base render then calls RenderItem once per item. RenderItem
 * reuses one lazily created CheckBox, reloads it from the item each time and writes the item's
 * attributes on the input element itself. The settings are held in view state and read back as
 * empty strings when unset.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using XFormDesigner.Framework;
using XFormDesigner.Framework.UserInterface;
namespace BelteMex
{
    [
    ToolboxData("<{0}:XObteLixCheckBoxList runat=server></{0}:XObteLixCheckBoxList>"),
    DefaultProperty("XDataBind")
    ]
    public class XObteLixCheckBoxList:CheckBoxList
    {
        protected override void OnPreRender(EventArgs e)
        {
            Helper35.RegisterEnv(this.Page);
            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // An empty setting adds no attribute, so unset properties leave the items as they are.
            if (!string.IsNullOrEmpty(this.XDataBind))
            {
                foreach (ListItem li in this.Items)
                {
                    li.Attributes.Add("XDataBind", this.XDataBind);
                }
            }

            if (!string.IsNullOrEmpty(this.Express))
            {
                foreach (ListItem li in this.Items)
                {
                    li.Attributes.Add("Express", this.Express);
                }
            }

            if (!string.IsNullOrEmpty(this.DisableExpress))
            {
                foreach (ListItem li in this.Items)
                {
                    li.Attributes.Add("DisableExpress", this.DisableExpress);
                }
            }

            // These two settings go on the list's own attributes, not on each item.
            if (!string.IsNullOrEmpty(this.HiddenExpress))
            {
                this.Attributes.Add("HiddenExpress", this.HiddenExpress);
            }

            if (!string.IsNullOrEmpty(this.NeedInputStepNames))
            {
                this.Attributes.Add("NeedInputStepNames", this.NeedInputStepNames);
            }
            // This runs for every item whether or not any setting is present. The XFormOnChange
            // call and the item's existing onclick are both passed to Helper35.CombinAttr, and its
            // result replaces onclick.
            foreach (ListItem li in this.Items)
            {
                li.Attributes["onclick"] = Helper35.CombinAttr("javascript:XFormOnChange(this);", li.Attributes["onclick"]);
            }
            // Added on every render, so the list always carries BookmarkType=checkboxlist.
            this.Attributes.Add("BookmarkType", "checkboxlist");
            base.Render(writer);
        }

        protected override void RenderItem(ListItemType itemType, int repeatIndex, RepeatInfo repeatInfo, HtmlTextWriter writer)
        {
            // The same CheckBox instance renders every item, so both attribute collections are
            // cleared first; without that, an earlier item's attributes would appear on later
            // items.
            CheckBox controlToRepeat = this.ControlToRepeat;
            ListItem item = this.Items[repeatIndex];
            controlToRepeat.Attributes.Clear();//先把所有的属性清空
            controlToRepeat.InputAttributes.Clear();
            // Item attributes go into InputAttributes so they land on the input element, rather
            // than in Attributes, which CheckBox writes on an outer span.
            foreach (string s in item.Attributes.Keys) //逐个加入所有的属性
            {
                controlToRepeat.InputAttributes[s] = item.Attributes[s];
            }
            // Because the checkbox is a child of the list, using the index as ID gives each input
            // an id and name made of the list's own id plus the item index. That is the pattern
            // the base class uses to match posted values back to items by index.
            controlToRepeat.ID = repeatIndex.ToString(NumberFormatInfo.InvariantInfo);
            controlToRepeat.Text = item.Text;
            // Puts the item's Value on the input, alongside the text and checked and enabled state
            // copied from the same item.
            controlToRepeat.InputAttributes["value"] = item.Value;
            controlToRepeat.Checked = item.Selected;
            controlToRepeat.Enabled = item.Enabled;


            controlToRepeat.RenderControl(writer);

        }

        /// <summary>
        /// Created on first use and then shared by all items. Its view state is off because its
        /// state is reset from each item during every render. Adding it to Controls places it under
        /// the list, which gives it the list-derived UniqueID that RenderItem relies on.
        /// AutoPostBack, CausesValidation and ValidationGroup are copied only when it is created,
        /// so later changes on the list do not reach it.
        /// </summary>
        protected virtual CheckBox ControlToRepeat
        {
            get
            {
                if (this._controlToRepeat == null)
                {
                    this._controlToRepeat = new CheckBox();
                    this._controlToRepeat.EnableViewState = false;
                    this.Controls.Add(this._controlToRepeat);
                    this._controlToRepeat.AutoPostBack = this.AutoPostBack;
                    this._controlToRepeat.CausesValidation = this.CausesValidation;
                    this._controlToRepeat.ValidationGroup = this.ValidationGroup;
                }
                return this._controlToRepeat;
            }
        }

        #region XFormControl newsee设置绑定内容
        private CheckBox _controlToRepeat;//RenderItem在执行渲染过程中会做很多无用功（RepeatLayout.Table），
        #endregion

        #region XForm 属性
        /// <summary>
        /// 表达式
        /// </summary>
        [
        DefaultValue(""),
        Category("XForm 属性"),
        Editor(typeof(XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))
        ]
        public virtual string DisableExpress
        {
            get
            {
                string s = ViewState["DisableExpress"] as string;
                if (s != null)
                {
                    return s;
                }
                return string.Empty;
            }
            set
            {
                ViewState["DisableExpress"] = value;
            }
        }

        /// <summary>
        /// 表达式
        /// </summary>
        [
        DefaultValue(""),
        Category("XForm 属性"),
        Editor(typeof(XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))
        ]
        public virtual string Express
        {
            get
            {
                string s = ViewState["XFormExpress"] as string;
                if (s != null)
                {
                    return s;
                }
                return string.Empty;
            }
            set
            {
                ViewState["XFormExpress"] = value;
            }
        }

        /// <summary>
        /// 隐藏控制表达式
        /// </summary>
        [
        DefaultValue(""),
        Category("XForm 属性"),
        Editor(typeof(XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))
        ]
        public virtual string HiddenExpress
        {
            get
            {
                string s = ViewState["HiddenExpress"] as string;
                if (s != null)
                {
                    return s;
                }
                return string.Empty;
            }
            set
            {
                ViewState["HiddenExpress"] = value;
            }
        }

        /// <summary>
        /// 空间所绑定的项目
        /// </summary>
        [
        DefaultValue(""),
        Category("XForm 属性"),
        Editor(typeof(XBindEditor), typeof(System.Drawing.Design.UITypeEditor))
        ]
        public virtual string XDataBind
        {
            get
            {
                string s = ViewState["XDataBind"] as string;
                if (s != null)
                {
                    return s;
                }
                return string.Empty;
            }
            set
            {
                ViewState["XDataBind"] = value;
            }
        }
        #endregion

        /// <summary>
        /// 需要处理的步骤名
        /// </summary>
        [
        DefaultValue(""),
        Category("NewSee属性"),
        Description("流程处在指定的步骤时,必须输入该项内容,步骤名称以逗号分隔")
        ]
        public virtual string NeedInputStepNames
        {
            // Wraps the stored list in commas. "StepA,StepB" reads back as ",StepA,StepB,", and an
            // already wrapped value is returned unchanged. A stored empty string reads back as ","
            // and an unset value as "".
            get
            {
                string s = ViewState["NeedInputStepNames"] as string;
                if (s != null)
                {
                    if (!s.StartsWith(","))
                    {
                        s = "," + s;
                    }
                    if (!s.EndsWith(","))
                    {
                        s = s + ",";
                    }
                    return s;
                }
                return "";
            }
            set
            {
                ViewState["NeedInputStepNames"] = value;
            }
        }
    }
}
