using System;
using System.Windows.Forms;
using Extensibility;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Core;
using ZC_Word_Plugin.Module;
using ZC_Word_Plugin.Forms;
using ZC_Word_Plugin.Classes;
using ZC_Word_Plugin.Properties;

namespace ZC_Word_Plugin{
	/// <summary>
  /// This Class Implements IDTExtensibility2 Interface and handles
  /// Add-In initialization  
  /// </summary>
	[Guid("F6FBEEB0-0CCA-4311-8E75-1A139AA7758F")]
	[ProgId("ZC_Word_Plugin.Connect")]
	public class Connect :IDTExtensibility2, ICustomTaskPaneConsumer{		
		/// <summary>
		/// Static so the task pane control can reach the Word object; valid only between
		/// OnConnection and OnDisconnection.
		/// </summary>
		public static object applicationObject;
		private object addInInstance;
    private ICTPFactory myFactory;
		public static Microsoft.Office.Core.CustomTaskPane CTP = null;
    public static MailMergeUserControl MyUserControl;
		public Connect(){}		
       
    /// <summary>
    /// The Add-In is called, when this event is fired.
    /// This event is used to store the HostApp object.
    /// </summary>
    /// <param name="application">Microsoft Word Object</param>
    /// <param name="connectMode">Used To determine whether the addin is loaded first time or not</param>
    /// <param name="addInInst">Add-In instance</param>
    /// <param name="custom">custom values</param>   
    public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom){
      applicationObject = application;      
			addInInstance=addInInst;			
      // When loaded after Word has started, the host does not raise OnStartupComplete, so it is
      // called here to load locale and settings.
      if(connectMode != ext_ConnectMode.ext_cm_Startup)    {
				this.OnStartupComplete(ref custom);
			}
		}

    /// <summary>
    /// The Add-In is called, when this event is fired.
    /// This event is especially called when the host is closed and this performs cleanup.
    /// </summary>
    /// <param name="disconnectMode">dissconnection options</param>
    /// <param name="custom">custom values</param>   
		public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom){
      // On host shutdown Word raises OnBeginShutdown itself, so it is called here only for other
      // disconnects.
      if(disconnectMode != ext_DisconnectMode.ext_dm_HostShutdown){
					this.OnBeginShutdown(ref custom);
			}
			applicationObject = null;
		}

    /// <summary>
    /// The Add-In will be called, when the HostApp is loaded and other Add-Ins are loaded.
    /// This event is used to determine when the end user selects the Add-In in the Tools/Add-in section.
    /// </summary>
    /// <param name="custom">custom values</param>   
    public void OnAddInsUpdate(ref Array custom){}

    /// <summary>
    /// The Add-In is called, when this event is fired. Startup event is fired when the Host is loaded.
    /// This event is used to load the locale and settings and to start the add-in loader.
    /// </summary>
    /// <param name="custom">custom values</param>   
    public void OnStartupComplete(ref Array custom){
      // Locale comes first, then the configuration is loaded before it is applied, and the loader
      // runs last.
      CommonModule.setLocale();
      CommonModule.loadAppConf("","");
      CommonModule.setAppConf();
      AddinLoader al=new AddinLoader();
      al.load();    
    }

    /// <summary>
    /// The Add-In is called, when this event is fired. 
    /// This event is fired when the host is going to shut down.
    /// </summary>
    /// <param name="custom">custom values</param>   
    public void OnBeginShutdown(ref Array custom){}

    /// <summary>
    /// This function creates the UserControl Object and the CTP
    /// </summary>
    /// <param name="CTPFactoryInst">CTPFactory Object</param>   
    public void CTPFactoryAvailable(ICTPFactory CTPFactoryInst)    {
      try{
        myFactory = CTPFactoryInst;
        // The ProgID must match MailMergeUserControl's full type name. The second argument is the
        // pane title.
        CTP = CTPFactoryInst.CreateCTP("ZC_Word_Plugin.Classes.MailMergeUserControl", "Evdeza Creator-Mail Merge", Type.Missing);
        MyUserControl = (MailMergeUserControl)CTP.ContentControl;
        CTP.Width = 223;  
      }catch (Exception ex){
         // On failure the error is only logged and CTP can stay null.
         CommonModule.LogTheMessage(ex.ToString(), "", "","");
      }
    }   
      
	}
}
