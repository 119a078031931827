/*
 * Turns JSON replies held in memory streams into Hashtables keyed by link or component name,
 * reading them with DataContractJsonSerializer into the reply types. Both methods swallow every
 * exception: it is logged through CommonModule.LogTheMessage and the table built so far is
 * returned, so a failure midway gives a partial or empty table instead of an error.
 */
using System;
using System.Collections;

namespace ZC_Word_Plugin.Module
{
    class TableUtil
    {
        public static int formCount = 1;
        /// <summary>
        /// getViewsList returns an empty table while this is 0.
        /// </summary>
        public static int viewCount = 1;

        /// <summary>
        /// Deserializes a JSON reply and returns a table mapping link name to application name. As
        /// a side effect, it stores the application owner in CommonModule.EvdezaUserName.
        /// </summary>
        public static Hashtable getApplicationList(System.IO.MemoryStream stream)
        {
            Hashtable Apphash = new Hashtable();
            try
            {
                System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Response));
                Response rootObject = ser.ReadObject(stream) as Response;
                // If the reply gives a null root or result, this line throws
                // NullReferenceException, which the catch logs, and the table comes back empty.
                CommonModule.EvdezaUserName = rootObject.result.application_owner;
                
                foreach (Application application in rootObject.result.application_list.applications)
                {
                    foreach (AppDetails details in application.application)
                    {                       
                          // Hashtable.Add throws on a duplicate link name, so a repeated name ends
                          // both loops there, keeping only the entries added before it.
                          Apphash.Add(details.link_name, details.application_name);
                    }                    
                }

            }
            catch (Exception ex)
            {
                CommonModule.LogTheMessage(ex.ToString(), "getApplicationList", "", "");
            }
            return Apphash;
        }
              

        public static Hashtable getViewsList(System.IO.MemoryStream stream)
        {
            Hashtable viewhash = new Hashtable();
            try
            {
                System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(FormsAndViewsResponse));

                FormsAndViewsResponse rootObject = ser.ReadObject(stream) as FormsAndViewsResponse;
                if (viewCount != 0)
                {
                    foreach (FormAndView formsAndViews in rootObject.applicationname)
                    {
                        foreach (ViewDetail view in formsAndViews.viewList)
                        {
                            // Only viewList is read here; a duplicate component name ends the
                            // loops the same way as in getApplicationList.
                            viewhash.Add(view.componentname, view.displayname);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonModule.LogTheMessage(ex.ToString(), "", "", "");
            }
            return viewhash;
        }
    }
}
