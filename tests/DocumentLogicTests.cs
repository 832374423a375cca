/*
 * Checks DocumentLogic against one fixture server, which IClassFixture shares across the class.
 * Tests that store documents first make a uniquely named folder with NewFolder, so their files
 * cannot collide on the shared server. Upload sends UTF-8 text, Content reads a document back
 * through a MemoryStream, and TempFile supplies a stream whose file goes away when it is closed.
 */
using System;
using System.IO;
using System.Text;
using DmsStandIn;
using Microsoft.Win32;
using TalreTo.logic;
using TalreTo.util;
using Xunit;

namespace Tests {
    public class DocumentLogicTests : IClassFixture<DmsFixture> {
        readonly DmsFixture dms;
        readonly DocumentLogic dl;

        public DocumentLogicTests(DmsFixture dms) {
            this.dms = dms;
            dl = dms.Logic();
        }

        long NewFolder() {
            // The "N" format gives 32 hex digits without dashes, which keeps the name unique.
            return dl.createFolder("F" + Guid.NewGuid().ToString("N"), DmsServer.RootId).id;
        }

        long Upload(long folderId, string fileName, string text) {
            return dl.CreateDocumentSimple(folderId, fileName, "en", Encoding.UTF8.GetBytes(text));
        }

        string Content(long docId, bool checkOut = false) {
            MemoryStream ms = new MemoryStream();
            // checkOut is passed on, so a read can also check the document out, as
            // CheckinNeedsACheckout relies on.
            dl.GetDocumentContent(docId, ms, checkOut);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static FileStream TempFile(string text) {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            // DeleteOnClose removes the temporary file once the stream is disposed.
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose);
        }

        [Fact]
        public void TestConnectionAcceptsTheServersKeyOnly() {
            // Only the key the server was started with is accepted.
            Assert.True(dms.Logic().testConnection());
            Assert.False(dms.Logic("wrong-key").testConnection());
        }

        [Fact]
        public void SystemInfoGivesTheReleaseAndFeaturesMatchExactly() {
            Assert.Equal("9.2.1", dl.GetSystemInfo().release);
            Assert.True(dl.isFeatureEnabled("Feature_106"));
            // Feature names compare case-sensitively.
            Assert.False(dl.isFeatureEnabled("feature_106"));
            // A server started with no features reports the feature as off.
            DmsFixture bare = new DmsFixture(new string[0]);
            try {
                Assert.False(bare.Logic().isFeatureEnabled("Feature_106"));
            } finally {
                bare.Dispose();
            }
        }

        [Fact]
        public void FoldersAreCreatedRenamedFoundAndDeleted() {
            var docs = dl.createFolder("Docs", DmsServer.RootId);
            Assert.True(docs.id > 0);
            Assert.Equal(DmsServer.RootId, docs.parentId);
            long scans = dl.createFolder("Scanned", docs.id).id;
            dl.renameFolder("Scans", scans);
            // The path is built from the current folder names, so the rename shows. The root alone
            // gives "/".
            Assert.Equal("/Docs/Scans", dl.GetFolderPath(scans));
            Assert.Equal("/", dl.GetFolderPath(DmsServer.RootId));
            Assert.True(dl.FolderExist(scans));
            dl.deleteFolder(scans);
            Assert.False(dl.FolderExist(scans));
        }

        [Fact]
        public void DocumentsAreUploadedFoundAndRead() {
            long folder = NewFolder();
            long id = Upload(folder, "a.txt", "first");
            long fromStream;
            using (FileStream fs = TempFile("skip-from stream")) {
                // The upload starts at the stream's current position, so skipping the 5 characters
                // of "skip-" stores "from stream".
                fs.Position = 5;
                fromStream = dl.CreateDocumentSimple(folder, "b.txt", "en", fs);
            }
            Assert.True(dl.DocumentExist(folder, "a.txt"));
            Assert.False(dl.DocumentExist(folder, "c.txt"));
            Assert.Equal(id, dl.GetDocumentID(folder, "a.txt"));
            // A missing name gives -1 rather than an exception.
            Assert.Equal(-1, dl.GetDocumentID(folder, "c.txt"));
            Assert.Equal("first", Content(id));
            Assert.Equal("from stream", Content(fromStream));
        }

        [Fact]
        public void CheckinNeedsACheckout() {
            long folder = NewFolder();
            long id = Upload(folder, "a.txt", "v1");
            using (FileStream fs = TempFile("v2"))
                Assert.ThrowsAny<Exception>(() => dl.Checkin(id, "a.txt", fs));
            // Reading with checkOut true returns the content and checks the document out, so the
            // next checkin succeeds.
            Assert.Equal("v1", Content(id, true));
            using (FileStream fs = TempFile("v2"))
                dl.Checkin(id, "a.txt", fs);
            Assert.Equal("v2", Content(id));
            // After the v2 checkin, the test checks the document out again before storing v3.
            dl.Checkout(id);
            using (FileStream fs = TempFile("v3"))
                dl.Checkin(id, "a.txt", fs);
            Assert.Equal("v3", Content(id));
        }

        [Fact]
        public void CheckoutAndCheckinByFolderAndName() {
            long folder = NewFolder();
            long id = Upload(folder, "a.txt", "v1");
            // Checks out by folder and name. The CheckinInFolder below follows the id-based
            // checkin with no new checkout in between.
            dl.Checkout(folder, "a.txt");
            using (FileStream fs = TempFile("v2"))
                dl.Checkin(id, "a.txt", fs);
            using (FileStream fs = TempFile("v3"))
                dl.CheckinInFolder(folder, "a.txt", fs);
            Assert.Equal("v3", Content(id));
            Exception e = Assert.ThrowsAny<Exception>(() => dl.Checkout(folder, "missing.txt"));
            // A missing name fails with a message naming the document and the folder id.
            Assert.Equal("Document: missing.txt not found in folder: " + folder, e.Message);
            using (FileStream fs = TempFile("v4"))
                Assert.ThrowsAny<Exception>(() => dl.CheckinInFolder(folder, "missing.txt", fs));
        }

        [Fact]
        public void DocumentsAreMarkedSigned() {
            long folder = NewFolder();
            long a = Upload(folder, "a.txt", "a");
            long b = Upload(folder, "b.txt", "b");
            dl.MarkDocumentSigned(a, "cert-a");
            dl.MarkDocumentSignedInFolder(folder, "b.txt", "cert-b");
            // The server records each certificate, whether the document was given by id or by
            // folder and name.
            Assert.Equal("cert-a", dms.Server.CertificateOf(a));
            Assert.Equal("cert-b", dms.Server.CertificateOf(b));
            Exception e = Assert.ThrowsAny<Exception>(() => dl.MarkDocumentSignedInFolder(folder, "c.txt", "cert"));
            Assert.Equal("Document: c.txt not found in folder: " + folder, e.Message);
        }

        [Fact]
        public void UtilCombinesUrlsAndCopiesSearchResults() {
            // The slash that would be doubled between base and path is joined into one.
            Assert.Equal("http://h:8080/services/Auth", Util.UrlCombine("http://h:8080/", "/services/Auth"));
            Assert.Null(Util.copy(null));
            var d = Util.copy(new TalreTo.Search.WSDocument { id = 7, fileName = "a.pdf", fileSize = 3, type = "pdf", folderId = 4, language = "en", date = "2026-01-02" });
            // copy turns date into lastModified and keeps id, size and folder as long values.
            Assert.Equal(new object[] { 7L, "a.pdf", 3L, "pdf", 4L, "en", "2026-01-02" },
                new object[] { d.id, d.fileName, d.fileSize, d.type, d.folderId, d.language, d.lastModified });
        }

        [Fact]
        public void RegistryUtilReadsThePersonalFolder() {
            // Writes the Personal value under the current user's Shell Folders key, which
            // getLocalPersonalUserFolder is then expected to return.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders"))
                key.SetValue("Personal", "/home/user/Documents");
            Assert.Equal("/home/user/Documents", new RegistryUtil().getLocalPersonalUserFolder());
        }
    }
}
