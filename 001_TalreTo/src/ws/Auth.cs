/*
 * SOAP proxy for the Auth service: loginApiKey turns an API key into a session id string that the
 * other services take as their sid argument, and logout ends that session.
 */
namespace TalreTo.Auth {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// SOAP client of the DMS authentication service (services/Auth).
    /// </summary>
    [WebServiceBinding(Name = "AuthBinding", Namespace = "urn:talreto:dms")]
    public class SoapAuthServiceService : SoapHttpClientProtocol {
        [SoapDocumentMethod("", RequestNamespace = "urn:talreto:dms", ResponseNamespace = "urn:talreto:dms")]
        [return: XmlElement("return")]
        public String loginApiKey(String apiKey) {
            // Invoke returns the response parts in order, and the first one is the session id.
            return (String)Invoke("loginApiKey", new object[] { apiKey })[0];
        }

        [SoapDocumentMethod("", RequestNamespace = "urn:talreto:dms", ResponseNamespace = "urn:talreto:dms")]
        public void logout(String sid) {
            Invoke("logout", new object[] { sid });
        }
    }
}
