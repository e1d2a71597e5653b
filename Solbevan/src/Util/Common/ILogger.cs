/*
 * Declares a logger contract: a file name, a start message per operation, appended messages with
 * an optional Boolean flag, and a show call.
 */
using System;
using Solbevan.Virtual_RDS.Properties;

namespace Solbevan.Util.Common
{
    #region Logger
    interface ILogger
    {
        String FileName
        {
            get;
        }
        void WriteStartMsg(string operation);
        void Append(string message);
        void Append(string message, Boolean time);
        void Show();
    }//end interface
    #endregion
}//end namespace
