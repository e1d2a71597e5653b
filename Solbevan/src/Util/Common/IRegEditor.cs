/*
 * Declares a registry editor contract over a settable key name, reading and writing named values,
 * with a separate read and write pair for passwords.
 */
using System;

namespace Solbevan.Util.Common
{
    #region RegEditor
    public interface IRegEditor
    {
        String KeyName
        {
            get;
            set;
        }
        object ReadRegistry(string valName);
        void WriteRegistry(string valName, object value);
        void WriteRegistryForPsswrd(string valName, string password);
        string ReadRegistryForPsswrd(string valName);
    }//end interface
    #endregion
}//end namespace
