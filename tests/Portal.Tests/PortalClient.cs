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
        public const string ConnectionString = "Host=127.0.0.1;Port=5432;Database=fxc3;Username=fxc3;Password=fxc3";

        private readonly HttpClient _http;

        public PortalClient()
        {
            _http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(BaseUrl) };
        }

        /// <summary>The address of the last page, and its HTML.</summary>
        public Uri Url { get; private set; }
        public string Html { get; private set; }

        public string Get(string path)
        {
            return Read(_http.GetAsync(path).Result);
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

        public void Dispose()
        {
            _http.Dispose();
        }
    }
}
