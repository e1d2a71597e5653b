using System.IO;
using System.Xml.Serialization;

namespace Solbevan.Util.Common {
    /// <summary>
    /// Loads and saves the public properties of a settings object as XML.
    /// </summary>
    /// <typeparam name="T">Type of the settings object.</typeparam>
    public static class XmlLoader<T> {
        /// <summary>
        /// The settings file, setting.xml in the current directory; a null path means this file.
        /// </summary>
        public static string DefaultFilePath {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "setting.xml"); }
        }
        /// <summary>
        /// Reads an object from an XML file.
        /// </summary>
        /// <param name="xmlFilePath">Path of the XML file, or null for DefaultFilePath.</param>
        /// <returns>The object read.</returns>
        public static T Load(string xmlFilePath) {
            using (StreamReader reader = new StreamReader(xmlFilePath ?? DefaultFilePath)) {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
        /// <summary>
        /// Writes an object to an XML file.
        /// </summary>
        /// <param name="obj">Object to save.</param>
        /// <param name="xmlFilePath">Path of the XML file, or null for DefaultFilePath.</param>
        public static void SaveToFile(T obj, string xmlFilePath) {
            using (StreamWriter writer = new StreamWriter(xmlFilePath ?? DefaultFilePath)) {
                new XmlSerializer(typeof(T)).Serialize(writer, obj);
            }
        }
    }
}
