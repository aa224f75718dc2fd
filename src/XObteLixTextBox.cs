/*
 * A multiline text box for the form designer that keeps its form-specific settings in ViewState
 * and passes them to client script as custom HTML attributes. The constructor sets the visible
 * defaults. OnPreRender calls Helper35.CheckHeader and Helper35.RegisterEnv and fills an empty
 * Text from DefaultTitle. AddAttributesToRender turns each non-empty setting into an attribute
 * before the base class writes the attribute collection. Render either lets the base TextBox draw
 * the editor or, when HiddenInput is set outside the designer, writes a hidden input by hand that
 * carries only value, name, id, XDataBind, Express and Format.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using XFormDesigner.Framework;
using XFormDesigner.Framework.Web.UI;
using XFormDesigner.Framework.UserInterface;
using System.Drawing.Design;
using System.Web;

namespace BelteMex
{
    [ToolboxData("<{0}:XObteLixTextBox  runat=server></{0}:XObteLixTextBox>"), DefaultProperty("XDataBind")]
    [TypeConverter(typeof(XObteLixTextBoxConverter))]
    public class XObteLixTextBox : TextBox
    {
        /// <summary>
        /// These defaults go through ViewState-backed properties, so values from markup or the
        /// designer applied after construction replace them.
        /// </summary>
        public XObteLixTextBox()
        {
            TextMode = TextBoxMode.MultiLine;
            DisableCssClass = "textInputNewDisable row1";
            CssClass = "textInputNew row1";
            AutoHeight = false;
            MaxLength = 20;
            this.DisableBehavior = DisableBehavior.Disable;
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Every attribute is added before the base call at the end, because that call is what
            // writes the Attributes collection out.
            if (!string.IsNullOrEmpty(this.XDataBind))
                this.Attributes.Add("XDataBind", this.XDataBind);
            // Bookmark is already a string and reads as empty when unset, so the attribute appears
            // only once a bookmark name is set.
            if (!string.IsNullOrEmpty(this.Bookmark.ToString()))
                this.Attributes.Add("Bookmark", this.Bookmark.ToString());
            // AutoHeight is emitted when the flag is true, or for a multiline box whose class
            // contains row2 or row3. With the constructor's class textInputNew row1 nothing is
            // added; with textInputNew row3 the attribute reads True even though the flag is
            // false.
            if ((AutoHeight) || (TextMode == TextBoxMode.MultiLine && 
                (CssClass.IndexOf("row2") > -1 || CssClass.IndexOf("row3") > -1)))
                Attributes.Add("AutoHeight", "True");
            // The prompt text goes out under the attribute name DefaultTile.
            if(!string .IsNullOrEmpty (DefaultTitle))
                Attributes.Add("DefaultTile", DefaultTitle);
            // CssClass is overridden to live in ViewState instead of the base style, so the class
            // is written here as a plain attribute.
            if (!string.IsNullOrEmpty(this.CssClass))
                this.Attributes.Add("Class", this.CssClass);
            if (!string.IsNullOrEmpty(this.DisableCssClass))
                this.Attributes.Add("DisableCssClass", this.DisableCssClass); 
            // Left is the default and adds nothing; Right, for example, adds a text-align style
            // whose value is Right.
            if (this.TextAlign != System.Web.UI.WebControls.TextAlign.Left)
            {
                base.Style.Add(HtmlTextWriterStyle.TextAlign, this.TextAlign.ToString());
            }
           
            if (!string.IsNullOrEmpty(this.Express))
                this.Attributes.Add("Express", this.Express);
            if (!string.IsNullOrEmpty(this.DisableExpress))
                this.Attributes.Add("DisableExpress", this.DisableExpress);
            if (!string.IsNullOrEmpty(this.HiddenExpress))
                this.Attributes.Add("HiddenExpress", this.HiddenExpress);
            if (!string.IsNullOrEmpty(this.Format))
                this.Attributes.Add("Format", this.Format);
            // A double never formats to an empty string, so Min and Max are always written, as 0
            // when unset.
            if (!string.IsNullOrEmpty(this.Min.ToString()))
                this.Attributes.Add("Min", this.Min.ToString());
            if (!string.IsNullOrEmpty(this.Max.ToString()))
                this.Attributes.Add("Max", this.Max.ToString());
            // Written in the comma-wrapped form that the getter returns.
            if (!string.IsNullOrEmpty(this.NeedInputStepNames))
                this.Attributes.Add("NeedInputStepNames", this.NeedInputStepNames);
            // Written on every render, using the enum member name.
            Attributes.Add("DisableBehavior", this.DisableBehavior.ToString());            

            base.AddAttributesToRender(writer);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Both helpers receive the page before the base PreRender runs.
            Helper35.CheckHeader(Page);
            Helper35.RegisterEnv(Page);

            // An empty Text is filled with DefaultTitle when one is set.
            if (!string.IsNullOrEmpty(DefaultTitle) && string.IsNullOrEmpty(Text))
                Text = DefaultTitle;

            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // In the designer the box always renders as a normal editor, so it can be seen and
            // edited there; a hidden box is marked with a dotted border.
            if (this.DesignMode || !HiddenInput)
            {
                if (HiddenInput)
                {
                    BorderStyle = System.Web.UI.WebControls.BorderStyle.Dotted;
                }
                base.Render(writer);
                
            }
            else
            {
                // This branch builds the input by hand, so the Attributes collection, class, style
                // and the other settings from AddAttributesToRender are not written.
                string uniqueID = this.UniqueID;

                if (Page != null)
                {
                    // VerifyRenderingInServerForm throws when the control is not inside a
                    // server-side form, and registering the unique ID lets event validation accept
                    // the posted value.
                    Page.VerifyRenderingInServerForm(this);
                    Page.ClientScript.RegisterForEventValidation(uniqueID);
                }

                writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");

                if (uniqueID != null)
                {
                    // The name is the UniqueID, so on postback the posted value is matched to this
                    // control.
                    writer.AddAttribute(HtmlTextWriterAttribute.Name, uniqueID);
                }

                // An id is written only when ID is set, using ClientID so that it matches the id
                // the page generates for the control.
                if (this.ID != null)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);
                }

                string text = Text;

                // An empty Text writes no value attribute at all.
                if (text.Length > 0)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, text);
                }
                
                if (!string.IsNullOrEmpty(this.XDataBind))
                {
                    writer.AddAttribute("XDataBind", this.XDataBind);
                }

                if (!string.IsNullOrEmpty(this.Express))
                {
                    writer.AddAttribute("Express", this.Express);
                }

                // Format is already a string, so ToString leaves it unchanged.
                if (!string.IsNullOrEmpty(this.Format.ToString()))
                {
                    writer.AddAttribute("Format", this.Format.ToString());
                }

                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
            }
        }
        [DefaultValue(default(DisableBehavior)), Category("NewSee属性")]
        public virtual DisableBehavior DisableBehavior
        {
            get
            {
                // A stored value of any other type, or no value, yields the enum default.
                object o = this.ViewState["DisableBehavior"];
                if (o is DisableBehavior)
                    return (DisableBehavior)o;

                return default(DisableBehavior);
            }

            set
            {
                this.ViewState["DisableBehavior"] = value;
            }
        }
        [DefaultValue(""), Category("NewSee属性")]
        public virtual string DisableCssClass
        {
            get
            {
                // Missing entries read as empty, which AddAttributesToRender takes as "write no
                // attribute".
                string result = this.ViewState["DisableCssClass"] as string;
                if (result != null)
                {
                    return result;
                }
                return "";
            }
            set
            {
                this.ViewState["DisableCssClass"] = value;
            }
        }

        [DefaultValue(""), Category("NewSee属性")]
        public override string CssClass
        {
            get
            {
                // This never touches ControlStyle, so the base rendering does not emit the class
                // on its own.
                string result = this.ViewState["CssClass"] as string;
                if (result != null)
                {
                    return result;
                }
                return "";
            }
            set
            {
                this.ViewState["CssClass"] = value;
            }
        }

        [Editor(typeof(XExpressEditor), typeof(UITypeEditor)), DefaultValue(""), Category("NewSee属性")]
        public virtual string DisableExpress
        {
            get
            {
                string express = this.ViewState["DisableExpress"] as string;
                if (express != null)
                {
                    return express;
                }
                return string.Empty;
            }
            set
            {
                this.ViewState["DisableExpress"] = value;
            }
        }
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor)), DefaultValue(""), Category("NewSee属性")]
        public virtual string Express
        {
            get
            {
                // The ViewState key is XFormExpress, not the property name, and Format, Max and
                // Min also use XForm-prefixed keys. Renaming a key would drop values already
                // stored under the old one.
                string express = this.ViewState["XFormExpress"] as string;
                if (express != null)
                {
                    return express;
                }
                return string.Empty;
            }
            set
            {
                this.ViewState["XFormExpress"] = value;
            }
        }

        [Editor(typeof(XInputFormatEditor), typeof(UITypeEditor)), DefaultValue(""), Category("NewSee属性")]
        public virtual string Format
        {
            get
            {
                string format = this.ViewState["XFormFormat"] as string;
                if (format != null)
                {
                    return format;
                }
                return string.Empty;
            }
            set
            {
                this.ViewState["XFormFormat"] = value;
            }
        }

        [Editor(typeof(XExpressEditor), typeof(UITypeEditor)), DefaultValue(""), Category("NewSee属性")]
        public virtual string HiddenExpress
        {
            get
            {
                string express = this.ViewState["HiddenExpress"] as string;
                if (express != null)
                {
                    return express;
                }
                return string.Empty;
            }
            set
            {
                this.ViewState["HiddenExpress"] = value;
            }
        }
        [Category("NewSee属性")]
        public bool HiddenInput
        {
            get
            {
                // False unless a bool true has been stored.
                object o = this.ViewState["HiddenInput"];
                return ((o is bool) && ((bool)o));
            }
            set
            {
                this.ViewState["HiddenInput"] = value;
            }
        }

        [Category("NewSee属性")]
        public virtual double Max
        {
            set
            {
                // A negative limit is rejected with ArgumentOutOfRangeException, and a stored
                // value that is not a double reads back as 0.
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                this.ViewState["XFormMax"] = value;
            }
            get
            {
                object o = this.ViewState["XFormMax"];
                if (o is double)
                {
                    return (double)o;
                }
                return 0.0;
            }
        }

        /// <summary>
        /// The override adds only the designer category; storage stays with the base TextBox.
        /// </summary>
        [Category("NewSee属性")]
        public override int MaxLength
        {
            get
            {
                return base.MaxLength;
            }
            set
            {
                base.MaxLength = value;
            }
        }

        [Category("NewSee属性")]
        public virtual double Min
        {
            set
            {
                // Same rule as Max: negative values throw and an unset value reads as 0. Nothing
                // here relates Min to Max.
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                this.ViewState["XFormMin"] = value;
            }
            get
            {
                object o = this.ViewState["XFormMin"];
                if (o is double)
                {
                    return (double)o;
                }
                return 0.0;
            }
        }
        [Category("NewSee属性")]
        [DefaultValue(TextAlign.Left)]
        public virtual TextAlign TextAlign
        {
            set
            {
                this.ViewState["TextAlign"] = value;
            }
            get
            {
                // An unset or non-TextAlign entry reads as Left, which AddAttributesToRender
                // skips.
                object o = this.ViewState["TextAlign"];
                if (o is TextAlign)
                {
                    return (TextAlign)o;
                }
                return TextAlign.Left;
            }
        }

        [Editor(typeof(XBindEditor), typeof(UITypeEditor)), Category("NewSee属性"), DefaultValue("")]
        public virtual string XDataBind
        {
            get
            {
                string result = this.ViewState["XDataBind"] as string;
                if (result != null)
                {
                    return result;
                }
                return string.Empty;
            }
            set
            {
                this.ViewState["XDataBind"] = value;
            }
        }

        [Category("NewSee属性"), Editor(typeof(XBindEditor), typeof(UITypeEditor)),
        Description("输入提示内容"), DefaultValue("")]
        public virtual string DefaultTitle
        {
            get
            {
                string result = this.ViewState["DefaultTitle"] as string;
                if (result != null)
                {
                    return result;
                }
                return string.Empty;
            }
            set
            {
                this.ViewState["DefaultTitle"] = value;
            }
        }
        [DefaultValue(false), Category("NewSee属性"), Description("是否自动计算高度。选择是输入框的高度会根据内容自动调整")]
        public bool AutoHeight
        {
            get
            {
                // The stored entry is cast straight to bool, so only bool values may be stored
                // under this key.
                return (this.ViewState["AutoHeight"] != null ? ((bool)this.ViewState["AutoHeight"]) : false);
            }
            set
            {
                this.ViewState["AutoHeight"] = value;
            }
        }

        [Description("word表单对应书签名称"), Category("NewSee属性"), DefaultValue("")]
        public string Bookmark
        {
            get
            {
                // Returns empty when unset, which keeps the empty check in AddAttributesToRender
                // working.
                return (this.ViewState["Bookmark"] != null ? (string)this.ViewState["Bookmark"] : "");
            }
            set
            {
                this.ViewState["Bookmark"] = value;
            }
        }
        [Description("流程处在指定的步骤时,必须输入该项内容,步骤名称以逗号分隔")]
        [Category("NewSee属性")]
        [DefaultValue("")]
        public virtual string NeedInputStepNames
        {
            get
            {
                // A stored list is wrapped in commas: A,B becomes ,A,B, and ,A, stays as it is. A
                // stored empty string becomes a single comma, which is then written as an
                // attribute.
                string result = this.ViewState["NeedInputStepNames"] as string;
                if (result != null)
                {
                    if (!result.StartsWith(","))
                    {
                        result = "," + result;
                    }
                    if (!result.EndsWith(","))
                    {
                        result += ",";
                    }
                    return result;
                }
                // Only an unset value reads as empty, and that suppresses the attribute.
                return "";
            }
            set
            {
                this.ViewState["NeedInputStepNames"] = value;
            }
        }
    }


}
