/*
 * Answers HTTP GET requests with the books whose names start with the text in the URL, taken from
 * a static in-memory list. Each request gets a new service instance because of the PerCall mode,
 * but all instances read the same static list. When nothing matches, the service returns a 404
 * fault whose body is an ErrorInformation object instead of a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;

namespace ServerApp
{
    [ServiceContract]
    //RequirementsMode: WcfServiceLibrary?n?n namespace'den al?nd?.
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class AzonBookService
    {
        //Web GET i?lemi geldi?inde bu method ?a?r?l?yor yani buras?daki kod blo?u i?letiliyor.
        [WebGet(UriTemplate = "/{firstLetter}")]
        public List<Book> GetBooks(string firstLetter)
        {
            //Kitaplar firstLetter'e g?re filtreleniyor.
            var result = books.Where(book => book.Name.StartsWith(firstLetter)).ToList();
            // An empty match list is never returned; the caller gets HTTP 404 with the search
            // text, the current local time and a summary message.
            if (result.Count == 0)
                throw new WebFaultException<ErrorInformation>(new ErrorInformation { SearchLetter = firstLetter, SearchTime = DateTime.Now,
                    Summary = "Talep edilen kelime ile başlayan kitaplar sistemde mevcut değiller." }, System.Net.HttpStatusCode.NotFound);
            else
                return result;
        }
        //Datay? elimizde mevcut bilgilerden olu?turuyoruz. Burada veritaban? kullanm?yoruz. Tek sorumluluk prensibi bu kuralda 
        //kodun veriyi sa?lama hakk?n?n olmad???n? soyluyor.
        static List<Book> books = new List<Book>
        {
            new Book{ Id=1002, Name="Programming WCF 4.0", ListPrice = 12.00M},
            new Book{ Id=9034, Name="Pro Asp.Net 4.0", ListPrice = 34.90M},
            new Book{ Id=4560, Name="Algebra", ListPrice = 122.39M},
            new Book{ Id=1200, Name="C# 3.5 Cookbook", ListPrice = 14.45M},
            new Book{ Id=1201, Name="Pro C# 4.0 and .Net Framework 4.0", ListPrice = 34.05M},
            new Book{ Id=1201, Name="Beginning Ado.Net Entity Framework", ListPrice = 14.55M},

        };
    }
    public class ErrorInformation
    {

        public string SearchLetter { get; set; }
        public DateTime SearchTime { get; set; }
        public string Summary { get; set; }
    }
    public class Book
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal ListPrice { get; set; }
    }
}
