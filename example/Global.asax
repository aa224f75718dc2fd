<%@ Application Language="C#" %>
<script runat="server">
    // Stand-in for the host site's sign-in: the web user is the query's "user", else the
    // appSetting SignInAccount; the session gets the company the host puts there at sign-in.
    protected void Application_AuthenticateRequest(object sender, EventArgs e)
    {
        string account = Request.QueryString["user"] ?? System.Web.Configuration.WebConfigurationManager.AppSettings["SignInAccount"];
        Context.User = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(account), new string[0]);
    }

    protected void Session_Start(object sender, EventArgs e)
    {
        Session["companyName"] = System.Web.Configuration.WebConfigurationManager.AppSettings["SignInCompanyName"];
        Session["companyID"] = System.Web.Configuration.WebConfigurationManager.AppSettings["SignInCompanyID"];
    }
</script>
