// A stand-in, not the real thing: a small server that plays the Cloud Contacts REST server and the
// XSI shared phone directory server on loopback, so that CloudContactsDesktop can be run and tested
// on one machine. Contacts are kept in memory; directory entries come from a file of
// Directory;Name;Number lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudContactsServer
{
	public class ContactsServer
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly string username;
		private readonly string password;
		private readonly string partner;
		private readonly string[][] directory;
		private readonly List<JObject> contacts = new List<JObject>();
		private readonly HashSet<string> tokens = new HashSet<string>();
		private int nextId = 1;

		public ContactsServer(int port, string username, string password, string partner, string directoryFile)
		{
			listener.Prefixes.Add("http://localhost:" + port + "/");
			this.username = username;
			this.password = password;
			this.partner = partner;
			directory = File.ReadAllLines(directoryFile).Where(l => l.Trim() != "").Select(l => l.Split(';')).ToArray();
		}

		public static void Main(string[] args)
		{
			new ContactsServer(int.Parse(args[0]), args[1], args[2], args[3], args[4]).Start();
			Console.WriteLine("Serving http://localhost:" + args[0] + "/ until stopped.");
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start()
		{
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				var request = context.Request;
				string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
				var segments = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
				int status = 200;
				string type = "application/json";
				string answer;
				try
				{
					if (segments.Length >= 5 && segments[segments.Length - 5] == "v2.0" && segments[segments.Length - 4] == "user"
						&& segments[segments.Length - 2] == "directories")
					{
						type = "application/xml";
						answer = Directory(request, segments[segments.Length - 3], segments[segments.Length - 1], ref status);
					}
					else
					{
						answer = Api(request, segments, body, ref status);
					}
				}
				catch (Exception ex)
				{
					status = 400;
					answer = Error(ex.Message);
				}
				var bytes = Encoding.UTF8.GetBytes(answer);
				context.Response.StatusCode = status;
				context.Response.ContentType = type + "; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		private static string Error(string text)
		{
			return new JObject(new JProperty("errors", new JArray(text))).ToString();
		}

		private string Api(HttpListenerRequest request, string[] segments, string body, ref int status)
		{
			string path = string.Join("/", segments);
			if (path == "api/v1/access_token" && request.HttpMethod == "POST")
			{
				var login = JObject.Parse(body);
				if ((string)login["username"] != username || (string)login["password"] != password || (string)login["partner"] != partner)
				{
					status = 401;
					return Error("invalid credentials");
				}
				string token = Guid.NewGuid().ToString("N");
				tokens.Add(token);
				return new JObject(new JProperty("access_token", token)).ToString();
			}
			string authorization = request.Headers["Authorization"] ?? "";
			if (!authorization.StartsWith("Bearer ") || !tokens.Contains(authorization.Substring(7)))
			{
				status = 401;
				return Error("not signed in");
			}
			if (path == "api/v1/contacts" && request.HttpMethod == "GET")
			{
				int skip = int.Parse(request.QueryString["skip"] ?? "0");
				int limit = int.Parse(request.QueryString["limit"] ?? "200");
				return new JObject(new JProperty("errors", new JArray()), new JProperty("data", new JArray(contacts.Skip(skip).Take(limit)))).ToString();
			}
			if (path == "api/v1/contacts" && request.HttpMethod == "POST")
			{
				var contact = JObject.Parse(body);
				if (contacts.Any(c => (string)c["name"] == (string)contact["name"]))
				{
					status = 409;
					return Error("contact already exists");
				}
				contact["id"] = (nextId++).ToString();
				contacts.Add(contact);
				return contact.ToString();
			}
			var found = segments.Length == 4 && path.StartsWith("api/v1/contacts/") ? contacts.FirstOrDefault(c => (string)c["id"] == segments[3]) : null;
			if (found == null)
			{
				status = 404;
				return Error("not found");
			}
			if (request.HttpMethod == "DELETE")
			{
				contacts.Remove(found);
				return "{}";
			}
			return found.ToString(Formatting.None);
		}

		private string Directory(HttpListenerRequest request, string user, string name, ref int status)
		{
			string authorization = request.Headers["Authorization"] ?? "";
			if (user != username || authorization != "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password)))
			{
				status = 401;
				return "<ErrorInfo><summary>not authorized</summary></ErrorInfo>";
			}
			if (name != "EnterpriseCommon" && name != "GroupCommon")
			{
				status = 404;
				return "<ErrorInfo><summary>no such directory</summary></ErrorInfo>";
			}
			int start = int.Parse(request.QueryString["start"] ?? "1");
			int results = int.Parse(request.QueryString["results"] ?? "50");
			var entries = directory.Where(e => e[0] == name).ToList();
			var page = entries.Skip(start - 1).Take(results)
				.Select(e => new XElement("commonPhoneEntry", new XElement("name", e[1]), new XElement("number", e[2]))).ToList();
			return new XElement(name, new XElement("totalAvailableRecords", entries.Count), new XElement("numberOfRecords", page.Count),
				new XElement("startIndex", start), page).ToString();
		}
	}
}
