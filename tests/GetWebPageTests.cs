/*
 * Tests GetWebPage's charset detection and page fetching against a local HttpListener that answers
 * by path. The paths give a charset in the Content-Type header, in a meta http-equiv tag or in a
 * short meta charset tag, an echo of Accept-Language, a 204 with no body, and a 404 for anything
 * else. Each test starts its own Server and disposes it, which closes the listener and ends the
 * serving thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Ralrotix.Utility.Net;
using Xunit;

namespace Ralrotix.Utility.Tests
{
    public class GetWebPageTests
    {
        private const string Chinese = "中文网页";

        /// <summary>
        /// Serves each request on 127.0.0.1 from its path until the test ends.
        /// </summary>
        private sealed class Server : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly string Url;

            public Server()
            {
                // Binding to port 0 makes the OS choose a free port. The probe is then stopped so
                // that HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port + "/";
                listener.Prefixes.Add(Url);
                listener.Start();
                // A background thread does not keep the test process alive.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            private void Serve()
            {
                var gb2312 = Encoding.GetEncoding("GB2312");
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once the listener is closed, and returning ends the
                    // serving loop.
                    try { context = listener.GetContext(); } catch (Exception) { return; }
                    var response = context.Response;
                    byte[] body;
                    switch (context.Request.Url.AbsolutePath)
                    {
                        case "/header":
                            response.ContentType = "text/html; charset=gb2312";
                            // The bodies are GB2312 bytes, so the Chinese text comes back intact
                            // only when it is decoded with the charset that was found.
                            body = gb2312.GetBytes("<p>" + Chinese + "</p>");
                            break;
                        case "/markup":
                            response.ContentType = "text/html";
                            body = gb2312.GetBytes("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=gb2312\"><p>" + Chinese + "</p>");
                            break;
                        case "/quoted":
                            response.ContentType = "text/html";
                            body = gb2312.GetBytes("<meta charset=\"gb2312\"><p>" + Chinese + "</p>");
                            break;
                        case "/language":
                            // The request header is echoed back, so the test can see what the
                            // client sent.
                            body = Encoding.UTF8.GetBytes(context.Request.Headers["Accept-Language"] + " " + Chinese);
                            break;
                        case "/empty":
                            response.StatusCode = 204;
                            body = new byte[0];
                            break;
                        default:
                            response.StatusCode = 404;
                            body = Encoding.UTF8.GetBytes("missing");
                            break;
                    }
                    response.OutputStream.Write(body, 0, body.Length);
                    // Close sends the response and ends it.
                    response.Close();
                }
            }

            public void Dispose()
            {
                listener.Close();
            }
        }

        [Fact]
        public void CharsetFromTheHeaderOrTheMarkup()
        {
            using (var server = new Server())
            {
                // WebName is the lowercase charset name that was picked from the header.
                Assert.Equal("gb2312", GetWebPage.GetWebPageEncoding(server.Url + "header").WebName);
                Assert.Equal("<p>" + Chinese + "</p>", GetWebPage.GetWebPageByHttpWeb(server.Url + "header"));
                // The body also contains the meta tag, so the check is Contains rather than Equal.
                Assert.Contains("<p>" + Chinese + "</p>", GetWebPage.GetWebPageByHttpWeb(server.Url + "markup"));
                // The short meta charset form with quotes is detected as well.
                Assert.Equal("gb2312", GetWebPage.GetWebPageEncoding(server.Url + "quoted").WebName);
            }
        }

        [Fact]
        public void GivenEncodingAndAcceptLanguage()
        {
            using (var server = new Server())
            {
                // With no language given, the client sends "zh-CN,en-US;q=0.5".
                Assert.Equal("zh-CN,en-US;q=0.5 " + Chinese, GetWebPage.GetWebPageByHttpWeb(server.Url + "language", Encoding.UTF8));
                // A third argument replaces that header value.
                Assert.Equal("zh-cn " + Chinese, GetWebPage.GetWebPageByHttpWeb(server.Url + "language", Encoding.UTF8, "zh-cn"));
            }
        }

        [Fact]
        public void StatusOtherThan200()
        {
            using (var server = new Server())
            {
                // A 404 surfaces as a WebException with ProtocolError.
                Assert.Equal(WebExceptionStatus.ProtocolError, Assert.Throws<WebException>(() => GetWebPage.GetWebPageByHttpWeb(server.Url + "nothing", Encoding.UTF8)).Status);
                // A 204 also fails, but the status is ConnectFailure, so any status other than 200
                // is rejected.
                Assert.Equal(WebExceptionStatus.ConnectFailure, Assert.Throws<WebException>(() => GetWebPage.GetWebPageByHttpWeb(server.Url + "empty", Encoding.UTF8)).Status);
                // On failure, GetWebPageEncoding returns Encoding.Default instead of throwing.
                Assert.Equal(Encoding.Default, GetWebPage.GetWebPageEncoding(server.Url + "nothing"));
            }
        }
    }
}
