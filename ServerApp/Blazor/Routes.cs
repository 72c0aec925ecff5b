/*
 * Renders a Router that looks for routable components in this assembly and, for a matched URL,
 * renders a RouteView with that match's route data.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace ServerApp
{
    /// <summary>
    /// Routes each URL to the page of this assembly that declares it.
    /// </summary>
    public class Routes : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Router>(0);
            builder.AddAttribute(1, "AppAssembly", typeof(Routes).Assembly);
            // Found gets the RouteData of the matched URL and returns a fragment that renders its
            // page; that fragment's builder has its own sequence numbers.
            builder.AddAttribute(2, "Found", (RenderFragment<RouteData>)(routeData => routeBuilder =>
            {
                routeBuilder.OpenComponent<RouteView>(3);
                routeBuilder.AddAttribute(4, "RouteData", routeData);
                routeBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
