using Microsoft.AspNetCore.Components;
using Substantive.Algorithms.Text.WebContent;

namespace Substantive.Blazor.BaseUIComponents;

/// <summary>
/// Base class for all UI components.
/// </summary>
public abstract class UIComponentBase : ComponentBase
{
    /// <summary>
    /// Gets or sets whether this component is loading
    /// </summary>
    public virtual bool IsLoading { get; set; } = false;
    /// <summary>
    /// Builds an inline CSS style string from the sizing and spacing parameters.
    /// </summary>
    /// <returns>The inline style declarations.</returns>
    public virtual string GenerateInlineStyle()
    {
        var sb = new System.Text.StringBuilder();
        // Each property is emitted only when it has non-whitespace text, and its value is inserted
        // exactly as given. Every declaration ends with a semicolon, so the pieces can be joined
        // without separators.
        if (!string.IsNullOrWhiteSpace(MaxWidth))
        {
            sb.Append($"max-width:{MaxWidth};");
        }
        // Width defaults to "100%", so with no parameters set the result is "width:100%;". Setting
        // Width to an empty or blank string removes it from the output.
        if (!string.IsNullOrWhiteSpace(Width))
        {
            sb.Append($"width:{Width};");
        }
        if (!string.IsNullOrWhiteSpace(MaxHeight))
        {
            sb.Append($"max-height:{MaxHeight};");
        }
        if (!string.IsNullOrWhiteSpace(Height))
        {
            sb.Append($"height:{Height};");
        }
        if (!string.IsNullOrWhiteSpace(Padding))
        {
            sb.Append($"padding:{Padding};");
        }
        if (!string.IsNullOrWhiteSpace(Margin))
        {
            sb.Append($"margin:{Margin};");
        }
        // Returns an empty string when every property is blank. Example: MaxWidth "600px" and
        // Padding "4px 8px" give "max-width:600px;width:100%;padding:4px 8px;".
        return sb.ToString();
    }
    /// <summary>
    /// Gets or sets the maximum width of the widget.
    /// </summary>
    [Parameter]
    public virtual string MaxWidth { get; set; } = string.Empty;
    /// <summary>
    /// Gets or sets the width of the widget.
    /// </summary>
    [Parameter]
    public virtual string Width { get; set; } = "100%";
    /// <summary>
    /// Gets or sets the maximum height of the widget.
    /// </summary>
    [Parameter]
    public virtual string MaxHeight { get; set; } = string.Empty;
    /// <summary>
    /// Gets or sets the height of the widget.
    /// </summary>
    [Parameter]
    public virtual string Height { get; set; } = string.Empty;
    /// <summary>
    /// Gets or sets the padding for the widget.
    /// </summary>
    [Parameter]
    public virtual string Padding { get; set; } = string.Empty;
    /// <summary>
    /// Gets or sets the margin for the widget.
    /// </summary>
    [Parameter]
    public virtual string Margin { get; set; } = string.Empty;
    /// <summary>
    /// Extra CSS Classes for this component
    /// </summary>
    [Parameter]
    public virtual string CssClasses { get; set; } = string.Empty;
    /// <summary>
    /// Initializes a new instance of the <see cref="UIComponentBase"/> class.
    /// </summary>
    protected UIComponentBase()
    {
    }
}
