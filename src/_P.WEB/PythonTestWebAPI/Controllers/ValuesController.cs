/*
 * Exposes five GET test routes, "0" to "4". Each one calls a private helper that sends a request
 * to an image-analysis service at a configured URL, then wraps the service's reply in a small JSON
 * envelope. Every helper builds a RestSharp request with the same static header values (Device,
 * platform, GestureType) and runs it synchronously. The helpers differ in HTTP method and body: no
 * body, the raw bytes of a decoded embedded string, or a JSON object holding two embedded strings.
 * Any exception thrown along the way is returned as the action's result instead of the envelope.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using RestSharp;

namespace PythonTestWebAPI.Controllers
{
    public partial class ValuesController : ApiController
    {
        /// <summary>
        /// Base64 text embedded in the class: Get1 decodes it to bytes for the request body, while
        /// Get3 sends it undecoded inside a JSON string.
        /// </summary>
        static string jpegImage = "/9j/4AAQSkZJRgABAQEAYABgAAD/4QAiRXhpZgAATU0AKgAAAAgAAQESAAMAAAABAAEAAAAAAAD/2wBDAAIBAQIBAQICAgICAgICAwUDAwMDAwYEBAMFBwYHBwcGBwcICQsJCAgKCAcHCg0KCgsMDAwMBwkODw0MDgsMDAz/2wBDAQICAgMDAwYDAwYMCAcIDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAwMDAz/wAARCAA7AMgDAREAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/9oADAMBAAIRAxEAPwDUed7GR7eVdV/CmG4/tAfu7yFm9etSzWsFygOr6ddf98Vn6rZraAi3urq13dMw/wBQfyrzTYlWe9Kldq53ZxnPTtSLJeibe+oM4/2Tj/8AVUsUOn3Dlmh1CQc9fsz7hj15q1DFJOgI8QRID6mP/MVDbabiXJXxBHu7fvSP6CplsBBHmqDctLaxzRnO1f8AZznH51Pb2MTN/wA4rzH/AGd/+FA+wyYHz+JfX/nqalh066Zt32e8Az121bQmUo4YNyA1xff+Qv8A69Ky4x/yBb765Tmrfk3DjH2O8/Afe9qZktKN39mXn/kL/wCtVx1HsWDlujYP+QqzG9irYC/3LH9ab9hlO4Cw1DGevyGiKC5iQhrC+7Dr2pvQCSCzAIP2O+/KOp0URiY5+x3v4p/jUMMeouo3QagT0+5Sn7dcYz/Z1/1P9ypjsAN9lUIc/ZLnp6h+aYPn7X47891X/wBlqI37qOdPvuOhqS2mlnt+dPuPof8A61XcpE0S/KPlIHrx0qVVAPWk3EL8ynP4VMrbBnNO4FeJFB+vNS+Uu3JbpUb4560vmBsnPekAgi59tucZFL5S/wCzSbiPrzUnmL/t0wPtrx1eo+P/AKN0JRRGnmv4skP0zNCVGa/69/8AYSuv++KF+7jPvRRUYHYl0/KPjIef+5mz/vBqs8UUVMtgImGc/WrcJ/49/wAKKKuJPQDSDZvYf8C9KtLykjfX2/SiiqGS2iqSvv8ATtThwcHFFFUAn2pDuU/gKa0CsuAO1FFVYkfaW7tMR+lNxumXIoopAN24x+VQ3IAn+V3X/roP50UVMtgGN95RQv3U60UVsAAFVIP/AGX9aKKyKHKF2sC8z52Of+Ws/wDXlT5TTJucn/pp60UUluNDnkkD597Ooz3/AMrV24U+QcEfkKKK0lsA1SrABbmOP6DnNBP4elFFQA15jjG7jHbb1qq100k/+qmhT6KwoorSOwCgs5wPnuIuR3I/oakLkuOt1Bzzz/gKKKXQB3mMP+eNv/30P8KI7t3x81iD/vp//rUUVS2AkNw+0/8AHjbtzz8/+FW4j5kUeUIYx15Ld/zoorORQ2Vy4IXy4cHnG4n/ABqxvO1s2dsM47lf8KKKkCNpmhYOQoA6dRx+tRzSyCVT5EGf+Aj/AAoorWIDVuGFsv8AuIf/AEGhZi39m2uP89qKKoCPzC1udsMJC9Mlf/112Wq/sZfEL9taytm1IWmn6Esvz3FzcFJEz1wFBzRRXVQ+N/I5a9uU+DP+CW/7DSfsqfHqS31K9tZv7ehfy3Mb5z/nPtRRRXrUHaJyVdyQ8u+4PbjP4VO1/wD8DP6dpqKK7DMqR/m8wA2C/wDoVS2UZ88DyIPz/wAKKKAJGtwflFpbgfSi2g+bgW0Q/K7aKKJfCRElzzKYx5VtE3PT5R/hVmC+UKB9igb6Cros9rfen0UVvugJ4rw4+SGHH+7/APXqSO/kEYIgt8f8BNFFaS2KGvfu5Tb5OML/AJVq8srfuwA2x9KKKQEyxRgD5Vx9RT/LWgD7tFqRi57e+iiTsAtVyI+9FFFSmgP/2Q==";
        /// <summary>
        /// Base64 text decoded to bytes by Get2 and also sent undecoded by Get3 as the second JSON
        /// field.
        /// </summary>
        static string pngImage = "iVBORw0KGgoAAAANSUhEUgAAADsAAAA3CAYAAABaG/vZAAAAAXNSR0IArs4c6QAAAIRlWElmTU0AKgAAAAgABQESAAMAAAABAAEAAAEaAAUAAAABAAAASgEbAAUAAAABAAAAUgEoAAMAAAABAAIAAIdpAAQAAAABAAAAWgAAAAAAAABIAAAAAQAAAEgAAAABAAOgAQADAAAAAQABAACgAgAEAAAAAQAAADugAwAEAAAAAQAAADcAAAAAL4F8ewAAAAkBAABLAAAAAgBJREFUeAHt2mFP2kAYB+D+I9f9ggVIQlBcOtBmMGcQMGCIqPsyTN3+0gJD9OS4Xq6XDODe9+I930iAN/dy97v2AOKQ0ufI1RJrrHG9Gqsj0RC++uc452JBwwIUesXnONPl/6W5cHpCwt7oJOyFUcJeGCXshVHCXhgl7IVRwl4YJeyFUcJeGCXshVHCXhgl7IVRwl6YlLB3Ose0sr/OtPLv1Gg2aLFvYbu6SWk6p8RwWMV2dZNmrxG8Z9nrBwGX67gJ+c9LsVvdJDv9i4q7HXa7jqnvgCSL/ReslO/8esL9/ZAm47jQeAB0yT+Y4NJXxvkmyaXSPgZPT1R2oZLd3SVJUbzK31529ZDAf86n7zgAlBC8h5QseD7EeNggvx8iXjoAdMg/GmFV0NyAbIGJWA0R42MNWjDoXwIO5JMN7Jd4uTeEHQH+cwH4FiYsbNgThD3H4njZXBLDZZFpT7Iwast5R0YgXmVhx5tTkheEjTVo0cYaOjpqstNDUNwM2X3XQPdAMenr4OmJaU6a7PQpQH8fVFwgbyETXuWTjPKdxR8Ci93qJiluzzHd76PB+guUbDRMlkTDeIMfv80Yk8VIv49mo4Hi9hzTyj4G9/cCFVNKYIoSgkuYEuAalsD/gDVDTsJRwrde4dMj0I8jKB5GwqEWQG4/+gY+BDo5Jpc/wFS/h0GbwlrswamIbAPXw4Q9kV8eDeODXyewW42RiufsoViu1qgw8GLL0St+w3mmM35BPd6gWdnHSrGIyeczXP70sev3KUnHJJ2OdHQU49SBYPGOcvkja8d/o+sCNqnUcX/4QtVdlk432+Hy/tIyxAgSdtwRBl4EVvTWf05iNEymdKTM/RD1x/eir88nMgLNijgxBvmiHIT2GiFMgGYFnBgDYS+MEvbCKGEvjBL2wihhLwzy4F6DN6uLmZNxhezpKZXqdYrbbYQTY0CqNxZSh3za8MhbzpjsdulfEk6MAaF1x7l/eT6iUc6Y7JqhBOEkJogO6RmycfAnazuJcWIM2AR7ZPCAdokWUgewPF6T3BxNkl2fRKhkwsIVaFm8gXsWJjTMX4ABAHLXOvZZr9WVAAAAAElFTkSuQmCC";
        /// <summary>
        /// A static initializer reads the "PythonGatesService" app setting once, when the type is
        /// first initialized. If that key is absent, the literal default is used instead. Every
        /// route passes this value to its helper as the target URL.
        /// </summary>
        static string url = System.Configuration.ConfigurationManager.AppSettings["PythonGatesService"] ?? "http://imageanalysis.example/HandshakeMiddleware/analyseSingleImage";
        /// <summary>
        /// Device, platform and UserGesture are fixed header values shared by all five routes; no
        /// route takes them from the incoming request.
        /// </summary>
        static string device = "SM-G925F";
        static string platform = "ANDROID";
        static string UserGesture = "huptAGain";

        /// <summary>
        /// Route "0" sends a POST with headers only and no body, and Gesture is always "False".
        /// </summary>
        [HttpGet]
        [Route("0")]
        public object Get0()

        {
            try
            {
                var response = AnalyseSingleImage0(device, platform, UserGesture, url);
                var responseMessage = new HttpResponseMessage(HttpStatusCode.OK);
                // The envelope carries the service status as a quoted number and its enum name,
                // for example 200 gives "200" and "OK". The body is escaped with
                // JavaScriptStringEncode so that quotes or newlines in it cannot break the JSON.
                // The outer response is always 200, so callers must read StatusCode inside the
                // envelope to see the service's result.
                responseMessage.Content = new StringContent("{\"StatusCode\":\"" + (int)response.StatusCode + "\",\"StatusMessage\":\"" + response.StatusCode.ToString() + "\",\"Content\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(response.Content) + "\"}");
                responseMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                return responseMessage;
            }
            catch (Exception e)
            {
                // The caught exception object itself becomes the action result, so the caller
                // receives whatever Web API produces when serializing it rather than the JSON
                // envelope.
                return e;
            }
        }

        /// <summary>
        /// Route "1" posts the decoded bytes of jpegImage as an octet-stream body.
        /// </summary>
        [HttpGet]
        [Route("1")]
        public object Get1()
        {
            try
            {
                // FromBase64String throws FormatException if the embedded text is not valid
                // base64; the catch below turns that into the returned exception.
                byte[] img = System.Convert.FromBase64String(jpegImage);
                var response = AnalyseSingleImage(device, platform, UserGesture, img, url);
                var responseMessage = new HttpResponseMessage(HttpStatusCode.OK);
                responseMessage.Content = new StringContent("{\"StatusCode\":\"" + (int)response.StatusCode + "\",\"StatusMessage\":\"" + response.StatusCode.ToString() + "\",\"Content\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(response.Content) + "\"}");
                responseMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                return responseMessage;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>
        /// Route "2" posts the decoded bytes of pngImage.
        /// </summary>
        [HttpGet]
        [Route("2")]
        public object Get2()
        {
            try
            {
                byte[] img = System.Convert.FromBase64String(pngImage);
                // Passing "3" as ImageNo makes AnalyseVerificationImage send Gesture "True"; this
                // is the only route besides route "3" where that header can be "True".
                var response = AnalyseVerificationImage(device, platform, UserGesture, "3", img, url);
                var responseMessage = new HttpResponseMessage(HttpStatusCode.OK);
                responseMessage.Content = new StringContent("{\"StatusCode\":\"" + (int)response.StatusCode + "\",\"StatusMessage\":\"" + response.StatusCode.ToString() + "\",\"Content\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(response.Content) + "\"}");
                responseMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                return responseMessage;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>
        /// Route "3" sends both embedded strings in one JSON body.
        /// </summary>
        [HttpGet]
        [Route("3")]
        public object Get3()
        {
            try
            {
                // The images go in as base64 strings, not bytes, because AnalyseTwoImage places
                // them directly inside JSON text.
                var response = AnalyseTwoImage(device, platform, UserGesture, "3", jpegImage, pngImage, url);
                var responseMessage = new HttpResponseMessage(HttpStatusCode.OK);
                responseMessage.Content = new StringContent("{\"StatusCode\":\"" + (int)response.StatusCode + "\",\"StatusMessage\":\"" + response.StatusCode.ToString() + "\",\"Content\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(response.Content) + "\"}");
                responseMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                return responseMessage;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>
        /// Route "4" is the only one that issues a GET instead of a POST.
        /// </summary>
        [HttpGet]
        [Route("4")]
        public object Get4()
        {
            try
            {
                var response = AnalyseSingleImage11(device, platform, UserGesture, url);
                var responseMessage = new HttpResponseMessage(HttpStatusCode.OK);
                responseMessage.Content = new StringContent("{\"StatusCode\":\"" + (int)response.StatusCode + "\",\"StatusMessage\":\"" + response.StatusCode.ToString() + "\",\"Content\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(response.Content) + "\"}");
                responseMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                return responseMessage;
            }
            catch (Exception e)
            {
                return e;
            }

        }

        /// <summary>
        /// Builds a POST with the shared headers and an octet-stream Content-Type but adds no body
        /// parameter, so the service receives an empty payload with Gesture "False".
        /// </summary>
        private IRestResponse AnalyseSingleImage0(string device, string platform, string UserGesture, string PythonGatesService)
        {
          
                // A new RestClient is created on every call. Execute blocks the request thread
                // until the service answers, and it reports transport failures through the
                // returned response rather than by throwing.
                var client = new RestClient(PythonGatesService);
                var request = new RestRequest(Method.POST);
                request.AddHeader("Device", device);
              
                request.AddHeader("platform", platform);
                request.AddHeader("GestureType", UserGesture);
                request.AddHeader("Content-Type", "application/octet-stream");
               request.AddHeader("Gesture", "False");
                return client.Execute(request);
           

           

        }

        /// <summary>
        /// Identical to AnalyseSingleImage0 except that it uses GET, which route "4" relies on to
        /// call the service without a body.
        /// </summary>
        private IRestResponse AnalyseSingleImage11(string device, string platform, string UserGesture, string PythonGatesService)
        {
           
                var client = new RestClient(PythonGatesService);
                var request = new RestRequest(Method.GET);
                request.AddHeader("Device", device);

                request.AddHeader("platform", platform);
                request.AddHeader("GestureType", UserGesture);
                request.AddHeader("Content-Type", "application/octet-stream");
                request.AddHeader("Gesture", "False");
                return client.Execute(request);
           
        }

        /// <summary>
        /// Sends the given bytes as the raw request body of a POST, with Gesture fixed to "False".
        /// </summary>
        private IRestResponse AnalyseSingleImage(string device, string platform, string UserGesture, byte[] img, string PythonGatesService)
        {

           
                var client = new RestClient(PythonGatesService);
                var request = new RestRequest(Method.POST);
                request.AddHeader("Device", device);
             
                request.AddHeader("platform", platform);
                request.AddHeader("GestureType", UserGesture);
                request.AddHeader("Content-Type", "application/octet-stream");
                // ParameterType.RequestBody puts img into the body as-is, matching the
                // octet-stream Content-Type set just above.
                request.AddParameter("undefined", img, ParameterType.RequestBody);
                request.AddHeader("Gesture", "False");
                return client.Execute(request);


           
        }

        /// <summary>
        /// Same request as AnalyseSingleImage, except that the Gesture header depends on ImageNo.
        /// </summary>
        private IRestResponse AnalyseVerificationImage(string device, string platform, string UserGesture, string ImageNo, byte[] img, string PythonGatesService)
        {

           
                var client = new RestClient(PythonGatesService);
                var request = new RestRequest(Method.POST);
                request.AddHeader("Device", device);
              
                request.AddHeader("platform", platform);
                request.AddHeader("GestureType", UserGesture);
                request.AddHeader("Content-Type", "application/octet-stream");
                request.AddParameter("undefined", img, ParameterType.RequestBody);
                // The comparison is an exact string match: "3" gives "True", while "03", " 3" or
                // null give "False".
                request.AddHeader("Gesture", ImageNo == "3" ? "True" : "False");
                return client.Execute(request);


           
        }

        /// <summary>
        /// Posts two strings in one JSON body under Binary1 and Binary2, with Gesture chosen from
        /// ImageNo the same way as in AnalyseVerificationImage.
        /// </summary>
        private IRestResponse AnalyseTwoImage(string device, string platform, string UserGesture, string ImageNo, string img1, string img2, string PythonGatesService)
        {

           
                var client = new RestClient(PythonGatesService);
                var request = new RestRequest(Method.POST);
                request.AddHeader("Device", device);
               
                request.AddHeader("platform", platform);
                request.AddHeader("GestureType", UserGesture);
                request.AddHeader("Content-Type", "application/json");
                // The JSON is built by concatenation with no escaping. It stays valid only while
                // img1 and img2 contain no quote or backslash characters, which holds for base64
                // text such as the embedded strings.
                request.AddParameter("undefined", "{\"Binary1\":\"" + img1 + "\",\"Binary2\":\"" + img2 + "\"}",ParameterType.RequestBody);
                // The header is set after the body parameter; the order does not matter because
                // nothing is sent until Execute.
                request.AddHeader("Gesture", ImageNo == "3" ? "True" : "False");
                return client.Execute(request);

           
        }
    }
}
