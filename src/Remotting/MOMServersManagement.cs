/*
 * Wraps a server-management service object so that callers need not carry a session ID. Open
 * fetches the target through MOMMgr, logs in and stores the returned session, and each client
 * method forwards its arguments plus that session. Before Open, after Close, or when MOMMgr gave
 * null, each method returns false, -1 or null instead of calling the service. Close logs out when
 * a non-blank session exists and swallows any failure. The finalizer also runs Close, so an
 * abandoned proxy still tries to log out.
 */
using System;
using System.Runtime.Remoting;
using System.Data;

namespace SelsaRo.AIF.MOM.MOMServersManagement.Proxy.Remotting
{
    /// <summary>MOM服务器管理服务代理 .NET Remoting 调用包装</summary>
    internal class MOMServersManagement : IMOMServersManagementForClient
    {
        /// <summary>
        /// Empty when built by the parameterless constructor, which the local helper uses because
        /// its MOMMgr ignores the URL.
        /// </summary>
        private string __sInternalUrl = "";
        /// <summary>
        /// Set from Login in Open and left unchanged by Close; each forwarded call passes it.
        /// </summary>
        private string __sSessionID  = "";
        private IMOMServersManagement __oInternalObj;
        /// <summary>
        /// Starts true so the first Open proceeds; Open throws while this is false.
        /// </summary>
        private bool __isClosed = true;

        #region Constructor:
        public MOMServersManagement(){}
        public MOMServersManagement(string sUrl)
        {
            // Uri throws on a malformed string, and AbsoluteUri gives its normalized form, for
            // example with the scheme and host lowercased.
            Uri uri = new Uri (sUrl);
            __sInternalUrl = uri.AbsoluteUri;
        }
        #endregion

        #region Public Properties
        public string Url{get { return __sInternalUrl;}}		
        /// <summary>
        /// A value set here replaces the session used by later calls, and Close logs out whatever
        /// value is stored at that time.
        /// </summary>
        public string SessionID{get { return __sSessionID;}set{__sSessionID = value;}}
        public virtual IMOMServersManagement MOMMgr
        {
            get
            {
                // Activator.GetObject builds a proxy without contacting the server, so connection
                // errors first surface at Login in Open; each read of this property builds a new
                // proxy.
                return (IMOMServersManagement)Activator.GetObject(typeof(IMOMServersManagement),__sInternalUrl);
            }
        }
        #endregion


        #region Fundames
        ~MOMServersManagement()
        {
            Close();
        }
        public void Open()
        {
            if(!__isClosed)
            {
                throw new Exception("请先关闭");
            }
            __oInternalObj = MOMMgr;
            // If MOMMgr yields null, no login happens, yet the object still counts as open and
            // every method returns its default.
            if (__oInternalObj!=null)
            {
                __sSessionID = __oInternalObj.Login();
            }
            __isClosed = false;
        }

        public void Close()
        {
            if(__isClosed)
            {
                return;
            }
            // Logout failures are swallowed so that Close, which the finalizer also runs, never
            // throws and always marks the object closed.
            try
            {
                if((__oInternalObj!=null)&&
                    (__sSessionID!=null)&&
                    (__sSessionID.Trim().Length>0))
                {
                    __oInternalObj.Logout(__sSessionID);
                }
            }
            catch{}
            
            __oInternalObj = null;
            __isClosed = true;

        }
        #endregion




        public bool DeleteMOMSrv(int iMOMEntityID)
        {
            if (__oInternalObj != null)
            {
                return __oInternalObj.DeleteMOMSrv(iMOMEntityID, __sSessionID);
            }
            return false;
        }

        public string GetError(string sKey)
        {
            if (__oInternalObj != null)
            {
                // If the key has no message (null or empty), the message stored under "Init" is
                // returned instead.
                string sError = __oInternalObj.GetError(__sSessionID, sKey);
                if (sError == null || sError.Length == 0)
                {
                    sError = __oInternalObj.GetError(__sSessionID, "Init");
                }
                return sError;
            }
            return null;
        }

        public int AppendMOMSrv(string sMOMName, string sPubKey, string sExtendInfos, string sDescription)
        {
            if (__oInternalObj != null)
            {
                return __oInternalObj.AppendMOMSrv(sMOMName, sPubKey, sExtendInfos, sDescription, __sSessionID);
            }
            return -1;
        }

        public DataSet GetMOMSrvList()
        {
            if (__oInternalObj != null)
            {
                return __oInternalObj.GetMOMSrvList(__sSessionID);
            }
            return null;
        }

        public bool ModifyClusteringSrv(int iServerID, string sServerName, string sNewAddress, bool bPrimarySrv, string sExtendInfos, string sDes)
        {
            if (__oInternalObj != null)
            {
                return __oInternalObj.ModifyClusteringSrv(iServerID, sServerName, sNewAddress, bPrimarySrv, sExtendInfos, sDes, __sSessionID);
            }
            return false;
        }

        public int AppendClusteringSrv(string sServerName, string sAddress, bool bPrimarySrv, string sExtendInfos, string sDescription, int iMOMEntityID)
        {
            if (__oInternalObj != null)
            {
                return __oInternalObj.AppendClusteringSrv(sServerName, sAddress, bPrimarySrv, sExtendInfos, sDescription, iMOMEntityID, __sSessionID);
            }
            return -1;
        }

        public string UpdateChanges(string sXmlOperationData)
        {
            if (__oInternalObj != null)
            {
                return __oInternalObj.UpdateChanges(sXmlOperationData, __sSessionID);
            }
            return null;
        }

        public bool ModifyMOMSrv(int iMOMEntityID, string sMOMName, string sNewPubKey, string sExtendInfos, string sDes)
        {
            if (__oInternalObj != null)
            {
                return __oInternalObj.ModifyMOMSrv(iMOMEntityID, sMOMName, sNewPubKey, sExtendInfos, sDes, __sSessionID);
            }
            return false;
        }

        public DataSet GetClusteringSrvList(int iMOMEntityID)
        {
            if (__oInternalObj != null)
            {
                return __oInternalObj.GetClusteringSrvList(iMOMEntityID, __sSessionID);
            }
            return null;
        }

        public bool DeleteClusteringSrv(int iServerID)
        {
            if (__oInternalObj != null)
            {
                return __oInternalObj.DeleteClusteringSrv(iServerID, __sSessionID);
            }
            return false;
        }
    }
}
