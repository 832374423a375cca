/*
 * Runs the DmsServer on a loopback port with "good-key" as its only key and hands out
 * DocumentLogic clients for it. Dispose stops the server.
 */
using System.Net;
using System.Net.Sockets;
using DmsStandIn;
using TalreTo.bean;
using TalreTo.logic;

namespace Tests {
    /// <summary>Starts the DMS stand-in on a free loopback port, with key "good-key" and the scanner feature.</summary>
    public class DmsFixture : System.IDisposable {
        public readonly DmsServer Server;
        public readonly string Uri;

        public DmsFixture() : this(new[] { "Feature_106" }) {
        }

        internal DmsFixture(string[] features) {
            // Port 0 makes the system pick a free port. The probe is stopped to release that port
            // before the server binds it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new DmsServer(port, new[] { "good-key" }, features, "9.2.1");
            Server.Start();
            Uri = "http://127.0.0.1:" + port;
        }

        public DocumentLogic Logic(string key = "good-key") {
            return new DocumentLogic(new LDAccount { Uri = Uri, ApiKey = key });
        }

        public void Dispose() {
            Server.Stop();
        }
    }
}
