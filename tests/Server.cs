using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Welririx.CDR.Use.Tests
{
	/// <summary>
	/// Starts the program with the README's start command on a free port and a database of its own,
	/// and stops it at the end of the run.
	/// </summary>
	public sealed class Server : IDisposable
	{
		private readonly Process m_Process;
		public string Root { get; private set; }
		public string DbFile { get; private set; }

		public static string RepoRoot
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				while (!File.Exists(Path.Combine(dir, "start.sh"))) dir = Path.GetDirectoryName(dir);
				return dir;
			}
		}

		public Server()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string name = "test-" + Guid.NewGuid().ToString("N") + ".db";
			DbFile = Path.Combine(RepoRoot, "src", "App_Data", name);
			ProcessStartInfo info = new ProcessStartInfo("bash", "start.sh")
			{
				WorkingDirectory = RepoRoot,
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			info.EnvironmentVariables["PORT"] = port.ToString();
			info.EnvironmentVariables["FCGI_PORT"] = (port < 60000 ? port + 1 : port - 1).ToString();
			info.EnvironmentVariables["WELRIRIX_DB"] = name;
			m_Process = Process.Start(info);
			string line;
			while ((line = m_Process.StandardOutput.ReadLine()) != null && !line.StartsWith("Shell: ")) { }
			if (line == null) throw new InvalidOperationException("The program did not start: " + m_Process.StandardError.ReadToEnd());
			Root = "http://127.0.0.1:" + port;
		}

		/// <summary>The first value of a query on the program's database.</summary>
		public string Scalar(string sql)
		{
			using (Mono.Data.Sqlite.SqliteConnection cn = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + DbFile + ";Version=3;"))
			{
				cn.Open();
				using (Mono.Data.Sqlite.SqliteCommand cmd = cn.CreateCommand())
				{
					cmd.CommandText = sql;
					object v = cmd.ExecuteScalar();
					return v == null || v is DBNull ? null : Convert.ToString(v);
				}
			}
		}

		public void Dispose()
		{
			Process.Start("kill", "-TERM " + m_Process.Id).WaitForExit();
			m_Process.WaitForExit(20000);
			if (File.Exists(DbFile)) File.Delete(DbFile);
		}
	}

	/// <summary>Form values to post.</summary>
	public static class Form
	{
		public static Dictionary<string, string> Values(params string[] pairs)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
			return d;
		}
	}

	[CollectionDefinition("server")]
	public class ServerCollection : ICollectionFixture<Server> { }

	/// <summary>A page the browser shows: its address, its HTML and its form's values.</summary>
	public class Page
	{
		private readonly Browser m_Browser;
		public Uri Url { get; private set; }
		public string Html { get; private set; }

		internal Page(Browser browser, Uri url, string html) { m_Browser = browser; Url = url; Html = html; }

		private static string Attr(string tag, string name)
		{
			Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
			return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
		}

		/// <summary>The values the form would post.</summary>
		public List<KeyValuePair<string, string>> Fields()
		{
			List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
			foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
			{
				string name = Attr(m.Value, "name"), type = Attr(m.Value, "type") ?? "text";
				if (name == null || type == "button" || type == "submit") continue;
				if ((type == "checkbox" || type == "radio") && !m.Value.Contains("checked")) continue;
				fields.Add(new KeyValuePair<string, string>(name, Attr(m.Value, "value") ?? ""));
			}
			foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>([^<]*)</textarea>"))
			{
				fields.Add(new KeyValuePair<string, string>(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'))));
			}
			return fields;
		}

		/// <summary>The value of the input with this id.</summary>
		public string Value(string id)
		{
			Match m = Regex.Match(Html, "<input[^>]*id=\"(?:[^\"]*_)?" + id + "\"[^>]*>");
			return m.Success ? Attr(m.Value, "value") ?? "" : null;
		}

		public bool Has(string text) { return Html.Contains(WebUtility.HtmlEncode(text)); }

		/// <summary>The texts of the message boxes and validation messages shown.</summary>
		public List<string> Messages()
		{
			return Regex.Matches(Html, "class=\"(?:msgbox[^\"]*|validation)\"[^>]*>([^<]*)<").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();
		}

		/// <summary>The name a control with this id posts under.</summary>
		public string Name(string id)
		{
			Match m = Regex.Match(Html, "name=\"([^\"]*)\"[^>]*id=\"(?:[^\"]*_)?" + id + "\"");
			if (!m.Success) m = Regex.Match(Html, "__doPostBack\\('([^']*\\$)?" + id + "'");
			return m.Success ? m.Groups[1].Value + (m.Value.StartsWith("__") ? id : "") : id;
		}

		/// <summary>The form field that selects the rows of a grid with these keys ("a|b" for several).</summary>
		public KeyValuePair<string, string> Select(string gridId, params string[] keys)
		{
			List<string> rows = Rows(gridId);
			Match m = Regex.Match(Html, "name=\"([^\"]*" + gridId + "\\$sel)\"");
			return new KeyValuePair<string, string>(m.Groups[1].Value, string.Join("|", keys.Select(k => rows.IndexOf(k).ToString())));
		}

		/// <summary>The keys of a grid's rows, in order.</summary>
		public List<string> Rows(string gridId)
		{
			Match table = Regex.Match(Html, "<table id=\"(?:[^\"]*_)?" + gridId + "\".*?</table>", RegexOptions.Singleline);
			return Regex.Matches(table.Value, "data-key=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
		}

		/// <summary>Posts the form as __doPostBack(target, argument) would, with some values changed;
		/// a value of null leaves the field out (an unchecked box).</summary>
		public Page Post(string target, string argument = "", Dictionary<string, string> values = null)
		{
			Dictionary<string, string> set = values ?? new Dictionary<string, string>();
			List<KeyValuePair<string, string>> fields = Fields().Where(f => !set.ContainsKey(f.Key) && f.Key != "__EVENTTARGET" && f.Key != "__EVENTARGUMENT").ToList();
			foreach (KeyValuePair<string, string> v in set.Where(v => v.Value != null))
			{
				foreach (string one in v.Key.EndsWith("$sel") ? v.Value.Split('|') : new[] { v.Value }) fields.Add(new KeyValuePair<string, string>(v.Key, one));
			}
			fields.Add(new KeyValuePair<string, string>("__EVENTTARGET", target));
			fields.Add(new KeyValuePair<string, string>("__EVENTARGUMENT", argument));
			string action = Attr(Regex.Match(Html, "<form[^>]*>").Value, "action");
			return m_Browser.Send(new Uri(Url, action), new FormUrlEncodedContent(fields));
		}
	}

	/// <summary>A browser with its own session: follows redirects, keeps cookies.</summary>
	public class Browser
	{
		private readonly HttpClient m_Client;
		private readonly string m_Root;

		public Browser(Server server)
		{
			m_Root = server.Root;
			m_Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });
			m_Client.Timeout = TimeSpan.FromMinutes(3);
		}

		public Page Get(string path) { return Send(new Uri(m_Root + path), null); }

		/// <summary>Starts an applet through the shell as a user.</summary>
		public Page Start(string applet, string key = null, string user = "JSMITH", string extra = "")
		{
			return Get("/Shell.axd?applet=Welririx.CDR.Use." + applet + (key == null ? "" : "&key=" + key) + "&user=" + user + extra);
		}

		internal Page Send(Uri url, HttpContent content)
		{
			HttpResponseMessage r = content == null ? m_Client.GetAsync(url).Result : m_Client.PostAsync(url, content).Result;
			string html = r.Content.ReadAsStringAsync().Result;
			Assert.True(r.IsSuccessStatusCode, url + ": " + (int)r.StatusCode + " " + html);
			return new Page(this, r.RequestMessage.RequestUri, html);
		}
	}
}
