/*
 * Builds the reply for the file download. The controller passes an in-memory copy of the file, the
 * incoming request and a file name, and ExecuteAsync later turns these into either a 404 or a 200
 * response that carries the file as an attachment.
 */
using LoggerServices;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace LocalQRServices.Http
{
    /// <summary>
    /// 接口返回证书
    /// </summary>
    public class CertificationAuthorityResult : IHttpActionResult
    {
        HttpRequestMessage _httpRequestMessage;

        HttpResponseMessage _httpResponseMessage;

        MemoryStream _caData;

        string _caFileName;

        public CertificationAuthorityResult(MemoryStream data, HttpRequestMessage request, String filename)
        {
            _caData = data;
            _httpRequestMessage = request;
            _caFileName = filename;
        }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            try
            {
                // A null stream, null request or empty name all give 404; the controller uses a
                // null stream and an empty name to report a missing file.
                if (_httpRequestMessage == null || _caData == null || string.IsNullOrEmpty(_caFileName))
                {
                    return Task.FromResult(new HttpResponseMessage(HttpStatusCode.NotFound));
                }

                _httpResponseMessage = _httpRequestMessage.CreateResponse(HttpStatusCode.OK);
                // StreamContent sends from the stream's current position, and a MemoryStream made
                // from a byte array starts at position 0, so the whole file goes out.
                _httpResponseMessage.Content = new StreamContent(_caData);
                // The "attachment" disposition and the file name make the browser save the file
                // under that name instead of showing it.
                _httpResponseMessage.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment");
                _httpResponseMessage.Content.Headers.ContentDisposition.FileName = _caFileName;
                _httpResponseMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                return Task.FromResult(_httpResponseMessage);
            }
            catch (Exception ex)
            {
                LoggerService.Error("ExecuteAsync " + ex.Message, ex);
                return null;
            }
        }
    }
}
