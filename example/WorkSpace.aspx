<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>BelteMex 审批工作区</title>
</head>
<body>
    <form id="form1" runat="server">
        <bm:XObteLixWorkSpace ID="workspace" runat="server" />
        <bm:XObteLixWorkSpaceV2 ID="workspace2" runat="server" />
    </form>
</body>
</html>
