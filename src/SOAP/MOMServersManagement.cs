/*
 * Hand-written SOAP client for the server-management web service. Each method sends a
 * document-style request named after itself, with its arguments in order, and every method except
 * Logout casts the first returned value to its result type. The class implements the
 * session-taking service interface, so the local helper can hand it to the Remoting wrapper, which
 * logs in, stores the session and passes it into every call.
 */
using System.Data;
using System.Web.Services.Protocols;
namespace SelsaRo.AIF.MOM.MOMServersManagement.Proxy.SOAP
{
    /// <summary>MOM服务器管理服务代理 Web Service 调用包装</summary>
    [System.Web.Services.WebServiceBindingAttribute(Name="MOMServersManagementSoap", Namespace="http://tempuri.org/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    internal class MOMServersManagement : System.Web.Services.Protocols.SoapHttpClientProtocol, IMOMServersManagement
    {
        /// <summary>
        /// Leaves Url unset; the factory assigns it right after construction.
        /// </summary>
        public MOMServersManagement()
        {

        }

        /// <summary>
        /// Invoke looks up this class's method with the given name to build the request, so sMethod
        /// must match the calling method. The first entry of the result array is the return value.
        /// </summary>
        private object Call(string sMethod, params object[] aArgs)
        {
            return Invoke(sMethod, aArgs)[0];
        }

        [SoapDocumentMethod]
        public string Login()
        {
            return (string)Call("Login");
        }

        [SoapDocumentMethod]
        public void Logout(string sSessionID)
        {
            // At process exit (the finalizer) a web request would hang.
            if (!System.Environment.HasShutdownStarted)
            {
                // Invoke is called directly here because a void method yields no return value, so
                // Call's index 0 would be out of range.
                Invoke("Logout", new object[] { sSessionID });
            }
        }

        [SoapDocumentMethod]
        public bool DeleteMOMSrv(int iMOMEntityID, string sSessionID)
        {
            // The result is unboxed, so the service must return exactly this type or the cast
            // throws.
            return (bool)Call("DeleteMOMSrv", iMOMEntityID, sSessionID);
        }

        [SoapDocumentMethod]
        public string GetError(string sSessionID, string sKey)
        {
            return (string)Call("GetError", sSessionID, sKey);
        }

        [SoapDocumentMethod]
        public int AppendMOMSrv(string sMOMName, string sPubKey, string sExtendInfos, string sDescription, string sSessionID)
        {
            return (int)Call("AppendMOMSrv", sMOMName, sPubKey, sExtendInfos, sDescription, sSessionID);
        }

        [SoapDocumentMethod]
        public DataSet GetMOMSrvList(string sSessionID)
        {
            return (DataSet)Call("GetMOMSrvList", sSessionID);
        }

        [SoapDocumentMethod]
        public bool ModifyClusteringSrv(int iServerID, string sServerName, string sNewAddress, bool bPrimarySrv, string sExtendInfos, string sDes, string sSessionID)
        {
            // Arguments go in the same order as the parameters, since Invoke maps them by
            // position.
            return (bool)Call("ModifyClusteringSrv", iServerID, sServerName, sNewAddress, bPrimarySrv, sExtendInfos, sDes, sSessionID);
        }

        [SoapDocumentMethod]
        public int AppendClusteringSrv(string sServerName, string sAddress, bool bPrimarySrv, string sExtendInfos, string sDescription, int iMOMEntityID, string sSessionID)
        {
            return (int)Call("AppendClusteringSrv", sServerName, sAddress, bPrimarySrv, sExtendInfos, sDescription, iMOMEntityID, sSessionID);
        }

        [SoapDocumentMethod]
        public string UpdateChanges(string sXmlOperationData, string sSessionID)
        {
            return (string)Call("UpdateChanges", sXmlOperationData, sSessionID);
        }

        [SoapDocumentMethod]
        public bool ModifyMOMSrv(int iMOMEntityID, string sMOMName, string sNewPubKey, string sExtendInfos, string sDes, string sSessionID)
        {
            return (bool)Call("ModifyMOMSrv", iMOMEntityID, sMOMName, sNewPubKey, sExtendInfos, sDes, sSessionID);
        }

        [SoapDocumentMethod]
        public DataSet GetClusteringSrvList(int iMOMEntityID, string sSessionID)
        {
            return (DataSet)Call("GetClusteringSrvList", iMOMEntityID, sSessionID);
        }

        [SoapDocumentMethod]
        public bool DeleteClusteringSrv(int iServerID, string sSessionID)
        {
            return (bool)Call("DeleteClusteringSrv", iServerID, sSessionID);
        }
    }
}
