using System;
using System.Data;
using System.IO;
using SelsaRo.AIF.MOM.Common;
using SelsaRo.AIF.MOM.MOMServersManagement.Proxy;
using Xunit;

public class InnerProcessTests
{
    private IMOMServersManagementForClient __oMOMSM = MOMSrvMgrProxyFactory.CreateMOMSM("localhost", CommunicationType.InnerProcess);

    private DataRow MOMRow(int iMOMEntityID)
    {
        return __oMOMSM.GetMOMSrvList().Tables[0].Rows.Find(iMOMEntityID);
    }

    [Fact]
    public void AppendModifyDeleteMOMSrv()
    {
        int iID = __oMOMSM.AppendMOMSrv("Broker", "key", "", "");
        Assert.True(__oMOMSM.ModifyMOMSrv(iID, "Broker2", "key2", "ext", "des"));
        Assert.Equal(new object[] { iID, "Broker2", "key2", "ext", "des" }, MOMRow(iID).ItemArray);
        Assert.True(__oMOMSM.DeleteMOMSrv(iID));
        Assert.Null(MOMRow(iID));
    }

    [Fact]
    public void AppendModifyDeleteClusteringSrv()
    {
        int iMOM = __oMOMSM.AppendMOMSrv("Broker", "", "", "");
        int iID = __oMOMSM.AppendClusteringSrv("mq1", "mq1:5672", true, "", "", iMOM);
        __oMOMSM.AppendClusteringSrv("mq9", "mq9:5672", true, "", "", __oMOMSM.AppendMOMSrv("Other", "", "", ""));
        Assert.True(__oMOMSM.ModifyClusteringSrv(iID, "mq2", "mq2:5672", false, "x", "d"));
        DataRow oRow = (DataRow)Assert.Single(__oMOMSM.GetClusteringSrvList(iMOM).Tables[0].Rows);
        Assert.Equal(new object[] { iID, "mq2", "mq2:5672", false, "x", "d", iMOM }, oRow.ItemArray);
        Assert.True(__oMOMSM.DeleteClusteringSrv(iID));
        Assert.Empty(__oMOMSM.GetClusteringSrvList(iMOM).Tables[0].Rows);
    }

    [Fact]
    public void UpdateChangesAppliesTheBatch()
    {
        int iModified = __oMOMSM.AppendMOMSrv("Old", "", "", "");
        int iDeleted = __oMOMSM.AppendMOMSrv("Gone", "", "", "");
        DataSet oList = __oMOMSM.GetMOMSrvList();
        oList.Tables[0].Rows.Find(iModified)["MOMName"] = "New";
        oList.Tables[0].Rows.Find(iDeleted).Delete();
        oList.Tables[0].Rows.Add(null, "Added", "", "", "");
        StringWriter oXml = new StringWriter();
        oList.WriteXml(oXml, XmlWriteMode.DiffGram);
        Assert.Equal("3", __oMOMSM.UpdateChanges(oXml.ToString()));
        Assert.Equal("New", MOMRow(iModified)["MOMName"]);
        Assert.Null(MOMRow(iDeleted));
        Assert.Single(__oMOMSM.GetMOMSrvList().Tables[0].Select("MOMName = 'Added'"));
    }

    [Fact]
    public void FailedCallsReturnFallbackAndRecordError()
    {
        Assert.False(__oMOMSM.DeleteMOMSrv(-5));
        Assert.Equal("MOMSrv -5 does not exist", __oMOMSM.GetError("DeleteMOMSrv"));
        Assert.Equal(-1, __oMOMSM.AppendClusteringSrv("mq", "mq:1", true, "", "", -5));
    }

    [Fact]
    public void UndefinedCommunicationTypeThrows()
    {
        Exception ex = Assert.Throws<Exception>(() => MOMSrvMgrProxyFactory.CreateMOMSM("localhost", (CommunicationType)99));
        Assert.Equal("CommunicationType error!", ex.Message);
    }
}
