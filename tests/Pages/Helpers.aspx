<%@ Page Language="C#" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        BelteMex.Helper35.RegisterStyleSheet(this, "FormCss", "~/Css/Form.css");
        BelteMex.Helper35.RegisterStyleSheet(this, "FormCss", "~/Css/Other.css");
        BelteMex.Helper35.RegisterScript(this, "Common", "~/Scripts/Common.js");
        BelteMex.Helper35.ValidatorPreRender(this);
        BelteMex.Helper35.ValidatorPreRender(this);
        dialog.Text = BelteMex.Helper35.FormDialogHeight + "x" + BelteMex.Helper35.FormDialogWidth;
    }
</script>
<html>
<head runat="server"><title>helpers</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="dialog" runat="server" />
    </form>
</body>
</html>
