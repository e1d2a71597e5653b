using System;

namespace Solbevan.Util.Common
{
    #region RegEditor
    /// <summary>
    /// Registry access, with separate methods for password values.
    /// </summary>
    public interface IRegEditor
    {
        String KeyName
        {
            get;
            set;
        }
        object ReadRegistry(string valName);
        void WriteRegistry(string valName, object p);
        void WriteRegistryForPsswrd(string valName, string p);
        string ReadRegistryForPsswrd(string valName);
    }//end interface
    #endregion
}//end namespace
