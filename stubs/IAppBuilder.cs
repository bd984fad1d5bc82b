// Stand-in for the Owin package's IAppBuilder, which no registry here serves: it takes the handler
// that UseWebApi registers.
using System.Net.Http;

namespace Owin
{
    public interface IAppBuilder
    {
        void Use(HttpMessageHandler handler);
    }
}
