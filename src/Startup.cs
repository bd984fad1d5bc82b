/*
 * Starts Web API on the OWIN pipeline with one route, so a request to api/CertificationAuthority
 * reaches the controller's Get with no id needed.
 */
using LoggerServices;
using Owin;
using System;
using System.Net.Http.Headers;
using System.Web.Http;

namespace LocalQRServices.Http
{
    /// <summary>
    /// 证书管理启动项
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// Web api 初始化方法
        /// </summary>
        /// <param name="appBuilder"></param>
        public void Configuration(IAppBuilder appBuilder)
        {
            try
            {
                HttpConfiguration httpConfiguration = new HttpConfiguration();
                // With text/html added, browsers that ask for text/html get JSON back rather than
                // XML.
                httpConfiguration.Formatters.JsonFormatter.SupportedMediaTypes.Add(new MediaTypeHeaderValue("text/html"));
                httpConfiguration.Routes.MapHttpRoute(
                    name: "DefaultApi",
                    routeTemplate: "api/{controller}/{id}",
                    defaults: new { id = RouteParameter.Optional }
                );

                appBuilder.UseWebApi(httpConfiguration);
            }
            catch (Exception ex)
            {
                // An error here is only logged, so the host keeps running but serves no Web API
                // routes.
                LoggerService.Error("Configuration " + ex.Message, ex);
            }
        }
    }
}
