/*
 * Registers only attribute-defined routes on the given Web API configuration.
 */
using System.Web.Http;

namespace PythonTestWebAPI
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();
        }
    }
}
