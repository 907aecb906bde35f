namespace SelsaRo.AIF.MOM.Common
{
    /// <summary>MOMSrvMgrProxyFactory 支持的调用方式</summary>
    public enum CommunicationType
    {
        Remoting,
        SOAP,
        InnerProcess
    }
}
