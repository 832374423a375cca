/*
 * Wraps a set of SOAP service clients (auth, folder, document, system, sign) bound to one account,
 * and offers folder and document operations such as create, lookup, upload, checkout, check-in and
 * signing. The constructor gets the account's SessionManager and then points each client at a URL
 * built from the account's base URI. Every session-bound call fetches its session ID from that
 * manager through getSID. Operations that work by name first turn a file name in a folder into an
 * ID through GetDocumentID, which returns -1 when nothing matches. testConnection alone opens and
 * closes its own session with the API key.
 */
using NLog;
namespace TalreTo.logic {
    using System.IO;
    using System;
    using TalreTo.util;
    using TalreTo.Auth;
    using TalreTo.bean;
    using TalreTo.Document;
    using TalreTo.Folder;
    using TalreTo.LDSystem;
    using TalreTo.Sign;

    public class DocumentLogic {
        /// <summary>
        /// Its Uri builds the service endpoints and its ApiKey is used by login.
        /// </summary>
        LDAccount account;

        /// <summary>
        /// Session provider for this account; getSID reads the session ID from it on every call, so
        /// this class keeps no session ID of its own.
        /// </summary>
        SessionManager sm;
        TalreTo.Auth.SoapAuthServiceService authService;
        TalreTo.Folder.SoapFolderServiceService folderService;
        TalreTo.Document.SoapDocumentServiceService documentService;
        TalreTo.LDSystem.SoapSystemServiceService systemService;
        TalreTo.Sign.SoapSignServiceService signService;

        /// <summary>
        /// account must be set before initServices runs, because initServices reads account.Uri to
        /// build the endpoints.
        /// </summary>
        public DocumentLogic(LDAccount account) {
            this.account = account;
            this.sm = SessionManager.GetInstance(account);
            initServices();
        }

        private void initServices() {
            try {
                authService = new TalreTo.Auth.SoapAuthServiceService();
                folderService = new TalreTo.Folder.SoapFolderServiceService();
                documentService = new TalreTo.Document.SoapDocumentServiceService();
                systemService = new TalreTo.LDSystem.SoapSystemServiceService();
                signService = new TalreTo.Sign.SoapSignServiceService();

                authService.Url = Util.UrlCombine(account.Uri, "services/Auth");
                folderService.Url = Util.UrlCombine(account.Uri, "services/Folder");
                documentService.Url = Util.UrlCombine(account.Uri, "services/Document");
                systemService.Url = Util.UrlCombine(account.Uri, "services/System");
                signService.Url = Util.UrlCombine(account.Uri, "services/Sign");

                // Only the document client, which sends and receives whole file contents, gets a
                // 120000 ms (two minute) timeout; the other clients keep their default.
                documentService.Timeout = 120000;
            } catch (Exception e) {
                throw e;
            }
        }



        /**
         * <p> 
         * Create a new folder as a child element of the given parent folder
         * </p>
         */
        internal TalreTo.Folder.WSFolder createFolder(String newFolderName, long parentFolderID) {
            try {
                TalreTo.Folder.WSFolder folder = new TalreTo.Folder.WSFolder();
                folder.name = newFolderName;
                folder.parentId = parentFolderID;
                // The folder is passed by ref, so the object returned is the one the create call
                // hands back, with any fields the service filled in.
                folderService.create(getSID(), ref folder);
                return folder;
            } catch (Exception e) {

                throw e;
            }
        }


        /**
         * Checks whether a document exist in the given folder or not.
         * 
         * @param parentFolderID
         * @param fileName
         * @return
         */
        public bool DocumentExist(long parentFolderID, String fileName) {
            try {

                // The file name is passed as the list filter; any non-empty result counts as
                // existing, while a null or empty array falls through to false.
                TalreTo.Document.WSDocument[] docs = documentService.listDocuments(getSID(), parentFolderID, fileName);
                if (docs != null && docs.Length > 0) {
                    return true;
                }

            } catch (Exception e) {
                throw e;
            }
            return false;
        }


        /**
         * <p> 
         * Create a new document in the given folder.
         * Good for small files, not good for large files!
         * </p>
         */
        public long CreateDocumentSimple(long folderID,
                                         String fileName,
                                         String language,
                                         byte[] content) {
            // Both values start at 0 and false and are filled by upload through ref; the returned
            // ID is whatever upload wrote into documentID.
            long documentID = 0;
            bool content_changed = false;
            documentService.upload(getSID(), ref documentID, ref content_changed, folderID, true, false, fileName, language, content);
            return documentID;
        }
        /**
         * <p> 
         * Create a new document in the given folder.
         * </p>
         */
        public long CreateDocumentSimple(long folderID,
                                         String fileName,
                                         String language,
                                         FileStream fileStream) {
            // Reads the entire stream into memory before delegating, so this overload holds the
            // whole file in memory just as the byte-array one does.
            byte[] content = FileUtil.ReadAllBytes(fileStream);
            return CreateDocumentSimple(folderID, fileName, language, content);
        }

        private String getSID() {
            return sm.GetSID();
        }

        private String login() {
            return authService.loginApiKey(account.ApiKey);
        }

        private void logout(String sessionID) {
            authService.logout(sessionID);
        }

        /**
         * <p> 
         * See API Doc
         * </p>
         */
        internal void renameFolder(String newFolderName, long folderID) {
            try {
                folderService.rename(getSID(), folderID, newFolderName);
            } catch (Exception e) {
                throw e;
            }
        }

        /**
         * <p> 
         * See API Doc
         * </p>
         */
        internal void deleteFolder(long folderID) {
            try {
                folderService.delete(getSID(), folderID);
            } catch (Exception e) {
                throw e;
            }
        }

        /**
         * <p> 
         * See API Doc
         * </p>
         */
        public String GetFolderPath(long folderID) {
            String path = "";
            try {

                // getPath returns the chain of folders, and each name is appended after a slash,
                // so names [A, B] give /A/B; a null or empty chain gives an empty string.
                WSFolder[] folder = folderService.getPath(getSID(), folderID);
                if (folder != null && folder.Length > 0) {
                    foreach (WSFolder o in folder) {
                        path = path + "/" + o.name;
                    }
                }

                // The two Replace calls fold the doubled or tripled slashes that appear when a
                // name is empty or is itself a slash: names ["", A] first give //A and end as /A.
                path = path.Replace("///", "/");
                path = path.Replace("//", "/");
                return path;
            } catch (Exception e) {
                throw e;
            }
        }


        /**
         * <p> 
         * See API Doc
         * </p>
         */
        public void GetDocumentContent(long docID, Stream OutputStream, bool CheckOut) {
            String sId = getSID();

            // The whole content arrives as one array before anything is written, and the stream is
            // neither flushed nor closed here; the caller owns it.
            byte[] buffer = documentService.getContent(sId, docID);
            MemoryStream msDocument = new MemoryStream(buffer);

            msDocument.WriteTo(OutputStream);

            // Checkout runs only after the content was written, and it uses the same session ID as
            // the download.
            if (CheckOut) {
                documentService.checkout(sId, docID);
            }
        }

        /**
         * Checks if connection & configuration to the DMS is valid.
         * @return
         */
        public bool testConnection() {
            // Returns true as soon as loginApiKey returns without throwing, and false if login
            // throws. The finally block logs out only when a session ID came back, and it swallows
            // logout errors so they cannot change the result.
            String sessionID = null;
            try {
                sessionID = login();
                return true;
            }
            catch (Exception) {
            }
            finally {
                if (sessionID != null) {
                    try {
                        logout(sessionID);
                    } catch (Exception) {
                    }
                }
            }
            return false;
        }

        /**
         * Checks out a document
         * @param folderID
         * @param fileName
         */
        public void Checkout(long folderID, String fileName) {
            log.Debug("Checkout document {} of folder {}", fileName, folderID);
            try {
                // -1 is GetDocumentID's not-found marker; it is turned into an exception, which is
                // logged as a warning and rethrown like any service error.
                long id = GetDocumentID(folderID, fileName);
                log.Debug("docID: {}", id);
                if (id == -1) {
                    throw new Exception("Document: " + fileName + " not found in folder: " + folderID);
                }
                documentService.checkout(getSID(), id);
                log.Debug("Checkout completed");
            } catch (Exception ex) {
                log.Warn(ex, "Checkout Error");
                throw ex;
            }
        }

        public void Checkin(long docID, String fileName, FileStream fileStream) {
            byte[] content = FileUtil.ReadAllBytes(fileStream);
            // Sends the content directly without a checkout step, unlike CheckinInFolder, which
            // checks the document out first.
            documentService.checkinDocument(getSID(), docID, "", fileName, false, null, content);
        }

        public void MarkDocumentSigned(long docID, String certificate) {
            log.Debug("docID: {}", docID);
            // The same fixed comment text is sent with every signing mark; only docID and the
            // certificate vary.
            signService.markDocumentSigned(getSID(), docID, "Signed with Digital Signature Client", certificate);
        }

        public void Checkout(long docID) {
            log.Debug("Checkout document {}", docID);
            documentService.checkout(getSID(), docID);
        }

        public long GetDocumentID(long folderID, String fileName) {
            // When several documents match the name, the first one in the returned array is used;
            // -1 means none matched.
            TalreTo.Document.WSDocument[] docs = documentService.listDocuments(getSID(), folderID, fileName);
            if (docs != null && docs.Length > 0) {
                return docs[0].id;
            } else {
                return -1;
            }
        }

        public void MarkDocumentSignedInFolder(long folderID, String fileName, String certificate) {
            long docID = GetDocumentID(folderID, fileName);
            if (docID == -1) {
                throw new Exception("Document: " + fileName + " not found in folder: " + folderID);
            }
            log.Debug("docID: {}", docID);
            signService.markDocumentSigned(getSID(), docID, "Signed with Digital Signature Client", certificate);
        }

        public void CheckinInFolder(long folderID, String fileName, FileStream fileStream) {
            long docID = GetDocumentID(folderID, fileName);
            if (docID == -1) {
                throw new Exception("Document: " + fileName + " not found in folder: " + folderID);
            }
            // Checks the document out before reading the stream and checking in; if reading the
            // stream throws, the document stays checked out.
            documentService.checkout(getSID(), docID);
            byte[] content = FileUtil.ReadAllBytes(fileStream);
            documentService.checkinDocument(getSID(), docID, "", fileName, false, null, content);
        }


        /**
         * Returns the system info
         * @return
         */
        public WSSystemInfo GetSystemInfo() {
            return systemService.getInfo();
        }


        public bool isFeatureEnabled(String feature) {
            // Fetches the system info on every call, without a session ID. Array.IndexOf needs the
            // feature name to equal an entry exactly, including case, and a null feature list
            // gives false.
            WSSystemInfo info = systemService.getInfo();
            String[] features = info.features;
            if (features != null && Array.IndexOf(features, feature) != -1) {
                return true;
            }
            return false;
        }

        public bool FolderExist(long folderID) {
            try {

                // A folder exists when getFolder returns a non-null folder; exceptions from the
                // service are rethrown, not turned into false.
                WSFolder folder = folderService.getFolder(getSID(), folderID);
                if (folder != null){
                    return true;
                }

            } catch (Exception e) {
                throw e;
            }
            return false;
        }

        /// <summary>
        /// Class logger used by the checkout and signing methods for debug and warning output.
        /// </summary>
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
