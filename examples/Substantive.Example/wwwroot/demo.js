// Loaded and unloaded at run time by the example's buttons; shows on the page that it ran.
{
    window.demoScriptRuns = (window.demoScriptRuns ?? 0) + 1;
    const output = document.getElementById("demo-js-output") ?? document.body.appendChild(document.createElement("p"));
    output.id = "demo-js-output";
    output.textContent = `demo.js ran ${window.demoScriptRuns} time(s)`;
}
