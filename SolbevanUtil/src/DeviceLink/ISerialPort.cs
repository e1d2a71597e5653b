/*
 * Declares the serial port members a serial link needs, mostly with the names and signatures of
 * System.IO.Ports.SerialPort, so the link works through this interface rather than a concrete port
 * class.
 */
using System;
using System.IO;
using System.IO.Ports;

namespace Solbevan.Util.DeviceLink {
    /// <summary>
    /// The serial port members that SerialLink uses; SolbevanSerialPort implements them.
    /// </summary>
    internal interface ISerialPort {
        Stream BaseStream { get; }
        int BaudRate { get; set; }
        int BytesToRead { get; }
        int DataBits { get; set; }
        Handshake Handshake { get; set; }
        bool IsOpen { get; }
        Parity Parity { get; set; }
        string PortName { get; set; }
        int ReadBufferSize { get; set; }
        int ReadTimeout { get; set; }
        StopBits StopBits { get; set; }
        int WriteTimeout { get; set; }
        /// <summary>
        /// Not a SerialPort property; in the tests, a link whose parameters set it reports bytes
        /// through RecivedData, with Data null.
        /// </summary>
        bool ReadBinaryData { get; }
        event SerialDataReceivedEventHandler DataReceived;
        event SerialErrorReceivedEventHandler ErrorReceived;
        void Close();
        void Open();
        int Read(byte[] buffer, int offset, int count);
        int ReadByte();
        string ReadExisting();
        void Write(string text);
        void Write(byte[] buffer, int offset, int count);
    }
}
