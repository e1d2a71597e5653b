/*
 * Writes a plain-text log by appending to a file that is opened and closed on every call. The file
 * name is the given name as is, or, when date is on, that name plus today's year, month and day
 * plus the extension. The name is rebuilt from DateTime.Today on every call, so a run past
 * midnight goes on in a new file. WriteStartMsg adds a header framed by blank lines, Append adds
 * lines indented by Tab, and Show hands today's file to Process.Start.
 */
using System;
using System.IO;
using System.Diagnostics;

//Logger that writes the log file of the program

namespace Solbevan.Util.Common
{
    public class Logger : ILogger
    {
        /// <summary>
        /// {0} takes the operation name and {1} the local time from DateTime.Now.
        /// </summary>
        private const string Header = "{0} started: {1}.";
        private const string Tab = "  ";

        private readonly string file;
        private readonly string ext;
        /// <summary>
        /// When true, the calendar date is appended to the base name, followed by the extension.
        /// Month and day are zero-padded, so 3 March adds "0303".
        /// </summary>
        private readonly bool date;

        /// <summary>
        /// This form leaves ext null and date false, so every call writes to fileName exactly as
        /// given.
        /// </summary>
        public Logger(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException();
            }

            file = fileName;
        }

        /// <summary>
        /// The extension is joined to the date digits with no separator, so it has to carry its own
        /// dot if one is wanted; when date is false it is never used.
        /// </summary>
        public Logger(string fileName, string extention, bool date)
        {
            if (fileName == null || extention == null)
            {
                throw new ArgumentNullException();
            }

            this.file = fileName;
            this.ext = extention;
            this.date = date;
        }

        public string FileName
        {
            get { return file; }
        }

        public void WriteStartMsg(string operation)
        {
            string currFile = file;

            if (date)
            {
                currFile = currFile + System.DateTime.Today.Year.ToString()
                                    + System.DateTime.Today.Month.ToString("00")
                                    + System.DateTime.Today.Day.ToString("00")
                                    + ext;
            }

            // File.AppendText creates a missing file; unlike in Append, a failure to open it here
            // is not caught and reaches the caller.
            StreamWriter sw = File.AppendText(currFile);
            try
            {
                sw.WriteLine();
                sw.WriteLine(string.Format(Header, operation, DateTime.Now));
                sw.WriteLine();
            }
            finally
            {
                sw.Dispose();
            }
        }

        public void Append(string message)
        {
            Append(message, false);
        }

        public void Append(string message, bool time)
        {
            string currFile = file;

            if (date)
            {
                currFile = currFile + System.DateTime.Today.Year.ToString()
                                    + System.DateTime.Today.Month.ToString("00")
                                    + System.DateTime.Today.Day.ToString("00")
                                    + ext;
            }

            StreamWriter st;
            // When the file cannot be opened, the message is dropped rather than kept for later.
            try
            {
                st = File.AppendText(currFile);
            }
            catch (Exception)
            {
                // The log folder or file cannot be opened; the start already said so.
                return;
            }

            try
            {
                if (time)
                {
                    // The current time is written right after the message, with no separator
                    // between them.
                    st.WriteLine(Tab + message + System.DateTime.Now);
                }
                else
                {
                    st.WriteLine(Tab + message);
                }
            }
            finally
            {
                st.Dispose();
            }
        }

        public void Show()
        {
            string currFile = file;

            if (date)
            {
                currFile = currFile + System.DateTime.Today.Year.ToString()
                                    + System.DateTime.Today.Month.ToString("00")
                                    + System.DateTime.Today.Day.ToString("00")
                                    + ext;
            }

            // In date mode this returns quietly until the first write of the day has created the
            // file.
            if (!File.Exists(currFile))
            {
                return;
            }

            try
            {
                Process.Start(currFile);
            }
            catch (Exception)
            {
            }
        }
    }
}
