// Stand-in for Syncfusion.Blazor.Grids, which the package registry does not serve: only the
// members src/Pages/Index.cs uses. SfGrid renders a plain table, one row per item, its cells from
// the declared GridColumn templates (or one per public property where no column is declared),
// and each item's DetailTemplate in a row under it.
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Grids
{
    public enum EditMode { Normal }

    /// <summary>
    /// What the child components of one grid register with it, once each.
    /// </summary>
    internal class GridParts
    {
        public readonly List<GridColumn> Columns = new List<GridColumn>();
        public GridTemplates? Templates;
        public Action Refresh = null!;
    }

    public class SfGrid<TValue> : ComponentBase
    {
        private readonly GridParts parts = new GridParts();

        [Parameter] public IEnumerable<TValue> DataSource { get; set; } = null!;
        [Parameter] public RenderFragment? ChildContent { get; set; }

        protected override void OnInitialized()
        {
            parts.Refresh = StateHasChanged;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<GridParts>>(0);
            builder.AddAttribute(1, "Value", parts);
            builder.AddAttribute(2, "IsFixed", true);
            builder.AddAttribute(3, "ChildContent", ChildContent);
            builder.CloseComponent();

            // The stub writes no header row or styling, just the data rows. Syncfusion's grid also
            // renders a header row with column titles.
            builder.OpenElement(4, "table");
            foreach (TValue item in DataSource)
            {
                builder.OpenElement(5, "tr");
                foreach (GridColumn column in parts.Columns)
                {
                    builder.OpenElement(6, "td");
                    builder.AddContent(7, column.Template?.Invoke(item!));
                    builder.CloseElement();
                }
                foreach (PropertyInfo property in parts.Columns.Count > 0 ? [] : typeof(TValue).GetProperties())
                {
                    builder.OpenElement(8, "td");
                    builder.AddContent(9, property.GetValue(item));
                    builder.CloseElement();
                }
                builder.CloseElement();
                if (parts.Templates?.DetailTemplate != null)
                {
                    builder.OpenElement(10, "tr");
                    builder.OpenElement(11, "td");
                    builder.AddContent(12, parts.Templates.DetailTemplate(item!));
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
        }
    }

    public class GridColumns : ComponentBase
    {
        [Parameter] public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    public class GridColumn : ComponentBase
    {
        [CascadingParameter] private GridParts Parts { get; set; } = null!;
        [Parameter] public RenderFragment<object>? Template { get; set; }

        protected override void OnInitialized()
        {
            Parts.Columns.Add(this);
            Parts.Refresh();
        }
    }

    public class GridTemplates : ComponentBase
    {
        [CascadingParameter] private GridParts Parts { get; set; } = null!;
        [Parameter] public RenderFragment<object>? DetailTemplate { get; set; }

        protected override void OnInitialized()
        {
            Parts.Templates = this;
            Parts.Refresh();
        }
    }

    /// <summary>
    /// These settings are only stored and change nothing the stub renders. In Syncfusion's grid
    /// they enable adding, editing and deleting rows.
    /// </summary>
    public class GridEditSettings : ComponentBase
    {
        [Parameter] public bool AllowAdding { get; set; }
        [Parameter] public bool AllowEditing { get; set; }
        [Parameter] public bool AllowDeleting { get; set; }
        [Parameter] public EditMode Mode { get; set; }
    }
}
