// Loader module of Substantive.Blazor.BaseUIComponents, imported by BlazorBrowserUtils under the
// name BrowserDynamicFileLoader. Each function adds or removes one tag in document.head.

function findInHead(tagName, attribute, value) {
    return [...document.head.getElementsByTagName(tagName)].find(element => element.getAttribute(attribute) === value);
}

// Resolves true once the element has loaded; on error removes it again and resolves false.
function appendToHead(element) {
    return new Promise(resolve => {
        element.onload = () => resolve(true);
        element.onerror = () => {
            element.remove();
            resolve(false);
        };
        document.head.appendChild(element);
    });
}

export async function loadJavaScriptFile(scriptSrc, scriptType, async, defer) {
    if (findInHead("script", "src", scriptSrc)) {
        return true;
    }
    const script = document.createElement("script");
    script.src = scriptSrc;
    script.type = scriptType;
    script.async = async;
    script.defer = defer;
    return appendToHead(script);
}

export async function unloadJavaScriptFile(scriptSrc) {
    findInHead("script", "src", scriptSrc)?.remove();
}

export async function loadCSSFile(src) {
    if (findInHead("link", "href", src)) {
        return true;
    }
    const link = document.createElement("link");
    link.rel = "stylesheet";
    link.href = src;
    return appendToHead(link);
}

export async function unloadCSSFile(src) {
    findInHead("link", "href", src)?.remove();
}
