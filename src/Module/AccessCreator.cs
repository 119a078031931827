/*
 * Talks to the service over HTTP. loginToCreator trades a user name and password for an auth
 * token, urlAccess sends each request, and Logout deletes the saved token on the server and in the
 * config file. Before each request urlAccess installs a certificate check and calls SetProxy,
 * which rebuilds the shared MyProxy from the encrypted proxy setting in CommonModule. Errors are
 * caught and logged, and urlAccess reports them as empty or marker reply strings that
 * loginToCreator tests for.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.IO;
using ZC_Word_Plugin.Classes;
using System.Web;
using System.Security.Cryptography.X509Certificates;

namespace ZC_Word_Plugin.Module
{
    internal class AccessCreator
    {
        /// <summary>
        /// Shared by all requests and set by SetProxy before each one. When it is null, the request
        /// keeps HttpWebRequest's default proxy handling.
        /// </summary>
        public static System.Net.WebProxy MyProxy = null;
        /// <summary>
        /// Returns true only when the reply carries an AUTHTOKEN value, which is then stored in
        /// CommonModule._EvdezaAccessTicket. Any exception is logged and yields false.
        /// </summary>
        public static bool loginToCreator(string userName, string password)
        {

            bool retVal = false;
            CommonModule.LogTheMessage("Entering Login call", "", "", "");

            try
            {
                // An empty URL or service name gets a fallback before the request; non-empty
                // values, such as those loaded by setAppConf, are kept.
                if (CommonModule._EvdezaIAMUrl.Equals(""))
                {
                    CommonModule._EvdezaIAMUrl = "https://accounts.evdeza.com/";
                }
                if (CommonModule._EvdezaCreatorUrl.Equals(""))
                {
                    CommonModule._EvdezaCreatorUrl = "https://creator.evdeza.com/";
                }
                if (CommonModule.servicename.Equals(""))
                {
                    CommonModule.servicename = "EvdezaCreator";
                }
                StringBuilder request_url = new StringBuilder(CommonModule._EvdezaIAMUrl);
                request_url.Append("apiauthtoken/nb/create?");

                // Email and password are URL-encoded so that characters like & or = cannot split
                // the form fields. The scope joins the service name with /creatorapi.
                StringBuilder Params=new StringBuilder("SCOPE=" + CommonModule.servicename + "/creatorapi" + "&EMAIL_ID=" + HttpUtility.UrlEncode(userName) + "&PASSWORD=" + HttpUtility.UrlEncode(password));

                string reply = urlAccess(request_url.ToString(), Params.ToString());

                // The reply is matched by substring, so order matters. The proxy marker from
                // urlAccess has no RESULT text and would otherwise be reported as a bad login. The
                // failure codes are tested only on replies that carry RESULT.
                if (reply.Contains("EXCEEDED_MAXIMUM_ALLOWED_AUTHTOKENS"))
                {
                    MessageBox.Show(ZC_Word_Plugin.Properties.Resources.TicketsLimitExceeded);
                    retVal = false;
                }
                else if (reply.Contains("Proxy Authentication Required"))
                {
                    // No dialog is shown here; urlAccess has already logged the proxy failure.
                    retVal = false;
                }
                else if (!reply.Contains("RESULT"))
                {
                    MessageBox.Show(ZC_Word_Plugin.Properties.Resources.failureLoginMessage, ZC_Word_Plugin.Properties.Resources.EvdezaCreator);
                    retVal = false;
                }
                else if (reply.Contains("NO_SUCH_USER"))
                {
                    MessageBox.Show(ZC_Word_Plugin.Properties.Resources.failureLoginMessage, ZC_Word_Plugin.Properties.Resources.EvdezaCreator);
                    retVal = false;
                }
                else if (reply.Contains("INVALID_PASSWORD"))
                {
                    MessageBox.Show(ZC_Word_Plugin.Properties.Resources.failureLoginMessage, ZC_Word_Plugin.Properties.Resources.EvdezaCreator);
                    retVal = false;
                }
                else if (reply.Equals(""))
                {
                    MessageBox.Show(ZC_Word_Plugin.Properties.Resources.failureLoginMessage, ZC_Word_Plugin.Properties.Resources.EvdezaCreator);
                    retVal = false;
                }
                else if (reply.Contains("WEB_LOGIN_REQUIRED"))
                {
                    MessageBox.Show(ZC_Word_Plugin.Properties.Resources.AppPasswordRequired, ZC_Word_Plugin.Properties.Resources.EvdezaCreator);
                    retVal = false;
                }
                else
                {
                    CommonModule.LogTheMessage("Login response received", "loginToCreator", "", "");
                    // Takes the 42 characters starting at AUTHTOKEN=: 10 for the prefix and 32 for
                    // the token, which Trim then strips of whitespace. A reply without AUTHTOKEN=,
                    // such as the RESULT: offline markers from urlAccess, or one with fewer than
                    // 42 characters left, makes Substring throw and the method return false.
                    reply = reply.Substring(reply.IndexOf("AUTHTOKEN="), 42);
                    reply = reply.Replace("AUTHTOKEN=", "");
                    CommonModule._EvdezaAccessTicket = reply.Trim();
                    retVal = true;
                }
                request_url = null;
            }
            catch (Exception e)
            {
                retVal = false;
                CommonModule.LogTheMessage(e.ToString(), "", "", "");
            }
            return retVal;
        }        
        #region  MethodsForURLAccess
        /// <summary>
        /// Returns the response body as text, or a marker or empty string on failure. Non-empty
        /// content makes a form POST; empty content makes a GET carrying only what is already in
        /// url.
        /// </summary>
        public static string urlAccess(string url, string content)
        {
            string result = "";
            try
            {
                System.Net.HttpWebRequest http_req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);

                //Updating user agent to EvdezaCreator - WordPlugin
                http_req.UserAgent = "EvdezaCreator - WordPlugin";
                // This callback is process-wide on ServicePointManager, so assigning it here
                // affects every HTTPS request the process makes.
                System.Net.ServicePointManager.ServerCertificateValidationCallback =new System.Net.Security.RemoteCertificateValidationCallback(AccessCreator.ValidateRemoteCertificate);
                //End
                SetProxy();
                // SetProxy has just refreshed MyProxy from the current setting.
                if (MyProxy != null)
                {
                    http_req.Proxy = MyProxy;
                }
                if (!content.Equals(""))
                {
                    http_req.Method = "POST";
                    http_req.ContentType = "application/x-www-form-urlencoded";
                    // ContentLength must be the UTF-8 byte count rather than the character count,
                    // because non-ASCII characters take several bytes.
                    byte[] buf = System.Text.Encoding.UTF8.GetBytes(content);
                    http_req.ContentLength = buf.Length;

                    System.IO.Stream os = http_req.GetRequestStream();

                    os.Write(buf, 0, buf.Length);
                    os.Close();
                }
                else
                {
                    http_req.Method = "GET";
                }

                // GetResponse throws a WebException for HTTP error statuses as well as for network
                // failures, so such replies reach the catch below without a body being read.
                System.Net.HttpWebResponse http_resp = (System.Net.HttpWebResponse)http_req.GetResponse();

                System.IO.StreamReader rd = new System.IO.StreamReader(http_resp.GetResponseStream());

                result = rd.ReadToEnd();
                http_resp.Close();


                rd = null;
                http_resp = null;
                http_req = null;
            }
            catch (Exception ex)
            {
                // Failures are recognised by text in the exception. For lookup and connection
                // failures the user may choose Retry, which calls urlAccess again with the same
                // arguments and returns that reply; each further failure asks again.
                if (ex.ToString().Contains("The remote name could not be resolved"))
                {
                    // The RESULT: prefix keeps loginToCreator from showing its bad-login dialog;
                    // the missing AUTHTOKEN then makes the login return false.
                    result = "RESULT:The remote name could not be resolved";
                    switch (MessageBox.Show("You seem to be offline", ZC_Word_Plugin.Properties.Resources.EvdezaCreator, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning))
                    {
                        case DialogResult.Retry:
                            return urlAccess(url, content);
                        case DialogResult.Cancel:
                            break;
                    }
                }
                if (ex.ToString().Contains("The underlying connection was closed"))
                {
                    result = "RESULT:The underlying connection was closed";
                    switch (MessageBox.Show("You seem to be offline", ZC_Word_Plugin.Properties.Resources.EvdezaCreator, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning))
                    {
                        case DialogResult.Retry:
                            return urlAccess(url, content);
                        case DialogResult.Cancel:
                            break;
                    }
                }

                // loginToCreator looks for this exact text to fail without a dialog; other errors
                // return an empty string.
                if (ex.ToString().Contains("Proxy Authentication Required"))
                {
                    result = "Proxy Authentication Required";
                }
                CommonModule.LogTheMessage(ex.ToString(), "urlAccess", "error", "");
            }

            return result;
        }

        public static void SetProxy()
        {
            try
            {

                string address = null;
                string user = null;
                string password = null;
                string domain = null;
                string port = null;

                Crypt crypt = new Crypt();
                if (!CommonModule.ProxySetting.Equals(""))
                {
                    // The setting is decrypted in place and then split on |. The Encrypt call
                    // below must use identical parameters so the next call can decrypt it again. A
                    // null setting, before setAppConf has run, throws here and is logged, and
                    // MyProxy keeps its previous value.
                    CommonModule.ProxySetting = crypt.Decrypt(CommonModule.ProxySetting, "PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA1", 3, "IV_PLACEHOLDER16", 256);
                }
                CommonModule.LogTheMessage("Proxy settings loaded", "SetProxy", "proxyinfo", "");
                string[] proxySplitter = CommonModule.ProxySetting.Split('|');
                // Fields by position: enabled flag, address, user, password, port and domain. For
                // True|host|user|pass|8080|corp the proxy is host on port 8080 with those
                // credentials; fewer than six fields throw and are logged.
                if (proxySplitter[0].Equals("True"))
                {
                    address = proxySplitter[1];
                    user = proxySplitter[2];
                    password = proxySplitter[3];

                    port = proxySplitter[4];
                    domain = proxySplitter[5];
                    MyProxy = new WebProxy(address, Convert.ToInt32(port));
                    // Requests to local addresses skip the proxy.
                    MyProxy.BypassProxyOnLocal = true;
                    MyProxy.Credentials = new NetworkCredential(user, password, domain);
                    CommonModule.ProxySetting = crypt.Encrypt(CommonModule.ProxySetting, "PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA1", 3, "IV_PLACEHOLDER16", 256);
                }
                else
                {
                    MyProxy = null;
                }
            }
            catch (Exception ex)
            {
                CommonModule.LogTheMessage(ex.ToString(), "SetProxy", "Error", "");
            }

        }


        /// <summary>
        /// Accepts a server certificate only when the platform reports no SSL policy errors. Any
        /// other certificate makes the request throw, and urlAccess returns an empty string.
        /// </summary>
        private  static bool ValidateRemoteCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors policyErrors)
        {
            return policyErrors == System.Net.Security.SslPolicyErrors.None;
        } 
        #endregion

        #region LogOut
        public static bool Logout()
        {
            try
            {
                CommonModule.LogTheMessage(" Logging Out.... ", "", "", "");
                // Uses the token saved in the config file, read through getAuthToken, rather than
                // _EvdezaAccessTicket. Empty content makes urlAccess send a GET.
                string logout_url = CommonModule._EvdezaIAMUrl;
                logout_url += "apiauthtoken/delete?AUTHTOKEN=" + CommonModule.getAuthToken();

                urlAccess(logout_url, "");
                logout_url = null;
                // The saved token is cleared even if the server call failed, because urlAccess
                // catches its own errors. The method returns true in either case.
                CommonModule.setAuthToken("");
            }
            catch (Exception ex)
            {
                CommonModule.LogTheMessage("Logging out***", ex.ToString(), "", "");
            }
            return true;
        } 

        #endregion
    }
}
