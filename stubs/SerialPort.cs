// Stand-in for System.IO.Ports.SerialPort, compiled into DeviceLink only off Windows (on Windows the real
// class is used). Mono's SerialPort cannot carry SolbevanSerialPort: setting ParityReplace, DiscardNull or
// ReceivedBytesThreshold throws NotImplementedException, it never raises DataReceived, and it cannot open a
// pseudo-terminal. This class opens PortName as a file path, e.g. a socat pty link named COM1 in the working
// folder, keeps the line settings (baud rate, parity, handshake, ...) as plain values, and receives on a
// background thread into a queue. Only the members that SolbevanSerialPort and SerialLink use are here.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace System.IO.Ports {
    internal delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

    internal delegate void SerialErrorReceivedEventHandler(object sender, SerialErrorReceivedEventArgs e);

    internal class SerialDataReceivedEventArgs : EventArgs {
        internal SerialDataReceivedEventArgs(SerialData eventType) {
            this.EventType = eventType;
        }
        public SerialData EventType { get; private set; }
    }

    internal class SerialErrorReceivedEventArgs : EventArgs {
        public SerialError EventType { get; private set; }
    }

    internal class SerialPort : Component {
        private const short PollIn = 1;
        private readonly Queue<byte> received = new Queue<byte>();
        private FileStream input;
        private FileStream output;
        private Thread reader;
        private volatile bool isOpen;

        public event SerialDataReceivedEventHandler DataReceived;
        /// <summary>
        /// Never raised in this stub, unlike SerialPort, which raises it on parity, framing and
        /// overrun errors.
        /// </summary>
        public event SerialErrorReceivedEventHandler ErrorReceived;

        public SerialPort() {
            this.Encoding = Encoding.ASCII;
            this.PortName = "COM1";
            this.BaudRate = 9600;
            this.DataBits = 8;
            this.StopBits = StopBits.One;
            this.ReadTimeout = -1;
            this.WriteTimeout = -1;
            this.ReadBufferSize = 4096;
            this.WriteBufferSize = 2048;
        }

        public Encoding Encoding { get; set; }
        /// <summary>
        /// These three are only stored here. SerialPort replaces bytes with parity errors, drops
        /// null bytes when asked, and raises DataReceived once the threshold is reached; this stub
        /// raises DataReceived after every read.
        /// </summary>
        public byte ParityReplace { get; set; }
        public bool DiscardNull { get; set; }
        public int ReceivedBytesThreshold { get; set; }
        public string PortName { get; set; }
        /// <summary>
        /// These line settings never reach the device here, and WriteTimeout never stops a blocked
        /// write. SerialPort applies them to the port and throws TimeoutException when a write runs
        /// over.
        /// </summary>
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public Handshake Handshake { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }
        public bool DtrEnable { get; set; }
        public bool RtsEnable { get; set; }
        public int ReadBufferSize { get; set; }
        public int WriteBufferSize { get; set; }

        public bool IsOpen {
            get { return this.isOpen; }
        }
        public Stream BaseStream {
            // Write-only here, unlike the SerialPort base stream, which can also be read.
            get { return this.output; }
        }
        public int BytesToRead {
            get {
                lock (this.received) {
                    return this.received.Count;
                }
            }
        }

        public void Open() {
            if (this.isOpen) {
                throw new InvalidOperationException("The port is already open.");
            }
            this.input = new FileStream(this.PortName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            this.output = new FileStream(this.PortName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            this.isOpen = true;
            this.reader = new Thread(this.Receive);
            this.reader.IsBackground = true;
            this.reader.Start(this.input);
        }

        /// <summary>
        /// The reader polls with a short timeout, so it ends without a read left pending on the handle.
        /// </summary>
        public void Close() {
            if (!this.isOpen) {
                return;
            }
            this.isOpen = false;
            if (this.reader != Thread.CurrentThread) {
                this.reader.Join();
            }
            this.input.Close();
            this.output.Close();
            lock (this.received) {
                this.received.Clear();
            }
        }

        public int Read(byte[] buffer, int offset, int count) {
            lock (this.received) {
                // Unlike SerialPort, Read here does not throw when the port is closed.
                if (count > 0 && this.received.Count == 0 && !Monitor.Wait(this.received, this.ReadTimeout)) {
                    throw new TimeoutException();
                }
                int read = 0;
                while (read < count && this.received.Count > 0) {
                    buffer[offset + read++] = this.received.Dequeue();
                }
                return read;
            }
        }

        public int ReadByte() {
            byte[] one = new byte[1];
            this.Read(one, 0, 1);
            return one[0];
        }

        public string ReadExisting() {
            byte[] all = new byte[this.BytesToRead];
            return this.Encoding.GetString(all, 0, this.Read(all, 0, all.Length));
        }

        public void Write(string text) {
            byte[] data = this.Encoding.GetBytes(text);
            this.Write(data, 0, data.Length);
        }

        public void Write(byte[] buffer, int offset, int count) {
            if (!this.isOpen) {
                throw new InvalidOperationException("The port is closed.");
            }
            this.output.Write(buffer, offset, count);
            this.output.Flush();
        }

        private void Receive(object state) {
            FileStream stream = (FileStream)state;
            PollFd[] fds = { new PollFd() };
            fds[0].fd = stream.SafeFileHandle.DangerousGetHandle().ToInt32();
            fds[0].events = PollIn;
            byte[] buffer = new byte[4096];
            while (this.isOpen) {
                fds[0].revents = 0;
                if (poll(fds, 1, 100) <= 0) {
                    continue;
                }
                int count;
                try {
                    count = stream.Read(buffer, 0, buffer.Length);
                }
                catch (IOException) {
                    return;
                }
                if (count <= 0) {
                    return;
                }
                lock (this.received) {
                    for (int i = 0; i < count; i++) {
                        this.received.Enqueue(buffer[i]);
                    }
                    Monitor.PulseAll(this.received);
                }
                SerialDataReceivedEventHandler handler = this.DataReceived;
                if (handler != null && this.BytesToRead > 0) {
                    handler(this, new SerialDataReceivedEventArgs(SerialData.Chars));
                }
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int poll([In, Out] PollFd[] fds, uint nfds, int timeout);
    }
}
