using LoggerServices;
using System;
using System.IO;
using System.Web.Http;

namespace LocalQRServices.Http
{
    /// <summary>
    /// 证书管理接口
    /// </summary>
    public class CertificationAuthorityController : ApiController
    {
        /// <summary>
        /// api/CertificationAuthority
        /// 证书管理接口 欺诈调整
        /// </summary>
        /// <returns></returns>
        public IHttpActionResult Get()
        {
            try
            {
                // The path follows the program's folder, so the working directory the host starts in
                // does not matter.
                string websitePath = AppDomain.CurrentDomain.BaseDirectory;

                var filePath = Path.Combine(websitePath, "Tools\\FanZhaDiaoZheng.apk");
                if (!File.Exists(filePath))
                {
                    LoggerService.Error(filePath + "文件丢失", null);
                    // A null stream and empty name make the result answer 404 rather than throwing
                    // here.
                    return new CertificationAuthorityResult(null, Request, string.Empty);
                }
                // Reading the whole file into memory releases the file handle before the response
                // is sent.
                var stream = new MemoryStream(File.ReadAllBytes(filePath));
                return new CertificationAuthorityResult(stream, Request, Path.GetFileName(filePath));
            }
            catch (Exception ex)
            {
                LoggerService.Error("CertificationAuthorityController Get " + ex.Message, ex);
                return InternalServerError(ex);
            }
        }
    }
}
