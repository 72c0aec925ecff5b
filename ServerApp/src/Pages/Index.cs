/*
 * Renders a button and a three-level grid hierarchy over one in-memory order list. Top rows show
 * one order per date, each date's detail grid shows one order per customer on that date, and each
 * customer's detail grid shows one order per ship country. The column templates compute freight
 * sums from the full list on every render, not from the displayed rows. OnInitialized fills Orders
 * before the first render, so BuildRenderTree depends on it already being set.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Grids;

namespace ServerApp.Pages
{
    [Route("/")]
    public class Index : ComponentBase
    {
        /// <summary>
        /// Set by the reference capture after the grid renders, so it stays null until then.
        /// </summary>
        private SfGrid<Order> Grid = null!;
        public ObservableCollection<Order> Orders { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            // Because the callback's receiver is this component, the component re-renders after
            // UpdateOne runs, which recomputes the template sums.
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UpdateOne));
            builder.AddContent(2, "UpdateOne");
            builder.CloseElement();

            builder.OpenComponent<SfGrid<Order>>(4);
            // DistinctBy keeps the first order for each date. Orders is sorted by date, so the top
            // rows appear in date order; the seed data gives two rows.
            builder.AddAttribute(5, "DataSource", Orders.DistinctBy(x => x.OrderDate));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridEditSettings>(7);
                gridBuilder.AddAttribute(8, "AllowAdding", true);
                gridBuilder.AddAttribute(9, "AllowEditing", true);
                gridBuilder.AddAttribute(10, "AllowDeleting", true);
                gridBuilder.AddAttribute(11, "Mode", EditMode.Normal);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridTemplates>(13);
                gridBuilder.AddAttribute(14, "DetailTemplate", (RenderFragment<object>)(dateLevelContext => dateBuilder =>
                {
                    // The nested lambdas capture this date, so each detail grid and its column
                    // template filter by their parent row's date.
                    DateTime date = ((Order)dateLevelContext).OrderDate;

                    dateBuilder.OpenComponent<SfGrid<Order>>(15);
                    // With the seed data, 1 Sept holds the even x values 2 to 30, and x % 5 covers
                    // all five customers, so this grid shows five rows.
                    dateBuilder.AddAttribute(16, "DataSource", Orders.Where(x => x.OrderDate == date).DistinctBy(x => x.CustomerID));
                    dateBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(customerGridBuilder =>
                    {
                        customerGridBuilder.OpenComponent<GridTemplates>(18);
                        customerGridBuilder.AddAttribute(19, "DetailTemplate", (RenderFragment<object>)(customerLevelContext => customerBuilder =>
                        {
                            string customerID = ((Order)customerLevelContext).CustomerID;

                            customerBuilder.OpenComponent<SfGrid<Order>>(20);
                            // For example, 1 Sept with ALFKI matches x = 10, 20 and 30, whose x %
                            // 3 values pick UK, CHINA and USA, giving three rows.
                            customerBuilder.AddAttribute(21, "DataSource", Orders.Where(x => x.OrderDate == date).Where(x => x.CustomerID == customerID).DistinctBy(x => x.ShipCountry));
                            customerBuilder.CloseComponent();
                        }));
                        customerGridBuilder.CloseComponent();

                        customerGridBuilder.OpenComponent<GridColumns>(23);
                        customerGridBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(columnsBuilder =>
                        {
                            columnsBuilder.OpenComponent<GridColumn>(25);
                            columnsBuilder.AddAttribute(26, "Template", (RenderFragment<object>)(context => templateBuilder =>
                            {
                                string customerID = ((Order)context).CustomerID;
                                templateBuilder.OpenElement(27, "div");
                                // The sum covers every order for this date and customer, not only
                                // the shown row: 1 Sept with ALFKI gives 20 + 40 + 60 = 120.
                                templateBuilder.AddContent(28, GetCustomCustomerIDLevelString(date, customerID));
                                templateBuilder.CloseElement();
                            }));
                            columnsBuilder.CloseComponent();
                        }));
                        customerGridBuilder.CloseComponent();
                    }));
                    dateBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridColumns>(30);
                gridBuilder.AddAttribute(31, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<GridColumn>(32);
                    columnsBuilder.AddAttribute(33, "Template", (RenderFragment<object>)(context => templateBuilder =>
                    {
                        DateTime date = ((Order)context).OrderDate;
                        templateBuilder.OpenElement(34, "div");
                        // 1 Sept sums the freights 2x over the even x values 2 to 30, giving 480.
                        // 2 Sept sums over the odd x values, giving 450.
                        templateBuilder.AddContent(35, GetCustomDateLevelString(date));
                        templateBuilder.CloseElement();
                    }));
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(36, value => Grid = (SfGrid<Order>)value);
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // Thirty orders are built from x = 1 to 30, with each field picked by x modulo the
            // array length. OrderBy is stable, so orders on the same date keep their x order.
            Orders = new ObservableCollection<Order>(Enumerable.Range(1, 30).Select(x => new Order()
            {
                OrderID = 1000 + x, CustomerID = new[]{ "ALFKI", "ANANTR", "ANTON", "BLONP", "BOLID" }[x % 5],
                Freight = 2 * x,
                OrderDate = new[]{ new DateTime(2022, 9, 1), new DateTime(2022, 9, 2)}[x % 2], ShipCountry = new[]{ "USA", "UK", "CHINA"}[x % 3]
            }).OrderBy(x => x.OrderDate).ToList());
        }

        [Inject] private IJSRuntime Runtime { get; set; } = null!;

        private string GetCustomDateLevelString(DateTime date)
        {
            var ret = Orders.Where(x => x.OrderDate == date);
            return $"Date: {date:MM/dd/yyyy} | Sum: {ret.Sum(x => x.Freight)}";
        }

        /// <summary>
        /// Comparing a DateTime with a DateTime? uses lifted equality, so a null date matches no
        /// order and the sum is 0.
        /// </summary>
        private string GetCustomCustomerIDLevelString(DateTime? date, string customerID)
        {
            var ret = Orders.Where(x => x.OrderDate == date).Where(x => x.CustomerID == customerID);
            return $"Customer: {customerID} | Sum: {ret.Sum(x => x.Freight)}";
        }

        private void UpdateOne()
        {
            // First throws on an empty list. With the seed data this is the x = 2 order, whose
            // freight goes from 4 to 9 and raises both 1 Sept sums by 5.
            Orders.First().Freight += 5;
        }

        /// <summary>
        /// Freight is the only property that raises PropertyChanged; setting any other property
        /// notifies no one.
        /// </summary>
        public class Order: System.ComponentModel.INotifyPropertyChanged
        {
            public int OrderID { get; set; }
            public string CustomerID { get; set; } = null!;

            public DateTime OrderDate { get; set; }

            private int _freight;

            public int Freight
            {
                get => _freight;
                set
                {
                    _freight = value;
                    OnPropertyChanged("Freight");
                }
            }

            public string ShipCountry { get; set; } = null!;

            public event PropertyChangedEventHandler? PropertyChanged;

            protected void OnPropertyChanged(string propertyName)
            {
                // With no subscribers the null-conditional call does nothing.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
