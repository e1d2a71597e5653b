using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Solbevan.Util.Common;

namespace Solbevan.Util.DeviceLink {
    /// <summary>
    /// Converter of SocketParameters settings.
    /// </summary>
	public class SocketParametersConverter: ExpandableObjectConverter {
	    /// <summary>
	    /// Implementation of converting to another type.
	    /// </summary>
	    /// <param name="context">ITypeDescriptorContext</param>
	    /// <param name="destinationType">Destination type</param>
	    /// <returns>True if the conversion is supported.</returns>
	    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
	      // Conversion to SocketParameters itself is reported as supported; every other target
	      // type is left to ExpandableObjectConverter.
	      if (destinationType == typeof(SocketParameters))
	        return true;     
	      return base.CanConvertTo(context, destinationType);
	    }
	    /// <summary>
	    /// Implementation of converting to another type including conversion function
	    /// </summary>
	    /// <param name="context">ITypeDescriptorContext</param>
	    /// <param name="culture">culture</param>
	    /// <param name="value">value</param>
	    /// <param name="destinationType">Destination type</param>
	    /// <returns>The converted object.</returns>
	    public override object ConvertTo(
	        ITypeDescriptorContext context,
	        CultureInfo culture,
	        object value,
	        Type destinationType) { 

	      // The PropertyGrid shows this fixed caption on the collapsed row instead of the type
	      // name; the individual fields appear once it is expanded.
	      if (destinationType == typeof(string) && value is SocketParameters) {
	        return "Socket Parameters";
	      }
	      return base.ConvertTo(context, culture, value, destinationType);
	    }
	}
	/// <summary>
	/// This class is meant to be used in the context of PropertyGrid control.
	/// It lists Device Link Socket Parameters.
	/// </summary>
	[Description("Expand to see the Socket Parameters for the application."), TypeConverter(typeof(SocketParametersConverter))]
	public class SocketParameters  {
		/// <summary>
		/// With the default of true the device listens and the PC connects to it as a client.
		/// </summary>
		private bool deviceIsServer = true;
		private string address = "192.168.100.232";
		/// <summary>
		/// The default port lies inside the 1024 to 65535 range that SocketLink accepts.
		/// </summary>
		private int port = 2101;
		/// <summary>
		/// Set to true if hardware device is a socket server. Set to false if hardware device is a socket client.
		/// </summary>
		[Description("Set to true if hardware device is a socket server. Set to false if hardware device is a socket client.")]
		public bool DeviceIsServer {
		    get { return this.deviceIsServer; }
		    set { this.deviceIsServer = value; }
		}
		/// <summary>
		/// If  DeviceIsServer = true: Remote IP address of the hardware device. If DeviceIsServer = false: Local IP address where PC application will wait for a connection request from hardware device. The value string.Empty indicates the default HostAddress.
		/// </summary>
		[Description("If  DeviceIsServer = true: Remote IP address of the hardware device. If DeviceIsServer = false: Local IP address where PC application will wait for a connection request from hardware device. The value string.Empty indicates the default HostAddress.")]
		public string Address {
		    // An empty string is accepted only when DeviceIsServer is false. SocketLink then listens
		    // on every IPv4 address of this host. Any other value must be a dotted IPv4 address.
		    get { return this.address;  }
		    set { this.address = value; }
		}
		/// <summary>
		/// If DeviceIsServer = true: Remote TCP port where hardware device is waiting for a connection request from PC application. If DeviceIsServer = false: Local TCP port where PC application will wait for a connection request from hardware device.
		/// </summary>
		[Description("If DeviceIsServer = true: Remote TCP port where hardware device is waiting for a connection request from PC application. If DeviceIsServer = false: Local TCP port where PC application will wait for a connection request from hardware device.")]
		public int Port {
		    // SocketLink rejects values below 1024 or above 65535 when the link is created, not
		    // when this is set.
		    get { return this.port;  }
		    set { this.port = value; }
		}
		/// <summary>
        /// Reads SocketParameters object from an XML file.
		/// </summary>
		/// <param name="xmlFilePath">Path of the XML file containing socket configuration data.</param>
		/// <returns>A SocketParameters object.</returns>
        public static SocketParameters Load(string xmlFilePath) {
            return XmlLoader<SocketParameters>.Load(xmlFilePath);
        }
        /// <summary>
        /// Saves the current SocketParameters object to the given XML file. 
        /// </summary>
        /// <param name="xmlFilePath">Path of the XML file.</param>
        public void SaveToFile(string xmlFilePath) {
            XmlLoader<SocketParameters>.SaveToFile(this, xmlFilePath);
        }
        /// <summary>
        /// Returns the path of the file where the application will search for the current DeviceLink configuration.
        /// </summary>
        public static string DefaultFilePath {
            get { return XmlLoader<SocketParameters>.DefaultFilePath; }
        }
    }
}
