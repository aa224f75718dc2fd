// Replacement for the company system library (COSystemLib): system parameters and the signed-in
// user's company, read from the site's settings and session.
using System;
using System.Configuration;
using System.Web;

namespace COSystemLib.Ado
{
    public class SystemParamValue
    {
        /// <summary>The appSetting "SystemParam.{paramCode}.{subCode}"; "" when it is not set.</summary>
        public string getParamValue(string paramCode, string subCode)
        {
            return ConfigurationManager.AppSettings["SystemParam." + paramCode + "." + subCode] ?? string.Empty;
        }
    }

    public class SystemCompany
    {
        /// <summary>The company id that the host site puts in the session at sign-in.</summary>
        public string CompanyID
        {
            get { return Convert.ToString(HttpContext.Current.Session["companyID"]); }
        }
    }
}

namespace COSystemLib.BPMWorkFlow
{
    public static class BPMUtility
    {
        /// <summary>The appSetting IsSelectOptionDefault: whether the first sub-option starts selected.</summary>
        public static bool IsSelectOptionDefault
        {
            get { return string.Equals(ConfigurationManager.AppSettings["IsSelectOptionDefault"], "true", StringComparison.OrdinalIgnoreCase); }
        }
    }
}
