<%@ Page Language="C#" %>
<html>
<head runat="server"><title>text boxes</title></head>
<body>
    <form id="form1" runat="server">
        <bm:XObteLixTextBox ID="hidden" runat="server" HiddenInput="true" Text="v1" XDataBind="Doc.Code" Express="a+b" DisableCssClass="x" />
        <bm:XObteLixTextBox ID="titled" runat="server" DefaultTitle="请输入" CssClass="" DisableCssClass="" />
        <bm:XObteLixTextBoxV2 ID="subject2" runat="server" XDataBind="Doc.Subject2" NeedInputStepNames=",部门审批" />
        <bm:XObteLixTextBoxV2 ID="hidden2" runat="server" HiddenInput="true" Text="v2" XDataBind="Doc.Code2" />
        <bm:XObteLixTextBoxV2 ID="titled2" runat="server" DefaultTitle="请输入" />
    </form>
</body>
</html>
