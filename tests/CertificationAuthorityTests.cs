/*
 * Checks the package download and the error format end to end: each request starts its own host on
 * a fixed local port, calls it through HttpClient and then disposes both. The tests share that
 * port and the package path, and xUnit runs the tests of one class one after another, so they
 * don't collide.
 */
using Microsoft.Owin.Hosting;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace LocalQRServices.Http.Tests
{
    public class CertificationAuthorityTests
    {
        const string Url = "http://localhost:9123/";

        /// <summary>
        /// The path comes from the application base directory, so it stays the same when
        /// DownloadsThePackage changes the working directory.
        /// </summary>
        static readonly string PackagePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tools", "FanZhaDiaoZheng.apk");

        static async Task<HttpResponseMessage> Get(string path, string accept = "*/*")
        {
            using (WebApp.Start<Startup>(Url))
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("Accept", accept);
                // GetAsync buffers the whole body by default, so the returned response stays
                // readable after the host and client are disposed.
                return await client.GetAsync(Url + path);
            }
        }

        [Fact]
        public async Task DownloadsThePackage()
        {
            var bytes = new byte[] { 80, 75, 3, 4, 0, 255 };
            // The Tools folder is created first, since File.WriteAllBytes fails when the folder
            // does not exist.
            Directory.CreateDirectory(Path.GetDirectoryName(PackagePath));
            File.WriteAllBytes(PackagePath, bytes);
            var workingDirectory = Environment.CurrentDirectory;
            try
            {
                // A host started from another folder still finds the package beside the program.
                Environment.CurrentDirectory = Path.GetTempPath();
                var response = await Get("api/CertificationAuthority");
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Equal("attachment", response.Content.Headers.ContentDisposition.DispositionType);
                Assert.Equal("FanZhaDiaoZheng.apk", response.Content.Headers.ContentDisposition.FileName);
                Assert.Equal("application/octet-stream", response.Content.Headers.ContentType.MediaType);
                Assert.Equal(bytes, await response.Content.ReadAsByteArrayAsync());
            }
            finally
            {
                // The working directory is restored and the package removed even when an assertion
                // fails, so later tests start from the usual state.
                Environment.CurrentDirectory = workingDirectory;
                File.Delete(PackagePath);
            }
        }

        [Fact]
        public async Task MissingPackageIsNotFound()
        {
            File.Delete(PackagePath);
            Assert.Equal(HttpStatusCode.NotFound, (await Get("api/CertificationAuthority")).StatusCode);
        }

        [Fact]
        public async Task BrowsersGetJson()
        {
            // An Accept header that prefers HTML and then XML, as browsers send, must still get a
            // JSON error body labelled text/html for the unknown api/Missing path.
            var response = await Get("api/Missing", "text/html,application/xml;q=0.9");
            Assert.Equal("text/html", response.Content.Headers.ContentType.MediaType);
            Assert.StartsWith("{\"Message\":", await response.Content.ReadAsStringAsync());
        }
    }
}
