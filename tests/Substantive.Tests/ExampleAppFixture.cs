/*
 * Gives the browser tests one running example app and one launched Chromium, shared across a test
 * class. InitializeAsync picks a port, finds the solution root, starts the app with dotnet run,
 * polls until it answers, then launches the browser. DisposeAsync tears these down in reverse
 * order.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Microsoft.Playwright;
using Xunit;

namespace Substantive.Tests;

/// <summary>
/// Starts the example app with <c>dotnet run</c> on a free loopback port and Debian's Chromium
/// through Playwright; ends the app's whole process tree afterwards.
/// </summary>
public sealed class ExampleAppFixture : IAsyncLifetime
{
    private Process? app;
    private IPlaywright? playwright;

    public IBrowser Browser { get; private set; } = null!;

    public string BaseUrl { get; private set; } = string.Empty;

    public async Task InitializeAsync()
    {
        // Binding to port 0 lets the OS pick a free port; the listener is stopped at once so the
        // app can bind that port itself.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        BaseUrl = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
        listener.Stop();

        var root = AppContext.BaseDirectory;
        // Walks up from the test output directory to the folder that holds Substantive.slnx, the
        // solution root.
        while (!File.Exists(Path.Combine(root, "Substantive.slnx")))
        {
            root = Path.GetDirectoryName(root)!;
        }
        var start = new ProcessStartInfo("dotnet", ["run", "--project", Path.Combine(root, "examples", "Substantive.Example"), "--urls", BaseUrl])
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        app = Process.Start(start)!;
        // Both streams are redirected and read asynchronously so the child's pipes keep draining
        // and it cannot stall on a full buffer.
        app.BeginOutputReadLine();
        app.BeginErrorReadLine();

        using var http = new HttpClient();
        var deadline = DateTime.UtcNow.AddMinutes(5);
        while (true)
        {
            try
            {
                (await http.GetAsync(BaseUrl)).EnsureSuccessStatusCode();
                break;
            }
            catch (HttpRequestException) when (DateTime.UtcNow < deadline && !app.HasExited)
            {
                await Task.Delay(500);
            }
        }

        playwright = await Playwright.CreateAsync();
        Browser = await playwright.Chromium.LaunchAsync(new()
        {
            ExecutablePath = "/usr/bin/chromium",
            Args = ["--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update", "--disable-sync", "--no-first-run"],
        });
    }

    public async Task DisposeAsync()
    {
        // Browser is still null here if InitializeAsync failed before the launch.
        if (Browser is not null)
        {
            await Browser.CloseAsync();
        }
        playwright?.Dispose();
        if (app is not null)
        {
            // Killing the whole tree also stops the app process that dotnet run starts as its
            // child.
            app.Kill(entireProcessTree: true);
            await app.WaitForExitAsync();
        }
    }
}
