using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Solbevan.Util.Common;

namespace Solbevan.Util.DeviceLink {
	/// <summary>
    /// Implements a factory for specific serial and socket link objects.
    /// </summary>
    [ComVisible(false)]
    public class LinkFactory {
        /// <summary>
        /// Creates a client side socket section for a device in which configuration and setting parameters are given by constants.
        /// </summary>
        /// <param name="remoteAddr">Remote IP address of the device.</param>
        /// <param name="remotePort">Remote TCP port of the device.</param>
        /// <returns>The device link.</returns>
        public static IDeviceLink CreateClientSocketLink(string remoteAddr, int remotePort) {
            // An empty remoteAddr is not caught here; SocketLink rejects it, because the host
            // default applies only when DeviceIsServer is false.
            if (remoteAddr == null){
                throw new ArgumentNullException();
            }
            // User parameters.
            SocketParameters p = new SocketParameters();
            // DeviceIsServer true means the device listens, so the PC connects as a client.
            p.DeviceIsServer = true;
            p.Address = remoteAddr;
            p.Port = remotePort;
            return LinkFactory.CreateLink(p);
        }
        /// <summary>
        /// Creates a server side socket section for a device in which configuration and setting parameters are given by constants.
        /// </summary>
        /// <param name="localPort">Local TCP port.</param>
        /// <returns>The device link.</returns>
        public static IDeviceLink CreateServerSocketLink(int localPort) {
            // User parameters.
            SocketParameters p = new SocketParameters();
            p.DeviceIsServer = false;
            // An empty address with DeviceIsServer false makes SocketLink listen on every IPv4
            // address of this host.
            p.Address = string.Empty;
            p.Port = localPort;
            return LinkFactory.CreateLink(p);
       }
        /// <summary>
        /// Creates a server side socket section for a device in which configuration and setting parameters are given by constants.
        /// </summary>
        /// <param name="localAddr">Local IP address.</param>
        /// <param name="localPort">Local TCP port.</param>
        /// <returns>The device link.</returns>
        public static IDeviceLink CreateServerSocketLink(string localAddr, int localPort) {
            if (localAddr == null){
                throw new ArgumentNullException();
            }
            // Empty is refused here; only the port-only overload leads to the host default
            // address.
            if (localAddr == string.Empty) {
                throw new LinkException(Messages.InvalidSocketAddr);
            }
            // User parameters.
            SocketParameters p = new SocketParameters();
            p.DeviceIsServer = false;
            p.Address = localAddr;
            p.Port = localPort;
            return LinkFactory.CreateLink(p);
        }
        /// <summary>
        /// Creates a socket link from and XML configuration file.
        /// </summary>
        /// <param name="configFile">Path of the XML configuration file.</param>
        /// <returns>The device link.</returns>
        public static IDeviceLink CreateSocketLink(string configFile) {
            return LinkFactory.CreateLink(SocketParameters.Load(configFile));
        }
        /// <summary>
        /// Creates a socket link from a SocketParameters object.
        /// </summary>
        /// <param name="settings">Socket settings.</param>
        /// <returns>The device link.</returns>
        public static IDeviceLink CreateLink( SocketParameters settings) {
         	// Address and port are validated here, and in server mode the SocketServer is built;
         	// nothing connects or listens until Open.
         	return new SocketLink(settings);        			 		
        }
        /// <summary>
        /// Creates a serial link from an XML configuration file.
        /// </summary>
        /// <param name="configFile">Path of the XML configuration file.</param>
        /// <returns>The device link.</returns>
        public static IDeviceLink CreateSerialLink(string configFile) {
            return LinkFactory.CreateLink(SerialPortParameters.Load(configFile));
        }
        /// <summary>
        /// Creates a serial link from a SerialPortParameters object.
        /// </summary>
        /// <param name="settings">Serial port settings.</param>
        /// <returns>The device link.</returns>
        public static IDeviceLink CreateLink(SerialPortParameters settings) {
			// Port name and baud rate are checked and the SerialPort is built here; the port stays
			// closed until Open.
			return new SerialLink(settings);
        }
    }
}
