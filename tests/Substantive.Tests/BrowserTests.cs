/*
 * Drives the running example app in Chromium to check widget styling, width validation, loading
 * and unloading of script and stylesheet files, and that the loader module is fetched once. Each
 * test opens its own page through OpenAsync, which waits for the #load-js button so the app has
 * rendered its controls before anything is clicked. ClickAsync then clicks a button and waits for
 * the #result text, which both checks the outcome and keeps the following steps in order.
 */
using Microsoft.Playwright;
using Xunit;
using static Microsoft.Playwright.Assertions;

namespace Substantive.Tests;

/// <summary>
/// Jobs 2 to 5 in the example app, each on a new page and so a new .NET runtime.
/// </summary>
public class BrowserTests(ExampleAppFixture app) : IClassFixture<ExampleAppFixture>
{
    private async Task<IPage> OpenAsync(List<string>? requests = null)
    {
        var page = await app.Browser.NewPageAsync();
        if (requests is not null)
        {
            // The handler is attached before GotoAsync so requests made while the page loads are
            // recorded too.
            page.Request += (_, request) => requests.Add(request.Url);
        }
        await page.GotoAsync(app.BaseUrl);
        await page.WaitForSelectorAsync("#load-js");
        return page;
    }

    private static async Task ClickAsync(IPage page, string button, string result)
    {
        await page.ClickAsync(button);
        // Expect retries until the text matches or times out, so this also waits for the async
        // work behind the button.
        await Expect(page.Locator("#result")).ToHaveTextAsync(result);
    }

    [Fact]
    public async Task WidgetStyleFollowsParametersAndCheckedWidth()
    {
        var page = await OpenAsync();
        var widget = page.Locator(".widget");
        await Expect(widget).ToHaveAttributeAsync("style", "max-width:600px;width:100%;padding:4px 8px;");
        await Expect(widget).ToHaveAttributeAsync("class", "widget demo-widget dark");

        await page.FillAsync("#width", "50%");
        await page.ClickAsync("#apply-width");
        await Expect(widget).ToHaveAttributeAsync("style", "max-width:600px;width:50%;padding:4px 8px;");

        // An invalid width must show a message and keep the earlier 50% style unchanged.
        await page.FillAsync("#width", "wide");
        await page.ClickAsync("#apply-width");
        await Expect(page.Locator("#width-message")).ToContainTextAsync("not a CSS width");
        await Expect(widget).ToHaveAttributeAsync("style", "max-width:600px;width:50%;padding:4px 8px;");
    }

    [Fact]
    public async Task JavaScriptFileLoadsRunsAndUnloads()
    {
        var page = await OpenAsync();
        await ClickAsync(page, "#load-js", "load demo.js: True");
        await Expect(page.Locator("head script[src='demo.js']")).ToHaveCountAsync(1);
        await Expect(page.Locator("#demo-js-output")).ToHaveTextAsync("demo.js ran 1 time(s)");

        await ClickAsync(page, "#unload-js", "unload demo.js: done");
        await Expect(page.Locator("head script[src='demo.js']")).ToHaveCountAsync(0);

        // A file that fails to load reports False and leaves no script element in the head.
        await ClickAsync(page, "#load-missing-js", "load missing.js: False");
        await Expect(page.Locator("head script[src='missing.js']")).ToHaveCountAsync(0);
    }

    [Fact]
    public async Task CssFileLoadsStylesAndUnloads()
    {
        var page = await OpenAsync();
        var widget = page.Locator(".widget");
        // Baseline: with no stylesheet loaded the widget has no top border.
        await Expect(widget).ToHaveCSSAsync("border-top-style", "none");

        await ClickAsync(page, "#load-css", "load demo.css: True");
        await Expect(page.Locator("head link[rel='stylesheet'][href='demo.css']")).ToHaveCountAsync(1);
        // The computed colour the widget is expected to have once demo.css applies, in the rgb
        // form browsers report.
        await Expect(widget).ToHaveCSSAsync("border-top-color", "rgb(255, 165, 0)");

        await ClickAsync(page, "#unload-css", "unload demo.css: done");
        await Expect(page.Locator("head link[href='demo.css']")).ToHaveCountAsync(0);
        await Expect(widget).ToHaveCSSAsync("border-top-style", "none");
    }

    [Fact]
    public async Task LoaderModuleIsImportedOnce()
    {
        var requests = new List<string>();
        var page = await OpenAsync(requests);
        await ClickAsync(page, "#load-js", "load demo.js: True");
        await ClickAsync(page, "#load-css", "load demo.css: True");

        // The JavaScript and CSS loads together must fetch a URL containing DynamicFileLoader
        // exactly once, so both loaders share one module import.
        Assert.Single(requests, url => url.Contains("DynamicFileLoader"));
    }
}
