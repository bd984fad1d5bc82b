/*
 * Starts the Web API app that Startup configures on the URL given as the first argument, and keeps
 * serving until the console reads a line.
 */
using Microsoft.Owin.Hosting;
using System;

namespace LocalQRServices.Http
{
    /// <summary>
    /// 服务入口
    /// </summary>
    public class Program
    {
        /// <summary>
        /// 在第一个参数的地址（默认 http://localhost:9000/）上提供服务，按回车停止
        /// </summary>
        static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://localhost:9000/";
            using (WebApp.Start<Startup>(url))
            {
                Console.WriteLine(url);
                Console.ReadLine();
            }
        }
    }
}
