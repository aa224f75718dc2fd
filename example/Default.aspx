<%@ Page Language="C#" %>
<script runat="server">
    // A list of 25 documents, paged by the pager.
    protected void Page_Load(object sender, EventArgs e)
    {
        pager.PageSize = 5;
        pager.InitState();
        pager.ItemCount = 25;
        var rows = new System.Collections.Generic.List<string>();
        for (int i = pager.StartRowIndex; i < Math.Min(pager.StartRowIndex + pager.PageSize, pager.ItemCount); i++)
            rows.Add("文档 " + (i + 1));
        documents.DataSource = rows;
        documents.DataBind();
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>BelteMex 表单</title>
</head>
<body>
    <form id="form1" runat="server">
        <ul>
            <asp:Repeater ID="documents" runat="server">
                <ItemTemplate><li><%# Container.DataItem %></li></ItemTemplate>
            </asp:Repeater>
        </ul>
        <bm:XObteLixNavigateBar ID="pager" runat="server" CssClass="pager" />
        <table>
            <tr>
                <td>标题</td>
                <td><bm:XObteLixTextBox ID="subject" runat="server" XDataBind="Doc.Subject" Express="Doc.Subject" Format="text" Min="1" Max="50" NeedInputStepNames="部门审批" DisableBehavior="Gray" /></td>
            </tr>
            <tr>
                <td>日期</td>
                <td><bm:XObteLixDateTime ID="docDate" runat="server" XDataBind="Doc.Date" DateTimeType="yyyy-MM-dd HH:mm" /></td>
            </tr>
        </table>
    </form>
</body>
</html>
