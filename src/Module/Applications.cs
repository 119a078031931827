namespace ZC_Word_Plugin.Module
{
#pragma warning disable 1591
    /// <summary>
    /// The application list of the reply that TableUtil.getApplicationList reads; member names
    /// match the reply's keys.
    /// </summary>
    public class Applications
    {
        public Application[] applications { get; set; }
    }
    public class Application
    {
        public AppDetails[] application { get; set; }
    }
    public class AppDetails
    {
        public string link_name { get; set; }
        public string application_name { get; set; }
    }
#pragma warning restore 1591
}
