// Stand-in for the licence server behind ActiveService.Service: a small SOAP server on
// 127.0.0.1 that prints each call with its arguments and always refuses.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace LicenceServer
{
    public static class Program
    {
        private const string Ns = "http://tempuri.org/";

        /// <summary>Usage: LicenceServer.exe [port]; serves http://127.0.0.1:port/ until killed.</summary>
        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? int.Parse(args[0]) : 8731, Console.Out);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public static HttpListener Start(int port, TextWriter log)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            listener.BeginGetContext(OnRequest, new object[] { listener, log });
            log.WriteLine("licence server stand-in on http://127.0.0.1:" + port + "/");
            return listener;
        }

        private static void OnRequest(IAsyncResult ar)
        {
            object[] state = (object[])ar.AsyncState;
            HttpListener listener = (HttpListener)state[0];
            TextWriter log = (TextWriter)state[1];
            HttpListenerContext context;
            try { context = listener.EndGetContext(ar); }
            catch (Exception) { return; }
            listener.BeginGetContext(OnRequest, state);

            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlNamespaceManager names = new XmlNamespaceManager(request.NameTable);
            names.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
            XmlElement call = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/*", names);

            StringBuilder line = new StringBuilder(call.LocalName);
            foreach (XmlElement argument in call.ChildNodes)
                line.Append(' ').Append(argument.LocalName).Append('=').Append(argument.InnerText);
            lock (log) { log.WriteLine(line); log.Flush(); }

            string result;
            switch (call.LocalName)
            {
                case "CheckSerialNo": result = "1"; break;          // 1: the serial number is not valid
                case "Registration": result = "false"; break;
                case "GetERMGoogleAppURL": result = ""; break;
                default: result = null; break;                      // ActiveSerialNo returns nothing
            }
            string body = "<" + call.LocalName + "Response xmlns=\"" + Ns + "\">"
                + (result == null ? "" : "<" + call.LocalName + "Result>" + result + "</" + call.LocalName + "Result>")
                + "</" + call.LocalName + "Response>";
            byte[] response = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + body + "</soap:Body></soap:Envelope>");
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = response.Length;
            context.Response.OutputStream.Write(response, 0, response.Length);
            context.Response.Close();
        }
    }
}
