/*
 * Produces the same caption as XObteLixCompanyName. The designer gets a fixed company heading over
 * FormName, while at run time the session's companyName and FormName are written as two centered
 * lines in divCompanyName and divFormName inside divFormCaption.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

using System.ComponentModel;
using BPM.Client;
using BPM.Resources;
using System.Web;
namespace BelteMex
{
    public class XObteLixCompanyNameV2 : WebControl
    {
        #region COM设置属性
        /// <summary>
        /// 表单名
        /// </summary>
        [Category("NewSee属性")]
        [DefaultValue("")]
        [Description("表单名称")]
        [Browsable(true)]
        public string FormName
        {
            // Reads back as an empty string when nothing is stored in view state.
            get { return ViewState["FormName"] != null ? (string)ViewState["FormName"] : ""; }
            set { ViewState["FormName"] = value; }
        }
        #endregion
        protected override void Render(HtmlTextWriter writer)
        {
            if (this.DesignMode)
            {
                // In the designer a fixed heading stands where the session company name appears at
                // run time.
                string html = "<div style=\"text-align:center;\"><strong>公司名称</strong></div>";
                html += "<div class=\"Title\" style=\"text-align:center;\"><strong>" + this.FormName + "</strong></div>";
                writer.Write(html);
            }
            else
            {
                // A missing companyName session entry leaves the company line empty; a present one
                // is written by its string form without further processing.
                string strCompanyName = HttpContext.Current.Session["companyName"] != null ? HttpContext.Current.Session["companyName"].ToString() : "";
                string html = "<div id='divFormCaption' >";
                html += "<div id='divCompanyName' class=\"title\" style=\"text-align:center;\"><strong>" + strCompanyName + "</strong></div>";
                html += "<div id='divFormName' class=\"title\" style=\"text-align:center;\"><strong>" + this.FormName + "</strong></div>";
                html += "</div>";
                writer.Write(html);
            }
        }
    }
}
