/*
 * Holds the add-in's shared settings and the helpers for its files under the user's roaming
 * ApplicationData folder. setAppConf copies the service URLs, service name and proxy setting from
 * an XML config file into static fields. loadAppConf creates that file with defaults or writes one
 * key, and setAuthToken and getAuthToken keep the login token in it. LogTheMessage writes
 * timestamped lines to a log file in the same folder, and DeleteTempFiles empties its temp
 * subfolder.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ZC_Word_Plugin.Classes;
using System.Globalization;
using System.Threading;
using System.Collections;

namespace ZC_Word_Plugin.Module
{
    static class CommonModule
    {
        /// <summary>
        /// Log file name and the folder under ApplicationData; the folder name also becomes the
        /// root element of a new config file.
        /// </summary>
        public const string _CommonLogFile = "officeplugin.log";
        public const string _LogFolder = "zohocreator";
        #region Evdeza Service

        public static bool _IsLogin = false;
        /// <summary>
        /// These defaults apply until setAppConf reads the config; loginToCreator substitutes its
        /// own fallbacks only when a value is empty.
        /// </summary>
        public static string _EvdezaIAMUrl = "https://accounts.evdeza.in/";
        public static string _EvdezaCreatorUrl = "https://creator.evdeza.in/";
        /// <summary>
        /// Set by loginToCreator from the login reply and sent as authtoken by
        /// AppUtil.getApplications.
        /// </summary>
        public static string _EvdezaAccessTicket;
        /// <summary>
        /// Encrypted proxy text from the ProxySettings config element. It is null until setAppConf
        /// runs and is decrypted by AccessCreator.SetProxy.
        /// </summary>
        public static string ProxySetting;

       
        #endregion

        #region LogTheMessage

        public static string EvdezaUserName;
        public static string selectedModule = "";
        public static string selectedApp = "";
        public static string selectedView = "";
        public static string selectedField = "";
        public static Hashtable MyAppTable;
        public static Hashtable MyViewTable;
        public static Hashtable MyFieldTable;
        public static string userid = "";
        /// <summary>
        /// Joined with /creatorapi into the login SCOPE; setAppConf overwrites it from the config.
        /// </summary>
        public static string servicename = "EvdezaCreator";

        /// <summary>
        /// Each entry has the form [time][method][state]:message. The folder is created outside the
        /// try, so a failure there reaches the caller; a failure while writing shows a message box
        /// and returns false.
        /// </summary>
        public static bool LogTheMessage(string message, string method = "", string state = "", string ErrInfo = "")
        {
            bool retVal = false;
            StreamWriter writer = null;
            StringBuilder logStrBuilder = new StringBuilder("");
            string FilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + _LogFolder + "\\" + _CommonLogFile;
            if (!Directory.Exists(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + _LogFolder))
            {
                Directory.CreateDirectory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + _LogFolder);
            }
            try
            {
                logStrBuilder.Append("[" + System.DateTime.Now + "]");

                logStrBuilder.Append("[" + method + "]");
                logStrBuilder.Append("[" + state + "]:");
          
               
                    // A method of OnConnection, or a missing file, starts a new log: the file is
                    // overwritten with a header naming the Windows user, followed by the entry.
                    // All other calls append.
                    if (File.Exists(FilePath) & !method.Equals("OnConnection"))
                    {

                        writer = new StreamWriter(FilePath, true);
                        logStrBuilder.Append(message);
                    }
                    else
                    {
                        logStrBuilder.Length = 0;
                        writer = new StreamWriter(FilePath, false); //creating logger
                        logStrBuilder.Append("Evdeza Creator Plug-in for MS Word ::: user ::: " + Environment.UserName);
                        logStrBuilder.Append("\n");

                        logStrBuilder.Append("[" + System.DateTime.Now + "]");

                        logStrBuilder.Append("[" + method + "]"); //adding in logger
                        logStrBuilder.Append("[" + state + "]:");
                        logStrBuilder.Append(message);
                    }
                writer.WriteLine(logStrBuilder.ToString());
                writer.Close();
                retVal = true;
            }
            catch(Exception ex)
            {
                retVal = false;
                MessageBox.Show("LogTheMessage ::: " + ex.ToString());
            }
            writer = null;
            logStrBuilder = null;

            return retVal;
        }
        public static string appCulture;

        /// <summary>
        /// Sets the current thread's UI and formatting culture to en-US, so resources load in
        /// English and numbers and dates use that format. Other threads are not changed.
        /// </summary>
        public static void setLocale()
        {
            string toPut = "en-US";
            try
            {
                appCulture = toPut;
                CultureInfo ci = new CultureInfo(appCulture);
                Thread.CurrentThread.CurrentUICulture = ci;
                Thread.CurrentThread.CurrentCulture = ci;
            }
            catch (Exception ex)
            {
                LogTheMessage(" setLocale ::::::: " + ex.ToString(), "", "", "");
            }
        }

        /// <summary>
        /// Makes sure the config file exists and, when key is not empty, sets that element's text
        /// to value. key is evaluated as an XPath under the root, and a missing node is passed to
        /// XMLUtil.AddChild under the root.
        /// </summary>
        public static void loadAppConf(string key, string value)
        {

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                XmlElement root_ele;
                XmlNode node;

                XmlDeclaration decl = null;

                string FilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + _LogFolder + "\\OfficePluginConf.xml";
                if (!Directory.Exists(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + _LogFolder))
                {
                    Directory.CreateDirectory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + _LogFolder);
                }
                // With an existing file and an empty key, the file is only loaded and saved back.
                if (File.Exists(FilePath))
                {

                    xmlDoc.Load(FilePath);
                    root_ele = xmlDoc.DocumentElement;
                    if (!key.Equals(""))
                    {
                        node = root_ele.SelectSingleNode(key);
                        if (node == null)
                        {
                            XMLUtil.AddChild(xmlDoc, root_ele, key, value);
                        }
                        else
                        {
                            node.InnerText = value;
                        }
                    }

                }
                // Tested again rather than through else, so this block is skipped when the file
                // was loaded above. A new file gets an XML declaration, a root named after the log
                // folder, default entries for the URLs, service name and culture, and then the
                // requested key.
                if (!File.Exists(FilePath))
                {
                    decl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                    root_ele = xmlDoc.CreateElement(_LogFolder);
                    xmlDoc.InsertBefore(decl, xmlDoc.DocumentElement);
                    xmlDoc.AppendChild(root_ele);

                    XMLUtil.AddChild(xmlDoc, root_ele, "creatorurl", "https://creator.evdeza.in/");
                    XMLUtil.AddChild(xmlDoc, root_ele, "iamurl", "https://accounts.evdeza.in/");
                    XMLUtil.AddChild(xmlDoc, root_ele, "servicename", "EvdezaCreator");
                    XMLUtil.AddChild(xmlDoc, root_ele, "culture", "en-US");

                    if (!key.Equals(""))
                    {
                        XMLUtil.AddChild(xmlDoc, root_ele, key, value);
                    }
                }

                xmlDoc.Save(FilePath);
            }
            catch (Exception ex)
            {
                LogTheMessage(ex.ToString(), "loadAppConf", "", "");
            }
        }

        /// <summary>
        /// Copies settings from the config file into the static fields. A missing element keeps the
        /// field's current value, except ProxySettings, whose absence sets ProxySetting to empty so
        /// SetProxy uses no proxy. A missing or unreadable file fails at Load, returns false and
        /// changes nothing.
        /// </summary>
        public static bool setAppConf()
        {
            bool retVal = false;
            string FilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + _LogFolder + "\\OfficePluginConf.xml";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                XmlElement root_ele = null;
                XmlNode node1 = null;
                xmlDoc.Load(FilePath);
                root_ele = xmlDoc.DocumentElement;
                node1 = root_ele.SelectSingleNode("creatorurl");
                if (node1 != null)
                {
                    _EvdezaCreatorUrl = node1.InnerText;
                }

                node1 = root_ele.SelectSingleNode("iamurl");
                if (node1 != null)
                {
                    _EvdezaIAMUrl = node1.InnerText;
                }

                node1 = root_ele.SelectSingleNode("servicename");
                if (node1 != null)
                {
                    servicename = node1.InnerText;
                }

                node1 = root_ele.SelectSingleNode("ProxySettings");
                if (node1 != null)
                {
                    ProxySetting = node1.InnerText;
                }
                else
                {
                    ProxySetting = "";
                }
                retVal = true;
            }
            catch (Exception e)
            {
                retVal = false;
                LogTheMessage("setAppConf ::: " + e.ToString(), "setAppConf", "", "");
            }
            return retVal;
        }

        #endregion

        #region AuthToken
        /// <summary>
        /// Replaces the token under the logindtls element: the first existing token node is
        /// removed, then a new one holding authtoken is added. Logout passes an empty string. If
        /// the config file is missing the load throws and the error is logged.
        /// </summary>
        public static void setAuthToken(string authtoken)
        {
            try
            {
                string FilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + _LogFolder + "\\OfficePluginConf.xml";
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                XmlElement root_ele = null;
                xmlDoc.Load(FilePath);
                root_ele = xmlDoc.DocumentElement;
                XmlNode node1 = root_ele.SelectSingleNode("logindtls/token");

                if (node1 != null)
                {
                    root_ele.SelectSingleNode("logindtls").RemoveChild(node1);
                }

                node1 = root_ele.SelectSingleNode("logindtls");
                XMLUtil.AddChild(xmlDoc, node1, "token", authtoken);

                CommonModule.LogTheMessage("token updated", "", "", "");

                xmlDoc.Save(FilePath);
            }
            catch (Exception ex)
            {
                LogTheMessage(ex.ToString(), "", "error", "");
            }
        }

        /// <summary>
        /// Returns the saved token text, or an empty string when the token node is missing or the
        /// config file cannot be read.
        /// </summary>
        public static string getAuthToken()
        {
            string retval = "";
            LogTheMessage("Entering to get previous auth token", "", "", "");

            try
            {
                string FilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + _LogFolder + "\\OfficePluginConf.xml";
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                XmlElement root_ele = null;
                XmlNode node1 = null;

                xmlDoc.Load(FilePath);
                root_ele = xmlDoc.DocumentElement;

                node1 = root_ele.SelectSingleNode("logindtls/token");
                if (node1 != null)
                {
                    retval = node1.InnerText;
                }

                CommonModule.LogTheMessage("token read", "", "", "");

                xmlDoc.Save(FilePath);
            }
            catch (Exception ex)
            {
                LogTheMessage(ex.Message, "getAuthToken", "", "");
            }

            return retval;
        }
        #endregion

        #region DeleteTempFiles

        /// <summary>
        /// Deletes only the files directly inside the temp subfolder and leaves the folder and any
        /// subfolders. The first file that cannot be deleted stops the loop and is logged.
        /// </summary>
        public static void DeleteTempFiles()
        {
            try
            {
                string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + _LogFolder + "\\officeplugin_temp";

                if (Directory.Exists(path))
                {
                    string[] filelist = Directory.GetFiles(path);
                    for (int index = 0; index <= filelist.Length - 1; index++)
                    {
                        File.Delete(filelist[index]);
                    }
                }
            }

            catch (Exception e1)
            {
                CommonModule.LogTheMessage(e1.ToString(), "DeleteTempFiles", "info", "");
            }
        }
        #endregion
    }
}
