/*
 * Checks the HTML the example site renders for its text box controls by searching response bodies
 * for exact markup, so attribute order, spacing and quoting all matter. All three tests share one
 * hosted site through the name example. The first covers a textarea's attributes and what the
 * control adds to the page head. The second covers a page without a server-side head, and the
 * third covers hidden inputs, default titles and a postback.
 */
using Xunit;

namespace BelteMex.Tests
{
    public class TextBoxTests
    {
        [Fact]
        public void TextBoxWritesItsFormAttributesAndRegistersTheFormEnvironment()
        {
            string body = Site.Start("example").Request("Default.aspx").Body;
            Assert.Contains("<textarea cols=\"20\" rows=\"2\" name=\"subject\" id=\"subject\" Express=\"Doc.Subject\" XDataBind=\"Doc.Subject\" Max=\"50\" DisableBehavior=\"Gray\" DisableCssClass=\"textInputNewDisable row1\" Min=\"1\" Format=\"text\" NeedInputStepNames=\",部门审批,\" Class=\"textInputNew row1\">", body);
            // The WebResource query differs from build to build, so only its shape is matched; the
            // question mark is escaped for the regex.
            Assert.Matches("<head><link id=\"XFormEmbeddedCss\" rel=\"stylesheet\" type=\"text/css\" href=\"/WebResource.axd\\?[^\"]+\" />", body);
            // The assertion stops at the opening quote of the LanguageLCID value, leaving that
            // value unchecked.
            Assert.Contains("<object id=\"XFormShell\" classid=\"clsid:A80FE724-1096-4F28-9751-92814CD595E4\" codebase=\"/ClientSupport/XFormAgent.cab\"><param name=\"LanguageLCID\" value=\"", body);
            Assert.Contains("<param name=\"AgentVersion\" value=\"1.0.0.0\"/></object></head>", body);
            Assert.Contains("<script src=\"Scripts/XForm.js\" type=\"text/javascript\"></script>", body);
            Assert.Contains("XFormShellInitCheck();", body);
            Assert.Contains("var JS_ServicePath='XMLService';", body);
        }

        [Fact]
        public void PageWithoutServerHeadStopsWithTheCheckHeaderMessage()
        {
            SiteResponse response = Site.Start("example").Request("NoHeader.aspx");
            // Instead of rendering, the page fails with a server error whose body carries the
            // control's message.
            Assert.Equal(500, response.Status);
            Assert.Contains("Your form is generated with XFormDesigner 3.06 or older version", response.Body);
        }

        [Fact]
        public void HiddenInputDefaultTitleAndStepNamesOfBothVersions()
        {
            Site site = Site.Start("example");
            string body = site.Request("TextBoxes.aspx").Body;
            Assert.Contains("<input type=\"hidden\" name=\"hidden\" id=\"hidden\" value=\"v1\" XDataBind=\"Doc.Code\" Express=\"a+b\" />", body);
            Assert.Contains("<input type=\"hidden\" name=\"hidden2\" id=\"hidden2\" value=\"v2\" XDataBind=\"Doc.Code2\" />", body);
            // Carriage returns are removed so the newline the textarea writes before its content
            // matches either line-ending style.
            Assert.Contains("<textarea cols=\"20\" rows=\"2\" name=\"titled\" id=\"titled\" DefaultTile=\"请输入\" Min=\"0\" Max=\"0\" DisableBehavior=\"Disable\">\n请输入</textarea>", body.Replace("\r", ""));
            Assert.Contains("<textarea cols=\"20\" rows=\"2\" name=\"subject2\" id=\"subject2\" XDataBind=\"Doc.Subject2\" Class=\"textInputNew row1\" DisableCssClass=\"textInputNewDisable row1\" Min=\"0\" Max=\"0\" NeedInputStepNames=\",部门审批,\" DisableBehavior=\"Disable\">", body);
            // Only the content of titled2 is checked, so its attributes are skipped by the
            // pattern.
            Assert.Matches("id=\"titled2\"[^>]*>\\s*请输入</textarea>", body);

            // What the user typed over the title stays after a postback.
            body = site.PostBack("TextBoxes.aspx", body, "titled=%E5%B7%B2%E5%A1%AB&titled2=%E5%B7%B2%E5%A1%AB2").Body;
            // Each textarea renders the posted value in place of its default title.
            Assert.Matches("id=\"titled\"[^>]*>\\s*已填</textarea>", body);
            Assert.Matches("id=\"titled2\"[^>]*>\\s*已填2</textarea>", body);
        }
    }
}
