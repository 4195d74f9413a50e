/*
 * Runs a ContactsServer for one test and gives helpers that sign in a client and fill the contact
 * list.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CloudContactsAPI;
using CloudContactsServer;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CloudContactsDesktop.Tests
{
	/// <summary>
	/// The stand-in server on a free loopback port, with a directory of 60 EnterpriseCommon and 3
	/// GroupCommon entries; one for each test, so that no test sees another's contacts.
	/// </summary>
	sealed class StandIn : IDisposable
	{
		public const string User = "user";
		/// <summary>
		/// The non-ASCII character means Basic authorization only matches if the client encodes the
		/// credentials as UTF-8, as the server's check does.
		/// </summary>
		public const string Password = "sécret";
		public const string Partner = "partner";
		public readonly string Url;
		private readonly ContactsServer server;
		private readonly string directoryFile = Path.GetTempFileName();

		public StandIn()
		{
			// Binding to port 0 lets the OS choose a free port; the listener is stopped so the
			// server can bind that number.
			var free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			// For example, i = 61 writes "GroupCommon;Entry 61;1061".
			File.WriteAllLines(directoryFile, Enumerable.Range(1, 63)
				.Select(i => (i <= 60 ? "EnterpriseCommon" : "GroupCommon") + ";Entry " + i + ";" + (1000 + i)));
			server = new ContactsServer(port, User, Password, Partner, directoryFile);
			server.Start();
			Url = "http://localhost:" + port + "/";
		}

		public CCServerClientAPI SignedIn()
		{
			var api = new CCServerClientAPI(new Uri(Url));
			Assert.Equal(HttpStatusCode.OK, api.accessToken(User, Password, Partner, contactlistmode.group));
			return api;
		}

		/// <summary>
		/// Names are numbered, so the server never refuses one as a duplicate; each refusal reason
		/// is ignored.
		/// </summary>
		public static void Store(CCServerClientAPI api, int count)
		{
			string reason;
			for (int i = 1; i <= count; i++)
			{
				api.CreateContact(JObject.FromObject(new contact { name = "Contact " + i, phone1 = "" + (2000 + i) }), false, out reason);
			}
		}

		public void Dispose()
		{
			server.Stop();
			File.Delete(directoryFile);
		}
	}
}
