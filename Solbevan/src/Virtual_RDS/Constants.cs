using System.IO;

namespace Solbevan.Virtual_RDS
{
    //Constant comstant file
    public static class Constants
    {
        /// <summary>
        /// Poll period, in ms, of the send loop, which is also the longest delay before it sees a
        /// Close.
        /// </summary>
        public const int CloseTimeout = 1000;
        public const string PrgTitle = "Virtual RDS";
        //max poassword length
        public const int maxPasswrdLen = 5;
        //max psn string length
        public const int maxPsnStrLen = 8;
        //program pointer (line) the RT packet is sent to
        public const int rtLine = 4;
        //it's the root where the program file must be stored in the registry
        public const string Root = "HKEY_LOCAL_MACHINE";
        //the program file key
        public const string Key = "\\Software";
        //the program file subkey
        public const string subkey = "V2.0_VRDS";
        //the program file
        public const string keyName = Root + Key + "\\" + subkey;
        //the keyvalue for the company and password/display paramenter
        public const string CompanyValName = "Company";
        /// <summary>
        /// Prefix for the per-device password value names; Rds appends the 1-based device number.
        /// </summary>
        public const string ValNamePrefix = "VRDS";
        //the rotation values
        public static readonly int[] rotation = { 1, 2, 3, 4, 5 };
        //the default path of the input file to read
        public static readonly string DefaultSourcePath = Directory.GetCurrentDirectory() + "\\rds.txt";
        /// <summary>
        /// Placeholder default password; it is truncated like any other to maxPasswrdLen
        /// characters.
        /// </summary>
        public const string Default_Password = "?????";
        //the path/file where the log file must be stored
        public static readonly string LogFilePath = @"/Virtual RDS ";
        //number of PSN rows: Psn_Index plus Number_Of_Psn_Msg
        public const int TotPsnRows = 50;
        //START value of the data format to send to the mux device
        public const byte STX = 0x02;
        //packet data type value PSN type
        public const byte PsnPageCode = 0x1C;
        //packet data type value RT type
        public const byte RtCode = 0x07;
        //packet data type value PSN type
        public const byte PsnNum = 0x0A;
        //packet data type value PASSWORD type
        public const byte PassCode = 0x08;
        //END value of the data format to send to the mux device
        public const byte ETX = 0x03;
        //ZERO character value
        public const byte Zero = 0x30;
        //positive response to the message sent
        public const byte ACK = 0x06;
        //negative reposnse to the message sent
        public const byte NACK = 0x15;
    }
}
