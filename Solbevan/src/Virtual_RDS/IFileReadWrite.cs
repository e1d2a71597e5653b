/*
 * Declares a text file contract: a file name, creating it with text, appending, and reading it
 * back.
 */
using System;

namespace Solbevan.Virtual_RDS
{
    #region FileText
    interface IFileReadWrite
    {
        String FileName { 
            get;
        }
        void CreateFileWithText(String text);
        void Append(String text);
        String Read();

    }//end interface
    #endregion
}
