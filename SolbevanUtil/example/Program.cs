using System;
using System.Threading;
using Solbevan.Util.DeviceLink;

namespace Solbevan.Util.DeviceLinkExample {
    /// <summary>
    /// A server link and a client link on 127.0.0.1 send one line to each other.
    /// </summary>
    static class Program {
        static void Main() {
            const int port = 5123;
            CountdownEvent received = new CountdownEvent(2);
            ManualResetEvent accepted = new ManualResetEvent(false);

            IDeviceLink server = LinkFactory.CreateServerSocketLink("127.0.0.1", port);
            server.Connected += delegate { accepted.Set(); };
            server.Received += delegate(object sender, ReceivedDataEventArgs e) {
                Console.WriteLine("server received: " + e.Data);
                received.Signal();
            };
            server.Open();

            IDeviceLink client = LinkFactory.CreateClientSocketLink("127.0.0.1", port);
            client.Received += delegate(object sender, ReceivedDataEventArgs e) {
                Console.WriteLine("client received: " + e.Data);
                received.Signal();
            };
            client.Open();
            accepted.WaitOne(5000);

            client.Send("hello from the client");
            // Both sends come after the wait on the server's Connected event, or after five
            // seconds if it never fires.
            server.Send("hello from the server");
            received.Wait(5000);

            client.Close();
            server.Close();
        }
    }
}
