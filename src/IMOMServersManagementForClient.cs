/*
 * Client-side contract for listing, adding, modifying and deleting MOM server entries and the
 * clustering servers under each, plus error lookup and batch XML updates. Unlike the service
 * interface that the Remoting wrapper forwards to, no method here takes a session ID, because the
 * implementation supplies its stored one.
 */
using System.Data;
namespace SelsaRo.AIF.MOM.MOMServersManagement.Proxy
{
    /// <summary>
    /// IMOMServersManagementForClient 定义了两种远程方式的调用接口
    /// </summary>
    public interface IMOMServersManagementForClient
    {
        #region IMOMServersManagement 实现的接口：
        bool DeleteMOMSrv(int iMOMEntityID);


        string GetError(string sKey);

        int AppendMOMSrv(string sMOMName, string sPubKey, string sExtendInfos, string sDescription);

        DataSet GetMOMSrvList();

        bool ModifyClusteringSrv(int iServerID, string sServerName, string sNewAddress, bool bPrimarySrv, string sExtendInfos, string sDes);

        int AppendClusteringSrv(string sServerName, string sAddress, bool bPrimarySrv, string sExtendInfos, string sDescription, int iMOMEntityID);

        string UpdateChanges(string sXmlOperationData);

        bool ModifyMOMSrv(int iMOMEntityID, string sMOMName, string sNewPubKey, string sExtendInfos, string sDes);

        DataSet GetClusteringSrvList(int iMOMEntityID);

        bool DeleteClusteringSrv(int iServerID);
        #endregion
    }
}
