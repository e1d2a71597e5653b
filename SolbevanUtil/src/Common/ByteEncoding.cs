using System.Text;

namespace Solbevan.Util.Common {
    /// <summary>
    /// Provides the single byte encoding used to convert the data exchanged with the devices.
    /// </summary>
    public static class ByteEncoding {
        /// <summary>
        /// Gets the 8 bit encoding (Windows-1252) that maps each byte to a single character.
        /// </summary>
        public static Encoding ASCII8 {
            get {
                // Looked up by name on each get; every byte value decodes to exactly one
                // character.
                return Encoding.GetEncoding("Windows-1252");
            }
        }
    }
}
