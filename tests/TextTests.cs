/*
 * Unit tests for the library's text helpers, run in process without the site: enum description
 * lookups, array, time span and stream conversions, HTML stripping and escaping, regex matching,
 * parameter validation, case-insensitive string helpers and random code generation.
 * HtmlHelper.Html is static state shared by everything that uses it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Ralrotix.Utility.ContentEnum;
using Ralrotix.Utility.Text;
using Ralrotix.Utility.Web;
using Xunit;

namespace Ralrotix.Utility.Tests
{
    public class TextTests
    {
        [Fact]
        public void EnumLabels()
        {
            var table = Switch.EnumListTable(typeof(ContentPublicEnum));
            Assert.Equal(3, table.Rows.Count);
            // Each row holds the description, the member name and the numeric value, in that
            // order.
            Assert.Equal(new object[] { "对好友开放", "Friend", 1 }, table.Rows[1].ItemArray);

            var items = Switch.EnumListSelectList(typeof(ContentTypeEnum)).ToList();
            Assert.Equal(24, items.Count);
            Assert.Equal("广告", items[23].Text);
            // Select list items use the description as text and the numeric value as a string.
            Assert.Equal("23", items[23].Value);

            Assert.Equal("对所有人开放", Switch.GetValue(ContentPublicEnum.Public, typeof(DescriptionAttribute)));
            // A value that is not an enum member yields an empty string rather than an exception.
            Assert.Equal(string.Empty, Switch.GetValue(5, typeof(DescriptionAttribute)));
            // Both list builders reject non-enum types.
            Assert.Throws<InvalidOperationException>(() => Switch.EnumListTable(typeof(int)));
            Assert.Throws<InvalidOperationException>(() => Switch.EnumListSelectList(typeof(string)));
        }

        [Fact]
        public void SwitchConversions()
        {
            Assert.Equal("a|b", Switch.ArrayToString(new[] { "a", "b" }, "|"));
            Assert.Equal("a,b", Switch.ArrayToString(new[] { "a", "b" }));
            Assert.Equal(string.Empty, Switch.ArrayToString(new string[0]));
            // Unparsable entries become 0 or Guid.Empty instead of throwing.
            Assert.Equal(new[] { 7, 0 }, Switch.OArrayToIntArray(new object[] { "7", "x" }));
            var guid = Guid.NewGuid();
            Assert.Equal(new[] { guid, Guid.Empty }, Switch.OArrayToGuidArray(new object[] { guid.ToString(), "x" }));
            // For 1 day 2:05:07.345 the days are not shown; with the first flag set seconds are
            // added and milliseconds shrink to one tenths digit, so 345 becomes 3.
            Assert.Equal("02:05", Switch.SwitchTimeSpan(new TimeSpan(1, 2, 5, 7, 345), false, true));
            Assert.Equal("02:05:07.3", Switch.SwitchTimeSpan(new TimeSpan(1, 2, 5, 7, 345), true, true));
            var stream = new MemoryStream(new byte[] { 1, 2, 3 });
            Assert.Equal(new byte[] { 1, 2, 3 }, Switch.StreamToBytes(stream));
            // The stream is read from its start and its position is left at zero.
            Assert.Equal(0, stream.Position);
            stream.Position = 2;
            // A position left mid-stream still yields the whole content.
            Assert.Equal(new byte[] { 1, 2, 3 }, Switch.StreamToBytes(stream));
        }

        [Fact]
        public void HtmlHelperRemovesAndFormatsMarkup()
        {
            // Tags are dropped, &nbsp; becomes a space and the trailing CRLF is removed.
            Assert.Equal("hithere !", HtmlHelper.RemoveHtml("<p class=x>hi<br>there&nbsp;!</p>\r\n"));
            // Html is a static default input, read by the overload that takes no argument.
            HtmlHelper.Html = "<b>x</b>";
            Assert.Equal("x", HtmlHelper.RemoveHtml());
            Assert.Null(HtmlHelper.RemoveHtml(null));
            Assert.Equal("a&lt;b&gt;", HtmlHelper.formatSpecailHTML("a<b>"));
            // Entities are decoded and each given line-break string becomes a br tag in the HTML
            // form and a space in the text form.
            Assert.Equal("a<b>c<br>d<br>e", HtmlHelper.reformatSpecailHTML_toHTML("a&lt;b&gt;c\nd\re", "\n", "\r"));
            Assert.Equal("a<b>c d e", HtmlHelper.reformatSpecailHTML_toTxt("a&lt;b&gt;c\nd\re", "\n", "\r"));
        }

        [Fact]
        public void RegularMatchesIgnoringCaseByDefault()
        {
            Assert.Equal("World", Regular.GetContentByReg("Hello World", "w(or)ld").Value);
            Assert.Equal("or", Regular.GetContentByReg("Hello World", "w(or)ld").Groups[1].Value);
            // Case is ignored only by default; passing RegexOptions.None makes the match
            // case-sensitive.
            Assert.False(Regular.GetContentByReg("Hello World", "world", RegexOptions.None).Success);
        }

        [Fact]
        public void SecUtilityChecksParameters()
        {
            string value = "  abc ";
            SecUtility.CheckParameter(ref value, true, true, true, true, 3, "p");
            // With these flags the value is trimmed in place before its length is checked.
            Assert.Equal("abc", value);
            string none = null;
            SecUtility.CheckParameter(ref none, true, false, true, true, 1, "p");
            Assert.Throws<ArgumentNullException>(() => SecUtility.CheckParameter(ref none, false, true, false, false, 0, "p"));
            // Each is rejected for its own reason: a bare keyword, a quote injection, whitespace
            // only, over the length of 3, or a comma.
            foreach (var bad in new[] { "and", "a' or 1", "   ", "abcd", "a,b" })
            {
                string item = bad;
                Assert.Throws<ArgumentException>(() => SecUtility.CheckParameter(ref item, true, true, true, true, 3, "p"));
            }

            string name = "Sandra";
            // Keywords are matched as whole words, so "and" inside a name passes, and a length of
            // 0 sets no limit.
            SecUtility.CheckParameter(ref name, true, true, true, true, 0, "p");
            string upper = "DELETE FROM t";
            // Keyword checks ignore case.
            Assert.Throws<ArgumentException>(() => SecUtility.CheckParameter(ref upper, true, true, true, true, 0, "p"));

            string[] array = { " a", "b " };
            SecUtility.CheckArrayParameter(ref array, true, true, true, true, 0, "arr");
            // Every array element is trimmed in place.
            Assert.Equal(new[] { "a", "b" }, array);
            string[] duplicates = { "a", " a" };
            // Duplicates are judged after trimming, and are rejected even with every flag off, as
            // are empty arrays.
            Assert.Throws<ArgumentException>(() => SecUtility.CheckArrayParameter(ref duplicates, false, false, false, false, 0, "arr"));
            string[] empty = new string[0];
            Assert.Throws<ArgumentException>(() => SecUtility.CheckArrayParameter(ref empty, false, false, false, false, 0, "arr"));
            string[] missing = null;
            Assert.Throws<ArgumentNullException>(() => SecUtility.CheckArrayParameter(ref missing, false, false, false, false, 0, "arr"));
        }

        [Fact]
        public void StringUtilComparesAndRemovesDuplicates()
        {
            Assert.True(StringUtil.EqualsIgnoreCase("Abc", "aBC"));
            // Null and empty count as equal, but null and a non-empty string do not.
            Assert.True(StringUtil.EqualsIgnoreCase(null, ""));
            Assert.False(StringUtil.EqualsIgnoreCase("abc", null));
            Assert.False(StringUtil.EqualsIgnoreCase("abc", "abcd"));
            // Duplicates are removed ignoring case, keeping the first spelling seen.
            Assert.Equal(new[] { "a", "b" }, StringUtil.GetString(new[] { "a", "A", "b" }));
        }

        [Fact]
        public void RandomCodes()
        {
            Assert.Matches("^[0-9A-Z]{8}$", UserLogin.CreateRandomCode(8));
            // Length 0 gives an empty string.
            Assert.Equal(string.Empty, UserLogin.CreateRandomCode(0));
            // All ten digits and 26 letters come up, not half of them.
            Assert.Equal(36, UserLogin.CreateRandomCode(2000).Distinct().Count());

            var text = UserLogin.stxt(4);
            Assert.Equal(4, text.Length);
            // Each generated character must take two bytes in GB2312 with the lead and trail bytes
            // in the ranges checked below.
            var bytes = Encoding.GetEncoding("gb2312").GetBytes(text);
            Assert.Equal(8, bytes.Length);
            for (int i = 0; i < 8; i += 2)
            {
                Assert.InRange(bytes[i], 0xB0, 0xD6);
                Assert.InRange(bytes[i + 1], 0xA1, 0xFE);
            }
        }
    }
}
