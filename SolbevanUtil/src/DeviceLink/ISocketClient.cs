using System;
using System.Net;

namespace Solbevan.Util.DeviceLink {
    /// <summary>
    /// A TCP connection to a device: the PC's client side, or a connection a SocketServer accepted.
    /// </summary>
    internal interface ISocketClient {
        /// <summary>
        /// True while the connection is open.
        /// </summary>
        bool Connected { get; }
        /// <summary>
        /// True while the connection is receiving.
        /// </summary>
        bool Active { get; }
        void Connect(IPEndPoint remoteEndPoint);
        void Send(string msg);
        void Send(byte[] buffer, int offset, int count);
        void Close();
        /// <summary>
        /// Occurs when bytes arrive; the data is the text they decode to with ByteEncoding.ASCII8.
        /// </summary>
        event ReceivedEventHandler ReceivedData;
        /// <summary>
        /// Occurs when the other end closes the connection or it drops, not on Close.
        /// </summary>
        event EventHandler Disconnected;
    }
}
