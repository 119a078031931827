/*
 * Fetches applications, reports, field metadata and records from a remote JSON API and keeps the
 * results in static state. getViews stores the chosen application in CommonModule.selectedApp, and
 * getMetaInfo, getRecords and getSelectedRecords build their request paths from it, so getViews
 * must run first. Each of those three replaces the shared dataTable with its parsed reply, and
 * getFields lists the columns of whichever one ran last. Every request goes through
 * AccessCreator.urlAccess with the access ticket from CommonModule, and failures are logged rather
 * than thrown.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Web;
using ZC_Word_Plugin.Module;
using ZC_Word_Plugin.Classes;

namespace ZC_Word_Plugin.Classes
{
    class ViewUtil
    {
   /// <summary>
   /// The start index sent as startindex when a page of records is requested; callers change it to
   /// move between pages.
   /// </summary>
   public static int StartIndex = 1;
   public static int EndIndex = 10;
   /// <summary>
   /// Total number of rows that matched the last getSelectedRecords search, counted before paging;
   /// it keeps its old value if that search fails.
   /// </summary>
   public static int RecordLength = 0;

   /// <summary>
   /// Maps a field's label name to its display name; rev_col_dict holds the same pairs the other
   /// way round. Both are rebuilt by getMetaInfo.
   /// </summary>
   public static Dictionary<string, string> col_dict = new Dictionary<string, string>();
   public static Dictionary<string, string> rev_col_dict = new Dictionary<string, string>();
   /// <summary>
   /// Holds the reply of the most recent getMetaInfo, getRecords or getSelectedRecords call, so
   /// each of these overwrites the others' result.
   /// </summary>
   public static DataTable dataTable;
        public static Hashtable getViews(string app)
        {

            // Set before the request so the selection holds even if the request fails.
            CommonModule.selectedApp = app;
            Hashtable viewList = new Hashtable();
            try
            {
                StringBuilder makeUrl = new StringBuilder(CommonModule._EvdezaCreatorUrl);
                makeUrl.Append("/api/json/" + app + "/formsandviews?");
                StringBuilder makeParam = new StringBuilder("authtoken=" + CommonModule._EvdezaAccessTicket);
                makeParam.Append("&scope=creatorapi&zc_ownername=" + CommonModule.EvdezaUserName);
                string reply =AccessCreator.urlAccess(makeUrl.ToString(), makeParam.ToString());
                // Removes the quoted application name and its trailing comma before the reply is
                // parsed as a list of views.
                reply = reply.Replace("\"" + app+ "\",", "");
                Regex jsReg = new Regex(@"{""formCount"":\d+},");
                reply = jsReg.Replace(reply, "");
                jsReg = new Regex(@"{""viewCount"":\d+},");
                reply = jsReg.Replace(reply, "");
                // The regexes remove only count objects that are followed by a comma, so a count
                // object without one is still present here and sets viewCount to 0.
                if (reply.Contains("viewCount"))
                    TableUtil.viewCount = 0;
                else
                    TableUtil.viewCount = 1;
                // TableUtil.getViewsList reads from a stream, so the edited reply is wrapped as
                // UTF-8 bytes.
                byte[] byteArray = Encoding.UTF8.GetBytes(reply);
                MemoryStream stream = new MemoryStream(byteArray);
                viewList = TableUtil.getViewsList(stream);
                stream.Close();
            }
            catch (Exception e)
            {
                // Any entries already gathered are dropped, so a failure always returns an empty
                // table.
                viewList.Clear();
                CommonModule.LogTheMessage(e.ToString(),"getViews","error","");
            }
            return viewList;
        }

   public static void getMetaInfo(string view)
   {
       try
       {
         StringBuilder makeUrl = new StringBuilder(CommonModule._EvdezaCreatorUrl);
          // Unlike the other requests, the owner name goes in the path here rather than in a
          // zc_ownername parameter.
          makeUrl.Append("/api/" + CommonModule.EvdezaUserName + "/json/" + CommonModule.selectedApp + "/view/" + view + "/meta/");

          StringBuilder makeParam = new StringBuilder("authtoken=" + CommonModule._EvdezaAccessTicket);
          makeParam.Append("&scope=creatorapi");
          string reply = AccessCreator.urlAccess(makeUrl.ToString(), makeParam.ToString());
          dataTable = JsonParsor.JsonParse(reply);
          col_dict.Clear();
          rev_col_dict.Clear();
          // Rows with no label name are skipped. A repeated label or display name keeps the last
          // row's mapping.
          foreach (DataRow dr in dataTable.Rows)
          {
              if (dr["labelname"].ToString().Length > 0)
              {
                  col_dict[dr["labelname"].ToString()] = dr["displayname"].ToString();
                  rev_col_dict[dr["displayname"].ToString()] = dr["labelname"].ToString();
              }
          }
       }
       catch(Exception e)
       {
          CommonModule.LogTheMessage(e.ToString(),"getMetaInfo","","");
       }
   
   }



        public static void getRecords(string view)
        {
            CommonModule.selectedView = view;
            try
            {
                StringBuilder makeUrl = new StringBuilder(CommonModule._EvdezaCreatorUrl);
                makeUrl.Append("/api/json/" + CommonModule.selectedApp + "/view/" + view + "?");

                StringBuilder makeParam = new StringBuilder("authtoken=" + CommonModule._EvdezaAccessTicket);
                makeParam.Append("&scope=creatorapi&zc_ownername=" + CommonModule.EvdezaUserName+"&raw=true");
                
                // The limit is fixed at ten, so with StartIndex 11 the request asks for up to ten
                // records starting at index 11.
                makeParam.Append("&startindex=" + StartIndex+ "&limit=" + 10);
                string reply =AccessCreator.urlAccess(makeUrl.ToString(), makeParam.ToString());

                dataTable = JsonParsor.JsonParse(reply);
            }
            catch (Exception e)
            {
                // An empty table, so that no earlier report's records stand for this one.
                dataTable = new DataTable();
                CommonModule.LogTheMessage(e.ToString(),"getRecords","","");
            }

        }

        public static void getSelectedRecords(string view, string searchString)
        {
            try
            {
                StringBuilder makeUrl = new StringBuilder(CommonModule._EvdezaCreatorUrl);
                makeUrl.Append("/api/json/" + CommonModule.selectedApp + "/view/" + view + "?");

                StringBuilder makeParam = new StringBuilder("authtoken=" + CommonModule._EvdezaAccessTicket);
                makeParam.Append("&scope=creatorapi&zc_ownername=" + CommonModule.EvdezaUserName+"&raw=true");
                ICollection fieldNames = CommonModule.MyFieldTable.Values;
                int count = fieldNames.Count;
                // Holds Int32.MaxValue unless the search text parses as a number in the current
                // culture, so text like "abc" gives field==2147483647 terms. A null search string
                // or a number too large for decimal skips this inner catch and ends in the outer
                // one.
                decimal num = Int32.MaxValue;
                try
                {
                    num = Convert.ToDecimal(searchString.ToString());
                }
               catch (FormatException e) 
                    {
                       if (e.ToString().Equals("Input string was not in a correct format"))
                        {
                            num = Int32.MaxValue;
                        }
                    }
                // An empty search string sends no criteria, so every record in the view is counted
                // and paged. In the search text, the criteria's own characters \ ( ) | = are
                // escaped with a backslash, and the text is URL-encoded for the form body.
                if (searchString != "")
                {
                    makeParam.Append("&criteria=(");
                    foreach (string fieldName in fieldNames)
                    {
                        makeParam.Append(fieldName + ".contains(" + HttpUtility.UrlEncode(Regex.Replace(searchString, @"[\\()|=]", @"\$0")) + ")");
                        makeParam.Append("||");
                    }
                    // For fields A and B and search "42", the criteria becomes
                    // (A.contains(42)||B.contains(42)||A==42||B==42). Counting down leaves out the
                    // separator after the last term. With no field names, only "()" is sent.
                    foreach (string fieldName in fieldNames)
                    {
                        count--;
                        makeParam.Append(fieldName + "==" + num.ToString(CultureInfo.InvariantCulture));
                        if (count > 0)
                            makeParam.Append("||");
                    }
                    makeParam.Append(")");
                }
                // The first request has no paging and is used only to count every match into
                // RecordLength. The second sends the same criteria with startindex and a limit of
                // ten, and its page replaces dataTable.
                string reply = AccessCreator.urlAccess(makeUrl.ToString(), makeParam.ToString());
                dataTable = JsonParsor.JsonParse(reply);
                RecordLength = dataTable.Rows.Count;
                makeParam.Append("&startindex=" + StartIndex + "&limit=" + 10);
                reply = AccessCreator.urlAccess(makeUrl.ToString(), makeParam.ToString());
                dataTable = JsonParsor.JsonParse(reply);
           }
            catch(Exception e) 
            {
                dataTable = new DataTable();
                CommonModule.LogTheMessage(e.ToString(),"getSelectedRecords","","");
            }
        }

        /// <summary>
        /// Keys are column positions as strings ("0", "1", …) and values are column names, in the
        /// order of dataTable's columns. If dataTable has never been set, the error is logged and
        /// an empty table is returned.
        /// </summary>
        public static Hashtable getFields()
        {

            Hashtable fieldList = new Hashtable();
            try{
            int i = 0;
            foreach (DataColumn column in dataTable.Columns)
            {
                
                fieldList.Add(i + "", column.ColumnName);
                i++;
            }
            }
            catch(Exception e)
            {
                CommonModule.LogTheMessage(e.ToString(),"getFields","","");
            }
            return fieldList;

        }
    }
}
