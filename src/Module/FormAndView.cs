/*
 * Data contracts for a JSON reply that lists forms and views, for use with a data contract
 * serializer. The response holds an array of FormAndView, each with arrays of form and view
 * details.
 */
using System.Runtime.Serialization;


namespace ZC_Word_Plugin.Module
{
     [DataContract()]
    public class FormDetail
    {
        [DataMember()]
        public int linkid { get; set; }
        [DataMember()]
        public string componentname { get; set; }

        [DataMember()]
        public int type { get; set; }

        [DataMember()]
        public string displayname { get; set; }
    }

    [DataContract()]
    public class ViewDetail
    {
        [DataMember()]
        public string formlinkname { get; set; }
        [DataMember()]
        public int linkid { get; set; }
        [DataMember()]
        public string componentname { get; set; }
        [DataMember()]
        public string displayname { get; set; }
    }


    [DataContract()]
    public class FormAndView
    {
        [DataMember()]
        public FormDetail[] formList { get; set; }

        [DataMember()]
        public ViewDetail[] viewList { get; set; }

    }

    [DataContract()]
    public class FormsAndViewsResponse
    {
        /// <summary>
        /// The reply key contains a hyphen, which a C# name cannot, so Name maps that key to this
        /// property.
        /// </summary>
        [DataMember(Name = "application-name")]
        public FormAndView[] applicationname { get; set; }
    }
}
