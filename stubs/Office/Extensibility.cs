// Stand-in for Extensibility's IDTExtensibility2: the interface through which Word loads a COM
// add-in. Only the members the add-in and the host call are here.
using System;

namespace Extensibility
{
    public enum ext_ConnectMode { ext_cm_Startup = 1 }

    public enum ext_DisconnectMode { ext_dm_HostShutdown = 0 }

    public interface IDTExtensibility2
    {
        void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom);
        void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom);
        void OnStartupComplete(ref Array custom);
        void OnBeginShutdown(ref Array custom);
    }
}
