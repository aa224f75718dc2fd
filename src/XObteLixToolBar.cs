/*
 * Renders a toolbar placeholder: the designer shows a static image, and at run time the control
 * writes only an empty div with the fixed id toolbarObj, with no children or attributes of its
 * own.
 */
using System.Data.Common;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Principal;
using BPM.Resources;
using BPM.Client;

namespace BelteMex
{
    public class XObteLixToolBar : WebControl
    {
        protected override void Render(HtmlTextWriter writer)
        {
            if (this.DesignMode)
            {
                writer.Write("<img src=\"" + this.ResolveClientUrl("~/images/bpmtoolbar.gif") + "\" />");
            }
            else
            {
                string sHTML = "<div id=\"toolbarObj\"></div> \r\n";

                writer.Write(sHTML);
            }

        }

    }
}
