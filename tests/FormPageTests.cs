/*
 * Requests Default.aspx on a new example site with a query string and checks the pager markup. The
 * checks cover the total and page counts, the current page, links that carry the other query keys
 * along, and the redirect taken when the page number is past the end.
 */
using Xunit;

namespace BelteMex.Tests
{
    public class FormPageTests
    {
        private static Site Example
        {
            get { return Site.Start("example"); }
        }

        [Fact]
        public void PagerLinksKeepTheCurrentQuery()
        {
            // The page reports 25 items on 5 pages. Page 2 lists item 6, which fits 5 items per
            // page (items 6–10).
            string body = Example.Request("Default.aspx", "sort=date&page=2").Body;
            Assert.Contains("<a class=\"total\">&nbsp;25&nbsp;</a><a class=\"pages\">&nbsp;2/5&nbsp;</a>", body);
            Assert.Contains("<li>文档 6</li>", body);
            Assert.Contains("<a class=\"curpage\">2</a>", body);
            // Either key order is accepted because the rebuilt query may list sort and page in any
            // order; &amp; is the encoded &.
            Assert.Matches("<a class=\"redirect\" href=\"/Default.aspx\\?(sort=date&amp;page=1|page=1&amp;sort=date)\">&lsaquo;&lsaquo;</a>", body);
            Assert.Matches("<a class=\"num\" href=\"/Default.aspx\\?(sort=date&amp;page=3|page=3&amp;sort=date)\">3</a>", body);
        }

        [Fact]
        public void PagePastTheEndRedirectsToTheLastPage()
        {
            // With 5 pages, page 9 is out of range and the response is a 302 to the last page.
            SiteResponse response = Example.Request("Default.aspx", "page=9");
            Assert.Equal(302, response.Status);
            Assert.Equal("/Default.aspx?page=5", response.Location);

            // A query value that holds "=" itself, such as padded base64, is kept whole.
            response = Example.Request("Default.aspx", "page=9&k=YQ==");
            // Contains is used because the order of keys in the rebuilt Location can vary.
            Assert.Contains("k=YQ==", response.Location);
        }
    }
}
