/*
 * Renders a radio button list whose items carry extra form attributes for client script. The
 * string properties keep their values in view state. Render copies the non-empty ones onto every
 * item or onto the list, and chains a change handler onto each item's click. It then calls the
 * base list, which in turn calls RenderItem once per item. RenderItem draws every item with the
 * single RadioButton from ControlToRepeat, so it resets that button's state before each item.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using XFormDesigner.Framework.UserInterface;
using XFormDesigner.Framework;

namespace BelteMex
{
    /// <summary>
    /// DefaultProperty makes XDataBind the property a designer selects first; ToolboxData is the
    /// tag written when the control is dropped from the toolbox.
    /// </summary>
    [
        DefaultProperty("XDataBind"),
        ToolboxData("<{0}:XObteLixRadioButtonList runat=server></{0}:XObteLixRadioButtonList>")
    ]
    public class XObteLixRadioButtonList : RadioButtonList
    {
        /// <summary>
        /// Backing field for ControlToRepeat: null until the first item is rendered, then the same
        /// instance serves every item.
        /// </summary>
        private RadioButton _controlToRepeat;

        /// <summary>
        /// Helper35.RegisterEnv is given the page during pre-render, before any of the list's
        /// markup is written.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            Helper35.RegisterEnv(this.Page);
            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // XDataBind, Express and DisableExpress go onto each ListItem so that RenderItem can
            // later copy them onto that item's input tag; an empty value adds nothing.
            if (!string.IsNullOrEmpty(XDataBind))
            {
                foreach (ListItem item in Items)
                {
                    item.Attributes.Add("XDataBind", XDataBind);
                }
            }

             if (!string.IsNullOrEmpty(Express))
             {
                 foreach (ListItem item in Items)
                 {
                     item.Attributes.Add("Express", Express);
                 }
             }

             if (!string.IsNullOrEmpty(DisableExpress))
             {
                 foreach (ListItem item in Items)
                 {
                     item.Attributes.Add("DisableExpress", DisableExpress);
                 }
             }

             // HiddenExpress and NeedInputStepNames are added to the list's own attributes, so
             // they are written once with the list rather than with each radio button.
             if (!string.IsNullOrEmpty(HiddenExpress))
             {
                 this.Attributes.Add("HiddenExpress", HiddenExpress);
             }

             if (!string.IsNullOrEmpty(NeedInputStepNames))
             {
                 this.Attributes.Add("NeedInputStepNames", NeedInputStepNames);
             }

            // Runs for every item whatever the properties hold: Helper35.CombinAttr receives the
            // XFormOnChange call together with any onclick the item already had, and its result
            // replaces that onclick.
            foreach (ListItem item in Items)
            {
                item.Attributes["onclick"] = Helper35.CombinAttr("javascript:XFormOnChange(this);", item.Attributes["onclick"]);
            }


            // This attribute and those above must be added before base.Render, which is where they
            // are written out.
            this.Attributes.Add("BookmarkType", "radiolist");
            base.Render(writer);
        }

        /// <summary>
        /// Called by the base list's rendering for each item index; the item attributes set in
        /// Render reach the page only here, when they are copied onto the button.
        /// </summary>
        protected override void RenderItem(ListItemType itemType, int repeatIndex,
                                          RepeatInfo repeatInfo, HtmlTextWriter writer)
        {
            RadioButton radioButton = ControlToRepeat;

            ListItem item = Items[repeatIndex];

            // Clears the attributes left over from the previous item, because the same control
            // instance is reused for every index.
            radioButton.Attributes.Clear();
            radioButton.InputAttributes.Clear();

            // Copying into InputAttributes puts each item key, such as XDataBind or onclick, on
            // the rendered input tag itself.
            foreach (string key in item.Attributes.Keys)
            {
                radioButton.InputAttributes[key] = item.Attributes[key];
            }

            // The ID is the index in invariant digits, so index 3 gives "3" whatever the current
            // culture.
            radioButton.ID = repeatIndex.ToString(NumberFormatInfo.InvariantInfo);
            radioButton.Text = item.Text;
            // The value goes into Attributes, not InputAttributes, and is cleared and set again
            // for every item.
            radioButton.Attributes["value"] = item.Value;
            // Checked, Enabled and TextAlign are assigned for every item so that nothing carries
            // over from the previous index on the shared button.
            radioButton.Checked = item.Selected;
            radioButton.Enabled = item.Enabled;
            radioButton.TextAlign = this.TextAlign;

            radioButton.RenderControl(writer);
        }

        /// <summary>
        /// Creates the shared button on first use. AutoPostBack, CausesValidation and
        /// ValidationGroup are copied from the list only at that moment, so the button does not see
        /// later changes to them.
        /// </summary>
        protected virtual RadioButton ControlToRepeat
        {
            get
            {
                if (_controlToRepeat == null)
                {
                    _controlToRepeat = new RadioButton();

                    _controlToRepeat.EnableViewState = false;

                    // Adding the button to Controls gives it the list as its parent before it
                    // renders.
                    Controls.Add(_controlToRepeat);

                    _controlToRepeat.AutoPostBack = this.AutoPostBack;
                    _controlToRepeat.CausesValidation = this.CausesValidation;
                    _controlToRepeat.ValidationGroup = this.ValidationGroup;
                }

                return _controlToRepeat;
            }
        }

        /// <summary>
        /// 禁用表达式
        /// </summary>
        [System.ComponentModel.Editor(typeof(XFormDesigner.Framework.UserInterface.XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Category("XForm 属性")]
        public virtual string DisableExpress
        {
            get
            {
                // Each string property returns an empty string when its view state entry is unset,
                // so Render's IsNullOrEmpty checks never meet null.
                String s = (String)ViewState["DisableExpress"];
                if (s != null)
                    return s;
                else
                    return String.Empty;
            }
            set { ViewState["DisableExpress"] = value; }
        }

        /// <summary>
        /// 表达式
        /// </summary>
        [System.ComponentModel.Editor(typeof(XFormDesigner.Framework.UserInterface.XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Category("XForm 属性")]
        public virtual string Express
        {
            get
            {
                // The value is stored under the key XFormExpress, not Express; any code that reads
                // view state directly must use that key.
                String s = (String)ViewState["XFormExpress"];
                if (s != null)
                    return s;
                else
                    return String.Empty;
            }
            set { ViewState["XFormExpress"] = value; }
        }

        /// <summary>
        /// 隐藏表达式
        /// </summary>
        [System.ComponentModel.Editor(typeof(XFormDesigner.Framework.UserInterface.XExpressEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Category("XForm 属性")]
        public virtual string HiddenExpress
        {
            get
            {
                String s = (String)ViewState["HiddenExpress"];
                if (s != null)
                    return s;
                else
                    return String.Empty;
            }
            set { ViewState["HiddenExpress"] = value; }
        }
        /// <summary>
        /// 绑定的XML节点
        /// </summary>
        [System.ComponentModel.Editor(typeof(XFormDesigner.Framework.UserInterface.XBindEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Category("XForm 属性")]
        public virtual string XDataBind
        {
            get
            {
                String s = (String)ViewState["XDataBind"];
                if (s != null)
                    return s;
                else
                    return String.Empty;
            }
            set { ViewState["XDataBind"] = value; }
        }
        /// <summary>
        /// 如果放在BPM的表单中，流程处在某个步骤时，必须输入该控件的值
        /// </summary>
        [System.ComponentModel.Category("NewSee属性")]
        [System.ComponentModel.DefaultValue("")]
        public virtual string NeedInputStepNames
        {
            get
            {
                // Returns "" when unset; Render passes the value to the list's NeedInputStepNames
                // attribute unchanged.
                String s = (String)ViewState["NeedInputStepNames"];
                if (s != null)
                    return s;
                else
                    return "";
            }
            set { ViewState["NeedInputStepNames"] = value; }
        }
    }
}
