/*
 * Limits the control IDs that ControlIDConverter offers in the designer to TextBox,
 * XObteLixTextBox and XTextBox; because of the "is" checks, subclasses of these are offered too.
 */
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;
using XFormDesigner.Framework.Web.UI;

namespace BelteMex
{
    /// <summary>
    /// Summary description for InputControlConverter
    /// </summary>
    public class InputControlConverter : System.Web.UI.WebControls.ControlIDConverter
    {
        protected override bool FilterControl(Control control)
        {
            if (control is TextBox || control is XObteLixTextBox || control is XTextBox) return true;

            return false;
        }
    }
}
