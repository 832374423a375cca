/*
 * Proxy for the folder service and its WSFolder record: it can create, rename and delete a folder,
 * read one folder, and read the path to a folder. Each call takes the session id first.
 */
namespace TalreTo.Folder {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// SOAP client of the DMS folder service (services/Folder).
    /// </summary>
    [WebServiceBinding(Name = "FolderBinding", Namespace = "urn:talreto:dms")]
    public class SoapFolderServiceService : SoapHttpClientProtocol {
        [SoapDocumentMethod("", RequestNamespace = "urn:talreto:dms", ResponseNamespace = "urn:talreto:dms")]
        public void create(String sid, ref WSFolder folder) {
            // The caller's folder is sent and then replaced by the WSFolder the server returns, so
            // whatever the server fills in reaches the caller's variable.
            folder = (WSFolder)Invoke("create", new object[] { sid, folder })[0];
        }

        [SoapDocumentMethod("", RequestNamespace = "urn:talreto:dms", ResponseNamespace = "urn:talreto:dms")]
        public void rename(String sid, long folderId, String name) {
            Invoke("rename", new object[] { sid, folderId, name });
        }

        [SoapDocumentMethod("", RequestNamespace = "urn:talreto:dms", ResponseNamespace = "urn:talreto:dms")]
        public void delete(String sid, long folderId) {
            Invoke("delete", new object[] { sid, folderId });
        }

        [SoapDocumentMethod("", RequestNamespace = "urn:talreto:dms", ResponseNamespace = "urn:talreto:dms")]
        [return: XmlElement("return")]
        public WSFolder[] getPath(String sid, long folderId) {
            // Because of the XmlElement on the return, each folder of the array arrives as its own
            // repeated return element.
            return (WSFolder[])Invoke("getPath", new object[] { sid, folderId })[0];
        }

        [SoapDocumentMethod("", RequestNamespace = "urn:talreto:dms", ResponseNamespace = "urn:talreto:dms")]
        [return: XmlElement("return")]
        public WSFolder getFolder(String sid, long folderId) {
            // A response with no folder casts to null instead of throwing.
            return (WSFolder)Invoke("getFolder", new object[] { sid, folderId })[0];
        }
    }

    [XmlType(Namespace = "urn:talreto:dms")]
    public class WSFolder {
        public long id;
        public String name;
        public long parentId;
    }
}
