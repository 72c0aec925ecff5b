/*
 * Renders the Index page and checks its per-date and per-customer sums. It then clicks a button
 * and checks that the first date's sum and ANTON's sum each rise by five.
 */
using Bunit;
using ServerApp.Pages;
using Xunit;

namespace BlazorTests
{
    public class IndexTests : BunitContext
    {
        [Fact]
        public void UpdateOneAddsFiveToTheFirstOrderAndTheSumsShowIt()
        {
            var page = Render<Index>();
            Assert.Contains("Date: 09/01/2022 | Sum: 480", page.Markup);
            Assert.Contains("Date: 09/02/2022 | Sum: 450", page.Markup);
            Assert.Contains("Customer: ANTON | Sum: 72", page.Markup);

            // bUnit's Find returns the first element that matches, so only the page's first button
            // is clicked.
            page.Find("button").Click();

            Assert.Contains("Date: 09/01/2022 | Sum: 485", page.Markup);
            Assert.Contains("Customer: ANTON | Sum: 77", page.Markup);
        }
    }
}
