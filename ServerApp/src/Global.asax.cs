/*
 * On application start, maps the "Azon" URL prefix to AzonBookService through
 * WebServiceHostFactory, so that a GET on Azon/{firstLetter} reaches GetBooks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Routing;
using System.ServiceModel.Activation;





namespace ServerApp
{
    public class Global : System.Web.HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            RegisterRoutes();
        }

        void RegisterRoutes()
        {
            RouteTable.Routes.Add(new ServiceRoute("Azon", new WebServiceHostFactory(), typeof(AzonBookService)));
        }
    }


}
