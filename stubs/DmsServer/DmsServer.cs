// Stand-in for the document management server (DMS), which can't be had here. It serves the SOAP
// services that TalreTo's proxies call (services/Auth, Folder, Document, System and Sign) on
// 127.0.0.1 and keeps sessions, folders, documents and signatures in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace DmsStandIn {
    public class DmsServer {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Ns = "urn:talreto:dms";

        class Folder { public long id, parentId; public string name; }
        class Doc {
            public long id, folderId; public string fileName, language, lastModified, certificate;
            public byte[] content; public bool checkedOut;
        }

        readonly HttpListener listener = new HttpListener();
        readonly List<string> keys, features;
        readonly string release;
        readonly HashSet<string> sessions = new HashSet<string>();
        readonly Dictionary<long, Folder> folders = new Dictionary<long, Folder>();
        readonly Dictionary<long, Doc> documents = new Dictionary<long, Doc>();
        long nextId = 5;

        public const long RootId = 4;

        public DmsServer(int port, IEnumerable<string> keys, IEnumerable<string> features, string release) {
            this.keys = keys.ToList();
            this.features = features.ToList();
            this.release = release;
            folders[RootId] = new Folder { id = RootId, parentId = RootId, name = "/" };
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>Usage: DmsServer.exe [--port 8080] --key KEY [--key KEY2] [--feature F]... [--release R]</summary>
        public static void Main(string[] args) {
            int port = 8080;
            string release = "1.0";
            List<string> keys = new List<string>(), features = new List<string>();
            for (int i = 0; i + 1 < args.Length; i += 2) {
                switch (args[i]) {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--key": keys.Add(args[i + 1]); break;
                    case "--feature": features.Add(args[i + 1]); break;
                    case "--release": release = args[i + 1]; break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            DmsServer server = new DmsServer(port, keys, features, release);
            server.Start();
            Console.WriteLine("DMS stand-in on http://127.0.0.1:{0}/, root folder {1}", port, RootId);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public void Start() {
            listener.Start();
            listener.BeginGetContext(OnContext, null);
        }

        public void Stop() {
            listener.Close();
        }

        /// <summary>The certificate recorded for a signed document, null while it is unsigned.</summary>
        public string CertificateOf(long docId) {
            lock (this) return documents[docId].certificate;
        }

        void OnContext(IAsyncResult ar) {
            HttpListenerContext ctx;
            try {
                ctx = listener.EndGetContext(ar);
                listener.BeginGetContext(OnContext, null);
            } catch (Exception) {
                return; // stopped
            }
            string service = ctx.Request.Url.AbsolutePath.TrimEnd('/').Split('/').Last();
            XElement response;
            int status = 200;
            string op = "?";
            try {
                XElement call = XDocument.Load(ctx.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                op = call.Name.LocalName;
                lock (this) response = new XElement(Ns + (op + "Response"), Dispatch(service, op, call));
                Console.WriteLine("{0} {1}: ok", service, op);
            } catch (Exception e) {
                status = 500;
                response = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message));
                Console.WriteLine("{0} {1}: fault {2}", service, op, e.Message);
            }
            byte[] body = Encoding.UTF8.GetBytes(new XDocument(new XElement(Soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", response))).ToString());
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        static string Arg(XElement call, string name) {
            XElement e = call.Elements().FirstOrDefault(x => x.Name.LocalName == name);
            return e == null ? null : e.Value;
        }

        static long Long(XElement call, string name) {
            return long.Parse(Arg(call, name));
        }

        static XElement Result(string name, object value) {
            return new XElement(Ns + name, value);
        }

        void CheckSession(XElement call) {
            if (!sessions.Contains(Arg(call, "sid") ?? ""))
                throw new Exception("Invalid session");
        }

        Folder GetFolder(long id) {
            Folder f;
            if (!folders.TryGetValue(id, out f)) throw new Exception("Folder " + id + " not found");
            return f;
        }

        Doc GetDoc(long id) {
            Doc d;
            if (!documents.TryGetValue(id, out d)) throw new Exception("Document " + id + " not found");
            return d;
        }

        static XElement FolderXml(string element, Folder f) {
            return new XElement(Ns + element, Result("id", f.id), Result("name", f.name), Result("parentId", f.parentId));
        }

        static XElement DocXml(Doc d) {
            return new XElement(Ns + "return", Result("id", d.id), Result("fileName", d.fileName),
                Result("fileSize", d.content.LongLength), Result("type", Path.GetExtension(d.fileName).TrimStart('.')),
                Result("folderId", d.folderId), Result("language", d.language), Result("lastModified", d.lastModified));
        }

        object Dispatch(string service, string op, XElement call) {
            switch (service + "." + op) {
                case "Auth.loginApiKey":
                    if (!keys.Contains(Arg(call, "apiKey"))) throw new Exception("Invalid API key");
                    string sid = Guid.NewGuid().ToString();
                    sessions.Add(sid);
                    return Result("return", sid);
                case "System.getInfo":
                    return Result("return", new object[] { Result("release", release), features.Select(f => Result("features", f)) });
            }
            CheckSession(call);
            switch (service + "." + op) {
                case "Auth.logout":
                    sessions.Remove(Arg(call, "sid"));
                    return null;
                case "Folder.create": {
                        XElement fx = call.Elements().First(x => x.Name.LocalName == "folder");
                        Folder f = new Folder { id = nextId++, name = Arg(fx, "name"), parentId = GetFolder(Long(fx, "parentId")).id };
                        folders[f.id] = f;
                        return FolderXml("folder", f);
                    }
                case "Folder.rename":
                    GetFolder(Long(call, "folderId")).name = Arg(call, "name");
                    return null;
                case "Folder.delete": {
                        long id = Long(call, "folderId");
                        GetFolder(id);
                        if (id == RootId) throw new Exception("The root folder can't be deleted");
                        if (folders.Values.Any(f => f.parentId == id && f.id != id) || documents.Values.Any(d => d.folderId == id))
                            throw new Exception("Folder " + id + " is not empty");
                        folders.Remove(id);
                        return null;
                    }
                case "Folder.getFolder": {
                        Folder f;
                        return folders.TryGetValue(Long(call, "folderId"), out f) ? FolderXml("return", f) : null;
                    }
                case "Folder.getPath": {
                        List<XElement> path = new List<XElement>();
                        for (Folder f = GetFolder(Long(call, "folderId")); ; f = folders[f.parentId]) {
                            path.Insert(0, FolderXml("return", f));
                            if (f.id == RootId) break;
                        }
                        return path;
                    }
                case "Document.listDocuments": {
                        long folderId = GetFolder(Long(call, "folderId")).id;
                        string name = Arg(call, "fileName");
                        return documents.Values.Where(d => d.folderId == folderId && (name == null || d.fileName == name)).Select(DocXml).ToList();
                    }
                case "Document.upload": {
                        byte[] content = Convert.FromBase64String(Arg(call, "content") ?? "");
                        long id = Long(call, "documentId");
                        Doc d;
                        if (id == 0) {
                            d = new Doc { id = nextId++, folderId = GetFolder(Long(call, "folderId")).id, fileName = Arg(call, "filename"), language = Arg(call, "language"), content = new byte[0] };
                            documents[d.id] = d;
                        } else {
                            d = GetDoc(id);
                        }
                        bool changed = !d.content.SequenceEqual(content);
                        d.content = content;
                        d.lastModified = DateTime.Now.ToString("s");
                        return new[] { Result("documentId", d.id), Result("contentChanged", changed ? "true" : "false") };
                    }
                case "Document.getContent":
                    return Result("return", Convert.ToBase64String(GetDoc(Long(call, "docId")).content));
                case "Document.checkout":
                    GetDoc(Long(call, "docId")).checkedOut = true;
                    return null;
                case "Document.checkinDocument": {
                        Doc d = GetDoc(Long(call, "docId"));
                        if (!d.checkedOut) throw new Exception("Document " + d.id + " is not checked out");
                        d.content = Convert.FromBase64String(Arg(call, "content") ?? "");
                        d.fileName = Arg(call, "filename") ?? d.fileName;
                        d.lastModified = DateTime.Now.ToString("s");
                        d.checkedOut = false;
                        return null;
                    }
                case "Sign.markDocumentSigned":
                    GetDoc(Long(call, "docId")).certificate = Arg(call, "certificate");
                    return null;
            }
            throw new Exception("Unknown operation " + service + "." + op);
        }
    }
}
