/*
 * Renders the side navigation menu by building its render tree directly: fixed markup for the
 * header and toggler checkbox, then a scrollable nav of three NavLink items emitted by one helper.
 * The component records the current base-relative URL on initialization and refreshes it, with a
 * re-render, on every location change until Dispose unsubscribes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace BRARERIX.Web.Components.Layout;

public class NavMenu : ComponentBase, IDisposable
{
    /// <summary>
    /// Attribute name stamped on every element built here, so these elements carry the same
    /// attribute as the static markup written below.
    /// </summary>
    private const string ScopeAttribute = "b-6gyov1cm5x";

    [Inject] private NavigationManager NavigationManager { get; set; } = null!;

    private string? currentUrl;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0,
            "<div class=\"top-row ps-3 navbar navbar-dark\" b-6gyov1cm5x><div class=\"container-fluid\" b-6gyov1cm5x><a class=\"navbar-brand\" href b-6gyov1cm5x>BRARERIX v2.0.1</a></div></div>\r\n\r\n" +
            "<input type=\"checkbox\" title=\"Navigation menu\" class=\"navbar-toggler\" b-6gyov1cm5x>\r\n\r\n");

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "nav-scrollable");
        // Clicking anywhere in the scrollable area clicks the first element with class
        // navbar-toggler, which flips the checkbox.
        builder.AddAttribute(3, "onclick", "document.querySelector('.navbar-toggler').click()");
        builder.AddAttribute(4, ScopeAttribute);

        builder.OpenElement(5, "nav");
        builder.AddAttribute(6, "class", "flex-column");
        builder.AddAttribute(7, ScopeAttribute);

        // Home uses NavLinkMatch.All since an empty href matched by prefix would be active on
        // every page; the other items pass null and keep NavLink's default.
        AddNavItem(builder, 8, "", "bi bi-house-door", "Plocha", NavLinkMatch.All);
        AddNavItem(builder, 9, "water", "bi bi-building-add", "Odečty vodoměrů", null);
        AddNavItem(builder, 10, "waterimport", "bi bi-cloud-download", "Import samoodečtů", null);

        builder.CloseElement();
        builder.CloseElement();
    }

    private static void AddNavItem(RenderTreeBuilder builder, int sequence, string href, string icon, string text, NavLinkMatch? match)
    {
        // The region gives each item its own sequence space, so the numbers 0 to 7 below stay
        // distinct across the calls made with 8, 9 and 10.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "nav-item px-3");
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenComponent<NavLink>(3);
        builder.AddComponentParameter(4, "class", "nav-link");
        builder.AddComponentParameter(5, "href", href);
        if (match.HasValue)
        {
            builder.AddComponentParameter(6, "Match", match.Value);
        }
        builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(0, $"<span class=\"{icon}\" aria-hidden=\"true\" {ScopeAttribute}></span> {text}")));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseRegion();
    }

    protected override void OnInitialized()
    {
        currentUrl = NavigationManager.ToBaseRelativePath(NavigationManager.Uri);
        NavigationManager.LocationChanged += OnLocationChanged;
    }

    private void OnLocationChanged(object? sender, LocationChangedEventArgs e)
    {
        currentUrl = NavigationManager.ToBaseRelativePath(e.Location);
        StateHasChanged();
    }

    public void Dispose()
    {
        NavigationManager.LocationChanged -= OnLocationChanged;
    }
}
