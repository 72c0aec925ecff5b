/*
 * Calls AzonBookService.GetBooks directly, with no web route in between. A prefix that matches
 * gives those books in the exact order listed, since Assert.Equal compares the sequences element
 * by element. A prefix that matches no book throws a WebFaultException carrying NotFound and the
 * searched text.
 */
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using ServerApp;
using Xunit;

namespace RemoteTests
{
    public class AzonBookServiceTests
    {
        [Fact]
        public void GetBooksGivesTheBooksWhoseNameStartsWithTheText()
        {
            var names = new AzonBookService().GetBooks("Pro").Select(book => book.Name);

            Assert.Equal(new[] { "Programming WCF 4.0", "Pro Asp.Net 4.0", "Pro C# 4.0 and .Net Framework 4.0" }, names);
        }

        [Fact]
        public void NoBookStartingWithTheTextGivesNotFoundNamingIt()
        {
            var fault = Assert.Throws<WebFaultException<ErrorInformation>>(() => new AzonBookService().GetBooks("algebra"));

            Assert.Equal(HttpStatusCode.NotFound, fault.StatusCode);
            Assert.Equal("algebra", fault.Detail.SearchLetter);
        }
    }
}
