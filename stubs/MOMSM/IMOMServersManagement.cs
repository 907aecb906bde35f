// Stand-in: the service contract, as the proxy calls it.
using System.Data;
namespace SelsaRo.AIF.MOM.MOMServersManagement
{
    public interface IMOMServersManagement
    {
        string Login();
        void Logout(string sSessionID);
        bool DeleteMOMSrv(int iMOMEntityID, string sSessionID);
        string GetError(string sSessionID, string sKey);
        int AppendMOMSrv(string sMOMName, string sPubKey, string sExtendInfos, string sDescription, string sSessionID);
        DataSet GetMOMSrvList(string sSessionID);
        bool ModifyClusteringSrv(int iServerID, string sServerName, string sNewAddress, bool bPrimarySrv, string sExtendInfos, string sDes, string sSessionID);
        int AppendClusteringSrv(string sServerName, string sAddress, bool bPrimarySrv, string sExtendInfos, string sDescription, int iMOMEntityID, string sSessionID);
        string UpdateChanges(string sXmlOperationData, string sSessionID);
        bool ModifyMOMSrv(int iMOMEntityID, string sMOMName, string sNewPubKey, string sExtendInfos, string sDes, string sSessionID);
        DataSet GetClusteringSrvList(int iMOMEntityID, string sSessionID);
        bool DeleteClusteringSrv(int iServerID, string sSessionID);
    }
}
