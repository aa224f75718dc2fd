// Replacement for the form framework's form controls (XFormDesigner.Framework.Web.UI) that the
// controls render inside them: each writes its binding for the client form script.
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace XFormDesigner.Framework.Web.UI
{
    public class XTextBox : TextBox
    {
        [DefaultValue("")]
        public string XDataBind
        {
            get { return ViewState["XDataBind"] as string ?? string.Empty; }
            set { ViewState["XDataBind"] = value; }
        }

        [DefaultValue("")]
        public string DisableCssClass
        {
            get { return ViewState["DisableCssClass"] as string ?? string.Empty; }
            set { ViewState["DisableCssClass"] = value; }
        }

        /// <summary>Renders a hidden input, with the box's own attributes, in place of the box.</summary>
        [DefaultValue(false)]
        public bool HiddenInput
        {
            get { return ViewState["HiddenInput"] is bool && (bool)ViewState["HiddenInput"]; }
            set { ViewState["HiddenInput"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (XDataBind.Length != 0)
                writer.AddAttribute("XDataBind", XDataBind);
            if (DisableCssClass.Length != 0)
                writer.AddAttribute("DisableCssClass", DisableCssClass);
            base.AddAttributesToRender(writer);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!HiddenInput || DesignMode)
            {
                base.Render(writer);
                return;
            }
            if (Page != null)
            {
                Page.VerifyRenderingInServerForm(this);
                Page.ClientScript.RegisterForEventValidation(UniqueID);
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            if (XDataBind.Length != 0)
                writer.AddAttribute("XDataBind", XDataBind);
            Attributes.AddAttributes(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }

    public class XCheckBox : CheckBox
    {
        [DefaultValue("")]
        public string XDataBind
        {
            get { return ViewState["XDataBind"] as string ?? string.Empty; }
            set { ViewState["XDataBind"] = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (XDataBind.Length != 0)
                InputAttributes["XDataBind"] = XDataBind;
            base.Render(writer);
        }
    }

    public class XDropDownList : DropDownList
    {
        [DefaultValue("")]
        public string DataMap
        {
            get { return ViewState["DataMap"] as string ?? string.Empty; }
            set { ViewState["DataMap"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (DataMap.Length != 0)
                writer.AddAttribute("DataMap", DataMap);
            base.AddAttributesToRender(writer);
        }
    }

    public class XButton : Button
    {
    }
}
