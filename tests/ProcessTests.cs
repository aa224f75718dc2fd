/*
 * Requests the process pages of the example site with query keys such as model, pid, tid, pn and
 * user, and checks which action options, areas and lists each page renders. Options pulls the
 * option labels out in page order and joins them, so most tests compare the whole sequence at
 * once. Process.aspx and ProcessV2.aspx are checked side by side, because the same step can give a
 * different option order or disabled markup on each. A test that needs changed settings starts its
 * own site with a web.config edit.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace BelteMex.Tests
{
    /// <summary>Caption, workspace and process lists, answered by the BPM stand-in's data.</summary>
    public class ProcessTests
    {
        /// <summary>
        /// Each call starts a new example site, so no session or postback state carries over
        /// between requests.
        /// </summary>
        private static string Get(string page, string query)
        {
            return Site.Start("example").Request(page, query).Body;
        }

        /// <summary>The texts of the action options, in their order.</summary>
        private static string Options(string body)
        {
            // The regex captures the text of each xrbtnOptID_n label and FirstGroups yields group
            // 1 of each match. The labels are joined with "|", so three options read "A|B|C" and a
            // page with none gives "".
            return string.Join("|", Regex.Matches(body, "<label for=\"xrbtnOptID_\\d+\">([^<]*)</label>").FirstGroups());
        }

        [Fact]
        public void CaptionShowsTheCompanyFromTheSessionAndTheFormName()
        {
            // Both page variants must write the same caption block, with the company name above
            // the form name.
            foreach (string page in new[] { "Process.aspx", "ProcessV2.aspx" })
            {
                string body = Get(page, "model=Indicate&pn=请假");
                Assert.Contains("<div id='divFormCaption' ><div id='divCompanyName' class=\"title\" style=\"text-align:center;\"><strong>东方贸易有限公司</strong></div><div id='divFormName' class=\"title\" style=\"text-align:center;\"><strong>请假申请单</strong></div></div>", body);
            }
        }

        [Fact]
        public void StepInProgressOffersItsLinksSubOptionsSystemOptionsAndConsignAreas()
        {
            string body = Get("Process.aspx", "model=Process&pid=201&tid=20&pn=请假");
            // The full order is compared, so inserting, dropping or moving any option fails here.
            Assert.Equal("同意|不同意|拒绝|退回重填|退回上一步|保存", Options(body));
            // The first option is checked by default. Its submit call passes the action text, an
            // empty target, false and 'None'.
            Assert.Contains("OnClickFunc=\"XFormSubmit(this,&#39;同意&#39;,&#39;&#39;,false,&#39;None&#39;,&#39;&#39;);\" name=\"xrbtnOptID_1\" ProcessName=\"请假\" LinkType=\"user\"><input id=\"xrbtnOptID_1\" type=\"radio\" name=\"xrbtnOptGroup\" value=\"xrbtnOptID_1\" checked=\"checked\"", body);
            // System actions pass the tid (20) and then the pid (201) as their last arguments.
            Assert.Contains("OnClickFunc=\"XFormSubmitSysAction(this,&#39;Reject&#39;,&#39;&#39;,20,201)\" LinkType=\"system\"", body);
            Assert.Contains("OnClickFunc=\"SaveAsDraft(this,&#39;请假&#39;)\"", body);
            // The save container points at xrbtnOptID_6, which is the sixth option in the list
            // above.
            Assert.Contains("<td id=\"_sys_btns_container_radiobutton_save\" RadioSaveID=\"xrbtnOptID_6\" style=\"display:none;\">", body);
            Assert.Contains("<input id=\"rblSubBtnGroup_0\" type=\"radio\" name=\"rblSubBtnGroup\" value=\"1\" checked=\"checked\"", body);
            Assert.Contains("<label for=\"xrbtnConsginOptID_7\">内部会签</label>", body);
            Assert.Contains("<table id=\"_sys_indicate_tb_container\">", body);
            Assert.DoesNotContain("sys_sel_position", body);

            // ProcessModify on the V2 page offers a different set. Its save goes through
            // XFormSubmitSysAction rather than SaveAsDraft.
            body = Get("ProcessV2.aspx", "model=ProcessModify&pid=201&tid=20&pn=请假");
            Assert.Equal("同意|不同意|跳转|催办|重做|保存", Options(body));
            Assert.Contains("OnClickFunc=\"XFormSubmitSysAction(this,&#39;Save&#39;,&#39;&#39;,20,201)\"", body);
            Assert.Contains("<label for=\"xrbtnConsginOptID_7\">内部会签</label>", body);
            Assert.Contains("<span id=\"_sys_indicate_user_text\">阅示人</span>", body);
        }

        [Fact]
        public void StepSentBackLabelsRecedeWithTheSendersNodeAndShowsThePositions()
        {
            foreach (string page in new[] { "Process.aspx", "ProcessV2.aspx" })
            {
                string body = Get(page, "model=Process&pid=202&tid=20");
                // For a step that was sent back, the recede option's label is followed by "->" and
                // the name of the node it came from.
                Assert.Contains("退回->总经理审批", Options(body));
                // Each position option's value is department/name, and mapvalues repeats it
                // together with the department. The shown text varies: one option adds a role in
                // brackets and the other does not.
                Assert.Contains("<option value=\"销售部/张三\" mapvalues=\"MemberFullName=销售部/张三;Department=销售部;\">华东销售部\\zhangsan(经理)</option>", body);
                Assert.Contains("<option value=\"市场部/张三\" mapvalues=\"MemberFullName=市场部/张三;Department=市场部;\">市场部\\zhangsan</option>", body);
            }
        }

        [Fact]
        public void FinishedStepReadsAsReadOnlyWithTheCloseOption()
        {
            string body = Get("Process.aspx", "model=Process&pid=203");
            // A finished step offers only the close option, and the close container points at that
            // first option.
            Assert.Equal("关闭窗口", Options(body));
            Assert.Contains("<td id=\"_sys_btns_container_radiobutton_close\" RadioSaveID=\"xrbtnOptID_1\" style=\"display:none;\">", body);
            Assert.Contains("<select name=\"ddlUrgentLevel\" id=\"ddlUrgentLevel\" class=\"aspNetDisabled\">", body);
            // A finished step renders no consign table.
            Assert.DoesNotContain("_sys_consign_tb", body);

            body = Get("ProcessV2.aspx", "model=ProcessModify&pid=203");
            Assert.Equal("关闭窗口", Options(body));
            // On V2 the urgency level renders as a radio list with each item disabled, not as a
            // disabled select.
            Assert.Contains("<input id=\"ddlUrgentLevel_0\" type=\"radio\" name=\"ddlUrgentLevel\" disabled=\"disabled\" value=\"0\" />", body);
        }

        [Fact]
        public void PostFormSavesByModelAndAUserWithoutPositionCannotChoose()
        {
            string body = Get("Process.aspx", "model=Post&pn=请假&app=请假申请&state=填写&idx=3");
            // Process.aspx puts save first for this model; ProcessV2.aspx puts it last, as the
            // next assertion shows.
            Assert.Equal("保存|同意|暂不提交", Options(body));
            // The idx query value 3 becomes the first argument of the application save call.
            Assert.Contains("OnClickFunc=\"XFormApplicationSave(&#39;3&#39;,&#39;apply&#39;,&#39;&#39;)\"", body);
            Assert.Contains("OnClickFunc=\"XFormSubmit(this,&#39;同意&#39;,&#39;leave&#39;,true,&#39;Confirm&#39;,&#39;确定提交？&#39;);\"", body);

            body = Get("ProcessV2.aspx", "model=PostModify&pn=请假");
            Assert.Equal("同意|暂不提交|保存", Options(body));
            Assert.Contains("OnClickFunc=\"SaveAsDraft(this,&#39;请假&#39;)\"", body);
            Assert.Contains("华东销售部\\zhangsan(经理)</option>", body);

            // For a user who has no position, V2 disables all three option radios and offers only
            // a placeholder position.
            body = Get("ProcessV2.aspx", "model=PostModify&pn=请假&user=lisi");
            Assert.Equal(3, Regex.Matches(body, "<input id=\"xrbtnOptID_\\d\" type=\"radio\" name=\"xrbtnOptGroup\" disabled=\"disabled\"").Count);
            Assert.Contains("<option value=\"您没有可以发起的岗位\">您没有可以发起的岗位</option>", body);
            body = Get("Process.aspx", "model=Post&pn=请假&app=请假申请&state=填写&user=lisi");
            // Process.aspx marks the same disabled options by wrapping each one in an
            // aspNetDisabled span, with no disabled attribute.
            Assert.Equal(3, Regex.Matches(body, "<span class=\"aspNetDisabled\"[^>]*><input id=\"xrbtnOptID_\\d\"").Count);
            Assert.Contains("<option value=\"您没有可以发起的岗位\">您没有可以发起的岗位</option>", body);
        }

        [Fact]
        public void IndicateAndFormApplicationForms()
        {
            Assert.Equal("已阅", Options(Get("Process.aspx", "model=Indicate&pn=请假")));
            Assert.Equal("已阅", Options(Get("ProcessV2.aspx", "model=ProcessIndicate&pn=请假")));
            Assert.Equal("关闭窗口", Options(Get("ProcessV2.aspx", "model=FormApplication&app=请假申请&state=查看")));
            Assert.Equal("保存", Options(Get("ProcessV2.aspx", "model=FormApplication&app=请假申请&state=填写")));
        }

        [Fact]
        public void WorkspaceHoldsTheFileBoxesAttachmentsListRemindersAndComment()
        {
            // The page renders two workspaces, and the same option id shows a different label in
            // each.
            string body = Get("WorkSpace.aspx", "model=Process&pid=201&tid=20");
            Assert.Contains("<input DisableCssClass=\"textInputNewDisable OnlineDoc_FileSubject\" type=\"text\" name=\"workspace$xtbxFileSubject\" id=\"workspace_xtbxFileSubject\" class=\"textInputNew OnlineDoc_FileSubject\" style=\"width:50%;\" />", body);
            Assert.Contains("<input name=\"workspace$hdnFileTemplate\" id=\"workspace_hdnFileTemplate\" type=\"hidden\" value=\"\" />", body);
            Assert.Contains("id=\"workspace_XObteLixAttachments1\"", body);
            Assert.Contains("<label for=\"xrbtnOptID_3\">拒绝</label>", body);
            // By default the IM reminder box is checked and visible, while the SMS box is hidden
            // and disabled.
            Assert.Contains("<input id=\"workspace_xcbxIMWake\" type=\"checkbox\" name=\"workspace$xcbxIMWake\" checked=\"checked\" />", body);
            Assert.Contains("<span class=\"aspNetDisabled\" style=\"display:none;\"><input id=\"workspace_xcbxSMSWake\"", body);
            Assert.Contains("<textarea name=\"workspace_XCommentsTextBox1\" rows=\"5\" cols=\"20\" CompanyID=\"C001\" id=\"workspace_XCommentsTextBox1\"", body);
            Assert.Contains("<label for=\"xrbtnOptID_3\">跳转</label>", body);
            Assert.Contains("<textarea name=\"workspace2_XCommentsTextBox1\"", body);
        }

        [Fact]
        public void ReminderOptionsFollowSystemParameter100807()
        {
            // The site named "reminders" edits two entries of system parameter 100807. Each
            // Replace changes nothing if the config text differs.
            string body = Site.Start("reminders", root =>
            {
                string config = Path.Combine(root, "web.config");
                File.WriteAllText(config, File.ReadAllText(config)
                    .Replace("\"SystemParam.100807.1\" value=\"1\"", "\"SystemParam.100807.1\" value=\"0\"")
                    .Replace("\"SystemParam.100807.3\" value=\"0\"", "\"SystemParam.100807.3\" value=\"1\""));
            }).Request("WorkSpace.aspx", "model=Process&pid=201&tid=20").Body;
            // With these entries the IM box is hidden, and the SMS box is shown but still
            // disabled.
            Assert.Contains("<span style=\"display:none;\"><input id=\"workspace_xcbxIMWake\"", body);
            Assert.Contains("<span class=\"aspNetDisabled\"><input id=\"workspace_xcbxSMSWake\"", body);
        }
    }

    internal static class MatchTexts
    {
        /// <summary>
        /// Matches are read lazily as the result is enumerated. A match whose first group did not
        /// take part yields "".
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> FirstGroups(this MatchCollection matches)
        {
            foreach (Match match in matches)
                yield return match.Groups[1].Value;
        }
    }
}
