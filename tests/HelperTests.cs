/*
 * Calls Helper35's static members directly to check name joining, splitting of bindings, date
 * formats, attribute merging, action labels and the default dialog size. One further test renders
 * Helpers.aspx and checks the stylesheet link, the script and the validation block it registers,
 * some of them exactly once.
 */
using System;
using BPM.Client;
using Xunit;

namespace BelteMex.Tests
{
    /// <summary>Helper35's public calls, for the host site's pages.</summary>
    public class HelperTests
    {
        [Fact]
        public void NamesBindingsDatesAndAttributes()
        {
            // An account and a display name are joined as account(name); an empty display name
            // leaves the account alone.
            Assert.Equal("jdoe(J D)", Helper35.CombinUserName("jdoe", "J D"));
            Assert.Equal("jdoe", Helper35.CombinUserName("jdoe", ""));

            string source, table, column;
            // The text before ':' is the source, and the part after it splits at '.' into table
            // and column.
            Helper35.SplitXDataBind("DS:Orders.Amount", out source, out table, out column);
            Assert.Equal(new[] { "DS", "Orders", "Amount" }, new[] { source, table, column });
            // Without a colon the source becomes "Default", the table is trimmed of spaces, and
            // the column is null because there is no '.'.
            Helper35.SplitXDataBind(" Orders ", out source, out table, out column);
            Assert.Equal(new[] { "Default", "Orders", null }, new[] { source, table, column });

            DateTime time = new DateTime(2026, 3, 4, 5, 6, 7);
            // The two formats differ only in whether the seconds are included; both are
            // zero-padded and use a 24-hour clock.
            Assert.Equal("2026-03-04 05:06", Helper35.DateTimeToStringDMYHM(time));
            Assert.Equal("2026-03-04 05:06:07", Helper35.DateTimeToStringDMYHMS(time));

            // Items of the second list not already in the first are appended. From "a;b;", only
            // "a;" is added to "b;", giving "b;a;"; a null second list adds nothing.
            Assert.Equal("b;a;", Helper35.CombinAttr("b;", "a;b;"));
            Assert.Equal("b;", Helper35.CombinAttr("b;", null));
        }

        [Fact]
        public void SelectedActionReadsAsItsLabel()
        {
            // A step that is not finished reads as in progress, whatever its selected action.
            Assert.Equal("处理中", Helper35.GetSelActionDisplayString(new BPMProcStep { Finished = false, SelAction = "sysReject" }));
            // The system action name is matched without regard to case, so SYSREJECT gets the same
            // label as sysReject.
            Assert.Equal("拒绝", Helper35.GetSelActionDisplayString(new BPMProcStep { Finished = true, SelAction = "SYSREJECT" }));
            Assert.Equal("退回", Helper35.GetSelActionDisplayString(new BPMProcStep { Finished = true, SelAction = "sysRecedeBack" }));
            // The AutoProcess and BatchApprove flags each append their own bracketed suffix to a
            // plain action name.
            Assert.Equal("同意(自动处理)", Helper35.GetSelActionDisplayString(new BPMProcStep { Finished = true, SelAction = "同意", AutoProcess = true }));
            Assert.Equal("同意(批量审批)", Helper35.GetSelActionDisplayString(new BPMProcStep { Finished = true, SelAction = "同意", BatchApprove = true }));
            Assert.Equal("同意", Helper35.GetSelActionDisplayString(new BPMProcStep { Finished = true, SelAction = "同意" }));
        }

        [Fact]
        public void DialogSizeDefaultsWithoutSettings()
        {
            // These are the values returned when no settings supply a size. The Helpers.aspx page
            // shows a different size.
            Assert.Equal(745, Helper35.FormDialogHeight);
            Assert.Equal(850, Helper35.FormDialogWidth);
        }

        [Fact]
        public void PageRegistrationsHappenOnce()
        {
            // The stylesheet link must close the head. The script, and the validation-active line
            // checked with Assert.Single, must be registered only once.
            string body = Site.Start("example").Request("Helpers.aspx").Body;
            Assert.Contains("<span id=\"dialog\">700x900</span>", body);
            Assert.Contains("<link id=\"FormCss\" href=\"Css/Form.css\" rel=\"stylesheet\" type=\"text/css\" /></head>", body);
            Assert.DoesNotContain("Other.css", body);
            Assert.Contains("<script src=\"Scripts/Common.js\" type=\"text/javascript\"></script>", body);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(body, "var Page_ValidationActive = false;"));
            Assert.Contains("if (typeof(ValidatorOnSubmit) == \"function\" && ValidatorOnSubmit() == false) return false;", body);
        }
    }
}
