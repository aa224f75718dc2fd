/*
 * A multi-line text box for the form designer that keeps its designer settings (binding,
 * expressions, format, range, CSS classes, step names) in view state. It writes each non-empty
 * setting as an extra HTML attribute on the rendered element. The constructor sets multi-line
 * mode, two CSS classes, a length of 20 and the Disable behavior. AddAttributesToRender copies the
 * settings into Attributes before the base TextBox writes them, and OnPreRender puts DefaultTitle
 * into an empty Text. When HiddenInput is set, Render at run time bypasses the base TextBox and
 * writes a bare hidden input that carries only the text and three of the settings.
 */
using System;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using XFormDesigner.Framework.UserInterface;
using XFormDesigner.Framework;

namespace BelteMex
{
	[
	ToolboxData("<{0}:XObteLixTextBoxV2  runat=server></{0}:XObteLixTextBoxV2>"),
   	DefaultProperty("XDataBind")
	]
	public class XObteLixTextBoxV2 : TextBox
	{
        /// <summary>
        /// With these defaults neither AutoHeight nor the row2/row3 class test holds, so no
        /// AutoHeight attribute is written until one of them changes.
        /// </summary>
        public XObteLixTextBoxV2()
        {
            this.TextMode = TextBoxMode.MultiLine;
            this.DisableCssClass = "textInputNewDisable row1";
            this.CssClass = "textInputNew row1";
			this.AutoHeight = false;
			this.MaxLength=20;
			this.DisableBehavior = DisableBehavior.Disable;
        }
		[Category("NewSee属性"),DefaultValue(default(DisableBehavior))]
		public virtual DisableBehavior DisableBehavior
		{
			get
			{
				// A missing or non-enum view-state entry yields default(DisableBehavior); the
				// constructor stores Disable, so a new instance reports Disable.
				Object o = ViewState["DisableBehavior"];
				return (o is DisableBehavior) ? (DisableBehavior)o : default(DisableBehavior);
			}
			set
			{
				ViewState["DisableBehavior"]=value;
			}
		}
	
		//属性：禁用风格
		[Category("NewSee属性"),DefaultValue("")]
		public virtual string DisableCssClass
		{
			get
			{
				// Like the other string settings here, a missing entry reads as an empty string,
				// never null, so the IsNullOrEmpty checks in AddAttributesToRender treat unset and
				// blank alike.
				string result=ViewState["DisableCssClass"] as string;
				return (result!=null)?result:"";
			}
			set
			{
				ViewState["DisableCssClass"]=value;
			}
		}

		//属性：风格
		[Category("NewSee属性"),DefaultValue("")]
		public override string CssClass
		{
			get
			{
				// CssClass is kept under its own view-state key and is written out as a Class
				// attribute in AddAttributesToRender.
				string result=ViewState["CssClass"] as string;
				return (result!=null)?result:"";
			}
			set
			{
				ViewState["CssClass"]=value;
			}
		}

		//属性：禁用表达式
		[Category("NewSee属性"), DefaultValue("")]
		[Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
		public virtual string DisableExpress
		{
			get
			{
				string result=ViewState["DisableExpress"] as string;
				return (result!=null)?result:string.Empty;
			}
			set
			{
				ViewState["DisableExpress"]=value;
			}
		}

		//属性：输入限制表达式
		[Category("NewSee属性"), DefaultValue("")]
		[Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
		public virtual string Express
		{
			get
			{
				// The value is stored under the key XFormExpress, but the rendered attribute is
				// still named Express.
				string result=ViewState["XFormExpress"] as string;
				return (result!=null)?result:string.Empty;
			}
			set
			{
				ViewState["XFormExpress"]=value;
			}
		}

		//属性：输入格式
		[Category("NewSee属性"),DefaultValue("")]
		[Editor(typeof(XInputFormatEditor),typeof(UITypeEditor))]
		public virtual string Format
		{
			get
			{
				string result=ViewState["XFormFormat"] as string;
				return (result!=null)?result:string.Empty;
			}
			set
			{
				ViewState["XFormFormat"]=value;
			}
		}

		//属性：隐藏表达式
		[Category("NewSee属性"), DefaultValue("")]
		[Editor(typeof(XExpressEditor), typeof(UITypeEditor))]
		public virtual string HiddenExpress
		{
			get
			{
				string result=ViewState["HiddenExpress"] as string;
				return (result!=null)?result:string.Empty;
			}
			set
			{
				ViewState["HiddenExpress"]=value;
			}
		}
		
		//属性：隐藏
		[Category("NewSee属性")]
		public bool HiddenInput
		{
			
			get
			{
				// Reads false unless a bool true was stored.
				Object o = ViewState["HiddenInput"];
				return (o is bool) && (bool)o;
			}
			set
			{
				ViewState["HiddenInput"]=value;
			}
		}

		//属性：表单元素允许取值最大范围
		[Category("NewSee属性")]
		public virtual double Max
		{
			get
			{
				// Reads 0 when unset, so an untouched control still renders Max="0".
				Object o = ViewState["XFormMax"];
				return (o is double)?(double)o:0;				
			}
			set
			{
				// Negative limits are rejected at set time, so view state holds only values of
				// zero or more, for both Max and Min.
				if (value < 0) throw new ArgumentOutOfRangeException("value");
				ViewState["XFormMax"]=value;
			}
		}
		//属性：最大字符数
		[Category("NewSee属性")]
		public override int MaxLength
		{
			get
			{
				// Passes straight through to TextBox; the constructor's value of 20 applies until
				// the page sets another.
				return base.MaxLength;
			}
			set
			{
				base.MaxLength=value;
			}
		}

		//属性：表单元素允许取值最小范围
		[Category("NewSee属性")]
		public virtual double Min
		{
			get
			{

				Object o = ViewState["XFormMin"];
				return (o is double)?(double)o:0;				
			}
			set
			{
				if (value < 0) throw new ArgumentOutOfRangeException("value");
				ViewState["XFormMin"]=value;
			}
		}

	
		
		//属性：文本对齐
		[Category("NewSee属性"),DefaultValue(TextAlign.Left)]
		public virtual TextAlign TextAlign
		{
			get
			{
				Object o = ViewState["TextAlign"];
				// Left is both the unset value and the only value that adds no style in
				// AddAttributesToRender.
				return (o is TextAlign) ? (TextAlign)o : TextAlign.Left;
			}
			set
			{
				ViewState["TextAlign"]=value;
			}
		}


		//属性：数据绑定的字段名数组。
		//格式: ~/tablename.fieldname,~/tablename.fieldname。用逗号分隔
		[Editor(typeof(XBindEditor), typeof(UITypeEditor))]
		[Category("NewSee属性"),DefaultValue("")]
		public virtual string XDataBind
		{
			get
			{
				string result=ViewState["XDataBind"] as string;
				return (result!=null)?result:string.Empty;
			}
			set
			{
				ViewState["XDataBind"]=value;
			}
		}

		//属性：输入提示内容
		[Category("NewSee属性"),DefaultValue("")]
		[Editor(typeof(XBindEditor), typeof(UITypeEditor)),Description("输入提示内容")]
		public virtual string DefaultTitle
		{

			get
			{
				string result=ViewState["DefaultTitle"] as string;
				return (result!=null)?result:string.Empty;
			}
			set
			{
				ViewState["DefaultTitle"]=value;
			}
		}

		//属性：自动计算高度
		[Category("NewSee属性"),Description("是否自动计算高度。选择是输入框的高度会根据内容自动调整"),DefaultValue(false)]
		public bool AutoHeight
		{

			get
			{
				// A stored value is cast directly to bool; anything stored through the setter is a
				// bool.
				return (ViewState["AutoHeight"])!=null?(bool)ViewState["AutoHeight"]:false;
			}
			set
			{
				ViewState["AutoHeight"]=value;
			}
		}

		//word书签名称
        [Category("NewSee属性"), Description("word表单对应书签名称"), DefaultValue("")]
		public string Bookmark
		{
			get
			{
				return (ViewState["Bookmark"])!=null?(string)ViewState["Bookmark"]:"";
			}
			set
			{
				ViewState["Bookmark"]=value;
			}
		}
        

        //需要输入批示的步骤名称
        [DefaultValue(""), Category("NewSee属性"), Description("流程处在指定的步骤时,必须输入该项内容,步骤名称以逗号分隔")]
        public virtual string NeedInputStepNames
        {
            get
            {
                // The stored list is wrapped in commas so each name sits between commas; for
                // example "Draft,Review" reads back as ",Draft,Review,", and a stored empty string
                // reads back as a single ",".
                string result = ViewState["NeedInputStepNames"] as string;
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
                // Only an unset value reads as empty, which lets AddAttributesToRender skip the
                // attribute.
                return "";
            }
            set
            {
                ViewState["NeedInputStepNames"] = value;
            }
        }

		//计数器要使用的加减量
		[DefaultValue("")]
		[Category("NewSee属性")]
		[Description("计数器加减增量值,设置值时当作计数器使用")]
		public virtual string  AddReduceNum
		{
			get
			{
				return (ViewState["AddReduceNum"])!=null?(string)ViewState["AddReduceNum"]:"";
			}
			set
			{
				ViewState["AddReduceNum"]=value;
			}
		}               

        //输出
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Each setting is added to Attributes before the base call, which writes that
            // collection into the tag along with the standard TextBox attributes.
            if (!string.IsNullOrEmpty(this.XDataBind))
            {
                this.Attributes.Add("XDataBind", XDataBind);
            }

            if (!string.IsNullOrEmpty(this.Bookmark.ToString()))
            {
                this.Attributes.Add("Bookmark", this.Bookmark.ToString());
            }
            // AutoHeight is forced on for a multi-line box whose class contains row2 or row3; for
            // example CssClass "textInputNew row2" renders AutoHeight="True" even with the
            // property false. IndexOf is a plain substring test, so a class such as row20 also
            // matches.
            if (this.AutoHeight==true || 
				(this.TextMode == TextBoxMode.MultiLine && (this.CssClass.IndexOf("row2") > -1 || this.CssClass.IndexOf("row3") > -1)))
            {
                this.Attributes.Add("AutoHeight", "True");
            }
            if (!string.IsNullOrEmpty(this.DefaultTitle))
            {
                this.Attributes.Add("DefaultTile", this.DefaultTitle);
            }
            if (!string.IsNullOrEmpty(this.CssClass))
            {
                this.Attributes.Add("Class", this.CssClass );
            }
			if (!string.IsNullOrEmpty(this.DisableCssClass))
			{
				this.Attributes.Add("DisableCssClass", this.DisableCssClass );
			}
			if (this.TextAlign != TextAlign.Left)
			{
				this.Style.Add(HtmlTextWriterStyle.TextAlign,this.TextAlign.ToString());
			}
			
			if (!string.IsNullOrEmpty(this.Express))
			{
				this.Attributes.Add("Express", this.Express);
			}
			if (!string.IsNullOrEmpty(this.DisableExpress))
			{
				this.Attributes.Add("DisableExpress", this.DisableExpress);
			}

			if (!string.IsNullOrEmpty(this.HiddenExpress))
			{
				this.Attributes.Add("HiddenExpress", this.HiddenExpress);
			}
			if (!string.IsNullOrEmpty(this.Format))
			{
				this.Attributes.Add("Format", this.Format);
			}			
			// A double's string is never empty, so Min and Max are always written, as "0" when
			// unset.
			if (!string.IsNullOrEmpty(this.Min.ToString()))
			{
				this.Attributes.Add("Min", this.Min.ToString());
			}
			if (!string.IsNullOrEmpty(this.Max.ToString()))
			{
				this.Attributes.Add("Max",this.Max.ToString());
			}
            if (!string.IsNullOrEmpty(NeedInputStepNames))
            {
                Attributes.Add("NeedInputStepNames", NeedInputStepNames);
            }
			// DisableBehavior is the one setting written unconditionally, with its enum name as
			// the value.
			this.Attributes.Add("DisableBehavior",DisableBehavior.ToString());

			if (!string.IsNullOrEmpty(this.AddReduceNum))
			{
				this.Attributes.Add("AddReduceNum",this.AddReduceNum);
			}
            base.AddAttributesToRender(writer);
        }
        protected override void OnPreRender(EventArgs e)
        {
            Helper35.CheckHeader(this.Page);
            Helper35.RegisterEnv(this.Page);
            // A non-empty DefaultTitle fills an empty Text; a posted value is kept.
            if (!string.IsNullOrEmpty(this.DefaultTitle ) && string.IsNullOrEmpty(this.Text)) 			
            {
                this.Text=this.DefaultTitle;
            }
            base.OnPreRender(e);
        }
		protected override void Render(HtmlTextWriter writer)
		{
			// Only at run time does a hidden box take this path; in the designer it goes to the
			// else branch and renders as the normal text box.
			if (!this.DesignMode && this.HiddenInput)
			{
				// Naming the input by UniqueID lets the posted value load back into Text as the
				// base TextBox's value would, and registering that name keeps postback event
				// validation from rejecting it.
				string uniqueID = this.UniqueID;
				if (this.Page != null)
				{
					// VerifyRenderingInServerForm throws when the control is outside a server
					// form.
					this.Page.VerifyRenderingInServerForm(this);
					this.Page.ClientScript.RegisterForEventValidation(uniqueID);
				}
				writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
				if (uniqueID != null)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Name, uniqueID);
				}
				if (this.ID != null)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);
				}
				// This branch writes none of the attributes from AddAttributesToRender: only the
				// value, XDataBind, Express and Format reach the hidden input, and an empty Text
				// leaves out the value attribute.
				string value = this.Text;
				if (value.Length > 0)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Value, value);
				}
				if (!string.IsNullOrEmpty(this.XDataBind))
				{
					writer.AddAttribute("XDataBind",this.XDataBind);
				}
				if (!string.IsNullOrEmpty(this.Express))
				{
					writer.AddAttribute("Express", this.Express);
				}
				if(!string.IsNullOrEmpty(this.Format.ToString()))
				{
					writer.AddAttribute("Format", this.Format.ToString());
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Input);
				writer.RenderEndTag();

				
			}
			else 
			{
				if (this.HiddenInput) 
				{
					// A dotted border marks a hidden box in the designer.
					this.BorderStyle = BorderStyle.Dotted;
				}
				base.Render(writer);
			}
		}	
    }
}
