<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>BelteMex 审批</title>
</head>
<body>
    <form id="form1" runat="server">
        <bm:XObteLixCompanyName ID="caption" runat="server" FormName="请假申请单" />
        <bm:XProcessRadioList ID="actions" runat="server" DataMap="MemberFullName=Leave.Position;Department=Leave.Dept" />
    </form>
</body>
</html>
