using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using SelsaRo.AIF.MOM.Common;
using SelsaRo.AIF.MOM.MOMServersManagement.Proxy;
using Xunit;

public class StandInServer : IDisposable
{
    /// <summary>
    /// The ports are probed once, when the class is first used; index 0 goes to the server as its
    /// Remoting port and index 1 as its SOAP port, which is the order in which the server reads its
    /// arguments.
    /// </summary>
    public static int[] aPorts = { FreePort(), FreePort() };
    private Process __oServer = Process.Start(new ProcessStartInfo("mono", "../../../../stubs/MOMSM/bin/MOMSM.exe " + aPorts[0] + " " + aPorts[1]) { UseShellExecute = false, RedirectStandardOutput = true });

    private static int FreePort()
    {
        // Binding to port 0 lets the OS pick a free port, which is released at once so the server
        // process can bind it.
        TcpListener oFree = new TcpListener(IPAddress.Loopback, 0);
        oFree.Start();
        int iPort = ((IPEndPoint)oFree.LocalEndpoint).Port;
        oFree.Stop();
        return iPort;
    }

    public StandInServer()
    {
        // Blocks until the server writes its first line, which it prints only after both listeners
        // have started, so no test connects too early.
        __oServer.StandardOutput.ReadLine();
    }

    public void Dispose()
    {
        // Lets the proxies' finalizers log out while the server still answers.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        __oServer.Kill();
    }
}

public class ProxyTests : IClassFixture<StandInServer>
{
    [Theory]
    [InlineData(CommunicationType.Remoting, 0)]
    [InlineData(CommunicationType.SOAP, 1)]
    [InlineData(CommunicationType.InnerProcess, 0)]
    public void EveryJobOverEachTransport(CommunicationType eType, int iPort)
    {
        IMOMServersManagementForClient oMOMSM = MOMSrvMgrProxyFactory.CreateMOMSM("localhost:" + StandInServer.aPorts[iPort], eType);
        int iMOM = oMOMSM.AppendMOMSrv("Broker", "", "", "");
        int iID = oMOMSM.AppendClusteringSrv("mq1", "mq1:5672", true, "", "", iMOM);
        Assert.True(oMOMSM.ModifyMOMSrv(iMOM, "a", "b", "c", "d"));
        Assert.True(oMOMSM.ModifyClusteringSrv(iID, "a", "b", false, "c", "d"));
        // Columns come back in the store's order: the key, then name, public key, extended infos
        // and description.
        Assert.Equal(new object[] { iMOM, "a", "b", "c", "d" }, oMOMSM.GetMOMSrvList().Tables[0].Rows.Find(iMOM).ItemArray);
        Assert.Equal(new object[] { iID, "a", "b", false, "c", "d", iMOM }, oMOMSM.GetClusteringSrvList(iMOM).Tables[0].Rows.Find(iID).ItemArray);
        Assert.True(oMOMSM.DeleteClusteringSrv(iID));

        int iDeleted = oMOMSM.AppendMOMSrv("Gone", "", "", "");
        DataSet oList = oMOMSM.GetMOMSrvList();
        oList.Tables[0].Rows.Find(iMOM)["MOMName"] = "New";
        oList.Tables[0].Rows.Find(iDeleted).Delete();
        oList.Tables[0].Rows.Add(null, "Added" + eType, "", "", "");
        StringWriter oXml = new StringWriter();
        // One modified, one deleted and one added row make up this DiffGram, so the server is
        // expected to report a count of three.
        oList.WriteXml(oXml, XmlWriteMode.DiffGram);
        Assert.Equal("3", oMOMSM.UpdateChanges(oXml.ToString()));
        DataTable oTable = oMOMSM.GetMOMSrvList().Tables[0];
        Assert.Equal("New", oTable.Rows.Find(iMOM)["MOMName"]);
        Assert.Null(oTable.Rows.Find(iDeleted));
        // The name includes the transport so each case finds only its own added row, because the
        // Remoting and SOAP cases reach the same server process.
        Assert.Single(oTable.Select("MOMName = 'Added" + eType + "'"));

        Assert.True(oMOMSM.DeleteMOMSrv(iMOM));
        // Deleting the same entity a second time must fail, and the failure message is then read
        // back under the method's name.
        Assert.False(oMOMSM.DeleteMOMSrv(iMOM));
        Assert.Equal("MOMSrv " + iMOM + " does not exist", oMOMSM.GetError("DeleteMOMSrv"));
        // -1 is the failure value expected when a clustering server is appended to a MOM entity
        // that no longer exists.
        Assert.Equal(-1, oMOMSM.AppendClusteringSrv("", "", true, "", "", iMOM));
    }

    [Fact]
    public void UndefinedCommunicationTypeThrows()
    {
        // 99 is not a defined CommunicationType value, so the factory is expected to throw a plain
        // Exception with this message.
        Assert.Equal("CommunicationType error!", Assert.Throws<Exception>(() => MOMSrvMgrProxyFactory.CreateMOMSM("", (CommunicationType)99)).Message);
    }
}
