using System;
using System.Diagnostics.CodeAnalysis;
using System.IO.Ports;
using System.Net.Sockets;

namespace Solbevan.Util.DeviceLink {
    /// <summary>
    /// Define a new type of exception for issues jsut related to theisue this class handle.
    /// </summary>
    public class LinkException: Exception {
		/// <summary>
		/// Open another constructor.
		/// </summary>
		/// <param name="message">An exception message.</param>
		public LinkException(string message) :
			base(message) {
		}
		/// <summary>
		/// Open another constructor.
		/// </summary>
		/// <param name="message">An exception message.</param>
		/// <param name="innerException">An inner exception.</param>
		public LinkException(string message, Exception innerException):
			base(message, innerException) {
		}
	}
}
