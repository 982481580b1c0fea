using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Npgsql;

namespace Portal.Tests
{
    /// <summary>
    /// A browser-like client of the running portal: keeps cookies, follows redirects and posts a
    /// page's form back with its hidden fields (view state, event validation), as a browser does.
    /// </summary>
    public class PortalClient : IDisposable
    {
        public static readonly string BaseUrl = Environment.GetEnvironmentVariable("PORTAL_URL") ?? "http://127.0.0.1:8080/";
        // Enlist=false: the WCF client (FaxAgentCall) leaves an ambient transaction on the test threads.
        public const string ConnectionString = "Host=127.0.0.1;Port=5432;Database=fxc3;Username=fxc3;Password=fxc3;Enlist=false";

        private readonly HttpClient _http;
        private readonly CookieContainer _cookies;

        public PortalClient() : this(new CookieContainer()) { }

        /// <summary>A second window of the same browser (the same session): a dialog beside its page.</summary>
        public PortalClient(PortalClient window) : this(window._cookies) { }

        private PortalClient(CookieContainer cookies)
        {
            _cookies = cookies;
            _http = new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { BaseAddress = new Uri(BaseUrl) };
            // Named as Chromium names itself, so that the pages render their client-side validation for it.
            _http.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0.0.0 Safari/537.36");
        }

        /// <summary>The address of the last page, and its HTML.</summary>
        public Uri Url { get; private set; }
        public string Html { get; private set; }

        public string Get(string path)
        {
            return Read(_http.GetAsync(path).Result);
        }

        /// <summary>Posts a body with the given headers to a page, as a program (not a form) does; returns the answer's text.</summary>
        public string PostBody(string path, byte[] body, IDictionary<string, string> headers)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, path) { Content = new ByteArrayContent(body) };
            foreach (var h in headers)
                if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            return _http.SendAsync(request).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>A file the site sends (an image, a download), as bytes.</summary>
        public byte[] GetBytes(string path)
        {
            return _http.GetAsync(path).Result.Content.ReadAsByteArrayAsync().Result;
        }

        /// <summary>Posts the last page's form back to it, with the given fields set.</summary>
        public string Post(IDictionary<string, string> fields)
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Value);
            foreach (var f in fields) form[f.Key] = f.Value;
            return Read(_http.PostAsync(Url, new FormUrlEncodedContent(form)).Result);
        }

        /// <summary>
        /// Posts the last page's form back as a browser does: all its fields (<see cref="Fields"/>)
        /// with the given event target and argument (a control's __doPostBack), the given fields set.
        /// </summary>
        public string Post(string target, string argument, IDictionary<string, string> fields = null)
        {
            return Read(_http.PostAsync(Url, new FormUrlEncodedContent(Pairs(Form(target, argument, fields)))).Result);
        }

        /// <summary>As <see cref="Post(string, string, IDictionary{string, string})"/>, sending a file in the given file field.</summary>
        public string PostFile(string target, string argument, IDictionary<string, string> fields, string fileField, string fileName, byte[] bytes)
        {
            var content = new MultipartFormDataContent();
            foreach (var f in Pairs(Form(target, argument, fields))) content.Add(new StringContent(f.Value), f.Key);
            content.Add(new ByteArrayContent(bytes), fileField, fileName);
            return Read(_http.PostAsync(Url, content).Result);
        }

        /// <summary>The fields as posted: a grid's selection "0,1" as one field a row.</summary>
        private static IEnumerable<KeyValuePair<string, string>> Pairs(Dictionary<string, string> form)
        {
            foreach (var f in form)
                foreach (var v in f.Key.EndsWith("$sel") ? f.Value.Split(',') : new[] { f.Value })
                    yield return new KeyValuePair<string, string>(f.Key, v);
        }

        private Dictionary<string, string> Form(string target, string argument, IDictionary<string, string> fields)
        {
            var form = Fields();
            form["__EVENTTARGET"] = target;
            form["__EVENTARGUMENT"] = argument;
            // A field given as null is left out (an unticked box).
            foreach (var f in fields ?? new Dictionary<string, string>()) if (f.Value == null) form.Remove(f.Key); else form[f.Key] = f.Value;
            return form;
        }

        /// <summary>
        /// The fields the last page's form sends: its enabled inputs (checkboxes and radios when
        /// checked, no buttons or files), each select's selected option (else a single select's first) and textareas.
        /// </summary>
        public Dictionary<string, string> Fields()
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, @"<(input|select|textarea)\b([^>]*)>(?:(.*?)</\1>)?", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                var a = Attributes(m.Groups[2].Value);
                string name, type = a.TryGetValue("type", out type) ? type.ToLowerInvariant() : "text", value;
                if (!a.TryGetValue("name", out name) || a.ContainsKey("disabled")) continue;
                var tag = m.Groups[1].Value.ToLowerInvariant();
                if (tag == "textarea") form[name] = HttpUtility.HtmlDecode(Regex.Replace(m.Groups[3].Value, "^\r?\n", ""));
                else if (tag == "select")
                {
                    var options = Regex.Matches(m.Groups[3].Value, @"<option\b([^>]*)>", RegexOptions.IgnoreCase);
                    foreach (Match o in options)
                    {
                        var oa = Attributes(o.Groups[1].Value);
                        if ((!form.ContainsKey(name) && !a.ContainsKey("multiple")) || oa.ContainsKey("selected")) form[name] = oa.TryGetValue("value", out value) ? value : "";
                    }
                }
                else if (type == "checkbox" || type == "radio")
                {
                    // A grid's selection boxes share their name: the ticked rows are kept as "0,1".
                    if (a.ContainsKey("checked")) form[name] = (name.EndsWith("$sel") && form.ContainsKey(name) ? form[name] + "," : string.Empty) + (a.TryGetValue("value", out value) ? value : "on");
                }
                else if (type != "submit" && type != "button" && type != "image" && type != "file" && type != "reset")
                    form[name] = a.TryGetValue("value", out value) ? value : "";
            }
            return form;
        }

        private static Dictionary<string, string> Attributes(string tag)
        {
            var a = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match m in Regex.Matches(tag, @"([\w:$.-]+)(?:\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+)))?"))
                a[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value);
            return a;
        }

        public string SignIn(string userName, string password)
        {
            Get("Login.aspx");
            return Post(new Dictionary<string, string> { { "txtUserName", userName }, { "txtPassword", password }, { "btnLogin", "Sign in" } });
        }

        private string Read(HttpResponseMessage response)
        {
            Url = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            Assert500Free(response);
            return Html;
        }

        private void Assert500Free(HttpResponseMessage response)
        {
            if (response.StatusCode == HttpStatusCode.InternalServerError)
                throw new InvalidOperationException("Server error at " + Url + ": " + Regex.Replace(Html, "<[^>]+>", " "));
        }

        /// <summary>Runs SQL on the portal's database (test data); values as parameters.</summary>
        public static void Sql(string sql, params object[] values)
        {
            using (var conn = new NpgsqlConnection(ConnectionString))
            using (var cmd = new NpgsqlCommand(sql, conn))
            {
                foreach (var v in values) cmd.Parameters.Add(new NpgsqlParameter { Value = v });
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>A new user of the domain (no usable password); its ID.</summary>
        public static long NewUser(string name, long domain = 1)
        {
            return long.Parse(Query("INSERT INTO dbo.fxtb_Users (xDomainID, xUserName, xPassword) VALUES ($1, $2, 'x') RETURNING xUserID", domain, name));
        }

        /// <summary>The first row of a query, its columns joined by "|" (null when there is none).</summary>
        public static string Query(string sql, params object[] values)
        {
            using (var conn = new NpgsqlConnection(ConnectionString))
            using (var cmd = new NpgsqlCommand(sql, conn))
            {
                foreach (var v in values) cmd.Parameters.Add(new NpgsqlParameter { Value = v });
                conn.Open();
                using (var r = cmd.ExecuteReader())
                {
                    if (!r.Read()) return null;
                    var cols = new string[r.FieldCount];
                    for (int i = 0; i < cols.Length; i++) cols[i] = Convert.ToString(r.GetValue(i));
                    return string.Join("|", cols);
                }
            }
        }

        public void Dispose()
        {
            _http.Dispose();
        }
    }
}
