using System.Text.RegularExpressions;

namespace Substantive.Algorithms.Text.WebContent {
    /// <summary>
    /// Provides utility methods for validating HTML tags and CSS attributes.
    /// </summary>
    public static partial class WebTagUtils {
        /// <summary>
        /// Regular expression for matching valid hex color codes in CSS.
        /// </summary>
        [GeneratedRegex("^#(?:[0-9a-fA-F]{3}){1,2}$", RegexOptions.None, 100)]
        public static partial Regex HexColorRegex();
        /// <summary>
        /// Regular expression for matching valid HTML tags.
        /// </summary>
        [GeneratedRegex("<.*?>", RegexOptions.IgnoreCase | RegexOptions.Compiled, 100)]
        public static partial Regex HtmlTagRegex();
        /// <summary>
        /// Regular expression for matching valid CSS width values.
        /// </summary>
        [GeneratedRegex(@"^(auto|inherit|initial|unset|0|(\d+(\.\d+)?)(px|em|rem|%|vw|vh|vmin|vmax))$", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled, 100)]
        public static partial Regex CssWidthRegex();
        /// <summary>
        /// Regular expression for matching valid CSS height values.
        /// </summary>
        [GeneratedRegex(@"^(auto|inherit|initial|unset|0|(\d+(\.\d+)?)(px|em|rem|%|vh|vw|vmin|vmax|cm|mm|in|pt|pc))$", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled, 100)]
        public static partial Regex CssHeightRegex();
        /// <summary>
        /// Regular expression for matching valid CSS font size values.
        /// </summary>
        [GeneratedRegex(@"^(?:(?:\d+(\.\d+)?(px|em|rem|%|pt|cm|mm|in|pc|ex|ch|vh|vw))|(xx-small|x-small|small|medium|large|x-large|xx-large)|(larger|smaller))$", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled, 100)]
        public static partial Regex CssFontSizeRegex();
        /// <summary>
        /// Regular expression for matching valid CSS padding values.
        /// </summary>
        [GeneratedRegex(@"^(auto|0|(\d+(\.\d+)?(px|em|rem|%|vh|vw)))(\s+(auto|0|(\d+(\.\d+)?(px|em|rem|%|vh|vw)))){0,3}$", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled, 100)]
        public static partial Regex CssPaddingRegex();
        /// <summary>
        /// Regular expression for matching valid CSS margin values.
        /// </summary>
        [GeneratedRegex(@"^(auto|0|(\d+(\.\d+)?(px|em|rem|%|vh|vw)))(\s+(auto|0|(\d+(\.\d+)?(px|em|rem|%|vh|vw)))){0,3}$", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled, 100)]
        public static partial Regex CssMarginRegex();
    }
}
