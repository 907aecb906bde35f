/*
 * Builds a client proxy for the server-management service over one of three transports and opens
 * it before returning it, so the proxy has already logged in. Remoting points the wrapper at a
 * server URL. SOAP and in-process both use a subclass of that wrapper whose MOMMgr yields either a
 * supplied SOAP client or a newly built in-process service.
 */
using System;
using SelsaRo.AIF.MOM.Common;
using System.Runtime.Remoting;

namespace SelsaRo.AIF.MOM.MOMServersManagement.Proxy
{
    /// <summary>透过此类以得到MOMServersManagement服务代理实例
    /// 
    /// eg:
    ///     MOMSrvMgrProxyFactory.CreateMOMSM("localhost/MOMSM",CommunicationType.SOAP);
    /// </summary>
    public class MOMSrvMgrProxyFactory
    {
        private static string sSOAPEndPoint = "/MOMSM/MOMSrvMgr.asmx";
        private static string sRemottingEndPoint = "/MOMSM/MOMServersManagement.rem";

        public static IMOMServersManagementForClient CreateMOMSM(string sServer,CommunicationType communicationType)
        {
            switch(communicationType)
            {
                case CommunicationType.Remoting:
                    string sUrl = "http://" + sServer + sRemottingEndPoint;
                    return Opened(new Remotting.MOMServersManagement(sUrl));
                case CommunicationType.SOAP:
                    return Opened(new MOMSrvMgrLocalHelper(new SOAP.MOMServersManagement { Url = "http://" + sServer + sSOAPEndPoint }));
                case CommunicationType.InnerProcess:
                    // No server string is used here, because the service object runs in this
                    // process.
                    return Opened(new MOMSrvMgrLocalHelper());
                default:
                    throw new Exception("CommunicationType error!");
            }
        }

        private static IMOMServersManagementForClient Opened(Remotting.MOMServersManagement oMOMSM)
        {
            oMOMSM.Open();
            return oMOMSM;
        }
    }
    /// <summary>
    /// MOMSrvMgrLocalHelper 对 MOM服务器管理服务本地调用的包装方式
    /// </summary>
    internal class MOMSrvMgrLocalHelper : Remotting.MOMServersManagement
    {
        private IMOMServersManagement _internalObj;
        /// <summary>oMOMMgr (the SOAP client) replaces the local service.</summary>
        public MOMSrvMgrLocalHelper(IMOMServersManagement oMOMMgr = null)
        {
            _internalObj = oMOMMgr ?? new SelsaRo.AIF.MOM.MOMServersManagement.MOMServersManagement();
        }

        /// <summary>
        /// Open reads this property once and keeps the result, so overriding it routes all later
        /// calls to _internalObj instead of a Remoting URL.
        /// </summary>
        public override IMOMServersManagement MOMMgr
        {
            get
            {
                return _internalObj;
            }
        }
    }
}
