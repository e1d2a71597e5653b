/*
 * Tests the socket links from LinkFactory against a real TCP peer on loopback: a client link
 * talking to a TcpListener, a server link accepting a TcpClient, a server built without an address
 * and a link built from a saved SocketParameters file, plus the addresses, ports and states that
 * are refused. Connected, Received and Disconnected are watched through ManualResetEvents with
 * five-second waits, because they may be raised on other threads. FreePort supplies a port number
 * that nothing should be using when the test starts.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Solbevan.Util.DeviceLink;
using Xunit;

namespace Solbevan.Tests {
    public class SocketLinkTests {
        static int FreePort() {
            // Port 0 lets the system choose a free port; stopping the listener frees that port for
            // the test to use.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        static string ReadSome(Socket s) {
            byte[] buffer = new byte[256];
            s.ReceiveTimeout = 5000;
            // Returns whatever one Receive call gets, up to 256 bytes; after 5 s without data the
            // call throws.
            return System.Text.Encoding.ASCII.GetString(buffer, 0, s.Receive(buffer));
        }

        [Fact]
        public void ClientLinkSendsReceivesAndReportsTheFarEndClosing() {
            int port = FreePort();
            TcpListener device = new TcpListener(IPAddress.Loopback, port);
            device.Start();
            try {
                IDeviceLink link = LinkFactory.CreateClientSocketLink("127.0.0.1", port);
                string received = null;
                ManualResetEvent gotData = new ManualResetEvent(false), dropped = new ManualResetEvent(false);
                bool connected = false;
                link.Connected += delegate { connected = true; };
                link.Received += delegate(object sender, ReceivedDataEventArgs e) { received = e.Data; gotData.Set(); };
                link.Disconnected += delegate { dropped.Set(); };
                link.Open();
                // Checked straight after Open without waiting, so the client link raises Connected
                // before Open returns.
                Assert.True(connected);

                // Accepted after Open; the connection waits in the listener's backlog until then.
                using (Socket far = device.AcceptSocket()) {
                    link.Send("PING");
                    Assert.Equal("PING", ReadSome(far));
                    far.Send(new byte[] { 0x06, 0xE9 });
                    Assert.True(gotData.WaitOne(5000));
                    // Each received byte becomes the character with the same code, so 0xE9 arrives
                    // as é and not as a replacement.
                    Assert.Equal("\u0006\u00e9", received);
                    // Closing the far end is what makes the link raise Disconnected.
                    far.Shutdown(SocketShutdown.Both);
                }
                Assert.True(dropped.WaitOne(5000));
                link.Close();
            }
            finally {
                device.Stop();
            }
        }

        [Fact]
        public void ServerLinkAcceptsTheDeviceAndTalksBothWays() {
            int port = FreePort();
            IDeviceLink link = LinkFactory.CreateServerSocketLink("127.0.0.1", port);
            ManualResetEvent connected = new ManualResetEvent(false), gotData = new ManualResetEvent(false);
            int disconnected = 0;
            string received = null;
            link.Connected += delegate { connected.Set(); };
            link.Disconnected += delegate { disconnected++; };
            link.Received += delegate(object sender, ReceivedDataEventArgs e) { received = e.Data; gotData.Set(); };
            link.Open();

            using (TcpClient device = new TcpClient()) {
                device.Connect(IPAddress.Loopback, port);
                Assert.True(connected.WaitOne(5000));
                device.Client.Send(new byte[] { (byte)'h', (byte)'i' });
                Assert.True(gotData.WaitOne(5000));
                Assert.Equal("hi", received);
                // Offset 4 and count 3 send only the bytes 1, 2 and 3.
                link.Send(new byte[] { 0, 0, 0, 0, 1, 2, 3 }, 4, 3);
                Assert.Equal("\u0001\u0002\u0003", ReadSome(device.Client));

                link.Close();
                // Close raises Disconnected exactly once before it returns, and the device then
                // reads zero bytes, the sign of an orderly close.
                Assert.Equal(1, disconnected);
                Assert.Equal(0, device.Client.Receive(new byte[8]));
            }
        }

        [Fact]
        public void BadAddressesPortsAndStatesAreRefused() {
            Assert.Equal(Messages.InvalidSocketAddr,
                Assert.Throws<LinkException>(() => LinkFactory.CreateClientSocketLink("256.1.1.1", 2101)).Message);
            Assert.Equal(Messages.InvalidSocketPort,
                Assert.Throws<LinkException>(() => LinkFactory.CreateClientSocketLink("127.0.0.1", 1023)).Message);
            Assert.Equal(Messages.InvalidSocketAddr,
                Assert.Throws<LinkException>(() => LinkFactory.CreateServerSocketLink(string.Empty, 2101)).Message);

            IDeviceLink server = LinkFactory.CreateServerSocketLink("127.0.0.1", FreePort());
            server.Open();
            // A second Open on a listening server throws instead of listening twice.
            Assert.Equal(Messages.AlreadyListening, Assert.Throws<InvalidOperationException>(() => server.Open()).Message);
            server.Close();

            IDeviceLink client = LinkFactory.CreateClientSocketLink("127.0.0.1", FreePort());
            // Nothing listens on a fresh free port, so Open fails; Send before any connection, and
            // a range of offset 2 and count 3 in a four-byte buffer, are refused as well.
            Assert.Equal(Messages.CannotOpenLink, Assert.Throws<LinkException>(() => client.Open()).Message);
            Assert.Equal(Messages.DeviceNotConnected, Assert.Throws<InvalidOperationException>(() => client.Send("x")).Message);
            Assert.Throws<ArgumentException>(() => client.Send(new byte[4], 2, 3));
        }

        [Fact]
        public void ServerLinkWithoutAnAddressAcceptsADeviceOnLoopback() {
            int port = FreePort();
            // Built without an address, the server still accepts a device connecting on loopback.
            IDeviceLink link = LinkFactory.CreateServerSocketLink(port);
            ManualResetEvent connected = new ManualResetEvent(false);
            link.Connected += delegate { connected.Set(); };
            link.Open();
            using (TcpClient device = new TcpClient()) {
                device.Connect(IPAddress.Loopback, port);
                Assert.True(connected.WaitOne(5000));
            }
            link.Close();
        }

        [Fact]
        public void SocketSettingsSavedToAFileBuildTheLink() {
            int port = FreePort();
            string file = Path.GetTempFileName();
            try {
                SocketParameters p = new SocketParameters();
                // With the device not acting as server, the link built from the file listens, so
                // the test connects to it as the device.
                p.DeviceIsServer = false;
                p.Address = "127.0.0.1";
                p.Port = port;
                p.SaveToFile(file);
                // The port survives the round trip through the file before the file is used to
                // build the link.
                Assert.Equal(port, SocketParameters.Load(file).Port);

                IDeviceLink link = LinkFactory.CreateSocketLink(file);
                link.Open();
                using (TcpClient device = new TcpClient()) {
                    device.Connect(IPAddress.Loopback, port);
                }
                link.Close();
            }
            finally {
                File.Delete(file);
            }
        }
    }
}
