using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace Solbevan.Util.DeviceLink {
	/// <summary>
	/// Defines methods and properties to manage a socket connection over which a device can communicate in TCP/IP.
	/// </summary>
    internal class SocketLink: IDeviceLink, IDisposable  {
        /// <summary>
        /// Minimum value for a TCP/IP port.
        /// </summary>
        public const int MinPort = 1024;
        /// <summary>
        /// Max value for a TCP/IP port.
        /// </summary>
        public const int MaxPort = 65535;
	    /// <summary>
        /// Regular expression template for a IP address. 
        /// </summary>
        private const string ValidAddrTempl = @"\A((0|[1-9][0-9]{0,1}|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.(0|[1-9][0-9]{0,1}|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.(0|[1-9][0-9]{0,1}|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.(0|[1-9][0-9]{0,1}|1[0-9]{2}|2[0-4][0-9]|25[0-5]))\z";
        /// <summary>
        /// True if the SocketClient object is explicitly closed.
        /// </summary>
        private bool ClClosed = true;
        /// <summary>
        /// True if the SocketServer object is closed.
        /// </summary>
        private bool SrvClosed = true;
        /// <summary>
        /// An instance object of the ISocketClient interface.
        /// </summary>
        private ISocketClient Cl;           // base client object.
        /// <summary>
        /// An instance object of the ISocketServer interface.
        /// </summary>
        private ISocketServer Srv;          // server client object.
        /// <summary>
        /// The remote endpoint.
        /// </summary>
        private IPEndPoint RemoteEndPoint;
        /// <summary>
        /// The local endpoint.
        /// </summary>
        private IPEndPoint LocalEndPoint;
        /// <summary>
        /// True if the client "server" side is a hsot or node.
        /// </summary>
        private bool Client;                // False: server-side device.
        /// <summary>
        /// True if the object has been disposed of.
        /// </summary>
        private bool Disposed;              // Object disposed flag.
        /// <summary>
        /// Event raised when a server type connection has been accepted.
        /// </summary>
        private EventHandler Connected;
        /// <summary>
        /// Event raised when the connection has been closed by a cause.
        /// </summary>
        private EventHandler Disconnected;
        /// <summary>
        /// Event raised when data has been received.
        /// </summary>
        private ReceivedEventHandler Received;
        /// <summary>
        /// Event raised when there is an error reported by the SocketServer object.
        /// </summary>
        private ReceivedErrorEventHandler ReceivedError;
		/// <summary>
		/// Constructs and returns a SocketLink object from a SocketParameter object.
    	/// </summary>
    	/// <param name="s">Configuration object of setting parameters.</param>
		/// <exception cref="System.ArgumentNullException">Raised when the argument object SocketParameter object is null.</exception>
        internal SocketLink(SocketParameters s) {
			if (s == null) {
			    throw new ArgumentNullException();
			}
			IPAddress ip;
			// The host default applies only in server mode; an empty address with DeviceIsServer
			// true goes to ValidateSocketAddr and fails there.
			if (s.DeviceIsServer == false && s.Address == string.Empty) {
			    // Listens on every IPv4 address of this host.
			    ip = IPAddress.Any;
			}
			else {
			    ip = this.ValidateSocketAddr(s.Address);
			}
			this.ValidateSocketPort(s.Port);
			if (s.DeviceIsServer) {
				this.RemoteEndPoint = new IPEndPoint(ip, s.Port);
				// IsClient's setter attaches handlers to Cl or Srv, so the object must be assigned
				// before IsClient is set.
				this.Cl = new SocketClient();
				this.IsClient = true;
			}
			else {
				this.LocalEndPoint = new IPEndPoint(ip, s.Port);
				// Only constructed here; listening starts in Listen.
				this.Srv = new SocketServer(this.LocalEndPoint);
				this.IsClient = false;
			}
		}
		/// <summary>Releases the unmanaged resources used by the SocketLink object before the object is reclaimed by garbage collection.</summary>
        ~SocketLink() {
            this.Dispose( false );
        }
        #region IDeviceLink members
        // Summary:
        //     Opens this object.
		void IDeviceLink.Open() {
		    if (this.IsClient) {
				this.Connect();
				return;
			}
			this.Listen();
		}
		// Summary:
        //     Closes this object and releases its resources.
        void IDeviceLink.Close() {
		    // ClClosed is read before Dispose resets it, so Disconnected fires only when a client
		    // connection was open. A server still waiting for a connection closes silently.
		    bool wasConnected = !this.ClClosed;
			( (IDisposable)this ).Dispose();
			if (wasConnected) {
			  if (this.Disconnected != null) {
				  this.Disconnected(this, EventArgs.Empty);
				}
			}
		}
		// Summary:
        //     Implements IDisposable to release the resources.
        void IDisposable.Dispose() {
		    this.Dispose(true);
            System.GC.SuppressFinalize(this);
		}
		// Summary:
        //     Sends synchronously a string to the remote endpoint.
        void IDeviceLink.Send(string Msg) {
		    if (Msg == null) {
				throw new ArgumentNullException();
			}
			if (Msg == string.Empty) {
				return;
			}
			// On a dropped connection Disconnected is raised before the exception, but only while
			// ClClosed is false; Cl_Disconnected sets it once the drop has been reported.
			if (this.Cl == null || !this.Cl.Connected ) {
			    if (!this.ClClosed) {
			        if (this.Disconnected != null) {
				        this.Disconnected(this, EventArgs.Empty);
					}
				}
				throw new System.InvalidOperationException(Messages.DeviceNotConnected);
			}
			try {
			    this.Cl.Send(Msg);
			}
			catch (Exception ex) {
				throw new LinkException(Messages.SendFailure, ex);
			}
		}
		// Summary:
        //     Sends synchronously a byte array to the remote endpoint.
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
			// Unlike the serial link, an empty buffer returns before the connection check, so it
			// never throws on a closed link.
			if (buffer.Length > 0) {
				if (this.Cl == null || !this.Cl.Connected ) {
				    if (!this.ClClosed) {
				        if (this.Disconnected != null) {
							this.Disconnected(this, EventArgs.Empty);
						}
					}
					throw new System.InvalidOperationException(Messages.DeviceNotConnected);
				}
				try {
					this.Cl.Send(buffer, offset, count);
				}
				catch (Exception ex) {
					throw new LinkException(Messages.SendFailure, ex);
				}
			}
		}
		// Summary:
        //     Occurs when the connection has been successfully opened.
        event EventHandler IDeviceLink.Connected {
			add { this.Connected += value;  }
			remove { this.Connected -= value;  }
		}
		// Summary:
        //     Occurs when the connection has been closed.
        event EventHandler IDeviceLink.Disconnected {
			add { this.Disconnected += value;  }
			remove { this.Disconnected -= value;  }
		}
		// Summary:
        //     Ocurrs when new data has been received.
        event ReceivedEventHandler IDeviceLink.Received {
			add { this.Received += value;  }
			remove { this.Received -= value;  }
		}
		// Summary:
        //     Occurs when a receive error occurred.
        event ReceivedErrorEventHandler IDeviceLink.ReceivedError {
            add { this.ReceivedError += value;  }
            remove { this.ReceivedError -= value; }
		}
		#endregion IDeviceLink
		#region private methods
		/// <summary>
		/// Validates the SocketPort to be within the valid range for an application layer.
		/// </summary>
		/// <param name="port">TCP/IP port value to check.</param>
		/// <exception cref="LinkException">Raised when the is out of range.</exception>
	    private void ValidateSocketPort(int port) {
			// Example: 1023 and 65536 fail, 1024 and 65535 pass; ports below 1024 are refused even
			// though TCP allows them.
			if (port < MinPort || port > MaxPort) {
				throw new LinkException(Messages.InvalidSocketPort);
			}
	    }
		/// <summary>
		/// Validates the SocketAddr any global string provided by its template.
		/// </summary>
		/// <param name="addr">Socket address string to is to validate. It shouldnot be null.</param>
		/// <returns>A parsed valid IPAddress object.</returns>
		/// <exception cref="LinkException">Raised when the argument has differen format from the specified in the validation template.</exception>
		private IPAddress ValidateSocketAddr(string addr) {
		    IPAddress ipAddress;
			Exception templateError = null;
			if (addr == null) {
			    throw new System.NullReferenceException();
			}
			try {
				// The template accepts four dot-separated decimal parts from 0 to 255 with no
				// leading zeros; a part like 256 or 07 fails, as do host names and IPv6.
				if (!Regex.IsMatch(addr, ValidAddrTempl)) {
				    templateError = new LinkException(Messages.InvalidSocketAddr);
			    }
				// Parse runs even when the template fails, so a Parse error wins and is wrapped
				// with its inner exception; otherwise the template failure is thrown after the
				// try.
				ipAddress = IPAddress.Parse(addr);
			}
			catch (Exception ex) {
			    throw new LinkException(Messages.InvalidSocketAddr, ex);
			}
			if (templateError != null) {
			    throw templateError; 
	        }
			return ipAddress;
		}
		/// <summary>
		/// True if the socket is a client.
		/// </summary>
		private bool IsClient {
		    get { return this.Client; }
		    // Handlers are added every time this is set; the class sets it only once, in the
		    // constructor.
		    set {
				this.Client = value;
				if (this.Client) {
					// Client mode.
					this.Cl.ReceivedData +=  new ReceivedEventHandler(Cl_ReceivedData);
					this.Cl.Disconnected +=  new EventHandler(Cl_Disconnected);
				}
				else {
					// Root mode.
					this.Srv.ConnectionEstablished += new EventHandler(Srv_ConnectionEstablished);
				}
			}
		}
		/// <summary>
		/// Attempts to establish the link.
		/// </summary>
		/// <returns>True if the connection has been established.</returns>
		/// <exception cref="System.InvalidOperationException">Raised when this object is attempting to connect while an active connection is active.</exception>
		/// <exception cref="LinkException">Raised when a link related exception happens in the SocketClient object.</exception>
		private bool Connect() {
		    if (!this.ClClosed) {
		        throw new System.InvalidOperationException(Messages.LinkAlreadyOpen);
		    }
			if (!this.IsClient) {
				// I need a Client Link to run this method
			    throw new System.InvalidOperationException(Messages.InvalidLinkType);
			}
			try {
			    // Cleared before connecting so that CloseSockets in the catch closes Cl after a
			    // failed attempt.
			    this.ClClosed = false;
			    if (this.Disposed) {
		            // The object is reused after being disposed of,
		            // therefore we re allow the obejct to be finalized.
		            System.GC.ReRegisterForFinalize(this);
		            this.Disposed = false;
	            }
				this.Cl.Connect(this.RemoteEndPoint);
			}
			catch (Exception ex) {
				this.CloseSockets();	
				throw new LinkException(Messages.CannotOpenLink, ex);
			}
			// A client that is not active after Connect is closed and reported as SocketNotActive
			// instead of raising Connected.
			if (!this.Cl.Active)	 {
			    this.CloseSockets();		
				throw new LinkException(Messages.SocketNotActive);
			}
			// In client mode Connected fires here; in server mode it fires from
			// Srv_ConnectionEstablished.
			if (this.Connected != null) {
				this.Connected(this, EventArgs.Empty);
			}
			return true;	
		}
		/// <summary>
		/// Attempts to begin listening for incoming connections.
		/// </summary>
		/// <returns>True if this SocketServer is listening. Othrwise false.</returns>
		/// <exception cref="System.InvalidOperationException">Raised when this objectr is already listening or attempting to connect while an active connection is active.</exception>
		/// <exception cref="LinkException">Raised when a link relatied exception happens in the SocketClient object.</exception>
		private bool Listen() {
			// A server link is refused while a connection it accepted is still open.
			if (!this.ClClosed) {
		        throw new System.InvalidOperationException(Messages.LinkAlreadyOpen);
		    }
			if (!this.SrvClosed) {
				throw new System.InvalidOperationException(Messages.AlreadyListening);
			}
			if (this.IsClient) {
			    // I need a Server Link to run this method
				throw new System.InvalidOperationException(Messages.InvalidLinkType);
			}
			try {
			    // Cleared before Start so that CloseSockets in the catch stops the server after a
			    // failed start.
			    this.SrvClosed = false;
			    if (this.Disposed) {
		            // According to the patter, we guess to re allow the obejct to be finalized.
		            System.GC.ReRegisterForFinalize(this);
		            this.Disposed = false;
	            }
				this.Srv.Start();
			}
			catch (Exception ex) {
			    this.CloseSockets();
				throw new LinkException(Messages.CannotOpenSocketServer, ex);
			}
			// Listen either returns true or throws; it never returns false.
			if (this.Srv.IsListening) {
				return true;
			}
			this.CloseSockets();
			throw new LinkException(Messages.NotListening);
		}
		/// <summary>
		/// Implements IDisposable.Dispose() for memory management.
		/// </summary>
		/// <param name="disposing">True for deterministic memory management, false for garbage collector memory management.</param>
		protected virtual void Dispose(bool disposing) {
			// Check to see if Dispose has already been called.
			if (!this.Disposed) {
				// Close all sockets.
				this.CloseSockets();
			}
			// Also set on the finalizer path; Connect and Listen clear it again when the object is
			// reused.
			this.Disposed = true;
		}
		/// <summary>
		/// Closes the socket objects.
		/// </summary>
		/// <exception cref="LinkException">Raised when the socket objects are not closed successfully.</exception>
		private void CloseSockets() {
			// Each flag goes back to true even when its object is null, so a second call does
			// nothing and Connect or Listen may run again.
			if (!this.SrvClosed) {
			    if (this.Srv != null) {
			        this.Srv.Close();
		        }
			    this.SrvClosed = true;
			}
			if (!this.ClClosed) {
			    if (this.Cl != null) {
			        this.Cl.Close();
  			    }
      			this.ClClosed = true;
			}
		}
		/// <summary>
		/// Handles the connection event raised by the Server (root type) socket.
		/// </summary>
		private void Srv_ConnectionEstablished(object sender, EventArgs e) {
		    // The accepted connection becomes Cl, so later sends go to it and what it receives is
		    // passed on, and clearing ClClosed makes Close raise Disconnected.
		    this.Cl = this.Srv.Client;
		    this.Cl.ReceivedData += new ReceivedEventHandler(Cl_ReceivedData);
		    this.Cl.Disconnected += new EventHandler(Cl_Disconnected);
			this.ClClosed = false;
			if (this.Connected != null) {
			    this.Connected(this, EventArgs.Empty);
		    }
		}
		/// <summary>
		/// Handles the data received by the SockeClient object when the "client" is in fact a host.
		/// </summary>
		private void Cl_ReceivedData(object sender, ReceivedDataEventArgs e) {
			if (this.Received != null) {
				 this.Received(this, e);
			}	
		}
		/// <summary>
		/// Handles of the event when the client is in fact a host.
		/// </summary>
		private void Cl_Disconnected(object sender, EventArgs e) {
			// After an explicit Close, ClClosed is already true, so the client's own disconnect
			// notice is not passed on twice. A drop marks the client closed, so Connect may run
			// again and Close does not report it a second time.
			if (!this.ClClosed) {
			    this.ClClosed = true;
			    if (this.Disconnected != null) {
				    this.Disconnected(this, e);
				}
			}
		}
		#endregion private methods
    }
}
