using System;
using System.IO;

namespace Solbevan.Virtual_RDS
{
    /// <summary>
    /// Class prototype for Txt file
    /// </summary>
    public class TxtFileReadWrite : IFileReadWrite
    {
        private readonly string file;

        /// <summary>
        /// Creates a new instance of this Txt file read/writer.
        /// </summary>
        /// <param name="fileName">
        /// The file location of this Txt file read/writer.
        /// </param>
        public TxtFileReadWrite(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException();
            }

            file = fileName;
        }

        /// <summary>
        /// A missing file falls back to DfltfileName, which is then overwritten with the "no text"
        /// message.
        /// </summary>
        public TxtFileReadWrite(string fileName, string DfltfileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException();
            }

            file = fileName;
            if (!File.Exists(file))
            {
                file = DfltfileName;
                CreateFileWithText(Properties.Resources.No_Text_msg);
            }
        }

        /// <summary>
        /// The name of the file with the write contents. If there is no file with this name
        /// then the this class creates it when first trying to write text.
        /// This property should not be changed once it is set in the constructor.
        /// </summary>
        public string FileName
        {
            get
            {
                return file;
            }
        }

        /// <summary>
        /// Creates the file for writing the text (could be used if necessary).
        /// </summary>
        public void CreateFileWithText(string text)
        {
            using (StreamWriter sw = File.CreateText(file))
            {
                sw.WriteLine(text);
            }
        }

        /// <summary>
        /// Appends the text to the file. If file can't found then the file with FileName name will be created.
        /// </summary>
        /// <exception cref="T:System.IO.IOException">
        /// <br>-An error occurred while opening the file.</br>
        /// <br>-The string is longer than the file's maximum length.</br>
        /// </exception>
        public void Append(string text)
        {
            using (StreamWriter sw = File.AppendText(file))
            {
                sw.WriteLine(text);
            }
        }

        /// <summary>
        /// Reads the first line of the file.
        /// </summary>
        /// <exception cref="T:System.IO.IOException">
        /// <br>-An error occurred while opening the file.</br>
        /// </exception>
        public string Read()
        {
            // Returns the first line only, or null when the file is empty.
            using (StreamReader sr = File.OpenText(file))
            {
                return sr.ReadLine();
            }
        }
    }
}
