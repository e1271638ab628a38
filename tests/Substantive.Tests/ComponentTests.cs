/*
 * Tests WidgetComponentBase's inline style through an empty subclass, and checks that the
 * BlazorBrowserUtils loaders reject blank sources with ArgumentException.
 */
using System.Runtime.Versioning;
using Microsoft.AspNetCore.Components;
using Substantive.Blazor.BaseUIComponents;
using Xunit;

namespace Substantive.Tests;

public class ComponentTests
{
    private sealed class Widget : WidgetComponentBase
    {
    }

    private static string Style(Dictionary<string, object?> parameters)
    {
        var widget = new Widget();
        // SetParameterProperties assigns the dictionary entries to the matching parameter
        // properties without needing a renderer.
        ParameterView.FromDictionary(parameters).SetParameterProperties(widget);
        return widget.GenerateInlineStyle();
    }

    [Fact]
    public void GenerateInlineStyleFollowsParameters()
    {
        // With no parameters width defaults to 100%; a whitespace Width drops the width rule
        // entirely rather than emitting it empty.
        Assert.Equal("width:100%;", Style([]));
        Assert.Equal("max-width:600px;width:100%;padding:4px 8px;", Style(new() { ["MaxWidth"] = "600px", ["Padding"] = "4px 8px" }));
        Assert.Equal("height:3em;margin:0 auto;", Style(new() { ["Width"] = " ", ["Height"] = "3em", ["Margin"] = "0 auto" }));
    }

    [Theory]
    [InlineData("js")]
    [InlineData("css")]
    [InlineData("import")]
    [SupportedOSPlatform("browser")]
    public async Task BlankSourceThrowsBeforeAnyJavaScript(string call)
    {
        // Each case passes a blank or empty source, which must throw ArgumentException from the
        // argument check.
        await Assert.ThrowsAsync<ArgumentException>(() => call switch
        {
            "js" => BlazorBrowserUtils.LoadJavaScriptFileAsync(" ").AsTask(),
            "css" => BlazorBrowserUtils.LoadCSSFileAsync("").AsTask(),
            _ => BlazorBrowserUtils.ImportAsync("Module", " ").AsTask(),
        });
    }
}
