/*
 * Exercises CCServerClientAPI and BWXSIClient against a StandIn server at standIn.Url, checking
 * status codes, Resources messages and the contacts stored. StandIn.SignedIn gives a client that
 * already holds a token. StandIn.Store fills the server with numbered contacts, so each test
 * starts from a known count. One test instead opens a raw TCP listener that reads a request and
 * closes without answering.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CloudContactsAPI;
using CloudContactsDesktop.Properties;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CloudContactsDesktop.Tests
{
	public class ApiTests
	{
		[Fact]
		public void SignInIsNeededAndChecksThePassword()
		{
			using (var standIn = new StandIn())
			{
				string text;
				// Once signed in, an empty store answers NotFound, which tells it apart from the
				// Unauthorized of a client with no token.
				Assert.Equal(HttpStatusCode.NotFound, standIn.SignedIn().Contact(1, out text));
				var api = new CCServerClientAPI(new Uri(standIn.Url));
				Assert.Equal(HttpStatusCode.Unauthorized, api.accessToken(StandIn.User, "wrong", StandIn.Partner, contactlistmode.group));
				// After the failed sign-in this client holds no valid token, so reads are refused.
				Assert.Equal(HttpStatusCode.Unauthorized, api.Contact(1, out text));
			}
		}

		[Fact]
		public void CreateSendsUtf8AndRefusesTheSameNameTwice()
		{
			using (var standIn = new StandIn())
			{
				var api = standIn.SignedIn();
				string reason, text;
				// Non-ASCII text checks that the body is sent and read back as UTF-8.
				var zoe = JObject.FromObject(new contact { name = "Zoë 李", address = "北京" });
				Assert.Equal(HttpStatusCode.OK, api.CreateContact(zoe, false, out reason));
				Assert.Equal(Resources.api_created, reason);
				// The second create carries the same name, which the server refuses with Conflict.
				Assert.Equal(HttpStatusCode.Conflict, api.CreateContact(zoe, false, out reason));
				Assert.Equal(Resources.api_reasonAlreadyexists, reason);
				// The first contact created gets id 1.
				api.Contact(1, out text);
				Assert.Equal("Zoë 李", (string)JObject.Parse(text)["name"]);
				Assert.Equal("北京", (string)JObject.Parse(text)["address"]);
			}
		}

		[Fact]
		public async Task CreateWithNoResponseGivesResponseIsNull()
		{
			// Port 0 lets the system pick a free port, which is read back from LocalEndpoint
			// below.
			var closer = new TcpListener(IPAddress.Loopback, 0);
			closer.Start();
			var closing = Task.Run(() =>
			{
				using (var client = closer.AcceptTcpClient())
				{
					// Reads the whole request, its "{}" body last, gives the client time to wait for the answer,
					// and closes with none.
					var buffer = new byte[4096];
					string request = "";
					int read;
					while (!request.EndsWith("{}") && (read = client.GetStream().Read(buffer, 0, buffer.Length)) > 0) request += Encoding.UTF8.GetString(buffer, 0, read);
					Thread.Sleep(1000);
				}
			});
			var api = new CCServerClientAPI(new Uri("http://localhost:" + ((IPEndPoint)closer.LocalEndpoint).Port + "/"));
			string reason;
			// The connection closes with no response, which the client turns into
			// ExpectationFailed with api_responseIsNull.
			Assert.Equal(HttpStatusCode.ExpectationFailed, api.CreateContact(new JObject(), false, out reason));
			Assert.Equal(Resources.api_responseIsNull, reason);
			// Awaiting the task lets the listener thread finish before the listener stops.
			await closing;
			closer.Stop();
		}

		[Fact]
		public void ListPagesAndShowFindsOneContact()
		{
			using (var standIn = new StandIn())
			{
				var api = standIn.SignedIn();
				StandIn.Store(api, 5);
				RootObject results;
				string text;
				// With the arguments 2 and 1, Contacts returns two contacts: the second and third
				// of the five stored.
				Assert.Equal(2, api.Contacts(out results, 2, 1));
				Assert.Equal(new[] { "Contact 2", "Contact 3" }, results.data.Select(c => c.name));
				Assert.Equal(HttpStatusCode.OK, api.Contact(4, out text));
				Assert.Equal("Contact 4", (string)JObject.Parse(text)["name"]);
				Assert.Equal(HttpStatusCode.NotFound, api.Contact(99, out text));
				// An unknown id gives NotFound with an empty JSON object as the text.
				Assert.Equal("{}", text);
			}
		}

		[Fact]
		public void DeleteRemovesTheContact()
		{
			using (var standIn = new StandIn())
			{
				var api = standIn.SignedIn();
				StandIn.Store(api, 2);
				string text;
				Assert.Equal(HttpStatusCode.OK, api.Delete(1));
				Assert.Equal(HttpStatusCode.NotFound, api.Contact(1, out text));
				Assert.Equal(HttpStatusCode.NotFound, api.Delete(1));
			}
		}

		[Fact]
		public void PurgeDeletesEveryPage()
		{
			using (var standIn = new StandIn())
			{
				var api = standIn.SignedIn();
				// 205 contacts need two pages of 200, so purge must go past the first page.
				StandIn.Store(api, 205);
				var log = new List<string>();
				RootObject results;
				Assert.Equal(HttpStatusCode.OK, api.Purge(log.Add));
				Assert.Equal(0, api.Contacts(out results));
				Assert.Equal(Resources.api_purge_complete, log.Last());
				log.Clear();
				// A client that never signed in fails and never logs the completion message.
				Assert.Equal(HttpStatusCode.ExpectationFailed, new CCServerClientAPI(new Uri(standIn.Url)).Purge(log.Add));
				Assert.DoesNotContain(Resources.api_purge_complete, log);
			}
		}

		[Fact]
		public void ExportWritesOneLinePerContactAcrossPages()
		{
			using (var standIn = new StandIn())
			{
				var api = standIn.SignedIn();
				StandIn.Store(api, 205);
				var file = Path.GetTempFileName();
				Assert.Equal(HttpStatusCode.OK, api.ExportCSV(file, s => { }));
				// Store gives contact i the id i, the name "Contact i" and phone1 2000 + i;
				// contact 7, for example, has phone 2007.
				var expected = Enumerable.Range(1, 205).Select(i => new contact { id = "" + i, name = "Contact " + i, phone1 = "" + (2000 + i) }.CSV(';'));
				Assert.Equal(expected, File.ReadAllLines(file));
				File.Delete(file);
				// The server stops after the first page: nothing is written and the export fails.
				Assert.Equal(HttpStatusCode.ExpectationFailed, api.ExportCSV(file, s => { if (s == string.Format(Resources.api_foundcount, 200)) standIn.Dispose(); }));
				Assert.False(File.Exists(file));
			}
		}

		[Fact]
		public void DirectoryReadsEveryPageAndChecksCredentials()
		{
			using (var standIn = new StandIn())
			{
				var enterprise = new RootObject();
				var group = new RootObject();
				var xsi = new BWXSIClient(standIn.Url, "com.broadsoft.xsi-actions", StandIn.User, StandIn.Password);
				// 60 enterprise entries, each tagged with the directory name as its contact type.
				Assert.Equal(60, xsi.GetDirectory(BWXSIClient.EntCommon, enterprise, s => { }));
				Assert.Equal(Enumerable.Range(1, 60).Select(i => "Entry " + i), enterprise.data.Select(c => c.name));
				Assert.All(enterprise.data, c => Assert.Equal(BWXSIClient.EntCommon, c.contact_type));
				Assert.Equal(3, xsi.GetDirectory(BWXSIClient.GrpCommon, group, s => { }));
				Assert.Equal(new[] { "1061", "1062", "1063" }, group.data.Select(c => c.phone1));
				Assert.All(group.data, c => Assert.Equal(BWXSIClient.GrpCommon, c.contact_type));
				// Reusing enterprise returns 120, not 60, because the count includes the 60
				// entries it already held.
				Assert.Equal(120, xsi.GetDirectory(BWXSIClient.EntCommon, enterprise, s => { }));
				var wrong = new BWXSIClient(standIn.Url, "com.broadsoft.xsi-actions", StandIn.User, "wrong");
				// Wrong credentials give no entries rather than an exception.
				Assert.Equal(0, wrong.GetDirectory(BWXSIClient.EntCommon, new RootObject(), s => { }));
			}
		}
	}
}
