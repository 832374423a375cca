namespace TalreTo.Search {
    using System;

    /// <summary>
    /// A document as a search returns it; Util.copy maps it onto TalreTo.Document.WSDocument.
    /// </summary>
    public class WSDocument {
        public long id;
        public String fileName;
        public long fileSize;
        public String type;
        public long folderId;
        public String language;
        public String date;
    }
}
