/*
 * Starts the WebAssembly example app with Home mounted on the #app element.
 */
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Substantive.Example;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<Home>("#app");

await builder.Build().RunAsync();
