using System;

namespace Solbevan.Util.DeviceLink {
    /// <summary>
    /// Listens on a local end point for the connection of a device.
    /// </summary>
    internal interface ISocketServer {
        bool IsListening { get; }
        /// <summary>
        /// The accepted connection.
        /// </summary>
        ISocketClient Client { get; }
        void Start();
        /// <summary>
        /// Stops listening and closes the accepted connection.
        /// </summary>
        void Close();
        /// <summary>
        /// Occurs when a connection has been accepted; Client holds it.
        /// </summary>
        event EventHandler ConnectionEstablished;
    }
}
