using System;

namespace Solbevan.Util.DeviceLink {
    /// <summary>
    /// Represents the method that handles the data received by a device link.
    /// </summary>
    public delegate void ReceivedEventHandler(object sender, ReceivedDataEventArgs e);
    /// <summary>
    /// Represents the method that handles a receive error reported by a device link.
    /// </summary>
    public delegate void ReceivedErrorEventHandler(object sender, ReceivedErrorEventArgs e);
    /// <summary>
    /// A link to a device, over a serial port or a socket, as built by LinkFactory.
    /// </summary>
    public interface IDeviceLink {
        /// <summary>
        /// Opens the link.
        /// </summary>
        void Open();
        /// <summary>
        /// Closes the link and releases its resources.
        /// </summary>
        void Close();
        /// <summary>
        /// Synchronously sends a string.
        /// </summary>
        void Send(string Msg);
        /// <summary>
        /// Synchronously sends a buffer of bytes.
        /// </summary>
        void Send(byte[] buffer, int offset, int count);
        /// <summary>
        /// Occurs when the link has been opened.
        /// </summary>
        event EventHandler Connected;
        /// <summary>
        /// Occurs when the link has been closed.
        /// </summary>
        event EventHandler Disconnected;
        /// <summary>
        /// Occurs when new data has been received.
        /// </summary>
        event ReceivedEventHandler Received;
        /// <summary>
        /// Occurs when a receive error occurred.
        /// </summary>
        event ReceivedErrorEventHandler ReceivedError;
    }
}
