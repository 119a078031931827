/*
 * Fetches the user's application list. It posts the stored auth token to the service's
 * applications endpoint through AccessCreator.urlAccess, wraps the text reply in a UTF-8 memory
 * stream and hands that stream to TableUtil.getApplicationList to build a Hashtable.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using ZC_Word_Plugin.Module;

namespace ZC_Word_Plugin.Classes
{
    class AppUtil
    {
        #region GetAllApp

        /// <summary>
        /// Get all App of the user
        /// </summary>
        public static Hashtable getApplications()
        {
            Hashtable retVal = new Hashtable();
            try
            {
                StringBuilder request_url = new StringBuilder(CommonModule._EvdezaCreatorUrl);
                request_url.Append("/api/json/applications?");

                StringBuilder Param = new StringBuilder("authtoken=" + CommonModule._EvdezaAccessTicket);
                Param.Append("&scope=creatorapi");

                // A non-empty parameter string makes urlAccess send a POST. On network errors
                // urlAccess returns a marker or empty string instead of throwing.
                string reply = AccessCreator.urlAccess(request_url.ToString(), Param.ToString());
                byte[] byteArray = Encoding.UTF8.GetBytes(reply);
                MemoryStream streamdata = new MemoryStream(byteArray);
                retVal = TableUtil.getApplicationList(streamdata);
                streamdata.Close();
            }
            catch (Exception e)
            {
                // Any exception leaves the caller an empty Hashtable rather than null.
                retVal.Clear();
                CommonModule.LogTheMessage(e.ToString(), "getApplications", "error", "");
            }
            return retVal;
        }
        #endregion
    }
}
