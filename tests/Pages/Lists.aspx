<%@ Page Language="C#" %>
<html>
<head runat="server"><title>lists</title></head>
<body>
    <form id="form1" runat="server">
        <bm:XObteLixCheckBoxList ID="marks" runat="server" RepeatLayout="Flow">
            <asp:ListItem Value="1" title="带薪">年假</asp:ListItem>
            <asp:ListItem Value="2">事假</asp:ListItem>
        </bm:XObteLixCheckBoxList>
        <bm:XObteLixCheckBoxListV2 ID="marks2" runat="server" RepeatLayout="Flow">
            <asp:ListItem Value="1" title="带薪">年假</asp:ListItem>
            <asp:ListItem Value="2">事假</asp:ListItem>
        </bm:XObteLixCheckBoxListV2>
        <bm:XObteLixStringListControl ID="readers" runat="server" AllowAdd="false" />
        <bm:XObteLixStringListControlV2 ID="readers2" runat="server" AllowAdd="false" />
        <bm:XObteLixAutoSubTable ID="rows" runat="server" DefaultRowCount="2">
            <bm:NSAutoSubTableColumn Title="说明"><bm:XObteLixTextBox ID="rowNote" runat="server" /></bm:NSAutoSubTableColumn>
        </bm:XObteLixAutoSubTable>
        <bm:XObteLixAutoSubTableV2 ID="rows2" runat="server" DefaultRowCount="3">
            <bm:NSAutoSubTableColumn Title="金额"><bm:XObteLixTextBoxV2 ID="rowAmount" runat="server" /></bm:NSAutoSubTableColumn>
        </bm:XObteLixAutoSubTableV2>
        <bm:XObteLixAutoSubTable ID="rows3" runat="server" DefaultRowCount="2">
            <bm:NSAutoSubTableColumn Title="说明"><bm:XObteLixTextBox ID="rowNote3" runat="server" /></bm:NSAutoSubTableColumn>
        </bm:XObteLixAutoSubTable>
        <bm:XObteLixAutoSubTableV2 ID="rows4" runat="server" DefaultRowCount="2">
            <bm:NSAutoSubTableColumn Title="金额"><bm:XObteLixTextBoxV2 ID="rowAmount4" runat="server" /></bm:NSAutoSubTableColumn>
        </bm:XObteLixAutoSubTableV2>
    </form>
</body>
</html>
