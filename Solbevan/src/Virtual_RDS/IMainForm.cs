/*
 * Declares what the main form exposes to other code: its logger, registry editor and settings, all
 * settable, plus a write-only scrolling text property.
 */
using System;
using Solbevan.Util.Common;

namespace Solbevan.Virtual_RDS
{
    interface IMainForm
    {
        ILogger Log
        {
            get;
            set;
        }
        String TextToScroll
        {
            set;
        }
        VirtualRdsSettings Setting
        {
            get;
            set;
        }
        IRegEditor RegistryEd
        {
            get;
            set;
        }
    }//end interface
}//end namespace
