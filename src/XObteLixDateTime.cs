/*
 * A single-line TextBox that serves as a date input, with every setting kept in ViewState through
 * getters that supply a fallback when nothing is stored. The constructor seeds two CSS classes and
 * a yyyy-MM-dd pattern. Render first fills an empty Text with the current date in that pattern. It
 * then either renders the ordinary text box or, when HiddenInput is set outside the designer,
 * writes a bare hidden input. For the text box, AddAttributesToRender copies the form settings
 * into HTML attributes and adds an onclick that opens the client-side WdatePicker.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using XFormDesigner.Framework;
using XFormDesigner.Framework.UserInterface;

namespace BelteMex
{
    /// <summary>
    /// ObteLixDateTime control
    /// </summary>
    [ToolboxData("<{0}:XObteLixDateTime  runat=server></{0}:XObteLixDateTime>")]//标记控件被选择时,在工具箱中插入的标识
    [DefaultProperty("XDataBind")]//设置组件的默认属性
    public class XObteLixDateTime : TextBox
    {
        /// <summary>
        /// Every construction reapplies these defaults; values set later through the properties,
        /// for example from page markup, replace them because each property writes the same
        /// ViewState key.
        /// </summary>
        public XObteLixDateTime()
        {
            TextMode = TextBoxMode.SingleLine;
            DisableCssClass = "textInputNewDisable";
            CssClass = "textInputNew WdateBPM";

            // This pattern feeds both the default Text in Render and the dateFmt handed to the
            // picker in AddAttributesToRender.
            DateTimeType = "yyyy-MM-dd";
        }
        #region AddAttributesToRender
        //用于将组件的设定的属性写入到HTML标签中
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Everything added to Attributes here is emitted by the base call at the end, so it
            // must come before that call; empty string settings are skipped so no empty attribute
            // is written.
            if (!String.IsNullOrEmpty(XDataBind)) this.Attributes.Add("XDataBind", XDataBind);

            // Bookmark is already a string and reads as empty when unset, so the attribute appears
            // only after a bookmark name has been set.
            if (!String.IsNullOrEmpty(Bookmark.ToString())) this.Attributes.Add("Bookmark", Bookmark.ToString());

            if (!String.IsNullOrEmpty(CssClass)) this.Attributes.Add("Class", CssClass);
            // DisableCssClass is emitted as a custom attribute under its own name, not applied as
            // a class.
            if (!String.IsNullOrEmpty(DisableCssClass)) this.Attributes.Add("DisableCssClass", DisableCssClass);

            // Only a non-default alignment becomes an inline text-align style, taken from the enum
            // name, so Right yields text-align:Right.
            if (TextAlign != TextAlign.Left) this.Style.Add(HtmlTextWriterStyle.TextAlign, TextAlign.ToString());

            if (!String.IsNullOrEmpty(Express)) this.Attributes.Add("Express", Express);
            if (!String.IsNullOrEmpty(DisableExpress)) this.Attributes.Add("DisableExpress", DisableExpress);
            if (!String.IsNullOrEmpty(HiddenExpress)) this.Attributes.Add("HiddenExpress", HiddenExpress);
            if (!String.IsNullOrEmpty(Format)) this.Attributes.Add("Format", Format);

            // A double's text is never empty, so Min and Max are always written; unset values come
            // out as 0.
            if (!String.IsNullOrEmpty(Min.ToString())) this.Attributes.Add("Min", Min.ToString());
            if (!String.IsNullOrEmpty(Max.ToString())) this.Attributes.Add("Max", Max.ToString());

            // The getter has already wrapped the names in commas, so a stored a,b is written as
            // ,a,b,.
            if (!String.IsNullOrEmpty(NeedInputStepNames)) this.Attributes.Add("NeedInputStepNames", NeedInputStepNames);
            // Written without a check; an unset behaviour is written as Gray.
            this.Attributes.Add("DisableBehavior", DisableBehavior.ToString());
            // With the default pattern the handler reads
            // this.focus();WdatePicker({dateFmt:'yyyy-MM-dd'}); the pattern is inserted as-is
            // between the single quotes.
            this.Attributes.Add("onclick", "this.focus();WdatePicker({dateFmt:'" + DateTimeType.ToString() + "'});");
            base.AddAttributesToRender(writer);
        }
        #endregion
        #region Render

        /// <summary>
        /// 控件输出Html时调用的方法
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // The current date is filled in before either branch runs, so the visible box and the
            // hidden input both carry a value; with an empty DateTimeType, .NET formats the date
            // in its general format.
            if (String.IsNullOrEmpty(Text))
            {
                Text = DateTime.Now.ToString(DateTimeType);
            }
            // The designer always takes this branch, so a hidden control stays visible and
            // selectable at design time, marked only by a dotted border.
            if (this.DesignMode || !HiddenInput) // 没有设置隐藏，设定控件外观
            {
                if (HiddenInput) // 设定设计期隐藏控件外观
                    this.BorderStyle = BorderStyle.Dotted;

                // 如果没有设置隐藏，或者是在设计中
                base.Render(writer);
            }
            else // 框架运行的情况下的输出(如果设置了Hidden，隐藏)
            {
                // UniqueID becomes the name attribute, which is the key the posted value comes
                // back under.
                string s = UniqueID;

                // 注册表单验证
                if (Page != null)
                {
                    // VerifyRenderingInServerForm throws unless the control sits inside a server
                    // form, and registering the name lets event validation accept the value posted
                    // from this hand-written input.
                    Page.VerifyRenderingInServerForm(this);
                    Page.ClientScript.RegisterForEventValidation(s);
                }

                //类型固定
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");

                if (s != null)//text的name属性设置为控件UniqueID
                    writer.AddAttribute(HtmlTextWriterAttribute.Name, s);
                if (ID != null)//text的id属性设置为使用原始标识符呈现的控件元素的 ID 属性
                    writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);

                string value = Text;

                // Text was filled above, so the value attribute is left out only if the formatted
                // date itself is empty.
                if (value.Length > 0)//value设置为Text
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, value);

                //将设置的属性写入到HTML中
                if (!String.IsNullOrEmpty(XDataBind)) writer.AddAttribute("XDataBind", XDataBind);
                // Only XDataBind, Express and Format reach the hidden input; the class, range,
                // step, bookmark and picker attributes from AddAttributesToRender are not written
                // on this path.
                if (!String.IsNullOrEmpty(Express)) writer.AddAttribute("Express", Express);
                if (!String.IsNullOrEmpty(Format.ToString())) writer.AddAttribute("Format", Format.ToString());
                // The queued AddAttribute calls are written onto this tag by RenderBeginTag, so
                // they must all come before it.
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
            }
        }

        #endregion
        #region 特性
        /// <summary>
        /// IE端的样式特性
        /// </summary>
        [Category("NewSee属性")]
        [DefaultValue("")]
        public virtual string DisableCssClass
        {
            get
            {
                // A missing or non-string entry reads as empty, which AddAttributesToRender treats
                // as unset.
                string style = ViewState["DisableCssClass"] as string;
                if (style != null)
                    return style;
                else
                    return "";
            }
            set
            {
                ViewState["DisableCssClass"] = value;
            }
        }

        /// <summary>
        /// 在网页中的样式
        /// </summary>
        [Category("NewSee属性")]
        [DefaultValue("")]
        public override string CssClass
        {
            get
            {
                // Kept directly in ViewState instead of through the base implementation; unset
                // reads as empty, so the Class attribute is skipped.
                string style = ViewState["CssClass"] as string;
                if (style != null)
                    return style;
                else
                    return "";
            }
            set
            {
                ViewState["CssClass"] = value;
            }
        }
        /// <summary>
        /// 禁用时指定操作行为
        /// </summary>
        [Category("NewSee属性")]
        [DefaultValue(DisableBehavior.Gray)]
        public virtual DisableBehavior DisableBehavior
        {
            get
            {
                // Anything other than a stored DisableBehavior value reads as Gray, which matches
                // the declared default.
                object b = ViewState["DisableBehavior"];
                if (b is DisableBehavior)
                    return (DisableBehavior)b;
                else
                    return DisableBehavior.Gray;
            }
            set
            {
                ViewState["DisableBehavior"] = value;
            }
        }

        /// <summary>
        /// 只读时设置的表达式
        /// </summary>
        [Category("NewSee属性")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        public virtual string DisableExpress
        {
            get
            {
                // Unset reads as String.Empty, and AddAttributesToRender then omits the attribute.
                string s = ViewState["DisableExpress"] as string;
                return s != null ? s : String.Empty;
            }
            set
            {
                ViewState["DisableExpress"] = value;
            }
        }

        /// <summary>
        /// Express特性
        /// </summary>
        [Category("NewSee属性")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        public virtual string Express
        {
            get
            {
                // Stored under the key XFormExpress rather than the property name, so any code
                // reading ViewState directly must use that key.
                string s = ViewState["XFormExpress"] as string;
                return s != null ? s : String.Empty;
            }
            set
            {
                ViewState["XFormExpress"] = value;
            }
        }

        /// <summary>
        /// 输入控件格式化样式
        /// </summary>
        [Category("NewSee属性")]
        [Editor(typeof(XInputFormatEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        public virtual string Format
        {
            get
            {
                // Stored under the key XFormFormat; unset reads as empty.
                string s = ViewState["XFormFormat"] as string;
                return s != null ? s : String.Empty;
            }
            set
            {
                ViewState["XFormFormat"] = value;
            }
        }

        /// <summary>
        /// 隐藏时设置的表达式
        /// </summary>
        [Category("NewSee属性")]
        [Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        public virtual string HiddenExpress
        {
            get
            {
                string s = ViewState["HiddenExpress"] as string;
                return s != null ? s : String.Empty;
            }
            set
            {
                ViewState["HiddenExpress"] = value;
            }
        }

        /// <summary>
        /// 是否隐藏
        /// </summary>
        [Category("NewSee属性")]
        public bool HiddenInput
        {
            get
            {
                object o = ViewState["HiddenInput"];
                // Reads false unless a bool true has been stored, so an unset control renders as
                // the visible text box.
                return o is bool && (bool)o;
            }
            set
            {
                ViewState["HiddenInput"] = value;
            }
        }

        /// <summary>
        /// 数字输入时控件最大值
        /// <remarks>设置为0认为不限制</remarks>
        /// </summary>
        [Category("NewSee属性")]
        public virtual double Max
        {
            get
            {
                object o = ViewState["XFormMax"];
                // Unset reads as 0; the setter stores only non-negative numbers, so -1 throws
                // ArgumentOutOfRangeException and leaves the old value in place.
                return o is double ? (double)o : 0;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                ViewState["XFormMax"] = value;
            }
        }

        /// <summary>
        /// 内容最大长度
        /// </summary>
        [Category("NewSee属性")]
        public override int MaxLength
        {
            get
            {
                // Only forwards to the base implementation, so the property can carry this
                // category.
                return base.MaxLength;
            }
            set
            {
                base.MaxLength = value;
            }
        }

        /// <summary>
        /// 数字输入时控件最小值
        /// <remarks>设置为0认为不限制</remarks>
        /// </summary>
        [Category("NewSee属性")]
        public virtual double Min
        {
            get
            {
                object o = ViewState["XFormMin"];
                // Same storage rules as Max: unset is 0 and negatives throw before anything is
                // stored.
                return o is double ? (double)o : 0;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                ViewState["XFormMin"] = value;
            }
        }

        /// <summary>
        /// 对齐方式
        /// </summary>
        [Category("NewSee属性")]
        [DefaultValue(TextAlign.Left)]
        public virtual TextAlign TextAlign
        {
            get
            {
                object o = ViewState["TextAlign"];
                // Unset reads as Left, which AddAttributesToRender leaves unstyled.
                return o is TextAlign ? (TextAlign)o : TextAlign.Left;
            }
            set
            {
                ViewState["TextAlign"] = value;
            }
        }

        /// <summary>
        /// XForm中得名称
        /// </summary>
        [Category("NewSee属性")]
        [DefaultValue("")]
        [Editor(typeof(XBindEditor), typeof(UITypeEditor))]
        public virtual string XDataBind
        {
            get
            {
                string s = ViewState["XDataBind"] as string;
                return s != null ? s : String.Empty;
            }
            set
            {
                ViewState["XDataBind"] = value;
            }
        }


        [DefaultValue("")]
        [Category("NewSee属性")]
        public string DateTimeType
        {
            // Unset reads as empty; the cast expects only strings under this key.
            get { return ViewState["DateTimeType"] != null ? (string)ViewState["DateTimeType"] : ""; }
            set { ViewState["DateTimeType"] = value; }
        }

        [Description("word表单对应书签名称")]
        [DefaultValue("")]
        [Category("NewSee属性")]
        public string Bookmark
        {
            // Unset reads as empty, and the Bookmark attribute is then left out.
            get { return ViewState["Bookmark"] != null ? (string)ViewState["Bookmark"] : ""; }
            set { ViewState["Bookmark"] = value; }
        }

        /// <summary>
        /// 当流程处在指定的步骤时,必须输入该项内容
        /// </summary>
        [DefaultValue("")]
        [Category("NewSee属性")]
        [Description("流程处在指定的步骤时,必须输入该项内容,步骤名称以逗号分隔")]
        public virtual string NeedInputStepNames
        {
            get
            {
                string s = ViewState["NeedInputStepNames"] as string;

                // Stored text is wrapped in commas so each name can be matched as ,name,. For
                // example, a,b becomes ,a,b, and an empty stored string becomes a single comma.
                // Only an unset value reads as empty.
                if (s != null)
                {
                    if (!s.StartsWith(","))
                    {
                        s = "," + s;
                    }
                    if (!s.EndsWith(","))
                    {
                        s += ",";
                    }
                    return s;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                // Stored as given; the commas are added only when the value is read.
                ViewState["NeedInputStepNames"] = value;
            }
        }
        #endregion

    }
}
