/*
 * Plain property holders for a reply whose result carries the application owner and an application
 * list.
 */
namespace ZC_Word_Plugin.Module
{
#pragma warning disable 1591
    public class Result
    {
        private string _application_owner;
        private Applications _application_list;
        public string application_owner
        {
            get { return _application_owner; }
            set { _application_owner = value; }
        }
        public Applications application_list
        {
            get { return _application_list; }
            set { _application_list = value; }
        }

    }
    /// <summary>
    /// The outer wrapper, whose single result property holds a Result.
    /// </summary>
    public class Response
    {
        private Result _result;
        public Result result
        {
            get { return _result; }
            set { _result = value; }
        }
    }

#pragma warning restore 1591
}
