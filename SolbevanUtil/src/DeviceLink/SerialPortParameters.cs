using System;
using System.IO.Ports;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Solbevan.Util.Common;

namespace Solbevan.Util.DeviceLink {
    /// <summary>
    /// Converter for SerialPorts object settings. It is used in association to the PropertyGrid control.
    /// </summary>
    public class SerialPortParametersConverter: ExpandableObjectConverter {
        /// <summary>
        /// Converts a serial port control object to another supported type.
        /// </summary>
        /// <param name="context">ITypeDescriptorContext</param>
        /// <param name="destinationType">Type the object is converted to.</param>
        /// <returns>True if the conversion is supported.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            // Conversion to SerialPortParameters itself is reported as supported; other target
            // types go to ExpandableObjectConverter.
            if (destinationType == typeof(SerialPortParameters))
                return true;
            return base.CanConvertTo(context, destinationType);
        }
        /// <summary>
        /// Converts a serial port control object to another supported type. The destination type must be a string.
        /// </summary>
        /// <param name="context">ITypeDescriptorContext</param>
        /// <param name="culture">Culture</param>
        /// <param name="value">Object value that matches ITypeDescriptorContext instance.</param>
        /// <param name="destinationType">Type the object is converted to. Must be a string type.</param>
        /// <returns>The converted object.</returns>
        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture, 
            object value, 
            Type destinationType) {

            // Fixed caption for the collapsed PropertyGrid row; the fields show once it is
            // expanded.
            if (destinationType == typeof(string) && value is SerialPortParameters) {
                return "Serial Port Parameters";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
    /// <summary>
	/// This class is meant to be used in the context of PropertyGrid control.
	/// It lists the SerialPort features used by the application.
	/// </summary> 
    [TypeConverter(typeof(SerialPortParametersConverter)), Description("Expand to see the Serial Port Parameters for the application.")]    
    public class SerialPortParameters {
        /// <summary>
        /// Handshake instance variable: Only the values corresponding to the members of the System.IO.Ports.Handshake enumeration are valid.
        /// </summary>
        Handshake handshake;
        /// <summary>
        /// Parity instance variable.
        /// </summary>
        Parity parity;
        /// <summary>
        /// DtrEanble instance variable.
        /// </summary>
        private bool dtrEnable;
        /// <summary>
        /// RtsEnable instace variable.
        /// </summary>
        private bool rtsEnable;
        /// <summary>
        /// Enables the read type as binary data.
        /// </summary>
        private bool readBinaryData;
        /// <summary>
        /// PortName instance variable.
        /// </summary>
        private string portName = "COM1";
        /// <summary>
        /// Baud rate.
        /// </summary>
        private int baudRate = 9600;
        /// <summary>
        /// DataBits.
        /// </summary>
        private int dataBits = 8;
        /// <summary>
        /// StopBits
        /// </summary>
        private StopBits stopBits = StopBits.One;
        /// <summary>
        /// Read timeout.
        /// </summary>
        private int readTimeout = 10000;
        /// <summary>
        /// Write timeout.
        /// </summary>
        private int writeTimeout = 10000;
        /// <summary>
        /// read buffer size.
        /// </summary>
        private int readBufferSize = 4096;
        /// <summary>
        /// Write buffer size.
        /// </summary>
        private int writeBufferSize = 2048;
        /// <summary>
        /// Gets or sets the port for communications, including but not limited to all available COM ports.
        /// </summary>
        ///<exception cref="System.ArgumentException">The port name does not begin with "COM". -or- The port is in an invalid state. -or- An attempt to set the state of the underlying port failed. For example, the parameters passed from the System.IO.Ports.SerialPort object were invalid.</exception>
        ///<exception cref="System.ArgumentNullException">The port name is null.</exception>
        [Description("The communications port. The default is COM1.")]
        public string PortName {
            get { return this.portName; }
            // Not validated here; SerialLink accepts only COM1 through COM256 and throws when the
            // link is created.
            set { this.portName = value; }
        }
        /// <summary>
        /// Gets or sets the serial baud rate.
        /// </summary>
        [Description("The baud rate must be supported by the user's serial driver. The default value is 9600 bits per second (bps).")]
        public int BaudRate {
            get { return this.baudRate; }
            // Not validated here; a rate missing from DeviceLink.Parameters.baudrates fails only
            // when SerialLink is constructed.
            set { this.baudRate = value; }
        }
        /// <summary>
        /// Gets or sets a standard number of data bits per byte.
        /// </summary>
        [Description("The data bits length. The range of values for this property is from 5 through 8. The default value is 8.")]
        public int DataBits {
            get { return this.dataBits; }
            // Not validated here; values SerialPort refuses surface as a LinkException when the
            // link builds its port.
            set { this.dataBits = value; }
        }
        /// <summary>
        /// Gets or sets the handshaking protocol.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">The handshaking value is not one of the System.IO.Ports.Handshake values</exception>
        [Description("One of the Handshake values. The default is None.")]
        public Handshake Handshake {
            // The field has no initializer, so a new object starts with Handshake.None, the enum's
            // zero value; Parity likewise starts at Parity.None.
            get { return this.handshake; }
            set { this.handshake = value; }
        }
        /// <summary>
        /// Gets or sets the parity-checking protocol.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">The parity value is not one of the System.IO.Ports.Parity values.</exception>
        [Description("One of the Parity values that represents the parity-checking protocol. The default is None.")]
        public Parity Parity {
            get { return this.parity; }
            set { this.parity = value; }
        }
        /// <summary>
        /// Gets or sets the standard number of stopbits per byte.
        /// </summary>
        [Description("One of the StopBits values. The default value for StopBits is One.")]
        public StopBits StopBits {
            get { return this.stopBits; }
            set { this.stopBits = value; }
        }
        /// <summary>
        /// Gets or sets the number of milliseconds before a time-out occurs when a read operation does not finish.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">The specified timeout value is less than zero and not equal to System.IO.Ports.SerialPort.InfiniteTimeout.</exception>
        /// <exception cref="System.TimeoutException">The operation did not complete before the time-out period ended.</exception>
        [Description("The number of milliseconds before a time-out occurs when a read operation does not finish.")]
        public int ReadTimeout {
            get { return this.readTimeout; }
            // Milliseconds; the default 10000 is 10 s. It is copied into the port at construction
            // and applied again after Open.
            set { this.readTimeout = value; }
        }
        /// <summary>
        /// Gets or sets the number of milliseconds before a time-out occurs when a write operation does not finish.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">The specified timeout value is less than zero and not equal to System.IO.Ports.SerialPort.InfiniteTimeout.</exception>
        [Description("The number of milliseconds before a time-out occurs.")]
        public int WriteTimeout {
            get { return this.writeTimeout; }
            // Milliseconds; the default 10000 is 10 s, and like ReadTimeout it is applied again
            // after Open.
            set { this.writeTimeout = value; }
        }
        /// <summary>
        /// True to enable Dtr; otherwise, false.
        /// </summary>
        [Description("true to enable Data Terminal Ready (DTR); otherwise, false.")]
        public bool DtrEnable {
            get { return this.dtrEnable; }
            // Copied to the port before Open; the default is false.
            set { this.dtrEnable = value; }
        }
        /// <summary>
        /// True to enable Rts; otherwise, false.
        /// </summary>
        [Description("true to enable Request to Transmit (RTS); otherwise, false.")]
        public bool RtsEnable {
            get { return this.rtsEnable; }
            set { this.rtsEnable = value; }
        }
        /// <summary>
        /// Gets or sets the buffer size.
        /// </summary>
        [Description("The buffer size. The default value is 4096.")]
        public int ReadBufferSize {
            get { return this.readBufferSize; }
            // SerialLink allocates an array of this size on every receive event and reads at most
            // this many bytes per event.
            set { this.readBufferSize = value; }
        }
        /// <summary>
        /// Gets or sets the size of the output buffer.
        /// </summary>
        [Description("The size of the output buffer. The default is 2048.")]
        public int WriteBufferSize {
            get { return this.writeBufferSize; }
            set { this.writeBufferSize = value; }
        }
		/// <summary>
		/// Represents whether to read (receive) a string (ASCII8) or a binary stream of data (array of bytes).
		/// </summary>
        [Description("true to enable Read type as binary data; otherwise, false.")]
        public bool ReadBinaryData {
            get { return this.readBinaryData; }
            // False delivers a string in ReceivedDataEventArgs.Data; true delivers a ReceiveData
            // struct and leaves Data null.
            set { this.readBinaryData = value; }
        }
        /// <summary>
        /// Reads SerialPortParameters from an XML file.
        /// </summary>
        /// <param name="xmlFilePath">Path of the XML file containing Seroal Port settings.</param>
        /// <returns>A SerialPortParameters object.</returns>
        public static SerialPortParameters Load(string xmlFilePath) {
            return XmlLoader<SerialPortParameters>.Load(xmlFilePath);
        }
        /// <summary>
        /// Saves the current SerialPortParameters object to the given XML file.
        /// </summary>
        /// <param name="xmlFilePath">Path of the XML file.</param>
        public void SaveToFile(string xmlFilePath) {
            XmlLoader<SerialPortParameters>.SaveToFile(this, xmlFilePath);
        }
        /// <summary>
        /// Returns the path of the file where the application will search for the current DeviceLink configuration.
        /// </summary>
        public static string DefaultFilePath {
            get { return XmlLoader<SerialPortParameters>.DefaultFilePath; }
        }
        /// <summary>
        /// Default SerialPort parameters with RequestToSend handshake.
        /// </summary>
        public static SerialPortParameters PhOrTxConfig {
            get {
                // Each get builds a new object, so a caller can modify the result without
                // affecting later calls.
                SerialPortParameters result = new SerialPortParameters();
                result.Handshake = Handshake.RequestToSend;
                return result;
            }
        }
        /// <summary>
        /// Upgrade configuration parameters.
        /// </summary>
        public static SerialPortParameters Upgrade {
            get {
                SerialPortParameters output = new SerialPortParameters();
                // Same defaults as a new object, except 115200 baud and 30000 ms timeouts, three
                // times the default 10000 ms.
                output.BaudRate = 115200;
                output.WriteTimeout = 30000;
                output.ReadTimeout = 30000;
                return output;
            }
        }
    }
}
