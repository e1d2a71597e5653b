/*
 * Holds the exception texts of the device link classes as internal constants, so every raise of
 * the same failure shows the same wording and each text changes in one place. Being const, each
 * value is fixed at compile time inside this assembly.
 */
namespace Solbevan.Util.DeviceLink {
    /// <summary>
    /// Texts of the exceptions raised by the device links.
    /// </summary>
    internal static class Messages {
        internal const string CantCreateSerialPort = "Cannot create the serial port.";
        internal const string SerialPortObjectNull = "The serial port object is null.";
        internal const string LinkAlreadyOpen = "The link is already open.";
        internal const string CannotOpenLink = "Cannot open the link.";
        internal const string DeviceNotConnected = "The device is not connected.";
        internal const string SendFailure = "Cannot send the data to the device.";
        /// <summary>
        /// The COM1 to COM256 range lives here only as text, so it must be kept in line with
        /// whatever port-name rule uses this message.
        /// </summary>
        internal const string InvalidPortName = "Invalid serial port name: use COM1 to COM256.";
        internal const string InvalidBaudRate = "Invalid baud rate.";
        internal const string CannotSetHandshake = "Cannot set the serial port handshake.";
        internal const string CannotSetReadTimeout = "Cannot set the serial port read timeout.";
        internal const string CannotSetWriteTimeout = "Cannot set the serial port write timeout.";
        internal const string CannotCloseSerialPort = "Cannot close the serial port.";
        internal const string InvalidSocketAddr = "Invalid socket address.";
        /// <summary>
        /// Likewise 1024 to 65535 is only wording; the example's port 5123 falls inside it.
        /// </summary>
        internal const string InvalidSocketPort = "Invalid socket port: use 1024 to 65535.";
        internal const string InvalidLinkType = "The operation does not suit this link type.";
        internal const string SocketNotActive = "The socket is not active.";
        internal const string AlreadyListening = "The socket server is already listening.";
        internal const string CannotOpenSocketServer = "Cannot open the socket server.";
        internal const string NotListening = "The socket server is not listening.";
    }
}
