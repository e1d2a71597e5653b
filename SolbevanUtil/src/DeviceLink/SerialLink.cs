using System;
using System.Diagnostics.CodeAnalysis;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using Solbevan.Util.Common;

namespace Solbevan.Util.DeviceLink {
	/// <summary>
	/// Creates a serial Link represented by an instance of the SerialPort standard .NET class.
	/// </summary>
    internal class SerialLink: IDeviceLink, IDisposable {
        /// <summary>
        /// COM port names associate to settings like COM1, COM2, etc.
        /// </summary>
        private const string PortNameTempl = @"\A(COM([1-9][0-9]{0,1}|1[0-9]{2}|2[0-4][0-9]|25[0-6]))\z";
        /// <summary>
        /// Instance object of the serial port driver
        /// </summary>
        private ISerialPort ComPort;
        /// <summary>
        /// Serial port settings
        /// </summary>
        private SerialPortParameters Settings;
        /// <summary>
        /// Flag indicating the object has been disposed of.
        /// </summary>
        private bool Disposed;
        /// <summary>
        /// Event to notify when the serial port is ready to operate. 
        /// </summary>
        private EventHandler Connected;
        /// <summary>
        /// Event to notify when the serial port has released his resources.
        /// </summary>
        private EventHandler Disconnected;
        /// <summary>
        /// Event to notify when new data has been receive by the serial port.
        /// </summary>
        private ReceivedEventHandler Received;
        /// <summary>
        /// Event to notify when a serial port receive error occurred.
        /// </summary>
        private ReceivedErrorEventHandler ReceivedError;
		/// <summary>
		/// Constructs the DeviceLink serial link.
		/// </summary>
		/// <param name="settings">Settings of the serial port object.</param>
		/// <exception cref="System.ArgumentNullException">Raised when the serial port settings are null.</exception>
		/// <exception cref="LinkException">Raised when a serial port failure occurs. Look at InnerException for more details.</exception>
		internal SerialLink(SerialPortParameters settings) {
			// Checked first because CheckParameters dereferences the settings.
			if (settings == null) {
				throw new ArgumentNullException();
			}
			// Validation runs before any SerialPort object exists, so bad settings fail without
			// touching the device.
			this.CheckParameters(settings);
			this.Settings = settings;
			try {
				// Out-of-range values that SerialPort's own setters reject, such as DataBits,
				// surface here wrapped in a LinkException.
				this.ComPort = new SolbevanSerialPort(this.Settings);
			}
			catch (Exception ex) {
				throw new LinkException(Messages.CantCreateSerialPort, ex);
			}
			// Handlers are attached once for the object's lifetime, not on each Open.
			this.SetupEvents();
		}
        /// <summary>
		/// Releases the unmanaged resources used by the SerialLink object before the object is reclaimed by garbage collection.
		/// </summary>
        ~SerialLink() {
            this.Dispose( false );
        }
        #region IDeviceLink members
        //
        // Summary:
        //     Opens the serial link.
        void IDeviceLink.Open() {
            if (this.ComPort == null) {
                throw new NullReferenceException(Messages.SerialPortObjectNull);
            }
            if (this.ComPort.IsOpen) {
                throw new System.InvalidOperationException(Messages.LinkAlreadyOpen);
            }
            try {
                if (this.Disposed) {
                    // The link is reused after a Close, so the next Close must close the port again.
                    System.GC.ReRegisterForFinalize(this);
                    this.Disposed = false;
                }
                this.ComPort.Open();
            }
            catch (Exception ex) {
                throw new LinkException(Messages.CannotOpenLink, ex);
            }
            // The constructor already set these values. Applying them again after Open turns a
            // failure into a LinkException naming the setting. Handshake goes first, as
            // PortHandshake's remark requires.
            this.PortHandshake = this.Settings.Handshake;
            this.ReadTimeout = this.Settings.ReadTimeout;
            this.WriteTimeout = this.Settings.WriteTimeout;
            // Raised synchronously on the caller's thread, and only after the port and its
            // settings were applied without error.
            if (this.Connected != null) {
                this.Connected(this, EventArgs.Empty);
            }
        }
        //
        // Summary:
        //     Closes the serial link and releases the resources.
        void IDeviceLink.Close() {
            // IsOpen is read before Dispose closes the port, so Disconnected fires only if the
            // link was actually open; closing a closed link raises nothing.
            bool wasOpen = this.ComPort.IsOpen;
            ( (IDisposable)this ).Dispose();
            if (wasOpen) {
                if (this.Disconnected != null) {
                    this.Disconnected(this, EventArgs.Empty);
                }    
            }
        }
        //
        // Summary:
        //     Releases the resources.
        void IDisposable.Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        //
        // Summary:
        //     Synchornously sends a string.
        void IDeviceLink.Send(string Msg) {
            if (Msg == null) {
                throw new ArgumentNullException();
            }
            // An empty string returns before the port checks, so it succeeds even on a closed
            // port.
            if (Msg == string.Empty) {
                return;
            }
            if (this.ComPort == null) {
                throw new NullReferenceException(Messages.SerialPortObjectNull); 
            }
            if (!this.ComPort.IsOpen) {
                throw new System.InvalidOperationException(Messages.DeviceNotConnected);
            }
            try {
                this.ComPort.Write(Msg);
            }
            catch (Exception ex) {
                throw new LinkException(Messages.SendFailure, ex);
            }
        }
        //
        // Summary:
        //     Synchronously sends a buffer of bytes.
        void IDeviceLink.Send(byte[] buffer, int offset, int count) {
            if (buffer == null) {
                throw new ArgumentNullException();
            }
            if (offset < 0 || count < 0) {
                throw new System.ArgumentOutOfRangeException();
            }
            if (count > buffer.Length - offset) {
                throw new System.ArgumentException();
            }
            if (this.ComPort == null) {
                throw new NullReferenceException(Messages.SerialPortObjectNull); 
            }
            if (!this.ComPort.IsOpen) {
                throw new System.InvalidOperationException(Messages.DeviceNotConnected);
            }
            // The open check comes first, so an empty buffer still throws on a closed port but is
            // a no-op on an open one.
            if (buffer.Length > 0) {
                try {
                   this.ComPort.Write(buffer, offset, count);
                }
                catch (Exception ex) {
                    throw new LinkException(Messages.SendFailure, ex);
                }
            }
        }
        //
        // Summary:
        //     Occucrs when the serial link has been opened successfully.
        event EventHandler IDeviceLink.Connected {
            add { this.Connected += value;  }
            remove { this.Connected -= value;   }
        }
        //
        // Summary:
        //     Occurs when the serial port has been released.
        event EventHandler IDeviceLink.Disconnected {
            add { this.Disconnected += value;   }
            remove { this.Disconnected -= value;    }
        }
        //
        // Summary:
        //     Ocucrs when new data has been received.
        event ReceivedEventHandler IDeviceLink.Received {
            add { this.Received += value;   }
            remove { this.Received -= value;    }
        }
        //
        // Summary:
        //     Occurs when a data receive error occurred.
        event ReceivedErrorEventHandler IDeviceLink.ReceivedError {
            add { this.ReceivedError += value; }
            remove { this.ReceivedError -= value; }
        }
        #endregion IDeviceLink
        #region private methods
        /// <summary>
        /// Check the serial port settings.
        /// </summary>
        /// <param name="s">Settings.</param>
        /// <exception cref="LinkException">Raised when a settings value is unacceptable for the application.</exception>        
        private void CheckParameters(SerialPortParameters s) {
            // Accepts COM1 through COM256 with no leading zero; e.g. COM7 and COM256 pass, while
            // COM0, COM07, COM257 and lower-case com1 fail. A null PortName makes Regex.IsMatch
            // throw ArgumentNullException rather than LinkException.
            if (!Regex.IsMatch(s.PortName, PortNameTempl)) {
                throw new LinkException(Messages.InvalidPortName);
            }
            bool validBaud = false;
            // The rate must equal one of the values in DeviceLink.Parameters.baudrates, even
            // though SerialPort itself would take other positive rates.
            foreach (int baud in DeviceLink.Parameters.baudrates) {
                if (s.BaudRate == baud) {
                    validBaud = true;
                    break;
                }
            }
            if (validBaud == false) {
                throw new LinkException(Messages.InvalidBaudRate);    
            }
        }
        /// <summary>
        /// Installs event handlers for the serial port
        /// </summary>
	    private void SetupEvents() {
            this.ComPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(ComPort_DataReceived);
            this.ComPort.ErrorReceived += new System.IO.Ports.SerialErrorReceivedEventHandler(ComPort_ErrorReceived); 
        }
        /// <summary>
        /// Implements IDispose. Releases memory resources in accordance with the garbage collector memory management.
        /// </summary>
        /// <param name="disposing">True for deterministic memory management, false for garbage collector memory management.</param>
        protected virtual void Dispose(bool disposing) {
            // Only the first call after an Open closes the port; Open clears Disposed again.
            if (!this.Disposed) {
               this.ClosePort();
            }
            this.Disposed = true;
        }
        /// <summary>
		/// Sets the port value of the Handshake property.
		/// </summary>
		/// <remarks>Set this object first and then the rest of the port properties.</remarks>
		/// <exception cref="System.NullReferenceException">Raised when the serial port instance object is null.</exception>
		/// <exception cref="LinkException">Raised when the serial port service failed. Use inner exception object for details.</exception>
		private Handshake PortHandshake {
		  set {
		    if (this.ComPort == null) {
		      throw new System.NullReferenceException(Messages.SerialPortObjectNull);
		    }
		    try { 
		        this.ComPort.Handshake = value;
		    }
		    catch (Exception ex) {
		        throw new LinkException(Messages.CannotSetHandshake, ex);
		    }
		  }
		}
		/// <summary>
		/// Sets the the Read Timeout property of the serial port.
		/// </summary>
		/// <exception cref="System.NullReferenceException">Raised when the serial port instance object is null.</exception>
		/// <exception cref="LinkException">Raised when the serial port service failed. Use inner exception object for details.</exception>
		private int ReadTimeout {
		  set {
			if (this.ComPort == null) {
				throw new System.NullReferenceException(Messages.SerialPortObjectNull);
			}
			try {
				this.ComPort.ReadTimeout = value;
			}
			catch (Exception ex) {
			    throw new LinkException(Messages.CannotSetReadTimeout, ex);
			}
		  }
		}
		/// <summary>
		/// Sets the the Write Timeout property of the serial port.
		/// </summary>
		/// <exception cref="System.NullReferenceException">Raised when the serial port instance object is null.</exception>
		/// <exception cref="LinkException">Raised when the serial port service failed. Use inner exception object for details.</exception>
		private int WriteTimeout {
		  set {
			if (this.ComPort == null) {
				throw new System.NullReferenceException(Messages.SerialPortObjectNull);
			}
			try {
			  this.ComPort.WriteTimeout = value;
			}
			catch (Exception ex) {
			  throw new LinkException(Messages.CannotSetWriteTimeout, ex);
			}
		  }
		}
		/// <summary>
        /// Releases the serial port resources, less any local or remote errors.
		/// </summary>
        /// <exception cref="LinkException">Raised when a internal serial port exception occurred. Look at InnerException for details</exception>
        private void ClosePort() {
            // A port that is already closed is skipped, so disposing after a failed Open does not
            // throw.
            if (this.ComPort != null && this.ComPort.IsOpen ) {
                try { 
				    this.ComPort.Close();
                }
                catch (Exception ex) {  
				    throw new LinkException(Messages.CannotCloseSerialPort, ex);
				}
            }
        }
		/// <summary>
		///  Handles new data that has been receive by the serial port driver, notifying the main program once the data is completely stored in the serial driver buffer.
		/// </summary>
		/// <param name="sender">The serial port driver that has generated the event.</param>
		/// <param name="e">A SerialDataReceivedEventArgs object.</param>
        private void ComPort_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e ) {
			// Eof events are ignored; only SerialData.Chars leads to a read.
			if (e.EventType != System.IO.Ports.SerialData.Chars) {
			    return;
			}
			if (e.EventType == System.IO.Ports.SerialData.Chars) {
			    // The number of bytes the Read function has to return is limited
				// to the size of ReadBufferSize. The actual read operation is
				// performed after we get the number of bytes currently queued
				// in the internal serial port receive buffer.
			    byte[] buffer = new byte[this.ComPort.ReadBufferSize];
			    int  offset = 0, arrayMaxSize;
			    // Here we decide the size of buffer parameter to be passed to the
			    // implicit Read function of the serial port object.
			    if (this.ComPort.ReadBufferSize > this.ComPort.BytesToRead) {
			      arrayMaxSize = this.ComPort.BytesToRead; 
			    }
			    else {
			      arrayMaxSize = this.ComPort.ReadBufferSize;        
			    }
			    int bytesRead;
				// This runs on the SerialPort event thread, so a LinkException from the catch
				// below propagates on that thread and never reaches a caller of SerialLink.
				try {
				    bytesRead = this.ComPort.Read(buffer, offset, arrayMaxSize);
				}
			    catch (Exception ex) {
					// I think there's no "sense" in continue the program 
					// if the port isn't able to work.
					throw new LinkException("Cannot read the serial Port buffer!", ex);
			    }
			    // We now notify the caller of the reception of the serial device date.
			    if (!this.ComPort.ReadBinaryData ) {
					string s;
					// One character per byte, so s.Length equals bytesRead.
					s = ByteEncoding.ASCII8.GetString(buffer, 0, bytesRead);	
					if (this.Received != null) {
					    this.Received(this, new ReceivedDataEventArgs(s));
					}
				}
			    else {
					ReceiveData sp;
					sp = new ReceiveData();
					sp.BytesToRead = bytesRead;
					// The whole ReadBufferSize array is handed over, freshly allocated on each
					// event; receivers must use only the first BytesToRead bytes.
					sp.DataBuf = buffer;
					if (this.Received != null) {
					    this.Received(this, new ReceivedDataEventArgs(sp));
					}
				}
			}
		}
        /// <summary>
        /// Notifies the user of an error reported by the serial port driver.
        /// </summary>
        /// <param name="sender">The serial port driver that has generated the event.</param>
        /// <param name="e">A SerialErrorReceivedEventArgs object.</param>
        private void ComPort_ErrorReceived(object sender, System.IO.Ports.SerialErrorReceivedEventArgs e ) {
            // The driver's SerialErrorReceivedEventArgs is passed on unchanged in
            // InternalArgument, on the driver's event thread.
            if (this.ReceivedError != null) {
                this.ReceivedError(this, new ReceivedErrorEventArgs(e));
            }
        }
        #endregion private methods
    }
}
