/*
 * Renders Controls.aspx and Lists.aspx on freshly started sites and checks the HTML of each form
 * control by exact substrings, regular expressions and match counts. Each page property starts a
 * new site and requests the page on every read, so nothing is cached between tests. The version 2
 * property first edits the site's root folder through a setup callback and only then requests the
 * page. The postback test keeps one Site so the second request can reuse the first body. The
 * assertions compare raw markup, so a change in attribute order, quoting or HTML encoding such as
 * &#39; breaks them.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace BelteMex.Tests
{
    /// <summary>The form controls of Controls.aspx, on a version 1 site and on a version 2 site.</summary>
    public class FormControlTests
    {
        /// <summary>
        /// Each read starts the "example" site and renders Controls.aspx again. Reading it twice in
        /// one test therefore makes two separate requests.
        /// </summary>
        private static string Controls
        {
            get { return Site.Start("example").Request("Controls.aspx").Body; }
        }

        /// <summary>The test page Lists.aspx: lists whose items differ, lists without an add block, two sub-tables.</summary>
        private static string Lists
        {
            get { return Site.Start("example").Request("Lists.aspx").Body; }
        }

        /// <summary>The example as a version 2 site: BPMSiteVersion set, its files under ~/BPM.</summary>
        private static string ControlsOnVersion2
        {
            get
            {
                // The callback gets the site's root folder and runs before the request, so the
                // files it writes are in place when the page renders.
                return Site.Start("version2", root =>
                {
                    // The cab file is copied under BPM/ClientSupport and the original is left
                    // where it was. The version 2 test still expects the codebase at
                    // /ClientSupport.
                    Directory.CreateDirectory(Path.Combine(root, "BPM/ClientSupport"));
                    File.Copy(Path.Combine(root, "ClientSupport/XFormAgent.cab"), Path.Combine(root, "BPM/ClientSupport/XFormAgent.cab"));
                    string config = Path.Combine(root, "web.config");
                    // Replace works only on this exact attribute text. If web.config spells the
                    // empty BPMSiteVersion entry any other way, nothing changes, the site stays
                    // version 1, and the failure shows up later as missing BPM/ paths.
                    File.WriteAllText(config, File.ReadAllText(config).Replace("key=\"BPMSiteVersion\" value=\"\"", "key=\"BPMSiteVersion\" value=\"2\""));
                }).Request("Controls.aspx").Body;
            }
        }

        [Fact]
        public void DateBoxGetsTheCurrentTimeAndThePicker()
        {
            string body = Controls;
            // The format matches the date the date box writes. The comparison depends on the page
            // and the test reading the clock on the same day.
            string today = System.DateTime.Now.ToString("yyyy-MM-dd");
            // The whole tag is compared. The start date holds today's date with no time, and its
            // picker uses a date-only format; &#39; is the HTML-encoded single quote.
            Assert.Contains("<input type=\"text\" value=\"" + today + "\" name=\"startDate\" id=\"startDate\" XDataBind=\"Leave.StartDate\" Class=\"textInputNew WdateBPM\" DisableCssClass=\"textInputNewDisable\" Min=\"0\" Max=\"0\" DisableBehavior=\"Gray\" onclick=\"this.focus();WdatePicker({dateFmt:&#39;yyyy-MM-dd&#39;});\" />", body);
            // A regex lets other attributes sit between id and onclick. The parentheses and braces
            // are escaped, and the picker format here includes hours and minutes.
            Assert.Matches("name=\"endDate\" id=\"endDate\" [^>]*onclick=\"this.focus\\(\\);WdatePicker\\(\\{dateFmt:&#39;yyyy-MM-dd HH:mm&#39;\\}\\);\"", body);
            // The time part is matched as any \d\d:\d\d because the minute at render time can't be
            // predicted.
            Assert.Matches("<input type=\"text\" value=\"" + today + " \\d\\d:\\d\\d\" name=\"endDate\"", body);
            // The hidden create date carries the date alone, with no time.
            Assert.Contains("<input type=\"hidden\" name=\"createDate\" id=\"createDate\" value=\"" + today + "\" XDataBind=\"Leave.CreateDate\" />", body);
        }

        [Fact]
        public void ListItemsCarryTheBindingAndPutXFormOnChangeAheadOnce()
        {
            string body = Controls;
            // When the control has its own handler, XFormOnChange(this); comes first and the
            // page's check(this); follows. A second XFormOnChange would make this exact text fail.
            Assert.Contains("<input id=\"kinds_0\" type=\"checkbox\" name=\"kinds$0\" onclick=\"javascript:XFormOnChange(this);check(this);\" XDataBind=\"Leave.Kinds\" Express=\"Leave.Days>0\" value=\"1\" />", body);
            // Without a handler of its own, onclick holds only XFormOnChange and is written after
            // XDataBind. That is a different attribute order from the line above.
            Assert.Contains("<input id=\"kinds2_0\" type=\"checkbox\" name=\"kinds2$0\" XDataBind=\"Leave.Kinds2\" onclick=\"javascript:XFormOnChange(this);\" value=\"1\" />", body);
            Assert.Contains("<span id=\"urgent\" BookmarkType=\"radiolist\">", body);
            // Radio items follow the same rule: XFormOnChange comes ahead of the item's own warn()
            // handler.
            Assert.Contains("onclick=\"javascript:XFormOnChange(this);warn();\" XDataBind=\"Leave.Urgent\" DisableExpress=\"Leave.Done\" /><label for=\"urgent_1\">紧急</label>", body);
            Assert.Contains("XDataBind=\"Leave.Urgent2\" onclick=\"javascript:XFormOnChange(this);\" /><label for=\"urgent2_0\">一般</label>", body);

            // The Lists page has lists whose items differ. These checks confirm that the second
            // item (index 1) also gets an onclick.
            body = Lists;
            Assert.Contains("<input id=\"marks_1\" type=\"checkbox\" name=\"marks$1\" onclick=", body);
            Assert.Contains("<input id=\"marks2_1\" type=\"checkbox\" name=\"marks2$1\" onclick=", body);
        }

        [Fact]
        public void UserPickerWritesTheAccountBoxAndThePopupCall()
        {
            string body = Controls;
            // The hidden account box bound to Leave.Account is followed directly by the read-only
            // name box. Nothing may come between them, because the popup call below reaches the
            // account box through this.previousSibling.
            Assert.Contains("<input type=\"hidden\" name=\"applicant_Account\" id=\"applicant_Account\" value=\"\" XDataBind=\"Leave.Account\" /><input XDataBind=\"Leave.Name\" DisableCssClass=\"textInputNewDisable\" type=\"text\" readonly=\"ReadOnly\" name=\"applicant_Person\" id=\"applicant_Person\" class=\"textInputNew SelectUser\"", body);
            // The single-user popup takes both boxes relative to the clicked element. Its object
            // argument maps the chosen department into the dept_ boxes, which ties this control to
            // the department picker by id.
            Assert.Contains("onclick=\"fPopGreenUserMono(this.previousSibling,this,false,{&#39;DepartmentID&#39;:&#39;dept_DepartmentID&#39;,&#39;DepartmentName&#39;:&#39;dept_Department&#39;,&#39;NeedFill&#39;:1},&#39;IncludeResign&#39;,{&#39;ViewRight&#39;:&#39;default&#39;,&#39;SearchRight&#39;:&#39;default&#39;,&#39;IsDisplayFullName&#39;:false,&#39;IsRolesLimit&#39;:false});\"", body);
            Assert.Contains("<input type=\"hidden\" name=\"agents_Account\" id=\"agents_Account\" value=\"\" XDataBind=\"Leave.AgentAccounts\" />", body);
            // The multi-user popup names its boxes by id (agents_Account, agents_Person) rather
            // than by sibling position.
            Assert.Contains("onclick=\"fPopGreenUserMore(agents_Account,agents_Person,false,&#39;IncludeResign&#39;,{&#39;ViewRight&#39;:&#39;default&#39;,&#39;SearchRight&#39;:&#39;default&#39;,", body);
        }

        [Fact]
        public void DepartmentPickerWritesTheIdBoxAndThePopupCall()
        {
            string body = Controls;
            Assert.Contains("<input type=\"hidden\" name=\"dept_DepartmentID\" id=\"dept_DepartmentID\" value=\"\" XDataBind=\"Leave.DeptID\" /><input XDataBind=\"Leave.Dept\" DisableCssClass=\"textInputNewDisable\" type=\"text\" readonly=\"ReadOnly\" name=\"dept_Department\" id=\"dept_Department\"", body);
            // The first department picker reaches its ID box through this.previousSibling and
            // passes an extra '0'. The dept2 call on the next line uses ids and has no such
            // argument.
            Assert.Contains("onclick=\"fPopDepartmentMono(this.previousSibling,this,true,&#39;Default&#39;,&#39;0&#39;);\"", body);
            Assert.Contains("onclick=\"fPopDepartmentMono(dept2_DepartmentID,dept2_Department,true,&#39;Default&#39;);\"", body);
        }

        [Fact]
        public void SignAreaWritesTheJoinOptionTheOpinionAndTheHandlerPicker()
        {
            string body = Controls;
            // The join option block is a div holding a label span and a radio list, each with an
            // id prefixed by the control id.
            Assert.Contains("<div id='divsign_NeedJoinOption'><span>是否需要会签</span><span id=\"sign_NeedJoinOption\"", body);
            Assert.Contains("XDataBind=\"Leave.NeedJoin\" onclick=\"javascript:XFormOnChange(this);\" /><label for=\"sign_NeedJoinOption_0\">是</label>", body);
            Assert.Contains("<span id=\"sign_lbl\" ProcessName=\"\" Bookmark=\"\" BookmarkType=\"comment\"></span>", body);
            // The handler account box carries DepartmentRange as an extra attribute on the hidden
            // input.
            Assert.Contains("<input type=\"hidden\" name=\"sign_Account\" id=\"sign_Account\" value=\"\" XDataBind=\"Leave.HandlerAccount\" DepartmentRange=\"D01\" />", body);
            Assert.Contains("onclick=\"fPopGreenUserMono(sign_Account,sign_Person,false,{},&#39;IncludeResign&#39;,{&#39;ViewRight&#39;:&#39;default&#39;,&#39;SearchRight&#39;:&#39;default&#39;,", body);
            // The second sign area writes no join option at all, yet it still gets its comment
            // span and its handler picker.
            Assert.DoesNotContain("sign2_NeedJoinOption", body);
            Assert.Contains("<span id=\"sign2_lbl\" ProcessName=\"\" Bookmark=\"\" BookmarkType=\"comment\"></span>", body);
            Assert.Contains("onclick=\"fPopGreenUserMono(sign2_Account,sign2_Person,false,{},&#39;IncludeResign&#39;,{&#39;ViewRight&#39;:&#39;default&#39;,&#39;SearchRight&#39;:&#39;default&#39;,", body);
        }

        [Fact]
        public void AttachmentsWriteTheirClassesAndSizeAndTakeBackThePostedFileIds()
        {
            // One Site is kept so that PostBack can send the form built from the body it rendered
            // first.
            Site site = Site.Start("example");
            string body = site.Request("Controls.aspx").Body;
            Assert.Contains("<div xtype=\"attachment\" MaximumFileSize=\"2MB\" class=\"attach leave\" id=\"files\">", body);
            Assert.Contains("<div xtype=\"attachment\" class=\"attach attach-msn\" id=\"files2\">", body);
            Assert.Contains("<input type=\"text\" name=\"files_FileID\" id=\"files_FileID\" XDataBind=\"Leave.Files\"", body);

            // The form data is URL-encoded: %2C is a comma, so files_FileID posts "F1,F2" and
            // files2_FileID posts "F3". Both are expected back as the value attributes of the ID
            // boxes.
            body = site.PostBack("Controls.aspx", body, "files_FileID=F1%2CF2&files2_FileID=F3").Body;
            Assert.Contains("<input type=\"text\" value=\"F1,F2\" name=\"files_FileID\" id=\"files_FileID\"", body);
            Assert.Contains("<input type=\"text\" value=\"F3\" name=\"files2_FileID\" id=\"files2_FileID\"", body);
        }

        [Fact]
        public void SubTableWritesTheHeaderTheDefaultRowsAndTheInitScript()
        {
            string body = Controls;
            Assert.Contains("<tr class='innerTableHeader autoSubTableHeader'><td width='120'>日期</td><td width=''>说明</td>", body);
            // Two default rows mean two detailDate inputs and two delete buttons. These counts
            // must agree with DefaultRowCount:2 in the init script.
            Assert.Equal(2, Regex.Matches(body, "name=\"detailDate\"").Count);
            Assert.Equal(2, Regex.Matches(body, "onclick='DeleteSubRow\\(this\\);'").Count);
            // The init script registers the table by its id plus "_AutoTable", along with the
            // number of default rows.
            Assert.Contains("ObteLix.Form.AutoSubTable.AddInitArgument({TableId:'details_AutoTable',DefaultRowCount:2});", body);
            Assert.Contains("<tr><td class=\"oddInnerTd\">金额</td ><td ><textarea cols=\"20\" rows=\"2\" name=\"detailAmount\"", body);
            // The second sub-table writes no init argument.
            Assert.DoesNotContain("details2_AutoTable',DefaultRowCount", body);

            body = Lists;
            // Each sub-table on Lists.aspx must have its own init argument; rows2 asks for 3
            // default rows and the others for 2.
            foreach (string table in new[] { "rows_AutoTable',DefaultRowCount:2", "rows2_AutoTable',DefaultRowCount:3", "rows3_AutoTable',DefaultRowCount:2", "rows4_AutoTable',DefaultRowCount:2" })
                Assert.Contains("AddInitArgument({TableId:'" + table + "});", body);
        }

        [Fact]
        public void StringListWritesTheAddBlockAndAnEmptyList()
        {
            string body = Controls;
            Assert.Contains("<div id=\"copyTo\" class=\"StringList\">", body);
            // The add block carries the validation call and the delete image path with no BPM/
            // prefix. Compare the version 2 path checked further down.
            Assert.Contains("StringListDataValid(this,'user','newCopy','Images/DeleteContact.gif');\" onclick=\"addCopy(this);\"><span id='copyTo_DisplayText'>添加</span></div><ul class='InputUL'></ul>", body);
            Assert.Contains("<span id='copyTo2_DisplayText'>添加</span><ul class='InputUL'></ul></div>", body);
            // On Lists.aspx, string lists without an add block render only an empty ul, and two of
            // them appear in a row before a table.
            Assert.Matches("<div id=\"readers\" class=\"StringList\">\\s*<ul class='InputUL'></ul>\\s*</div>\\s*<div id=\"readers2\" class=\"StringList\">\\s*<ul class='InputUL'></ul>\\s*</div>\\s*<table", Lists);
        }

        [Fact]
        public void ToolbarsAndTaskSelectorWriteTheirClientHooks()
        {
            string body = Controls;
            Assert.Contains("<div id=\"toolbarObj\"></div>", body);
            // Both the div form and the ul form of the toolbar are written with the same id.
            Assert.Contains("<ul id=\"toolbarObj\"></ul>", body);
            // The task selector writes a detail list div and then a hidden data box bound to
            // Leave.Tasks.
            Assert.Contains("<div id='tasks'> <div id='tasks_DetailList'></div><input type=\"hidden\" name=\"tasks_Data\" id=\"tasks_Data\" value=\"\" XDataBind=\"Leave.Tasks\"", body);
            Assert.Contains("SetValueFunc=\"ObteLix_Form_TaskSelector_SetValue\"", body);
            Assert.Contains("TaskName = '请假'", body);
            Assert.Contains("onclick='ObteLix.Form.TaskSelector.SelectFunc(this,\"0\");' id='tasks_Selector' value='选择'/>", body);
        }

        [Fact]
        public void PickerButtonOpensThePopupWithItsArguments()
        {
            string body = Controls;
            // The picker button's URL in the onclick is HTML-encoded, so &amp; separates the query
            // parts. The URL ends with "&" so that more parameters can be appended.
            Assert.Contains("<input type=\"button\" name=\"pickHandler\" value=\"...\" onclick=\"javascript:BrowserBtnPopupWnd(this,&#39;/FormSupport/SelUser.aspx?ms=0&amp;Target=handler&amp;&#39;,", body);
            Assert.Contains("DataMap=\"Account=Leave.Handler;Department=Leave.HandlerDept\"", body);
            // The popup helper function must be emitted exactly once, however many buttons use it.
            Assert.Single(Regex.Matches(body, "function BrowserBtnPopupWnd"));
            // On a version 1 site the helper opens a plain window.open window. The version 2 test
            // expects ShowDialog instead.
            Assert.Contains("newwindow = window.open (url + 'idx='", body);
        }

        [Fact]
        public void VersionTwoSiteTakesItsPathsUnderBPM()
        {
            // On version 2 the script, service and image paths gain a BPM/ prefix, while the cab
            // codebase keeps /ClientSupport.
            string body = ControlsOnVersion2;
            Assert.Contains("codebase=\"/ClientSupport/XFormAgent.cab\"", body);
            Assert.Contains("<script src=\"BPM/Scripts/XForm.js\" type=\"text/javascript\"></script>", body);
            Assert.Contains("var JS_ServicePath='BPM/XMLService';", body);
            Assert.Contains("StringListDataValid(this,'user','newCopy','BPM/Images/DeleteContact.gif');", body);
            Assert.Contains("ShowDialog(url + extParam, 'BrowserBtnPopupWnd',w,h,obj);", body);
        }
    }
}
