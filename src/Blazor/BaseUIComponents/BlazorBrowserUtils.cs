using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System.Runtime.InteropServices.JavaScript;
using Microsoft.Extensions.Logging;

namespace Substantive.Blazor.BaseUIComponents;

[SupportedOSPlatform("browser")]
public static partial class BlazorBrowserUtils
{
 /// <summary>
 /// The module name equals the constant's own name.
 /// </summary>
 private const string BrowserDynamicFileLoader = nameof(BrowserDynamicFileLoader);

 private static readonly List<string> LoadedJsImportModule = [];

 private static readonly List<string> LoadedJavaScriptFile = [];

 private static readonly List<string> LoadedCssFile = [];

 private static readonly SemaphoreSlim ReadLockJs = new(1, 1);

 private static readonly SemaphoreSlim ReadLockCss = new(1, 1);

 public static async ValueTask ImportAsync(string moduleName, [StringSyntax(StringSyntaxAttribute.Uri)] string scriptSrc, CancellationToken cancellationToken = default)
 {
  ArgumentException.ThrowIfNullOrWhiteSpace(scriptSrc);

  // The lookup ignores case, so module names differing only in case count as one import. The name
  // is added only after the import completes. A failed import throws before the add and is retried
  // on the next call.
  if (!LoadedJsImportModule.Contains(moduleName, StringComparer.OrdinalIgnoreCase))
  {
   await JSHost.ImportAsync(moduleName, scriptSrc, cancellationToken).ConfigureAwait(false);
   LoadedJsImportModule.Add(moduleName);
  }
 }

 /// <summary>
 /// Dynamically creates a &lt;script&gt; tag and appends it to the document head.
 /// </summary>
 /// <param name="scriptSrc">The source URL of the script to load.</param>
 /// <param name="scriptType">The MIME type of the script (default is "text/javascript").</param>
 /// <param name="async">Whether the script should be loaded asynchronously.</param>
 /// <param name="defer">Whether the script should be deferred until the document has been parsed.</param>
 /// <returns>
 /// True if the script was successfully added or already exists; False if a timeout or error occurred.
 /// </returns>
 /// <remarks>
 /// This method uses a dedicated semaphore lock (<c>ReadLockJs</c>) to prevent concurrency issues when checking 
 /// and modifying the global document head. Check <c>LoadedJavaScriptFile</c> to track successfully loaded scripts.
 /// </remarks>
 /// <exception cref="Exception">Propagates any exception caught during the JS Interop call.</exception>
 public static async ValueTask<bool> LoadJavaScriptFileAsync(
  [StringSyntax(StringSyntaxAttribute.Uri)] string scriptSrc,
  string scriptType = "text/javascript",
  bool async = false,
  bool defer = false,
  ILogger? logger = null,
  CancellationToken cancellationToken = default
 )
 {
  ArgumentException.ThrowIfNullOrWhiteSpace(scriptSrc);
  ArgumentException.ThrowIfNullOrWhiteSpace(scriptType);
  // The loader module is imported before the lock is taken, so the import itself is not serialized
  // by ReadLockJs.
  await InitializeDynamicFileLoader(cancellationToken).ConfigureAwait(false);
  // JavaScript is processed sequentially; subsequent JavaScript files may depend on earlier ones.
  bool lockAcquired;
  try
  {
   // The 5-second wait returns false on timeout. Only cancellation throws, and it is logged and
   // rethrown.
   lockAcquired = await ReadLockJs.WaitAsync(TimeSpan.FromSeconds(5), cancellationToken).ConfigureAwait(false);
  }
  catch (OperationCanceledException ex)
  {
   logger?.LogError(ex, $"JS load failed for {scriptSrc}");

   throw;
  }
  // On timeout nothing is loaded or tracked, and the lock is not held, so the finally below must
  // not run.
  if (!lockAcquired)
  {
   logger?.LogWarning($"Timeout acquiring JS lock for {scriptSrc}");

   return false;
  }


  bool success;
  try
  {
   success = await LoadJavaScriptFileInternalAsync(scriptSrc, scriptType, async, defer).ConfigureAwait(false);

   if (success)
   {
    // Only files the JS side reports as loaded are tracked, so unloading a failed load is skipped.
    // Loading the same source again adds a second entry.
    LoadedJavaScriptFile.Add(scriptSrc);
   }
  }
  finally
  {
   // Ensure the semaphore is always released, even if JS interop fails or the method returns early.
   ReadLockJs.Release();
  }

  return success;
 }


 public static async ValueTask UnloadJavaScriptFileAsync(
  [StringSyntax(StringSyntaxAttribute.Uri)] string scriptSrc,
  ILogger? logger = null,
  CancellationToken cancellationToken = default
 )
 {
  // With a timeout, WaitAsync returns false instead of throwing. Cancellation still throws
  // OperationCanceledException, which is not logged here, unlike the load path.
  bool lockAcquired = await ReadLockJs.WaitAsync(TimeSpan.FromSeconds(5), cancellationToken).ConfigureAwait(false);
  if (!lockAcquired)
  {
   logger?.LogWarning("Timeout acquiring JS lock for {ScriptSrc} during unload. Lock may be stuck.", scriptSrc);
   return;
  }
  try
  {
   if (LoadedJavaScriptFile.Contains(scriptSrc, StringComparer.OrdinalIgnoreCase))
   {
    // Unload and remove the entry as it was tracked, whatever the caller's letter case.
    scriptSrc = LoadedJavaScriptFile.Find(tracked => string.Equals(tracked, scriptSrc, StringComparison.OrdinalIgnoreCase))!;
    try
    {
     // Wrap the removal in a timeout or check
     var unloadTask = UnloadJavaScriptFileInternalAsync(scriptSrc);
     var timeoutTask = Task.Delay(TimeSpan.FromSeconds(5), cancellationToken);

     var completed = await Task.WhenAny(unloadTask, timeoutTask).ConfigureAwait(false);
     // A cancelled token completes the delay task, so cancellation takes this branch and is logged
     // as a timeout. The unload task keeps running unobserved, and the entry is still removed from
     // the list below.
     if (completed == timeoutTask)
     {
      logger?.LogWarning("Timeout during JS unload for {ScriptSrc}.", scriptSrc);
     }
     else
     {
      // Awaiting the finished task rethrows any fault from the JS side so the catch below logs it.
      await unloadTask.ConfigureAwait(false);
      logger?.LogInformation("Successfully unloaded JavaScript file: {ScriptSrc}", scriptSrc);
     }
    }
    catch (Exception ex)
    {
     logger?.LogError(ex, "JS unload failed for {ScriptSrc}", scriptSrc);
    }
    // Even if JS fails, we should probably remove it from our list to avoid "zombie" states
    LoadedJavaScriptFile.Remove(scriptSrc);
   }
   else
   {
    logger?.LogDebug("Unload skipped: JavaScript file {ScriptSrc} not currently tracked as loaded.", scriptSrc);
   }
  }
  finally
  {
   // Always release, regardless of success, timeout, or exception
   ReadLockJs.Release();
  }
 }

 /// <summary>
 /// Loads a CSS file dynamically by injecting a &lt;link&gt; tag into the document head.
 /// </summary>
 /// <param name="src">The source URL of the CSS file to load.</param>
 /// <returns>
 /// True if the CSS file was successfully added or already exists; False on failure.
 /// </returns>
 /// <remarks>
 /// This method uses a dedicated semaphore lock (<c>ReadLockCss</c>) and must be awaited to ensure that 
 /// global style loading occurs sequentially and safely. Upon return, check the static collection
 /// <c>LoadedCssFile</c> to confirm the file is tracked as active.
 /// </remarks>
 public static async ValueTask<bool> LoadCSSFileAsync([StringSyntax(StringSyntaxAttribute.Uri)] string src, CancellationToken cancellationToken = default)
 {
  ArgumentException.ThrowIfNullOrWhiteSpace(src);
  // The module must be imported before any loadCSSFile call, because the JSImport bindings resolve
  // against an imported module.
  await InitializeDynamicFileLoader(cancellationToken).ConfigureAwait(false);

  // CSS must be processed sequentially using the ReadLockCss.
  await ReadLockCss.WaitAsync(cancellationToken).ConfigureAwait(false);

  bool success;
  try
  {
   // Here execution resumes on the captured context, unlike the other awaits in this class.
   success = await LoadCSSFileInternalAsync(src).ConfigureAwait(true);

   if (success)
   {
    // Only successful loads are tracked. A false result leaves the list unchanged.
    LoadedCssFile.Add(src);
   }
  }
  finally
  {
   // Ensure the semaphore is always released, even if JS interop fails or the method returns early.
   ReadLockCss.Release();
  }

  return success;
 }

 public static async ValueTask UnloadCSSFileAsync([StringSyntax(StringSyntaxAttribute.Uri)] string src, CancellationToken cancellationToken = default)
 {
  // Unlike the JS path, this waits for the lock with no timeout, so only cancellation ends the
  // wait.
  await ReadLockCss.WaitAsync(cancellationToken).ConfigureAwait(false);
  try
  {
   // Untracked sources are ignored silently. If the JS unload throws, the entry is not removed and
   // the exception propagates after the lock is released.
   if (LoadedCssFile.Contains(src, StringComparer.OrdinalIgnoreCase))
   {
    src = LoadedCssFile.Find(tracked => string.Equals(tracked, src, StringComparison.OrdinalIgnoreCase))!;
    await UnloadCSSFileInternalAsync(src).ConfigureAwait(false);
    LoadedCssFile.Remove(src);
   }
  }
  finally
  {
   ReadLockCss.Release();
  }
 }


#region Helper Methods

 /// <summary>
 /// Importing through ImportAsync means the bundle is fetched at most once per module name for the
 /// app's lifetime, since the static list is never cleared.
 /// </summary>
 private static async ValueTask InitializeDynamicFileLoader(CancellationToken cancellationToken = default)
 {
  await ImportAsync(BrowserDynamicFileLoader, "../_content/Substantive.Blazor.BaseUIComponents/dist/js/DynamicFileLoader.bundle.js", cancellationToken).ConfigureAwait(false);
 }

 /// <summary>
 /// Returns a JS Promise marshalled as Task&lt;bool&gt;. The boolean is the loader's own success
 /// flag.
 /// </summary>
 [JSImport("loadJavaScriptFile", BrowserDynamicFileLoader)]
 [return: JSMarshalAs<JSType.Promise<JSType.Boolean>>]
 private static partial Task<bool> LoadJavaScriptFileInternalAsync([StringSyntax(StringSyntaxAttribute.Uri)] string scriptSrc, string scriptType = "text/javascript", bool async = false, bool defer = false);

 [JSImport("unloadJavaScriptFile", BrowserDynamicFileLoader)]
 [return: JSMarshalAs<JSType.Promise<JSType.Void>>]
 private static partial Task UnloadJavaScriptFileInternalAsync([StringSyntax(StringSyntaxAttribute.Uri)] string scriptSrc);

 [JSImport("loadCSSFile", BrowserDynamicFileLoader)]
 [return: JSMarshalAs<JSType.Promise<JSType.Boolean>>]
 private static partial Task<bool> LoadCSSFileInternalAsync([StringSyntax(StringSyntaxAttribute.Uri)] string src);

 [JSImport("unloadCSSFile", BrowserDynamicFileLoader)]
 [return: JSMarshalAs<JSType.Promise<JSType.Void>>]
 private static partial Task UnloadCSSFileInternalAsync([StringSyntax(StringSyntaxAttribute.Uri)] string src);
#endregion
}
