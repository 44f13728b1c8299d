/*
 * Acts as a SOAP client for the activation service. Each method passes its arguments by name to
 * SoapHttpClientProtocol.Invoke, whose returned array holds the operation's result first, cast
 * here to the declared type. The constructor takes the service address from the application
 * settings. A SOAP fault arrives as SoapException, and a network failure as WebException.
 */
using System.Web.Services;
using System.Web.Services.Protocols;

namespace ZenmeNex.EasyLinkMail.Active.ActiveService
{
    /// <summary>
    /// SOAP client of the activation web service; its address is the WebServiceUrl setting.
    /// </summary>
    [WebServiceBinding(Name = "ServiceSoap", Namespace = Ns)]
    public class Service : SoapHttpClientProtocol
    {
        /// <summary>
        /// Serves both as the binding namespace and as the prefix of each SOAPAction, so the server
        /// must use the same value.
        /// </summary>
        private const string Ns = "http://tempuri.org/";

        public Service()
        {
            this.Url = Properties.Settings.Default.ZenmeNex_EasyLinkMail_Active_ActiveService_Service;
        }

        [SoapDocumentMethod(Ns + "CheckSerialNo", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public int CheckSerialNo(string serialNo, string mac, int version, string edition)
        {
            return (int)this.Invoke("CheckSerialNo", new object[] { serialNo, mac, version, edition })[0];
        }

        [SoapDocumentMethod(Ns + "Registration", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool Registration(string serialNo, string firstName, string lastName, string organization, string title, string address,
            string telephone, string email, string url, string city, string state, string zip, string country, string fax,
            string mac, int version, string edition)
        {
            // Invoke serializes the arguments against this method's parameters, so the C#
            // parameter names become the request's element names, and the array must stay in the
            // same order as the parameters.
            return (bool)this.Invoke("Registration", new object[] { serialNo, firstName, lastName, organization, title, address,
                telephone, email, url, city, state, zip, country, fax, mac, version, edition })[0];
        }

        [SoapDocumentMethod(Ns + "ActiveSerialNo", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void ActiveSerialNo(string serialNo, string mac, int version, string edition)
        {
            // The operation returns nothing, so Invoke's result is ignored.
            this.Invoke("ActiveSerialNo", new object[] { serialNo, mac, version, edition });
        }

        [SoapDocumentMethod(Ns + "GetERMGoogleAppURL", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public string GetERMGoogleAppURL(string serialNo)
        {
            return (string)this.Invoke("GetERMGoogleAppURL", new object[] { serialNo })[0];
        }
    }
}
