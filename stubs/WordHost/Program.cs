// The host's part: plays Word starting with the add-in loaded. It makes the stand-in Word, creates
// ZC_Word_Plugin.Connect and calls it in Word's order, shows the window, and unloads on close.
using System;
using Extensibility;
using Microsoft.Office.Interop.Word;
using ZC_Word_Plugin;

namespace WordHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application word = new Application();
            Connect addin = Load(word);
            System.Windows.Forms.Application.Run(new WordWindow(word));
            Unload(addin);
        }

        /// <summary>What Word does at startup: OnConnection, CTPFactoryAvailable, OnStartupComplete.</summary>
        public static Connect Load(Application word)
        {
            Connect addin = new Connect();
            Array custom = new object[0];
            addin.OnConnection(word, ext_ConnectMode.ext_cm_Startup, addin, ref custom);
            addin.CTPFactoryAvailable(word);
            addin.OnStartupComplete(ref custom);
            return addin;
        }

        /// <summary>What Word does when it closes: OnBeginShutdown, then OnDisconnection.</summary>
        public static void Unload(Connect addin)
        {
            Array custom = new object[0];
            addin.OnBeginShutdown(ref custom);
            addin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        }
    }
}
