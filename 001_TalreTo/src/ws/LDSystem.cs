/*
 * Proxy for the system service: getInfo takes no session id and returns the server's release and
 * features.
 */
namespace TalreTo.LDSystem {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// SOAP client of the DMS system service (services/System).
    /// </summary>
    [WebServiceBinding(Name = "SystemBinding", Namespace = "urn:talreto:dms")]
    public class SoapSystemServiceService : SoapHttpClientProtocol {
        [SoapDocumentMethod("", RequestNamespace = "urn:talreto:dms", ResponseNamespace = "urn:talreto:dms")]
        [return: XmlElement("return")]
        public WSSystemInfo getInfo() {
            return (WSSystemInfo)Invoke("getInfo", new object[0])[0];
        }
    }

    [XmlType(Namespace = "urn:talreto:dms")]
    public class WSSystemInfo {
        public String release;
        /// <summary>
        /// XmlElement makes each feature its own repeated features element, instead of one element
        /// that wraps the array.
        /// </summary>
        [XmlElement("features")]
        public String[] features;
    }
}
