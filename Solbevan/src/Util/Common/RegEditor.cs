/*
 * Reads and writes values under the registry key held in KeyName, using Microsoft.Win32.Registry.
 * KeyName must be set before any read or write, because every call passes it as the full key path.
 * The password methods store a string as Windows-1252 bytes and decode those bytes with the same
 * code page on read, so the two methods work as a pair. Failures from the registry calls are
 * caught and rethrown as new exceptions of the same kind.
 */
using System;
using System.Text;
using Microsoft.Win32;

namespace Solbevan.Util.Common
{
	class RegEditor : IRegEditor
	{
		/// <summary>
		/// Full key path, starting with a root hive name such as HKEY_CURRENT_USER, passed as is to
		/// Registry.GetValue and SetValue; it is null until KeyName is set.
		/// </summary>
		private string keyName;

		public RegEditor()
		{ }



		/// <summary>
		/// Reverses the encoding done in WriteRegistryForPsswrd: each byte becomes one character
		/// under code page 1252.
		/// </summary>
		private string ConvertByteArrayToString(byte[] byteArray)
		{
			return System.Text.Encoding.GetEncoding(1252).GetString(byteArray);
		}

		#region IRegEditor 멤버


		public string KeyName
		{
			get
			{
				return keyName;
			}
			set
			{
				keyName = value;
			}
		}

		/// <summary>
		/// Passing "" as the default means a missing value under an existing key returns an empty
		/// string, while a missing key returns null.
		/// </summary>
		public object ReadRegistry(string valName)
		{
			if (valName == null)
			{
				throw new NullReferenceException();
			}

			object obj = null;
			try
			{
				obj = Registry.GetValue(keyName, valName, "");
			}
			catch (System.Security.SecurityException)
			{
				throw new System.Security.SecurityException();
			}
			catch (System.IO.IOException)
			{
				throw new System.IO.IOException();
			}
			catch (System.ArgumentException)
			{
				throw new System.ArgumentException();
			}
			catch (Exception)
			{
				throw new Exception();
			}

			return obj;
		}

		public void WriteRegistry(string valName, object value)
		{
			if (valName.Length <= 0)
			{
				throw new System.ArgumentNullException(valName);
			}

			if (value == null)
			{
				throw new System.NullReferenceException();
			}

			try
			{
				// SetValue creates the key if it is absent and picks the registry value kind from
				// the runtime type of value, for example a string becomes REG_SZ and an int
				// becomes a DWORD.
				Microsoft.Win32.Registry.SetValue(keyName, valName, value);
			}
			catch (System.ArgumentNullException)
			{
				throw new System.ArgumentNullException();

			}
			catch (System.ArgumentException)
			{
				throw new System.ArgumentException();
			}
			catch (System.UnauthorizedAccessException)
			{
				throw new System.UnauthorizedAccessException();
			}
			catch (System.Security.SecurityException)
			{
				throw new System.Security.SecurityException();
			}
			catch (Exception)
			{
				throw new System.Exception();
			}
		}

		/// <summary>
		/// The password is stored as a binary byte array, not as a string, so it must be read back
		/// with ReadRegistryForPsswrd; ReadRegistry would return the raw byte[].
		/// </summary>
		public void WriteRegistryForPsswrd(string valName, string password)
		{
			if (password == null)
			{
				throw new System.NullReferenceException();
			}

			if (password.Length <= 0)
			{
				throw new System.ArgumentNullException(password.ToString());
			}

			if (valName.Length <= 0)
			{
				throw new System.ArgumentNullException(valName);
			}

			// One byte per character, so "abc" becomes 0x61 0x62 0x63.
			byte[] byteAnsi = System.Text.Encoding.GetEncoding(1252).GetBytes(password);

			try
			{
				Microsoft.Win32.Registry.SetValue(keyName, valName, byteAnsi);
			}
			catch (System.ArgumentNullException)
			{
				throw new System.ArgumentNullException();
			}
			catch (System.ArgumentException)
			{
				throw new System.ArgumentException();
			}
			catch (System.UnauthorizedAccessException)
			{
				throw new System.UnauthorizedAccessException();
			}
			catch (System.Security.SecurityException)
			{
				throw new System.Security.SecurityException();
			}
			catch (Exception)
			{
				throw new Exception();
			}
		}

		public string ReadRegistryForPsswrd(string valName)
		{
			byte[] byteAnsi = null;

			if (valName == null)
			{
				throw new System.NullReferenceException();
			}

			// An empty name returns null instead of throwing.
			if (valName.Length <= 0)
			{
				return null;
			}

			try
			{
				// A missing key gives null, which reaches the ArgumentException below. A missing
				// value gives the "" default, which fails the byte[] cast and comes out as a plain
				// Exception.
				byteAnsi = (byte[])Microsoft.Win32.Registry.GetValue(keyName, valName, "");

				if (byteAnsi == null)
				{
					throw new System.ArgumentException();
				}
			}
			catch (System.Security.SecurityException)
			{
				throw new System.Security.SecurityException();
			}
			catch (System.IO.IOException)
			{
				throw new System.IO.IOException();
			}
			catch (System.ArgumentException)
			{
				throw new System.ArgumentException();
			}
			catch (Exception)
			{
				throw new Exception();
			}

			return ConvertByteArrayToString(byteAnsi);
		}

		#endregion
	}
}
