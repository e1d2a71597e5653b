/*
 * Declares an RDS link that connects and closes, with Connected and Disconnected events.
 */
using System;

namespace Solbevan.Virtual_RDS
{
    public interface IRds
    {
        void Connect();
        void Close();
        event EventHandler Connected;
        event EventHandler Disconnected;
    }//end interface
}//end namespace
