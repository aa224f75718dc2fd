<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>BelteMex 审批</title>
</head>
<body>
    <form id="form1" runat="server">
        <bm:XObteLixCompanyNameV2 ID="caption" runat="server" FormName="请假申请单" />
        <bm:XObteLixProcessRadioListV2 ID="actions" runat="server" DataMap="MemberFullName=Leave.Position;Department=Leave.Dept" />
    </form>
</body>
</html>
