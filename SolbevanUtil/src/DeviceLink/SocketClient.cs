/*
 * Wraps one TCP socket, either connected outward by Connect or handed over after an accept, and
 * reads it on a background thread in chunks of up to 4096 bytes. Each chunk is decoded on its own
 * with ByteEncoding.ASCII8 and passed to ReceivedData on that thread. When the peer closes or the
 * socket fails, the thread marks the connection down, closes the socket and raises Disconnected,
 * unless Close set closing first or a later Connect replaced the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Solbevan.Util.Common;

namespace Solbevan.Util.DeviceLink {
    /// <summary>
    /// A TCP connection that receives on a background thread.
    /// </summary>
    internal class SocketClient: ISocketClient {
        private Socket socket;
        private Thread receiver;
        private bool connected;
        private bool closing;

        public event ReceivedEventHandler ReceivedData;
        public event EventHandler Disconnected;

        internal SocketClient() {
        }
        /// <summary>
        /// Wraps a connection accepted by a server; it receives once StartReceiving is called.
        /// </summary>
        internal SocketClient(Socket accepted) {
            this.socket = accepted;
            this.connected = true;
        }
        public bool Connected {
            get { return this.connected; }
        }
        public bool Active {
            // False until StartReceiving runs, and false again once the receive loop has ended,
            // whatever the reason.
            get { return this.receiver != null && this.receiver.IsAlive; }
        }
        public void Connect(IPEndPoint remoteEndPoint) {
            Socket s = new Socket(remoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try {
                s.Connect(remoteEndPoint);
            }
            catch {
                s.Close();
                throw;
            }
            this.socket = s;
            this.closing = false;
            this.connected = true;
            this.StartReceiving();
        }
        public void Send(string msg) {
            byte[] data = ByteEncoding.ASCII8.GetBytes(msg);
            this.Send(data, 0, data.Length);
        }
        public void Send(byte[] buffer, int offset, int count) {
            this.socket.Send(buffer, offset, count, SocketFlags.None);
        }
        public void Close() {
            // The flags are set before the socket is shut down, so the receive thread, woken by
            // the shutdown, sees a deliberate close and reports nothing.
            this.closing = true;
            this.connected = false;
            if (this.socket != null) {
                try {
                    this.socket.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException) {
                }
                catch (ObjectDisposedException) {
                }
                this.socket.Close();
            }
        }
        internal void StartReceiving() {
            this.receiver = new Thread(this.Receive);
            this.receiver.IsBackground = true;
            // The socket goes in as the thread's state, so the thread keeps the socket it started
            // on even if Connect later replaces the field.
            this.receiver.Start(this.socket);
        }
        private void Receive(object state) {
            Socket s = (Socket)state;
            byte[] buffer = new byte[4096];
            try {
                int count;
                while ((count = s.Receive(buffer)) > 0) {
                    ReceivedEventHandler handler = this.ReceivedData;
                    if (handler != null) {
                        handler(this, new ReceivedDataEventArgs(ByteEncoding.ASCII8.GetString(buffer, 0, count)));
                    }
                }
            }
            catch (SocketException) {
            }
            catch (ObjectDisposedException) {
            }
            // A socket replaced by a later Connect, or closed on purpose, reports nothing.
            if (s != this.socket || this.closing) {
                return;
            }
            this.connected = false;
            s.Close();
            if (this.Disconnected != null) {
                this.Disconnected(this, EventArgs.Empty);
            }
        }
    }
}
