/*
 * Checks the WebTagUtils regex factories against sample strings they must accept or reject, and
 * checks that the tag pattern extracts tags from HTML text.
 */
using System.Text.RegularExpressions;
using Substantive.Algorithms.Text.WebContent;
using Xunit;

namespace Substantive.Tests;

public class WebTagUtilsTests
{
    /// <summary>
    /// Each row names a parameterless static method returning a Regex, then values that must match
    /// and values that must not, e.g. #ffff is rejected as a hex colour.
    /// </summary>
    public static TheoryData<string, string[], string[]> Cases => new()
    {
        { nameof(WebTagUtils.HexColorRegex), ["#fff", "#A1b2C3"], ["fff", "#ffff", "#ggg", "#1234567"] },
        { nameof(WebTagUtils.CssWidthRegex), ["100%", "12.5rem", "AUTO", "0", "50vw"], ["100", "-5px", "10 px", "2cm", ""] },
        { nameof(WebTagUtils.CssHeightRegex), ["2cm", "10pt", "inherit", "75vh"], ["10", "2km", "auto auto"] },
        { nameof(WebTagUtils.CssFontSizeRegex), ["12pt", "1.5em", "x-small", "larger"], ["12", "0", "huge", "px"] },
        { nameof(WebTagUtils.CssPaddingRegex), ["4px 8px", "0", "1px 2px 3px 4px"], ["1px 2px 3px 4px 5px", "4px,8px", "inherit"] },
        { nameof(WebTagUtils.CssMarginRegex), ["0 auto", "1.5em"], ["auto auto auto auto auto", "-1px"] },
    };

    [Theory]
    [MemberData(nameof(Cases))]
    public void RegexAcceptsValidAndRejectsInvalid(string name, string[] valid, string[] invalid)
    {
        // Reflection calls the named static method with no arguments; a wrong name makes GetMethod
        // return null and the test fails on the dereference.
        var regex = (Regex)typeof(WebTagUtils).GetMethod(name)!.Invoke(null, null)!;
        foreach (var value in valid)
        {
            // Assert.Matches uses IsMatch, which succeeds on a match anywhere in the string, so
            // the invalid values pass only if no substring matches.
            Assert.Matches(regex, value);
        }
        foreach (var value in invalid)
        {
            Assert.DoesNotMatch(regex, value);
        }
    }

    [Fact]
    public void HtmlTagRegexFindsEachTag()
    {
        var tags = WebTagUtils.HtmlTagRegex().Matches("a <b>bold</b> <br/> text").Select(m => m.Value);

        Assert.Equal(["<b>", "</b>", "<br/>"], tags);
        // A lone < followed by a space is not a tag.
        Assert.DoesNotMatch(WebTagUtils.HtmlTagRegex(), "a < b");
    }
}
