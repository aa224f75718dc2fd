/*
 * Static helpers for Web Forms pages. Configuration values are read lazily from appSettings and
 * cached for the life of the app domain. BPMSiteVersion decides whether resource paths get a
 * "~/BPM" prefix. The Register methods add style sheets, scripts, the XFormShell object and the
 * service path to a page, and each checks an ID or key first, so repeated calls within one request
 * add each item once. Header changes go through CheckHeader before page.Header is touched. String
 * helpers format user names, dates, step actions and data-binding expressions.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Globalization;
using System.Text;
using BPM;
using BPM.Resources;
using System.Web.Configuration;
using System.Web.UI.WebControls;
using BPM.Client;
using System.Threading;

namespace BelteMex
{
    /// <summary>
    /// Summary description for Helper35
    /// </summary>
    public class Helper35
    {
        /// <summary>
        /// -1 means the value has not been read yet. These fields are static, so every request
        /// shares them. Concurrent first reads may each read the setting, but they store the same
        /// result.
        /// </summary>
        private static int _bpmsiteversion = -1;
        private static int _formdialogheight = -1;
        private static int _formdialogwidth = -1;


        /// <summary>
        /// Any non-empty BPMSiteVersion setting gives 2, whatever its text, so even "1" gives 2. A
        /// missing or empty setting gives 1.
        /// </summary>
        public static int BPMSiteVersion
        {
            get
            {
                if (_bpmsiteversion == -1)
                {
                    string value = WebConfigurationManager.AppSettings["BPMSiteVersion"];
                    if (string.IsNullOrEmpty(value))
                    {
                        _bpmsiteversion = 1;
                    }
                    else
                    {
                        _bpmsiteversion = 2;
                    }
                }
                return _bpmsiteversion;
            }
        }

        /// <summary>
        /// Keeps the thread culture only if it uses "." as the decimal separator; otherwise it
        /// switches to LCID 1033. For example, a culture that writes decimals with "," yields 1033.
        /// Only the LCID is used, passed to the XFormShell object.
        /// </summary>
        private static CultureInfo CurrentCulture
        {
            get
            {
                CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
                if (currentCulture.NumberFormat.NumberDecimalSeparator != ".")
                {
                    currentCulture = new CultureInfo(1033);
                }
                return currentCulture;
            }
        }

        /// <summary>
        /// An empty or missing setting gives 745. A non-numeric setting makes int.Parse throw
        /// before the cache is written, so the field stays -1 and the next read tries again.
        /// </summary>
        public static int FormDialogHeight
        {
            get
            {
                if (_formdialogheight == -1)
                {
                    string str = WebConfigurationManager.AppSettings["FormDialogHeight"];
                    if (string.IsNullOrEmpty(str))
                    {
                        _formdialogheight = 745;
                    }
                    else
                    {
                        _formdialogheight = int.Parse(str);
                    }
                }
                return _formdialogheight;
            }
        }

        /// <summary>
        /// Same caching as FormDialogHeight, with 850 as the fallback.
        /// </summary>
        public static int FormDialogWidth
        {
            get
            {
                if (_formdialogwidth == -1)
                {
                    string str = WebConfigurationManager.AppSettings["FormDialogWidth"];
                    if (string.IsNullOrEmpty(str))
                    {
                        _formdialogwidth = 850;
                    }
                    else
                    {
                        _formdialogwidth = int.Parse(str);
                    }
                }
                return _formdialogwidth;
            }
        }


        /// <summary>
        /// Every method here that adds to page.Header calls this first, so a page whose head lacks
        /// runat="server" fails with this explanatory message instead of a null reference.
        /// </summary>
        public static void CheckHeader(Page page)
        {
            if (page.Header == null)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Your form is generated with XFormDesigner 3.06 or older version!!!From XFrom 3.07 Please do following change");
                sb.AppendLine("Change 1:");
                sb.AppendLine("<head> change to <head runat=\"server\">");
                sb.AppendLine("Change 2:");
                sb.AppendLine("Delete code : <object id=\"XFormShell\">.....</object>");
                throw new BPMException(sb.ToString());
            }
        }

        /// <summary>
        /// Removes every occurrence of newattr from orgattr, then puts newattr in front, so it
        /// appears exactly once at the start. For example, ("a;", "b;a;") gives "a;b;". When
        /// orgattr is non-empty, newattr must be a non-empty string, because String.Replace rejects
        /// an empty or null search value.
        /// </summary>
        public static string CombinAttr(string newattr, string orgattr)
        {
            if (!string.IsNullOrEmpty(orgattr))
            {
                orgattr = orgattr.Replace(newattr, string.Empty);
            }
            return (newattr + orgattr);
        }

        /// <summary>
        /// The class names to put first, then the control's own class name when it has one.
        /// </summary>
        public static string AddClassNameAhead(string className, string aheadClassNames)
        {
            if (string.IsNullOrEmpty(className))
            {
                return aheadClassNames;
            }
            // Example: className "x" with ahead "a b" gives "a b x"; an empty className gives "a
            // b" unchanged.
            return (aheadClassNames + " " + className);
        }

        /// <summary>
        /// Example: ("u1", "Sales") gives "u1(Sales)"; a null or empty displayName returns the
        /// account alone.
        /// </summary>
        public static string CombinUserName(string account, string displayName)
        {
            if (string.IsNullOrEmpty(displayName))
            {
                return account;
            }
            return (account + "(" + displayName + ")");
        }

        /// <summary>
        /// Despite the name, the order is year-month-day, with hours on a 24-hour clock and no
        /// seconds.
        /// </summary>
        public static string DateTimeToStringDMYHM(DateTime datetime)
        {
            return datetime.ToString("yyyy-MM-dd HH:mm");
        }

        /// <summary>
        /// Same layout as DateTimeToStringDMYHM, plus seconds.
        /// </summary>
        public static string DateTimeToStringDMYHMS(DateTime datetime)
        {
            return datetime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// An unfinished step always shows the processing text. A finished step is tested against
        /// the system action names in the order written, and the first match wins. Any other action
        /// is returned as written, with a suffix: AutoProcess is checked before BatchApprove, so a
        /// step with both flags set shows only the auto label. For example, SelAction "Approve"
        /// with AutoProcess true gives "Approve(" plus the Process_Auto text plus ")".
        /// </summary>
        public static string GetSelActionDisplayString(BPMProcStep step)
        {
            UIStrings strings = new UIStrings();
            if (!step.Finished)
            {
                return strings["Process_Processing"];
            }
            if (NameCompare.EquName(step.SelAction, "sysAbort"))
            {
                return strings["Process_Abort"];
            }
            if (NameCompare.EquName(step.SelAction, "sysRecedeBack"))
            {
                return strings["Process_RecedeBack"];
            }
            if (NameCompare.EquName(step.SelAction, "sysAssignOwner"))
            {
                return strings["Process_AssignOwner"];
            }
            if (NameCompare.EquName(step.SelAction, "sysContinue"))
            {
                return strings["Process_Continue"];
            }
            if (NameCompare.EquName(step.SelAction, "sysDelete"))
            {
                return strings["Process_Delete"];
            }
            if (NameCompare.EquName(step.SelAction, "sysJump"))
            {
                return strings["Process_Jump"];
            }
            if (NameCompare.EquName(step.SelAction, "sysTimeoutJump"))
            {
                return strings["Process_TimeoutJump"];
            }
            if (NameCompare.EquName(step.SelAction, "sysPickBackRestart"))
            {
                return strings["Process_PickBackRestart"];
            }
            if (NameCompare.EquName(step.SelAction, "sysRecedeRestart"))
            {
                return strings["Process_RecedeRestart"];
            }
            if (NameCompare.EquName(step.SelAction, "sysReject"))
            {
                return strings["Process_Reject"];
            }
            if (NameCompare.EquName(step.SelAction, "sysTransfer"))
            {
                return strings["Process_Transfer"];
            }
            if (NameCompare.EquName(step.SelAction, "sysDirectSend"))
            {
                return strings["Process_DirectSend"];
            }
            if (step.AutoProcess)
            {
                return string.Format("{0}({1})", step.SelAction, strings["Process_Auto"]);
            }
            if (step.BatchApprove)
            {
                return string.Format("{0}({1})", step.SelAction, strings["Process_BatchApprove"]);
            }
            return step.SelAction;
        }


        public static void RegisterEmbeddedStyleSheet(Page page)
        {
            CheckHeader(page);

            // The ID check is done per page, so a control and a page can both call this without
            // adding a second link.
            if (page.Header.FindControl("XFormEmbeddedCss") == null)
            {
                HtmlLink link = new HtmlLink();
                link.ID = "XFormEmbeddedCss";
                link.Attributes.Add("rel", "stylesheet");
                link.Attributes.Add("type", "text/css");
                link.Href = page.ClientScript.GetWebResourceUrl(typeof(Helper35), "XFormDesigner.Framework.Css.Default.css");
                // Inserting at index 0 puts the embedded sheet before every other header link, so
                // style sheets added later can override its rules.
                page.Header.Controls.AddAt(0, link);
            }
        }

        /// <summary>
        /// Sets up the form page's client environment: the embedded style sheet, the XForm shell
        /// with XForm.js, and the XML service path.
        /// </summary>
        public static void RegisterEnv(Page page)
        {
            // RegisterXFormShell throws when the agent cab file cannot be read, and
            // RegisterXMLServiceEnv then never runs.
            RegisterEmbeddedStyleSheet(page);
            RegisterXFormShell(page);
            RegisterXMLServiceEnv(page);
        }

        public static void RegisterScript(Page page, string id, string serverUrl)
        {
            // For site version 2, every "~" is replaced, so "~/Scripts/XForm.js" becomes
            // "~/BPM/Scripts/XForm.js".
            if (BPMSiteVersion != 1)
            {
                serverUrl = serverUrl.Replace("~", "~/BPM");
            }

            ClientScriptManager cs = page.ClientScript;
            // Only the first registration for a given id counts; a later call with the same id and
            // a different URL is ignored.
            if (!cs.IsClientScriptIncludeRegistered(id))
            {
                cs.RegisterClientScriptInclude(id, page.ResolveClientUrl(serverUrl));
            }
        }

        /// <summary>
        /// Uses the same "~/BPM" rewrite as RegisterScript. The link is appended after existing
        /// header controls, so it comes after the embedded sheet.
        /// </summary>
        public static void RegisterStyleSheet(Page page, string id, string serverUrl)
        {
            CheckHeader(page);
            HtmlLink link;
            if (page.Header.FindControl(id) == null)
            {
                link = new HtmlLink();

                if (BPMSiteVersion != 1)
                {
                    serverUrl = serverUrl.Replace("~", "~/BPM");
                }
                link.ID = id;
                link.Href = serverUrl;
                link.Attributes.Add("rel", "stylesheet");
                link.Attributes.Add("type", "text/css");
                page.Header.Controls.Add(link);
            }
        }

        public static void RegisterXFormShell(Page page)
        {
            CheckHeader(page);

            // Guarded by the object's ID, so the object element, the startup script and the
            // XForm.js include are added together once per page.
            if (page.Header.FindControl("XFormShell") == null)
            {
                string filePath;
                string ocxVersion = string.Empty;
                if (BPMSiteVersion != 1)
                {
                    // The agent cab file is looked up on the server disk; its file version becomes
                    // the AgentVersion parameter sent to the client.
                    filePath = page.MapPath(@"~/BPM/ClientSupport/XFormAgent.cab");
                }
                else
                {
                    filePath = page.MapPath(@"~/ClientSupport/XFormAgent.cab");
                }

                try
                {
                    ocxVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePath).FileVersion;
                }
                catch (Exception ex)
                {
                    // A missing or unreadable file surfaces here as a plain Exception whose
                    // message starts with "Error:".
                    throw new Exception("Error:" + ex.Message);
                }
                // A file with no version resource gives a null FileVersion, which is caught here
                // as well.
                if (string.IsNullOrEmpty(ocxVersion))
                {
                    throw new Exception("Error:" + filePath + " can't be read!");
                }

                HtmlGenericControl control = new HtmlGenericControl("object");
                control.ID = "XFormShell";
                control.Attributes.Add("classid", "clsid:A80FE724-1096-4F28-9751-92814CD595E4");
                // The codebase comes straight from the XFormShellCodebase appSetting and is
                // resolved against the application root.
                control.Attributes.Add("codebase", page.ResolveUrl(WebConfigurationManager.AppSettings["XFormShellCodebase"]));
                control.InnerHtml = string.Format("<param name=\"LanguageLCID\" value=\"{0}\"/><param name=\"AgentVersion\" value=\"{1}\"/>", CurrentCulture.LCID, ocxVersion);
                page.Header.Controls.Add(control);

                UIStrings uiStrings = new UIStrings();
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("var XFormShellInstallFailWarn='" + YZUtility.EncodeJsString(uiStrings["XFormShellInstallFailWarn"]) + "';");
                sb.AppendLine("XFormShellInitCheck();");
                // A startup script runs after the form's markup, so the object element in the head
                // already exists when XFormShellInitCheck is called.
                page.ClientScript.RegisterStartupScript(page.GetType(), "XFormShellInitCheck", sb.ToString(), true);

                RegisterScript(page, "XFormScript", "~/Scripts/XForm.js");
            }
        }

        public static void RegisterXMLServiceEnv(Page page)
        {
            ClientScriptManager cs = page.ClientScript;
            // Defines the global JS_ServicePath once per page. It resolves to "~/XMLService" for
            // site version 1 and to "~/BPM/XMLService" otherwise.
            if (!cs.IsClientScriptIncludeRegistered("FRCService"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format("var JS_ServicePath='{0}';", page.ResolveClientUrl(BPMSiteVersion == 1 ? @"~/XMLService" : @"~/BPM/XMLService")));
                cs.RegisterStartupScript(page.GetType(), "FRCService", sb.ToString(), true);
            }
        }

        /// <summary>
        /// Parses "source:table.column". For example, "Sales : Orders.Amount" gives Sales, Orders,
        /// Amount. "Orders" gives Default, Orders, null. A null or empty input gives Default, null,
        /// null. With more than one ':', the whole string is treated as table.column, so "a:b:c.d"
        /// gives Default, "a:b:c", "d". A part with more than one '.' is kept whole as the table,
        /// so "x.y.z" gives table "x.y.z" and column null.
        /// </summary>
        public static void SplitXDataBind(string xdatabind, out string datasourceName, out string tableName, out string columnName)
        {
            datasourceName = "Default";
            tableName = null;
            columnName = null;
            if (!string.IsNullOrEmpty(xdatabind))
            {
                string[] binds;
                string str = xdatabind;
                binds = xdatabind.Split(new char[] { ':' });
                if (binds.Length == 2)
                {
                    datasourceName = binds[0].Trim();
                    str = binds[1].Trim();
                }
                else
                {
                    str = xdatabind.Trim();
                }
                binds = str.Split(new char[] { '.' });
                if (binds.Length == 2)
                {
                    tableName = binds[0].Trim();
                    columnName = binds[1].Trim();
                }
                else
                {
                    // str is already trimmed on both branches above, so the table name has no
                    // outer spaces.
                    tableName = str;
                }
            }
        }

        /// <summary>
        /// Registers WebUIValidation.js together with a startup block. The block sets
        /// Page_ValidationActive to false and calls XValidatorOnLoad if it exists. Its
        /// ValidatorOnSubmit lets the form submit unless validation has been switched on and then
        /// fails.
        /// </summary>
        public static void ValidatorPreRender(Page page)
        {
            if (!page.ClientScript.IsClientScriptBlockRegistered(typeof(BaseValidator), "ValidatorIncludeScript"))
            {
                page.ClientScript.RegisterClientScriptResource(typeof(BaseValidator), "WebUIValidation.js");
                // This overload adds no script tags itself, which is why the literal carries its
                // own script element.
                page.ClientScript.RegisterStartupScript(typeof(BaseValidator), "ValidatorIncludeScript", @"
<script type=""text/javascript"">
<!--
var Page_ValidationActive = false;
if (typeof(XValidatorOnLoad) == ""function"") {
    XValidatorOnLoad();
}

function ValidatorOnSubmit() {
    if (Page_ValidationActive) {
        return ValidatorCommonOnSubmit();
    }
    else {
        return true;
    }
}
// -->
</script>
        ");
                // The submit statement cancels submission only when ValidatorOnSubmit exists and
                // returns false.
                page.ClientScript.RegisterOnSubmitStatement(typeof(BaseValidator), "ValidatorOnSubmit", "if (typeof(ValidatorOnSubmit) == \"function\" && ValidatorOnSubmit() == false) return false;");
            }
        }


    }
}
