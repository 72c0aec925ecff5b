// Stand-in for WCF's WebFaultException<T>, which Mono's runtime lacks: a FaultException<T>
// that keeps the HTTP status code the web host answers with.
using System.Net;

namespace System.ServiceModel.Web
{
    public class WebFaultException<T> : FaultException<T>
    {
        public WebFaultException(T detail, HttpStatusCode statusCode) : base(detail)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; private set; }
    }
}
