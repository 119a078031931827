// Stand-in for the online database service that the add-in signs in to: an HTTP server on
// 127.0.0.1 that works out every answer from one plain data file (creator-data.txt) and from what
// the request sends: sign-in tokens, applications, reports, report fields and records, with the
// criteria filtering and startindex/limit paging the add-in asks for.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace CreatorService
{
    public class CreatorService
    {
        private readonly List<string[]> entries;
        private readonly Dictionary<string, string[]> tokens = new Dictionary<string, string[]>();
        private readonly HttpListener listener = new HttpListener();

        public CreatorService(string dataFile)
        {
            entries = File.ReadAllLines(dataFile).Where(line => line.Trim() != "" && !line.StartsWith("#")).Select(line => line.Split('|')).ToList();
        }

        public static void Main(string[] args)
        {
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "creator-data.txt");
            new CreatorService(dataFile).Start(int.Parse(args[0]));
            Console.WriteLine("Service stand-in listening on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                NameValueCollection parameters = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                parameters.Add(context.Request.QueryString);
                string path = Regex.Replace(context.Request.RawUrl.Split('?')[0], "/+", "/").Trim('/');
                string reply;
                try
                {
                    lock (tokens)
                        reply = Answer(path.Split('/'), parameters);
                }
                catch (HttpException e)
                {
                    context.Response.StatusCode = e.GetHttpCode();
                    reply = e.Message;
                }
                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private IEnumerable<string[]> Entries(string kind, params string[] keys)
        {
            return entries.Where(e => e[0] == kind && keys.Select((key, i) => e[i + 1] == key).All(match => match));
        }

        private string Answer(string[] path, NameValueCollection parameters)
        {
            string route = string.Join("/", path);
            if (route == "apiauthtoken/nb/create")
                return CreateToken(parameters["EMAIL_ID"] ?? "", parameters["PASSWORD"] ?? "");
            if (route == "apiauthtoken/delete")
                return "RESULT=" + (tokens.Remove(parameters["AUTHTOKEN"] ?? "") ? "TRUE" : "FALSE");
            string[] user;
            if (!tokens.TryGetValue(parameters["authtoken"] ?? "", out user))
                throw new HttpException(401, "INVALID_TICKET");
            string owner = user[3];
            if (route == "api/json/applications")
                return "{\"result\":{\"application_owner\":" + Quote(owner) + ",\"application_list\":{\"applications\":[{\"application\":["
                    + string.Join(",", Entries("app", owner).Select(a => "{\"link_name\":" + Quote(a[2]) + ",\"application_name\":" + Quote(a[3]) + "}"))
                    + "]}]}}}";
            // The owner is sent as zc_ownername, or in the path of a report's meta request.
            if ((parameters["zc_ownername"] ?? owner) != owner || (path.Length > 2 && path[2] == "json" && path[1] != owner))
                throw new HttpException(401, "NO_PERMISSION");
            int at = Array.IndexOf(path, "json") + 1;
            string app = path[at];
            if (!Entries("app", owner, app).Any())
                throw new HttpException(404, "NO_SUCH_APPLICATION");
            if (path.Length == at + 2 && path[at + 1] == "formsandviews")
                return FormsAndViews(app);
            string[] report = Entries("report", app, path.Length > at + 2 ? path[at + 2] : "").FirstOrDefault();
            if (report == null || path[at + 1] != "view")
                throw new HttpException(404, "NO_SUCH_VIEW");
            List<string> labels = Entries("field", app, report[2]).Select(f => f[3]).ToList();
            if (path.Length == at + 4 && path[at + 3] == "meta")
                return "{\"fields\":[" + string.Join(",", Entries("field", app, report[2]).Select(f => "{\"labelname\":" + Quote(f[3]) + ",\"displayname\":" + Quote(f[4]) + "}")) + "]}";
            return Records(app, report[4], labels, parameters);
        }

        private string CreateToken(string email, string password)
        {
            string[] user = Entries("user").FirstOrDefault(u => u[1].Equals(email, StringComparison.OrdinalIgnoreCase));
            if (user == null)
                return "#\nCAUSE=NO_SUCH_USER\nRESULT=FALSE\n";
            if (user[2] != password)
                return "#\nCAUSE=INVALID_PASSWORD\nRESULT=FALSE\n";
            string token = Guid.NewGuid().ToString("N");
            tokens.Add(token, user);
            return "#\nAUTHTOKEN=" + token + "\nRESULT=TRUE\n";
        }

        /// <summary>The app's link name, then the form and view counts, then the lists.</summary>
        private string FormsAndViews(string app)
        {
            List<string[]> forms = Entries("form", app).ToList();
            List<string[]> reports = Entries("report", app).ToList();
            return "{\"application-name\":[" + Quote(app) + ",{\"formCount\":" + forms.Count + "},{\"viewCount\":" + reports.Count + "},{\"formList\":["
                + string.Join(",", forms.Select((f, i) => "{\"linkid\":" + (i + 1) + ",\"componentname\":" + Quote(f[2]) + ",\"type\":1,\"displayname\":" + Quote(f[3]) + "}"))
                + "],\"viewList\":["
                + string.Join(",", reports.Select((r, i) => "{\"formlinkname\":" + Quote(r[4]) + ",\"linkid\":" + (forms.Count + i + 1) + ",\"componentname\":" + Quote(r[2]) + ",\"displayname\":" + Quote(r[3]) + "}"))
                + "]}]}";
        }

        /// <summary>
        /// The form's records with an ID and the report's fields, those matching the criteria
        /// (clauses f.contains(x) and f==n joined by ||, with a backslash escaping a character of x),
        /// from the 1-based startindex, at most limit.
        /// </summary>
        private string Records(string app, string form, List<string> labels, NameValueCollection parameters)
        {
            IEnumerable<Dictionary<string, string>> records = Entries("record", app, form).Select((r, i) =>
            {
                Dictionary<string, string> record = new Dictionary<string, string> { { "ID", (1001 + i).ToString() } };
                foreach (string label in labels)
                    record[label] = r.Skip(3).Where(pair => pair.StartsWith(label + "=")).Select(pair => pair.Substring(label.Length + 1)).FirstOrDefault() ?? "";
                return record;
            });
            string criteria = parameters["criteria"];
            if (!string.IsNullOrEmpty(criteria))
            {
                string[] clauses = criteria.Substring(1, criteria.Length - 2).Split(new[] { "||" }, StringSplitOptions.None);
                records = records.Where(record => clauses.Any(clause => Matches(record, clause)));
            }
            records = records.Skip(int.Parse(parameters["startindex"] ?? "1") - 1);
            if (parameters["limit"] != null)
                records = records.Take(int.Parse(parameters["limit"]));
            return "{" + Quote(form) + ":[" + string.Join(",", records.Select(record => "{" + string.Join(",", record.Select(field => Quote(field.Key) + ":" + Quote(field.Value))) + "}")) + "]}";
        }

        private static bool Matches(Dictionary<string, string> record, string clause)
        {
            Match contains = Regex.Match(clause, @"^(\w+)\.contains\((.*)\)$");
            Match equals = Regex.Match(clause, @"^(\w+)==(.*)$");
            string value;
            decimal number, wanted;
            if (contains.Success)
                return record.TryGetValue(contains.Groups[1].Value, out value) && value.IndexOf(Regex.Replace(contains.Groups[2].Value, @"\\(.)", "$1"), StringComparison.OrdinalIgnoreCase) >= 0;
            return equals.Success && record.TryGetValue(equals.Groups[1].Value, out value)
                && decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number)
                && decimal.TryParse(equals.Groups[2].Value, NumberStyles.Number, CultureInfo.InvariantCulture, out wanted) && number == wanted;
        }

        private static string Quote(string value)
        {
            return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }
}
