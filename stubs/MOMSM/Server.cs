// Stand-in server: the stand-in service over .NET Remoting and as an ASMX web service.
using System;
using System.IO;
using System.Net;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Web;
using System.Web.Hosting;

namespace SelsaRo.AIF.MOM.MOMServersManagement
{
    /// <summary>MOMSM remotingPort soapPort</summary>
    public class Server : MarshalByRefObject
    {
        static void Main(string[] args)
        {
            string sRoot = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..");
            ((Server)ApplicationHost.CreateApplicationHost(typeof(Server), "/MOMSM", sRoot)).Listen(int.Parse(args[0]), int.Parse(args[1]));
        }

        /// <summary>Runs in the ASP.NET domain, so both endpoints share one store.</summary>
        public void Listen(int iRemotingPort, int iSoapPort)
        {
            ChannelServices.RegisterChannel(new HttpChannel(iRemotingPort), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(MOMServersManagement), "MOMSM/MOMServersManagement.rem", WellKnownObjectMode.Singleton);
            HttpListener oListener = new HttpListener();
            oListener.Prefixes.Add("http://localhost:" + iSoapPort + "/MOMSM/");
            oListener.Start();
            Console.WriteLine("MOMSM listening on ports " + iRemotingPort + " and " + iSoapPort);
            while (true)
            {
                HttpRuntime.ProcessRequest(new Request(oListener.GetContext()));
            }
        }
    }

    internal class Request : SimpleWorkerRequest
    {
        private HttpListenerRequest __oRequest;
        private HttpListenerResponse __oResponse;

        public Request(HttpListenerContext oContext) : base(oContext.Request.Url.AbsolutePath.Substring(7), oContext.Request.Url.Query.TrimStart('?'), TextWriter.Null)
        {
            __oRequest = oContext.Request;
            __oResponse = oContext.Response;
        }

        public override string GetHttpVerbName()
        {
            return __oRequest.HttpMethod;
        }

        public override string GetKnownRequestHeader(int iIndex)
        {
            return __oRequest.Headers[GetKnownRequestHeaderName(iIndex)];
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            return Array.ConvertAll(__oRequest.Headers.AllKeys, sName => new string[] { sName, __oRequest.Headers[sName] });
        }

        public override byte[] GetPreloadedEntityBody()
        {
            MemoryStream oBody = new MemoryStream();
            __oRequest.InputStream.CopyTo(oBody);
            return oBody.ToArray();
        }

        public override void SendStatus(int iStatusCode, string sStatusDescription)
        {
            __oResponse.StatusCode = iStatusCode;
        }

        public override void SendKnownResponseHeader(int iIndex, string sValue)
        {
            if (iIndex == HeaderContentLength)
            {
                // Else HttpListener chunks the body as well.
                __oResponse.ContentLength64 = long.Parse(sValue);
                return;
            }
            SendUnknownResponseHeader(GetKnownResponseHeaderName(iIndex), sValue);
        }

        public override void SendUnknownResponseHeader(string sName, string sValue)
        {
            __oResponse.AddHeader(sName, sValue);
        }

        public override void SendResponseFromMemory(byte[] aData, int iLength)
        {
            __oResponse.OutputStream.Write(aData, 0, iLength);
        }

        public override void EndOfRequest()
        {
            __oResponse.Close();
        }
    }
}
