/*
 * Static helpers that join service URLs and copy search-result documents into document-service
 * document objects.
 */
namespace TalreTo.util {
    using System;
    using TalreTo.Document;

    public class Util {
        public static String UrlCombine(String uri1, String uri2) {
            // Trimming both sides leaves one slash at the joint: "a/" and "/b" give "a/b".
            uri1 = uri1.TrimEnd('/');
            uri2 = uri2.TrimStart('/');
            return String.Format("{0}/{1}", uri1, uri2);
        }
        
        public static WSDocument copy(TalreTo.Search.WSDocument sdoc) {
            if (sdoc == null) {
                return null;
            }
            WSDocument d = new WSDocument();
            d.id = sdoc.id;
            d.fileName = sdoc.fileName;
            d.fileSize = sdoc.fileSize;
            d.type = sdoc.type;
            d.folderId = sdoc.folderId;
            d.language = sdoc.language;
            // The search date maps to lastModified; any field not copied keeps its default value.
            d.lastModified = sdoc.date;
            return d;
        }
    }
}
