/*
 * Proxy for the document service and its WSDocument record. Each call passes the session id first
 * and sends its arguments as SOAP parameters in the order of the object array. Results are read
 * back by position from the array that Invoke returns.
 */
namespace TalreTo.Document {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// SOAP client of the DMS document service (services/Document).
    /// </summary>
    [WebServiceBinding(Name = "DocumentBinding", Namespace = "urn:talreto:dms")]
    public class SoapDocumentServiceService : SoapHttpClientProtocol {
        [SoapDocumentMethod("", RequestNamespace = "urn:talreto:dms", ResponseNamespace = "urn:talreto:dms")]
        [return: XmlElement("return")]
        public WSDocument[] listDocuments(String sid, long folderId, String fileName) {
            return (WSDocument[])Invoke("listDocuments", new object[] { sid, folderId, fileName })[0];
        }

        /// <summary>
        /// A documentId of 0 creates a new document in the folder; the server writes the
        /// document's id and whether its content changed back into the ref arguments.
        /// </summary>
        [SoapDocumentMethod("", RequestNamespace = "urn:talreto:dms", ResponseNamespace = "urn:talreto:dms")]
        public void upload(String sid, ref long documentId, ref bool contentChanged, long folderId, bool release, bool overwrite, String filename, String language, [XmlElement(DataType = "base64Binary")] byte[] content) {
            // The ref values also go out with the request; results[0] and results[1] then replace
            // them, in the order the server returns them.
            object[] results = Invoke("upload", new object[] { sid, documentId, contentChanged, folderId, release, overwrite, filename, language, content });
            documentId = (long)results[0];
            contentChanged = (bool)results[1];
        }

        [SoapDocumentMethod("", RequestNamespace = "urn:talreto:dms", ResponseNamespace = "urn:talreto:dms")]
        [return: XmlElement("return", DataType = "base64Binary")]
        public byte[] getContent(String sid, long docId) {
            // The content arrives as base64 text, which the DataType on the return element decodes
            // into bytes.
            return (byte[])Invoke("getContent", new object[] { sid, docId })[0];
        }

        [SoapDocumentMethod("", RequestNamespace = "urn:talreto:dms", ResponseNamespace = "urn:talreto:dms")]
        public void checkout(String sid, long docId) {
            // checkout returns nothing; a server fault surfaces as an exception from Invoke.
            Invoke("checkout", new object[] { sid, docId });
        }

        [SoapDocumentMethod("", RequestNamespace = "urn:talreto:dms", ResponseNamespace = "urn:talreto:dms")]
        public void checkinDocument(String sid, long docId, String comment, String filename, bool release, WSDocument document, [XmlElement(DataType = "base64Binary")] byte[] content) {
            // checkinDocument sends both a WSDocument and the raw content, and the content is
            // base64 encoded as declared on its parameter.
            Invoke("checkinDocument", new object[] { sid, docId, comment, filename, release, document, content });
        }
    }

    /// <summary>
    /// Fields are serialized as elements named after the fields, in the urn:talreto:dms namespace;
    /// lastModified stays a string, so no date parsing happens here.
    /// </summary>
    [XmlType(Namespace = "urn:talreto:dms")]
    public class WSDocument {
        public long id;
        public String fileName;
        public long fileSize;
        public String type;
        public long folderId;
        public String language;
        public String lastModified;
    }
}
