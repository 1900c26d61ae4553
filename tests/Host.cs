using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;

namespace Tests
{
    // The real host started from the repo's root: fastcgi-mono-server4 behind nginx with the repo's nginx.conf.
    public class Host : IDisposable
    {
        /// <summary>
        /// Four directory levels up from the test binary, used as working directory and nginx
        /// prefix.
        /// </summary>
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        private readonly HttpClient client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8080") };
        private readonly Process fastcgi = Start("fastcgi-mono-server4", "/applications=/:. /socket=tcp:127.0.0.1:9000");
        private readonly Process nginx = Start("nginx", "-p \"" + Root + "/\" -c nginx.conf -g \"daemon off;\"");

        public Host()
        {
            // Until nginx answers and reaches fastcgi-mono-server4 (502 before that).
            for (int i = 0; i < 120 && (int)Post("/", "").StatusCode >= 502; i++)
            {
                // At most 120 tries of 500 ms, about a minute; after that the constructor returns
                // without raising an error.
                Thread.Sleep(500);
            }
        }

        public HttpResponseMessage Post(string url, string body)
        {
            try
            {
                return client.PostAsync(url, new StringContent(body)).Result;
            }
            catch (AggregateException)
            {
                // A refused connection becomes 503, which is at least 502, so the startup loop
                // keeps waiting.
                return new HttpResponseMessage(HttpStatusCode.ServiceUnavailable);
            }
        }

        public string Body(string url, string body)
        {
            return Post(url, body).Content.ReadAsStringAsync().Result;
        }

        public void Dispose()
        {
            nginx.Kill();
            fastcgi.Kill();
        }

        private static Process Start(string program, string arguments)
        {
            return Process.Start(new ProcessStartInfo(program, arguments) { WorkingDirectory = Root, UseShellExecute = false });
        }
    }
}
