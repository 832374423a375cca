/*
 * Proxy for the signature service: markDocumentSigned sends the session id, the document id, a
 * comment and the certificate text, and returns nothing.
 */
namespace TalreTo.Sign {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <summary>
    /// SOAP client of the DMS signature service (services/Sign).
    /// </summary>
    [WebServiceBinding(Name = "SignBinding", Namespace = "urn:talreto:dms")]
    public class SoapSignServiceService : SoapHttpClientProtocol {
        [SoapDocumentMethod("", RequestNamespace = "urn:talreto:dms", ResponseNamespace = "urn:talreto:dms")]
        public void markDocumentSigned(String sid, long docId, String comment, String certificate) {
            // A server fault comes back as an exception from Invoke.
            Invoke("markDocumentSigned", new object[] { sid, docId, comment, certificate });
        }
    }
}
