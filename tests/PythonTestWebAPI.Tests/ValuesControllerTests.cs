/*
 * Tests start one Python process per test class through an xUnit class fixture and wait until the
 * configured host and port accept TCP connections. Requests then go through an in-memory
 * HttpServer built from the application's own route registration. Each theory case checks the JSON
 * fields of a numbered route, and route 5 must give 404.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PythonTestWebAPI.Tests
{
    // Runs stubs/imageanalysis.py at the address that Web.config's PythonGatesService names.
    public class ImageAnalysisStandIn : IDisposable
    {
        /// <summary>
        /// This field initializer runs before the constructor body, so the script is already
        /// launched when polling starts; its relative name resolves against the test output folder.
        /// </summary>
        readonly Process process = Process.Start(new ProcessStartInfo("python3", "imageanalysis.py")
        {
            UseShellExecute = false,
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
        });

        public ImageAnalysisStandIn()
        {
            var service = new Uri(ConfigurationManager.AppSettings["PythonGatesService"]);
            // Polling allows up to 50 refused connections with 200 ms between them, about 10
            // seconds in all.
            for (var tries = 0; tries < 50; tries++)
            {
                try
                {
                    using (new TcpClient(service.Host, service.Port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(200);
                }
            }
            // A throwing constructor yields no fixture for xUnit to dispose, so the process must
            // be killed here.
            process.Kill();
            throw new TimeoutException("The image analysis stand-in does not answer at " + service);
        }

        public void Dispose()
        {
            process.Kill();
        }
    }

    public class ValuesControllerTests : IClassFixture<ImageAnalysisStandIn>
    {
        /// <summary>
        /// Each call builds a fresh configuration.
        /// </summary>
        static HttpClient Client()
        {
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            config.EnsureInitialized();
            return new HttpClient(new HttpServer(config)) { BaseAddress = new Uri("http://localhost/") };
        }

        [Theory]
        [InlineData("0", "POST ANDROID SM-G925F huptAGain Gesture=False: no image")]
        [InlineData("1", "POST ANDROID SM-G925F huptAGain Gesture=False: jpeg 200x59")]
        [InlineData("2", "POST ANDROID SM-G925F huptAGain Gesture=True: png 59x55")]
        [InlineData("3", "POST ANDROID SM-G925F huptAGain Gesture=True: jpeg 200x59, png 59x55")]
        [InlineData("4", "GET ANDROID SM-G925F huptAGain Gesture=False: no image")]
        public async Task RouteAnswersWithTheServiceStatusAndContent(string route, string content)
        {
            var answer = JObject.Parse(await Client().GetStringAsync(route));
            Assert.Equal("200", (string)answer["StatusCode"]);
            Assert.Equal("OK", (string)answer["StatusMessage"]);
            Assert.Equal("{\"analysis\": \"" + content + "\"}", (string)answer["Content"]);
        }

        [Fact]
        public async Task UnknownRouteAnswersNotFound()
        {
            Assert.Equal(HttpStatusCode.NotFound, (await Client().GetAsync("5")).StatusCode);
        }
    }
}
