using System;
using System.Data;
using SelsaRo.AIF.MOM.Common;
using SelsaRo.AIF.MOM.MOMServersManagement.Proxy;

/// <summary>
/// Example server Remoting|SOAP|InnerProcess MOMName address...: registers a MOM server and its
/// clustering servers (the first as primary), then prints both lists.
/// </summary>
class Example
{
    static IMOMServersManagementForClient __oMOMSM;

    static void Main(string[] args)
    {
        __oMOMSM = MOMSrvMgrProxyFactory.CreateMOMSM(args[0], (CommunicationType)Enum.Parse(typeof(CommunicationType), args[1]));
        int iMOMEntityID = __oMOMSM.AppendMOMSrv(args[2], "", "", "");
        Check(iMOMEntityID >= 0, "AppendMOMSrv");
        for (int i = 3; i < args.Length; i++)
        {
            Check(__oMOMSM.AppendClusteringSrv(args[i], args[i], i == 3, "", "", iMOMEntityID) >= 0, "AppendClusteringSrv");
        }
        Print(__oMOMSM.GetMOMSrvList(), "GetMOMSrvList");
        Print(__oMOMSM.GetClusteringSrvList(iMOMEntityID), "GetClusteringSrvList");
    }

    static bool Check(bool bDone, string sKey)
    {
        if (!bDone)
        {
            Console.WriteLine(sKey + " failed: " + __oMOMSM.GetError(sKey));
        }
        return bDone;
    }

    static void Print(DataSet oList, string sKey)
    {
        if (Check(oList != null, sKey))
        {
            Console.WriteLine(sKey + ":");
            foreach (DataRow oRow in oList.Tables[0].Rows)
            {
                Console.WriteLine("  " + string.Join(" | ", oRow.ItemArray));
            }
        }
    }
}
