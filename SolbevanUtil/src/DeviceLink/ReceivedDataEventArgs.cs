using System;
using System.Diagnostics.CodeAnalysis;

namespace Solbevan.Util.DeviceLink {
	/// <summary>
	/// Data structure that is sent to the user if there is a receive event.
	/// </summary>
	public class ReceivedDataEventArgs: EventArgs {
		/// <summary>
		/// Received data..
		/// </summary>
		public string Data;
		/// <summary>
		/// Received data structure.
		/// </summary>
		public ReceiveData RecivedData;
		/// <summary>
		/// Constructs the data structure.
		/// </summary>
		/// <param name="data">string, received data.</param>
		public ReceivedDataEventArgs(string data) {
			// Only Data is filled; RecivedData stays a default struct whose DataBuf is null.
			Data = data;
		}
		/// <summary>
		/// Constructs the data structure.
		/// </summary>
		/// <param name="data">Received binary data.</param>
		public ReceivedDataEventArgs(ReceiveData data) {
			// Only RecivedData is filled and Data stays null; SerialLink picks this constructor
			// when ReadBinaryData is true.
			RecivedData = data;
		}
	}
	/// <summary>
	/// Binary data received by the serial port.
	/// </summary>
	public struct ReceiveData {
	  	/// <summary>
	  	/// DataBuf can be longer than what arrived; only the first BytesToRead bytes are valid
	  	/// data.
	  	/// </summary>
	  	private byte[] dataBuf;
	    private int bytesToRead;
	    /// <summary>
	    /// Buffer holding the received bytes.
	    /// </summary>
	    public byte[] DataBuf { 
	      get {
		    return dataBuf;
	      }
	      set {
	        dataBuf = value;
	      }
	    }
	    /// <summary>
	    /// Number of bytes received in the buffer.
	    /// </summary>
	    public int BytesToRead { 
	      get {
		    return bytesToRead;
	      }
	      set {
	        bytesToRead = value;
	      }
	    }
	  }
    /// <summary>
	/// Data structure that is sent to the user if there is a receive error event.
	/// </summary>
	public class ReceivedErrorEventArgs: EventArgs {
		/// <summary>
		/// InternalArgument property.
		/// </summary>
		public EventArgs InternalArgument;
		/// <summary>
		/// e structure that is sent to the user if there is a ErrorEvent.
		/// </summary>
		/// <param name="arg">EventArgs</param>
		public ReceivedErrorEventArgs(EventArgs arg) {
			this.InternalArgument = arg;
		}
	}
}
