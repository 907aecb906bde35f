/*
 * Registers one MOM server and any clustering servers named on the command line, using a proxy
 * built from the given address and transport, then prints both lists as XML and the errors
 * recorded for the two append calls.
 */
using System;
using SelsaRo.AIF.MOM.Common;
using SelsaRo.AIF.MOM.MOMServersManagement.Proxy;

/// <summary>Example server Remoting|SOAP|InnerProcess MOMName address...</summary>
class Example
{
    static void Main(string[] args)
    {
        IMOMServersManagementForClient oMOMSM = MOMSrvMgrProxyFactory.CreateMOMSM(args[0], (CommunicationType)Enum.Parse(typeof(CommunicationType), args[1]));
        int iMOMEntityID = oMOMSM.AppendMOMSrv(args[2], "", "", "");
        for (int i = 3; i < args.Length; i++)
        {
            // The first clustering server given (args[3]) is the only one marked primary, and each
            // server's name is also used as its address.
            oMOMSM.AppendClusteringSrv(args[i], args[i], i == 3, "", "", iMOMEntityID);
        }
        oMOMSM.GetMOMSrvList().WriteXml(Console.Out);
        oMOMSM.GetClusteringSrvList(iMOMEntityID).WriteXml(Console.Out);
        Console.WriteLine("\nErrors: " + oMOMSM.GetError("AppendMOMSrv") + oMOMSM.GetError("AppendClusteringSrv"));
    }
}
