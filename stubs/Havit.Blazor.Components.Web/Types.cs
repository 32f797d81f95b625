// Stand-in for Havit.Blazor.Components.Web(.Bootstrap), which NuGet doesn't serve here: the types that
// the pages use, written from their calls alone.
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Havit.Blazor.Components.Web
{
    public class GridDataProviderRequest<TItem>
    {
        public int StartIndex { get; init; }
        public int? Count { get; init; }
        public CancellationToken CancellationToken { get; init; }
    }

    public class GridDataProviderResult<TItem>
    {
        public IEnumerable<TItem>? Data { get; init; }
        public int? TotalCount { get; init; }
    }

    public class FileUploadedEventArgs { }
}

namespace Havit.Blazor.Components.Web.Bootstrap
{
    public enum ThemeColor { Primary, Secondary }

    public enum MessageBoxButtons { }

    public class HxInputFile { }

    public record BootstrapIcon(string Name)
    {
        public static BootstrapIcon Cart { get; } = new("cart");
        public static BootstrapIcon Trash { get; } = new("trash");
    }

    public interface IHxMessageBoxService
    {
        Task<bool> ConfirmAsync(string title, string text);
        Task ShowAsync(string title, string text);
    }

    /// <summary>Asks the user in the browser, through its confirm and alert dialogs.</summary>
    public class HxMessageBoxService(IJSRuntime jsRuntime) : IHxMessageBoxService
    {
        /// <summary>
        /// This stub hands title and text, separated by a blank line, to the browser's own confirm
        /// and alert dialogs. The library instead shows its Bootstrap message box through a host
        /// component on the page.
        /// </summary>
        public Task<bool> ConfirmAsync(string title, string text) => jsRuntime.InvokeAsync<bool>("confirm", $"{title}\n\n{text}").AsTask();
        public Task ShowAsync(string title, string text) => jsRuntime.InvokeVoidAsync("alert", $"{title}\n\n{text}").AsTask();
    }

    /// <summary>A label and an input that show Value and hand each change to ValueChanged.</summary>
    public abstract class HxInputBase<TValue> : ComponentBase
    {
        [Parameter] public string? Label { get; set; }
        [Parameter] public TValue Value { get; set; } = default!;
        [Parameter] public EventCallback<TValue> ValueChanged { get; set; }

        protected abstract string InputType { get; }
        protected virtual string? Step => null;
        protected virtual string? FormatValue() => BindConverter.FormatValue(Value, CultureInfo.InvariantCulture)?.ToString();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mb-3");
            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "form-label");
            builder.AddContent(4, Label);
            builder.CloseElement();
            builder.OpenElement(5, "input");
            builder.AddAttribute(6, "type", InputType);
            builder.AddAttribute(7, "class", "form-control");
            builder.AddAttribute(8, "step", Step);
            builder.AddAttribute(9, "value", FormatValue());
            builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChangeAsync));
            builder.CloseElement();
            builder.CloseElement();
        }

        private Task OnChangeAsync(ChangeEventArgs e)
        {
            // Input that does not convert is dropped silently in this stub, and Value keeps its
            // old content. The library reports a parsing error message instead.
            if (!BindConverter.TryConvertTo<TValue>(e.Value, CultureInfo.InvariantCulture, out var value))
                return Task.CompletedTask;
            Value = value;
            return ValueChanged.InvokeAsync(value);
        }
    }

    public class HxInputDate<TValue> : HxInputBase<TValue>
    {
        protected override string InputType => "date";
        protected override string? FormatValue() => Value is DateTime date ? date.ToString("yyyy-MM-dd") : null;
    }

    public class HxInputNumber<TValue> : HxInputBase<TValue>
    {
        [Parameter] public int? Decimals { get; set; }

        protected override string InputType => "number";
        protected override string? Step => "any";
        protected override string? FormatValue() => Value is IFormattable number
            ? number.ToString(Decimals is int decimals ? "F" + decimals : null, CultureInfo.InvariantCulture) : null;
    }

    public class HxInputText<TValue> : HxInputBase<TValue>
    {
        protected override string InputType => "text";
    }
}
