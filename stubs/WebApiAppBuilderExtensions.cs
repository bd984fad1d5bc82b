// Stand-in for the Microsoft.AspNet.WebApi.Owin package, which no registry here serves: UseWebApi
// registers Web API's own HttpServer, which routes and runs the controllers.
using System.Web.Http;

namespace Owin
{
    public static class WebApiAppBuilderExtensions
    {
        public static void UseWebApi(this IAppBuilder appBuilder, HttpConfiguration configuration)
        {
            appBuilder.Use(new HttpServer(configuration));
        }
    }
}
