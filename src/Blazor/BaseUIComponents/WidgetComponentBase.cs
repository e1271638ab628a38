using Microsoft.AspNetCore.Components;

namespace Substantive.Blazor.BaseUIComponents;

/// <summary>
/// Base class for user interface widgets.
/// </summary>
public abstract class WidgetComponentBase : UIComponentBase
{
    /// <summary>
    /// Gets or sets whether the widget is using a dark theme.
    /// </summary>
    [Parameter]
    public virtual bool? IsDarkTheme { get; set; } = false;
    /// <summary>
    /// The culture used by the widget.
    /// </summary>
    [Parameter]
    public virtual string Culture { get; set; } = "en-US";

    /// <summary>
    /// Initializes a new instance of the <see cref="WidgetComponentBase"/> class.
    /// </summary>
    protected WidgetComponentBase()
    {
    }
}
