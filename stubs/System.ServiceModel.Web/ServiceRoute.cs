// Stand-in for WCF's ServiceRoute, which Mono's runtime lacks: an ASP.NET route under the prefix
// that does for a [WebGet] service what WCF's web host does. It matches the rest of the URL
// against each UriTemplate, calls the method on a new instance with the bound variables, and
// writes the result, or a WebFaultException's detail with its status code, as XML.
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Routing;

namespace System.ServiceModel.Activation
{
    public class ServiceRoute : Route, IRouteHandler, IHttpHandler
    {
        private readonly Type serviceType;

        public ServiceRoute(string routePrefix, ServiceHostFactoryBase serviceHostFactory, Type serviceType)
            : base(routePrefix + "/{*rest}", null)
        {
            RouteHandler = this;
            this.serviceType = serviceType;
        }

        public IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            return this;
        }

        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            Uri root = new Uri("http://host/");
            Uri candidate = new Uri(root, (string)context.Request.RequestContext.RouteData.Values["rest"]);
            foreach (MethodInfo method in serviceType.GetMethods())
            {
                WebGetAttribute get = method.GetCustomAttribute<WebGetAttribute>();
                UriTemplateMatch match = get == null ? null : new UriTemplate(get.UriTemplate).Match(root, candidate);
                if (match == null)
                    continue;
                object[] args = method.GetParameters().Select(p => (object)match.BoundVariables[p.Name]).ToArray();
                try
                {
                    Write(context.Response, method.Invoke(Activator.CreateInstance(serviceType), args));
                }
                catch (TargetInvocationException ex) when (ex.InnerException.GetType().GetProperty("StatusCode") != null)
                {
                    Type fault = ex.InnerException.GetType();
                    context.Response.StatusCode = (int)fault.GetProperty("StatusCode").GetValue(ex.InnerException);
                    Write(context.Response, fault.GetProperty("Detail").GetValue(ex.InnerException));
                }
                return;
            }
            context.Response.StatusCode = 404;
        }

        private static void Write(HttpResponse response, object value)
        {
            response.ContentType = "application/xml; charset=utf-8";
            new DataContractSerializer(value.GetType()).WriteObject(response.OutputStream, value);
        }
    }
}
