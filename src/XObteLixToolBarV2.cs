using System.Data.Common;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Principal;
using BPM.Resources;
using BPM.Client;
using System.Web.UI.HtmlControls;

namespace BelteMex
{
    /// <summary>
    /// Same as XObteLixToolBar but writes a list element, so the client script that fills it must
    /// build list items.
    /// </summary>
    [ToolboxData("<{0}:XObteLixToolBarV2 runat=server></{0}:XObteLixToolBarV2>")]
	public class XObteLixToolBarV2 : WebControl
	{
		protected override void Render(HtmlTextWriter writer)
		{
			if (this.DesignMode)
			{
				writer.Write("<img src=\"" + this.ResolveClientUrl("~/images/bpmtoolbar.gif") + "\" />");
			}
			else
			{
                string sHTML = "<ul id=\"toolbarObj\"></ul> \r\n";
				writer.Write(sHTML);
			}

		}

	}
}
