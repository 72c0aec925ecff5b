/*
 * Builds the whole HTML page as a render tree: a head with charset and base href, then a body with
 * the Routes component followed by the blazor.web.js script that starts interactivity.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ServerApp
{
    /// <summary>
    /// The HTML document: the routes rendered interactively on the server, and blazor.web.js.
    /// </summary>
    public class App : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<!DOCTYPE html>");
            builder.OpenElement(1, "html");
            builder.OpenElement(2, "head");
            builder.AddMarkupContent(3, "<meta charset=\"utf-8\" /><base href=\"/\" />");
            builder.CloseElement();
            builder.OpenElement(4, "body");
            builder.OpenComponent<Routes>(5);
            // The render mode must come between OpenComponent and CloseComponent; it makes Routes
            // and every page under it run interactively over the server circuit.
            builder.AddComponentRenderMode(RenderMode.InteractiveServer);
            builder.CloseComponent();
            builder.AddMarkupContent(6, "<script src=\"_framework/blazor.web.js\"></script>");
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
