<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>BelteMex 表单控件</title>
</head>
<body>
    <form id="form1" runat="server">
        <bm:XObteLixToolBar ID="toolbar" runat="server" />
        <bm:XObteLixToolBarV2 ID="toolbar2" runat="server" />
        <table>
            <tr><td>日期</td><td>
                <bm:XObteLixDateTime ID="startDate" runat="server" XDataBind="Leave.StartDate" />
                <bm:XObteLixDateTimeV2 ID="endDate" runat="server" XDataBind="Leave.EndDate" DateTimeType="yyyy-MM-dd HH:mm" />
                <bm:XObteLixDateTime ID="createDate" runat="server" XDataBind="Leave.CreateDate" HiddenInput="true" />
            </td></tr>
            <tr><td>类型</td><td>
                <bm:XObteLixCheckBoxList ID="kinds" runat="server" XDataBind="Leave.Kinds" Express="Leave.Days&gt;0" RepeatLayout="Flow">
                    <asp:ListItem Value="1" onclick="check(this);">事假</asp:ListItem>
                    <asp:ListItem Value="2">病假</asp:ListItem>
                </bm:XObteLixCheckBoxList>
                <bm:XObteLixCheckBoxListV2 ID="kinds2" runat="server" XDataBind="Leave.Kinds2" RepeatLayout="Flow">
                    <asp:ListItem Value="1">年假</asp:ListItem>
                </bm:XObteLixCheckBoxListV2>
            </td></tr>
            <tr><td>紧急</td><td>
                <bm:XObteLixRadioButtonList ID="urgent" runat="server" XDataBind="Leave.Urgent" DisableExpress="Leave.Done" RepeatLayout="Flow">
                    <asp:ListItem Value="0" Selected="True">一般</asp:ListItem>
                    <asp:ListItem Value="1" onclick="javascript:XFormOnChange(this);warn();">紧急</asp:ListItem>
                </bm:XObteLixRadioButtonList>
                <bm:XObteLixRadioButtonListV2 ID="urgent2" runat="server" XDataBind="Leave.Urgent2" RepeatLayout="Flow">
                    <asp:ListItem Value="0">一般</asp:ListItem>
                </bm:XObteLixRadioButtonListV2>
            </td></tr>
            <tr><td>申请人</td><td>
                <bm:XObteLixSelectUser ID="applicant" runat="server" AccountXDataBind="Leave.Account" PersonXDataBind="Leave.Name" DepartmentToFill="dept" />
                <bm:XObteLixSelectUserV2 ID="agents" runat="server" AccountXDataBind="Leave.AgentAccounts" PersonXDataBind="Leave.Agents" IsSelectMore="true" />
            </td></tr>
            <tr><td>部门</td><td>
                <bm:XObteLixSelectDepartment ID="dept" runat="server" DepartmentXDataBind="Leave.Dept" DepartmentIDXDataBind="Leave.DeptID" />
                <bm:XObteLixSelectDepartmentV2 ID="dept2" runat="server" DepartmentXDataBind="Leave.Dept2" DepartmentIDXDataBind="Leave.DeptID2" />
            </td></tr>
            <tr><td>意见</td><td>
                <bm:XObteLixSign ID="sign" runat="server" IsNeedJoinTitle="是否需要会签" IsNeedJoinXDataBind="Leave.NeedJoin" PersonXDataBind="Leave.Handler" AccountXDataBind="Leave.HandlerAccount" DepartmentRange="D01" />
                <bm:XObteLixSignV2 ID="sign2" runat="server" PersonXDataBind="Leave.Handler2" AccountXDataBind="Leave.HandlerAccount2" />
            </td></tr>
            <tr><td>附件</td><td>
                <bm:XObteLixAttachments ID="files" runat="server" XDataBind="Leave.Files" MaximumFileSize="2MB" CssClass="leave" />
                <bm:XObteLixAttachmentsV2 ID="files2" runat="server" XDataBind="Leave.Files2" RepeatDirection="Horizontal" />
            </td></tr>
            <tr><td>明细</td><td>
                <bm:XObteLixAutoSubTable ID="details" runat="server" DefaultRowCount="2">
                    <bm:NSAutoSubTableColumn Title="日期" ColumnWidth="120"><bm:XObteLixDateTime ID="detailDate" runat="server" XDataBind="Detail.Date" Text="2026-01-01" /></bm:NSAutoSubTableColumn>
                    <bm:NSAutoSubTableColumn Title="说明"><bm:XObteLixTextBox ID="detailNote" runat="server" XDataBind="Detail.Note" /></bm:NSAutoSubTableColumn>
                </bm:XObteLixAutoSubTable>
                <bm:XObteLixAutoSubTableV2 ID="details2" runat="server">
                    <bm:NSAutoSubTableColumn Title="金额"><bm:XObteLixTextBoxV2 ID="detailAmount" runat="server" XDataBind="Detail2.Amount" /></bm:NSAutoSubTableColumn>
                </bm:XObteLixAutoSubTableV2>
            </td></tr>
            <tr><td>抄送</td><td>
                <bm:XObteLixStringListControl ID="copyTo" runat="server" XType="user" NewItemID="newCopy" DisplayText="添加" OnAddButtonClick="addCopy(this);" />
                <bm:XObteLixStringListControlV2 ID="copyTo2" runat="server" XType="user" NewItemID="newCopy2" DisplayText="添加" OnAddButtonClick="addCopy(this);" />
            </td></tr>
            <tr><td>关联流程</td><td>
                <bm:XObteLixTaskSelector ID="tasks" runat="server" XDataBind="Leave.Tasks" TaskName="请假" Text="选择" />
            </td></tr>
            <tr><td>经办人</td><td>
                <asp:TextBox ID="handler" runat="server" />
                <bm:NSelectUserButton ID="pickHandler" runat="server" DataMap="Account=Leave.Handler; Department = Leave.HandlerDept;Title=" Target="handler" />
            </td></tr>
        </table>
    </form>
</body>
</html>
