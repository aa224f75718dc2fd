// Replacement for the form framework's design-time types (XFormDesigner.Framework and
// .UserInterface). The form designer is a host program and is not rebuilt: these are the plain
// editors, converters and designer that the controls name in their attributes.
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI.Design;

namespace XFormDesigner.Framework
{
    public class XAttachmentsConverter : ExpandableObjectConverter
    {
    }

    public class XBrowserButtonConverter : ExpandableObjectConverter
    {
    }

    public class XSelectUserButtonConverter : XBrowserButtonConverter
    {
    }

    public class XFormControlDesigner : ControlDesigner
    {
    }
}

namespace XFormDesigner.Framework.UserInterface
{
    public class XExpressEditor : UITypeEditor
    {
    }

    public class XBindEditor : UITypeEditor
    {
    }

    public class XDataMapEditor : UITypeEditor
    {
    }

    public class XInputFormatEditor : UITypeEditor
    {
    }
}
