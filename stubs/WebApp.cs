// Stand-in for the Microsoft.Owin.Hosting package, which no registry here serves: WebApp.Start runs
// the startup class's Configuration and serves the URL with System.Net.HttpListener.
using Owin;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Hosting;

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        class AppBuilder : IAppBuilder
        {
            public HttpMessageHandler Handler;

            public void Use(HttpMessageHandler handler)
            {
                Handler = handler;
            }
        }

        /// <returns>Stops the listener when disposed.</returns>
        public static IDisposable Start<TStartup>(string url)
        {
            var appBuilder = new AppBuilder();
            typeof(TStartup).GetMethod("Configuration").Invoke(Activator.CreateInstance<TStartup>(), new object[] { appBuilder });
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The loop ends with the exception that GetContextAsync throws once the listener is closed.
            Task.Run(() => Serve(listener, new HttpMessageInvoker(appBuilder.Handler)));
            return listener;
        }

        static async Task Serve(HttpListener listener, HttpMessageInvoker invoker)
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                // Only the method, URL and headers are copied and no request body is forwarded,
                // unlike Microsoft.Owin.Hosting, whose Web API adapter passes the request body on
                // as content.
                var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), context.Request.Url);
                request.Properties[HttpPropertyKeys.IsLocalKey] = new Lazy<bool>(() => context.Request.IsLocal);
                foreach (string name in context.Request.Headers)
                {
                    request.Headers.TryAddWithoutValidation(name, context.Request.Headers.GetValues(name));
                }
                var response = await invoker.SendAsync(request, CancellationToken.None);
                context.Response.StatusCode = (int)response.StatusCode;
                var body = response.Content == null ? new byte[0] : await response.Content.ReadAsByteArrayAsync();
                var headers = response.Content == null ? response.Headers : response.Headers.Concat(response.Content.Headers);
                foreach (var header in headers)
                {
                    context.Response.Headers[header.Key] = string.Join(", ", header.Value);
                }
                context.Response.ContentLength64 = body.Length;
                context.Response.Close(body, false);
            }
        }
    }
}
