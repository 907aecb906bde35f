/*
 * Names the three transports a proxy can use to reach the service.
 */
namespace SelsaRo.AIF.MOM.Common
{
    public enum CommunicationType
    {
        Remoting,
        SOAP,
        InnerProcess
    }
}
