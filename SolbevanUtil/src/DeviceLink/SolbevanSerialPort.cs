using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;
using Solbevan.Util.Common;

namespace Solbevan.Util.DeviceLink {
	/// <summary>
	/// Represents a serial port resource used by the PC application to communicate with the serial device.
	/// </summary>
	/// <remarks>SolbevanSerialPort class provides the following additional properties with the respect to the standard SerialPort.NET class: a) The ReadBinaryData property. Useful when we need to force the .NET runtime not to interpret the received stream of bytes according to any coding schema (like UniCode) but rather we need to get an array of bytes as it was received by the serial port.</remarks>
	internal class SolbevanSerialPort: System.IO.Ports.SerialPort, ISerialPort {
		/// <summary>
		/// private field that implements the ReadBinaryData property.
		/// </summary>
		private bool readBinaryData;
		/// <summary>
		/// Constructs an SolbevanSerialPort object.
		/// </summary>
		/// <param name="parameters">Serial port settings.</param>
		internal SolbevanSerialPort( SerialPortParameters parameters) {
			// Each byte maps to exactly one character under this encoding. Text sent and received
			// therefore round-trips byte for byte, where 7-bit ASCII would turn bytes above 127
			// into '?'.
			this.Encoding = ByteEncoding.ASCII8;
			// Zero turns parity replacement off, so a byte with a parity error is passed on as
			// received instead of being swapped for another character.
			this.ParityReplace = 0;
			// Null bytes stay in the stream; binary payloads may legitimately contain zeros.
			this.DiscardNull = false;
			// DataReceived fires as soon as one byte is queued; SerialLink's handler then reads
			// whatever is available at that moment.
			this.ReceivedBytesThreshold = 1;
			// Settings are copied once here; later edits to the parameters object do not reach
			// this port.
			this.PortName = parameters.PortName;
			this.BaudRate = parameters.BaudRate;
			this.DataBits = parameters.DataBits;
			this.Handshake = parameters.Handshake;
			this.Parity	= parameters.Parity;
			this.StopBits = parameters.StopBits;
			this.WriteTimeout = parameters.WriteTimeout;
			this.ReadTimeout = parameters.ReadTimeout;
			this.DtrEnable = parameters.DtrEnable;
			this.RtsEnable = parameters.RtsEnable;
			// SerialPort refuses buffer size changes while the port is open, so they have to be
			// set here, before any Open.
			this.ReadBufferSize = parameters.ReadBufferSize;
			this.WriteBufferSize = parameters.WriteBufferSize;
            // This flag is not a SerialPort setting; it only decides how SerialLink hands received
            // bytes to its listeners.
            this.readBinaryData = parameters.ReadBinaryData;
        }
        /// <summary>
        /// Set this property to true to force the Read operation to give out an array of bytes
        /// as it exactly was sent by the serial device.
        /// </summary>
        public bool ReadBinaryData {
            get { return this.readBinaryData; }
            set { this.readBinaryData = value; }
        }
        #region ISerialPort members
        //
        // Summary:
        //     Gets the underlying System.IO.Stream object for a System.IO.Ports.SerialPort
        //     object.
        //
        // Returns:
        //     Returns the underlying System.IO.Stream object for a System.IO.Ports.SerialPort
        //     object.
        //
        // Exceptions:
        //   System.UnauthorizedAccessException:
        //     The stream is open.-or- The port is in an invalid state.-or- An attempt to
        //     set the state of the underlying port failed.
        //
        //   System.IO.IOException:
        //     The port is in an invalid state.-or- An attempt to set the state of the underlying
        //     port failed.
        Stream ISerialPort.BaseStream {
            get {
                // Inside these explicit implementations "this.X" resolves to the inherited
                // SerialPort member, not back to the interface accessor, so there is no recursion.
                // Bytes read from BaseStream bypass the Encoding set in the constructor.
                return this.BaseStream;
            }
        }
        //
        // Summary:
        //     Gets or sets the serial baud rate.
        //
        // Returns:
        //     The baud rate.
        //
        // Exceptions:
        //   System.ArgumentOutOfRangeException:
        //     The baud rate specified is less than or equal to zero, or is greater than
        //     the maximum allowable baud rate.
        //
        //   System.IO.IOException:
        //     The port is in an invalid state.-or- An attempt to set the state of the underlying
        //     port failed. For example, the parameters passed from this System.IO.Ports.SerialPort
        //     object were invalid.
        int ISerialPort.BaudRate {
            get {
                return this.BaudRate;
            }
            set {
                this.BaudRate = value;
            }
        }
        //
        // Summary:
        //     Gets the number of bytes in the receive buffer.
        //
        // Returns:
        //     The number of bytes in the receive buffer.
        //
        // Exceptions:
        //   System.InvalidOperationException:
        //     The port is not open.
        int ISerialPort.BytesToRead {
            get {
                // Counts bytes in both SerialPort's own buffer and the driver's; SerialLink uses
                // it to size each read.
                return this.BytesToRead;
            }
        }
        //
        // Summary:
        //     Gets or sets a standard number of data bits per byte.
        //
        // Returns:
        //     The data bits per byte.
        //
        // Exceptions:
        //   System.ArgumentOutOfRangeException:
        //     The data bits value is less than 5 or more than the number of bits a constructor
        //     supports.-or- The data bits value is 5 and System.IO.Ports.SerialPort.StopBits
        //     is 2.
        //
        //   System.IO.IOException:
        //     The port is in an invalid state.
        //
        //   System.UnauthorizedAccessException:
        //     An attempt to set the state of the underlying port failed. For example, the
        //     parameters passed from this System.IO.Ports.SerialPort object were invalid.
        int ISerialPort.DataBits {
            get {
                return this.DataBits;
            }
            set {
                this.DataBits = value;
            }
        }
        //
        // Summary:
        //     Gets or sets the handshaking protocol.
        //
        // Returns:
        //     One of the System.IO.Ports.Handshake values. The default is None.
        //
        // Exceptions:
        //   System.ArgumentOutOfRangeException:
        //     The handshaking value is not one of the System.IO.Ports.Handshake values.
        //
        //   System.IO.IOException:
        //     The port is in an invalid state.
        //
        //   System.UnauthorizedAccessException:
        //     An attempt to set the state of the underlying port failed.
        Handshake ISerialPort.Handshake {
            get {
                // SerialLink writes this again right after Open, using the value from the
                // settings.
                return this.Handshake;
            }
            set {
                this.Handshake = value;
            }
        }
        //
        // Summary:
        //     Gets a value indicating the open or closed status of the System.IO.Ports.SerialPort
        //     object.
        //
        // Returns:
        //     true if the serial port is open; otherwise, false. The default is false.
        bool ISerialPort.IsOpen {
            get {
                // SerialLink checks this before every send and before closing, to decide whether
                // Disconnected is raised.
                return this.IsOpen;
            }
        }
        //
        // Summary:
        //     Gets or sets the parity-checking protocol.
        //
        // Returns:
        //     One of the System.IO.Ports.Parity values. The default is None.
        //
        // Exceptions:
        //   System.ArgumentOutOfRangeException:
        //     The parity value is not one of the System.IO.Ports.Parity values.
        //
        //   System.IO.IOException:
        //     The port is in an invalid state.-or- An attempt to set the state of the underlying
        //     port failed. For example, the parameters passed from this System.IO.Ports.SerialPort
        //     object were invalid.
        Parity ISerialPort.Parity {
            get {
                return this.Parity;
            }
            set {
                this.Parity = value;
            }
        }
        //
        // Summary:
        //     Gets or sets the port for communications, including but not limited to all
        //     available COM ports.
        //
        // Returns:
        //     The communications port. The default is COM1.
        //
        // Exceptions:
        //   System.ArgumentException:
        //     The port name does not begin with "COM". -or- The port is in an invalid state.
        //     -or- An attempt to set the state of the underlying port failed. For example,
        //     the parameters passed from the System.IO.Ports.SerialPort object were invalid.
        //
        //   System.ArgumentNullException:
        //     The port name is null.
        string ISerialPort.PortName {
            get {
                // A value set through here is not checked against the COM1 to COM256 pattern that
                // SerialLink applies when it is constructed.
                return this.PortName;
            }
            set {
                this.PortName = value;
            }
        }
        //
        // Summary:
        //     Gets or sets the size of the System.IO.Ports.SerialPort input buffer.
        //
        // Returns:
        //     The buffer size. The default size is 4096.
        //
        // Exceptions:
        //   System.ArgumentOutOfRangeException:
        //     The buffer size is less than or equal to zero.
        //
        //   System.IO.IOException:
        //     The port is in an invalid state.-or- An attempt to set the state of the underlying
        //     port failed. For example, the parameters passed from this System.IO.Ports.SerialPort
        //     object were invalid.
        int ISerialPort.ReadBufferSize {
            get {
                // SerialLink allocates a receive array of this size on every DataReceived event.
                return this.ReadBufferSize;
            }
            set {
                this.ReadBufferSize = value;
            }
        }
        //
        // Summary:
        //     Gets or sets the number of milliseconds before a time-out occurs when a read
        //     operation does not finish.
        //
        // Returns:
        //     The number of milliseconds before a time-out occurs. The default is System.IO.Ports.SerialPort.InfiniteTimeout.
        //
        // Exceptions:
        //   System.InvalidOperationException:
        //     The specified timeout value is less than zero and not equal to System.IO.Ports.SerialPort.InfiniteTimeout.
        //
        //   System.TimeoutException:
        //     The operation did not complete before the time-out period ended.
        int ISerialPort.ReadTimeout {
            get {
                // SerialLink re-applies the settings' ReadTimeout after Open, overwriting a value
                // set here before opening.
                return this.ReadTimeout;
            }
            set {
                this.ReadTimeout = value;
            }
        }
        //
        // Summary:
        //     Gets or sets the standard number of stopbits per byte.
        //
        // Returns:
        //     One of the System.IO.Ports.StopBits values. The default is One.
        //
        // Exceptions:
        //   System.ArgumentOutOfRangeException:
        //     The value is not one of the System.IO.Ports.StopBits values.
        //
        //   System.IO.IOException:
        //     The port is in an invalid state.-or- An attempt to set the state of the underlying
        //     port failed. For example, the parameters passed from this System.IO.Ports.SerialPort
        //     object were invalid.
        StopBits ISerialPort.StopBits {
            get {
                return this.StopBits;
            }
            set {
                this.StopBits = value;
            }
        }
        //
        // Summary:
        //     Gets or sets the number of milliseconds before a time-out occurs when a write
        //     operation does not finish.
        //
        // Returns:
        //     The number of milliseconds before a time-out occurs. The default is System.IO.Ports.SerialPort.InfiniteTimeout.
        //
        // Exceptions:
        //   System.ArgumentOutOfRangeException:
        //     The specified timeout value is less than zero and not equal to System.IO.Ports.SerialPort.InfiniteTimeout.
        int ISerialPort.WriteTimeout {
            get {
                return this.WriteTimeout;
            }
            set {
                this.WriteTimeout = value;
            }
        }
        //
        // Summary:
        //     Represents the method that will handle the System.IO.Ports.SerialPort.DataReceived
        //     event of a System.IO.Ports.SerialPort object.
        //
        // Parameters:
        //   sender:
        //     The source of the event.
        //
        //   e:
        //     A System.IO.Ports.SerialDataReceivedEventArgs that contains the event data.
        event SerialDataReceivedEventHandler ISerialPort.DataReceived {
            add {
                // SerialPort raises DataReceived on a secondary thread, not on the thread that
                // opened the port; handlers that touch UI must marshal the call.
                this.DataReceived += value;
            }
            remove {
                this.DataReceived -= value;
            }
        }
        //
        // Summary:
        //     Represents the method that will handle the System.IO.Ports.SerialPort.ErrorReceived
        //     event of a System.IO.Ports.SerialPort object.
        //
        // Parameters:
        //   sender:
        //     The source of the event.
        //
        //   e:
        //     A System.IO.Ports.SerialErrorReceivedEventArgs that contains the event data.
        event SerialErrorReceivedEventHandler ISerialPort.ErrorReceived {
            add {
                // Raised on a secondary thread as well, independently of DataReceived.
                this.ErrorReceived += value;
            }
            remove {
                this.ErrorReceived -= value;
            }
        }
        //
        // Summary:
        //     Closes the port connection, sets the System.IO.Ports.SerialPort.IsOpen property
        //     to false, and disposes of the internal System.IO.Stream object.
        void ISerialPort.Close() {
            this.Close();
        }
        //
        // Summary:
        //     Opens a new serial port connection.
        //
        // Exceptions:
        //   System.InvalidOperationException:
        //     The specified port on the current instance of the System.IO.Ports.SerialPort
        //     is already open.
        void ISerialPort.Open() {
            this.Open();
        }
        //
        // Summary:
        //     Reads a number of bytes from the System.IO.Ports.SerialPort input buffer and
        //     writes those bytes into a byte array at the specified offset.
        //
        // Parameters:
        //   buffer:
        //     The byte array to write the input to.
        //
        //   offset:
        //     The offset in buffer at which to begin writing.
        //
        //   count:
        //     The maximum number of bytes to read.
        //
        // Returns:
        //     The number of bytes read.
        //
        // Exceptions:
        //   System.ArgumentOutOfRangeException:
        //     count is less than zero.-or- offset or count is less than zero.-or- The sum
        //     of offset and count works out to be larger than the byte array length.
        //
        //   System.ArgumentException:
        //     offset and count describe an invalid range in buffer.
        //
        //   System.ArgumentNullException:
        //     buffer is null.
        //
        //   System.InvalidOperationException:
        //     The specified port is not open.
        //
        //   System.TimeoutException:
        //     The operation did not complete before the time-out period ended. -or- No bytes
        //     were read.
        int ISerialPort.Read(byte[] buffer, int offset, int count) {
            // Returns as soon as at least one byte is available, possibly fewer than count, and
            // blocks up to ReadTimeout when nothing is queued.
            return this.Read(buffer, offset, count);
        }
        //
        // Summary:
        //     Synchronously reads one byte from the System.IO.Ports.SerialPort input buffer.
        //
        // Returns:
        //     The byte, cast to an Int32, or -1 if the end of the stream has been read.
        //
        // Exceptions:
        //   System.InvalidOperationException:
        //     The specified port is not open.
        //
        //   System.TimeoutException:
        //     No byte was read.
        int ISerialPort.ReadByte() {
            return this.ReadByte();
        }
        //
        // Summary:
        //     Reads all immediately available bytes, based on the encoding, in both the stream
        //     and the input buffer of the System.IO.Ports.SerialPort object.
        //
        // Returns:
        //     A System.String containing all immediately available bytes in the stream and
        //     input buffer of the System.IO.Ports.SerialPort object.
        //
        // Exceptions:
        //   System.InvalidOperationException:
        //     The specified port is not open.
        //
        //   System.TimeoutException:
        //     No bytes were available to read.
        string ISerialPort.ReadExisting() {
            // Decodes with the constructor's Windows-1252 encoding whatever ReadBinaryData is set
            // to.
            return this.ReadExisting();
        }
        //
        // Summary:
        //     Writes the specified string to the serial port.
        //
        // Parameters:
        //   text:
        //     The string to write to the output buffer.
        //
        // Exceptions:
        //   System.ArgumentNullException:
        //     text is null.
        //
        //   System.InvalidOperationException:
        //     The specified port is not open.
        //
        //   System.TimeoutException:
        //     The operation did not complete before the time-out period ended.
        void ISerialPort.Write(string text) {
            // Encoded with the constructor's Windows-1252 encoding, so each character becomes one
            // byte on the wire.
            this.Write(text);
        }
        //
        // Summary:
        //     Writes a specified number of bytes to the serial port using data from a buffer.
        //
        // Parameters:
        //   buffer:
        //     The byte array that contains the data to write to the port.
        //
        //   offset:
        //     The zero-based byte offset in the buffer parameter at which to begin copying
        //     bytes to the port.
        //
        //   count:
        //     The number of bytes to write.
        //
        // Exceptions:
        //   System.ArgumentException:
        //     offset and count describe an invalid range in buffer.
        //
        //   System.ArgumentNullException:
        //     buffer is null.
        //
        //   System.ArgumentOutOfRangeException:
        //     offset or count parameters are outside a valid region of the buffer being passed.
        //     Either offset or count is less than zero.
        //
        //   System.InvalidOperationException:
        //     The specified port is not open.
        //
        //   System.TimeoutException:
        //     The operation did not complete before the time-out period ended.
        void ISerialPort.Write(byte[] buffer, int offset, int count) {
            // Bytes go out as given; the Encoding property plays no part here.
            this.Write(buffer, offset, count);
        }
        #endregion ISerialPort members
    }
}
