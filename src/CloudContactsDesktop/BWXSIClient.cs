/*
 * Pulls phone directory entries page by page over HTTP GET and appends them to a shared contact
 * list. GetDirectory builds each page URL, XsiRequest fetches and parses the XML, and
 * ProcessResponse adds the entries and decides whether another page is needed. Every request
 * reuses one Basic credential header and one cookie container. Progress and errors go to the
 * caller's callback as strings from the resource table.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using CloudContactsAPI;
using CloudContactsDesktop.Properties;

using System.Resources;

namespace CloudContactsDesktop
{
	class BWXSIClient
	{
		private delegate void loggingCallback(string text);
		private static ResourceManager _rm = Properties.Resources.ResourceManager;
		public static string EntCommon = "EnterpriseCommon";
		public static string GrpCommon = "GroupCommon";
		private readonly string server;
		private readonly string username;
		private readonly string pass;
		private readonly string xsiactions;
		private readonly string m_Cred;
		private HttpWebRequest wReq;
		private CookieContainer m_Cookies;

		public BWXSIClient(string server, string XsiActions, string username, string pass)
		{
			this.server = server;
			this.username = username;
			this.pass = pass;
			this.xsiactions = XsiActions;
			// Base64 of "username:pass" in UTF-8, as HTTP Basic authentication expects; it is
			// built once and reused on every request.
			this.m_Cred = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + pass));
			this.m_Cookies = new System.Net.CookieContainer();
		}

		public int GetDirectory(string directory, RootObject contactList, Action<string> callback)
		{
			try
			{
				callback(String.Format(_rm.GetString("BWXSI_startretrieval"), directory));

				int start = 1;
				// These are the entries already in the list before this directory. ProcessResponse
				// subtracts them so that only this directory's additions count against the server
				// total.
				int held = contactList.data.Count;
				int records = 50;

				const string urlSkeleton = "{0}/{1}/v2.0/user/{2}/directories/{3}?start={4}&results={5}";
				var str = String.Format(urlSkeleton, server, xsiactions, username, directory, start, records);

				XmlDocument response = XsiRequest(str);
				if (response == null)
				{
					return 0;
				}

				bool cont = true;
				while (response != null && cont == true)
				{
					//process response
					cont = ProcessResponse(directory, response, contactList, held);
					if (cont == true)
					{
						start += records;
						// For example, after the first page start becomes 51, and the message
						// shows 51 to 100.
						callback(String.Format(_rm.GetString("BWXSI_retrieving"), start, start + records - 1));
						str = String.Format(urlSkeleton, server, xsiactions, username, directory, start, records);
						response = XsiRequest(str);
					}
				}

				callback(String.Format(_rm.GetString("BWXSI_total"), contactList.data.Count));
				// Returns the whole list size, including entries held before this call, not just
				// this directory's entries.
				return contactList.data.Count;
			}
			catch (Exception ex)
			{
				// Any other exception, such as an XML parse failure in XsiRequest, is reported
				// here and the method returns 0.
				callback(_rm.GetString("ExceptionInformation") + ex.Message);
			}
			return 0;
		}

		/// <summary>
		/// Reads the first element with the given tag as an integer. It falls back to defaultreturn
		/// when the tag is absent or not numeric.
		/// </summary>
		private int GetIntvalue(XmlDocument response, string tagName, int defaultreturn)
		{
			int value = 0;
			var node = response.GetElementsByTagName(tagName);

			if (node != null && node.Count > 0)
			{
				//there is a node with that tag
				if (Int32.TryParse(node[0].InnerText, out value) == false)
				{
					//not an integer value
					return defaultreturn;
				}
				return value;
			}
			//no node, hence probably no records
			return defaultreturn;
		}

		/// <summary>
		/// Entries from any directory other than EntCommon are tagged GrpCommon. held is the number of
		/// entries contactList held before this directory's first page.
		/// </summary>
		private bool ProcessResponse(string directory, XmlDocument response, RootObject contactList, int held)
		{
			var totalAvailable = GetIntvalue(response, "totalAvailableRecords", 0);
			var returned = GetIntvalue(response, "numberOfRecords", 0);

			if (directory == EntCommon)
			{
				foreach (XmlNode entry in response.GetElementsByTagName("commonPhoneEntry"))
				{
					var c = new contact();
					c.name = entry["name"].InnerText;
					c.contact_type = EntCommon;
					c.phone1 = entry["number"].InnerText;
					contactList.data.Add(c);
				}
			}
			else
			{
				foreach (XmlNode entry in response.GetElementsByTagName("commonPhoneEntry"))
				{
					var c = new contact();
					c.name = entry["name"].InnerText;
					c.contact_type = GrpCommon;
					c.phone1 = entry["number"].InnerText;
					contactList.data.Add(c);
				}
			}
			// Continues while this directory has added fewer entries than the server's total. With
			// held 10 and total 120, a list of 60 gives 70 and continues; a list of 130 gives 0
			// and stops.
			return (totalAvailable - (contactList.data.Count - held)) > 0;
		}

		private XmlDocument XsiRequest(string URL)
		{
			try
			{
				wReq = WebRequest.Create(URL) as HttpWebRequest;

				wReq.Method = "GET";
				wReq.Headers.Add("UserAgent", "CC Desktop Utility");
				wReq.Headers.Add("AllowAutoRedirect", "false");

				wReq.CookieContainer = m_Cookies;
				wReq.Headers.Add("Authorization", m_Cred);
				wReq.ContentType = "application/xml; charset=UTF-8";

				WebResponse r = wReq.GetResponse();
				if (r == null)
				{
					r.Close();
					return null;
				}
				using (r)
				{
					var reader = new StreamReader(r.GetResponseStream(), Encoding.UTF8);
					string text = reader.ReadToEnd();
					r.Close();
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(text);
					return doc;
				}
			}
			catch (WebException)
			{
				// Network and HTTP status failures become null, which ends GetDirectory's paging
				// loop.
				return null;
			}
			finally
			{
				wReq = null;
			}
		}
	}
}
