/*
 * Accepts a single TCP connection. Start binds a listener and hands it to a background thread that
 * waits for one AcceptSocket, wraps the socket in a SocketClient, stores it as Client and raises
 * ConnectionEstablished; only then does the client start receiving. Each Start accepts at most one
 * connection. Close stops the listener, which ends a pending accept without an event, and closes
 * the accepted client.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Solbevan.Util.DeviceLink {
    /// <summary>
    /// Listens on a local end point and accepts the connection of one device.
    /// </summary>
    internal class SocketServer: ISocketServer {
        private readonly IPEndPoint localEndPoint;
        private TcpListener listener;
        private SocketClient client;

        public event EventHandler ConnectionEstablished;

        internal SocketServer(IPEndPoint localEndPoint) {
            this.localEndPoint = localEndPoint;
        }
        public bool IsListening {
            // Stays true after the one connection is accepted, until Close.
            get { return this.listener != null; }
        }
        public ISocketClient Client {
            get { return this.client; }
        }
        public void Start() {
            TcpListener l = new TcpListener(this.localEndPoint);
            l.Start();
            this.listener = l;
            Thread acceptor = new Thread(this.Accept);
            acceptor.IsBackground = true;
            // The thread gets the listener itself, so Close nulling the field does not affect the
            // pending accept.
            acceptor.Start(l);
        }
        public void Close() {
            if (this.listener != null) {
                this.listener.Stop();
                this.listener = null;
            }
            if (this.client != null) {
                this.client.Close();
                this.client = null;
            }
        }
        private void Accept(object state) {
            SocketClient accepted;
            try {
                accepted = new SocketClient(((TcpListener)state).AcceptSocket());
            }
            catch (SocketException) {
                return;
            }
            catch (ObjectDisposedException) {
                return;
            }
            this.client = accepted;
            if (this.ConnectionEstablished != null) {
                this.ConnectionEstablished(this, EventArgs.Empty);
            }
            // Receiving starts after the handlers that ConnectionEstablished attached.
            accepted.StartReceiving();
        }
    }
}
