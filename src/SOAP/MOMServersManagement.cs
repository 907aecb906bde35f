namespace SelsaRo.AIF.MOM.MOMServersManagement.Proxy.SOAP
{
    /// <summary>MOM服务器管理服务代理 Web Service 调用包装</summary>
    [System.Web.Services.WebServiceBindingAttribute(Name="MOMServersManagementSoap", Namespace="http://tempuri.org/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    internal class MOMServersManagement : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        /// <summary>
        /// Plain SoapHttpClientProtocol with no web methods declared and no Url assigned. It does
        /// not implement IMOMServersManagementForClient.
        /// </summary>
        public MOMServersManagement()
        {

        }
    }
}
