<%@ Page Language="C#" %>
<html>
<head><title>3.06</title></head>
<body>
    <form id="form1" runat="server">
        <bm:XObteLixTextBox ID="subject" runat="server" />
    </form>
</body>
</html>
