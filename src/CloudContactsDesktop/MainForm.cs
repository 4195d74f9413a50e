/*
 * Builds a desktop window that signs in to a Cloud Contacts server with the typed connection
 * fields and runs one job per button: list, show, delete, purge, CSV export, template, CSV upload
 * and directory upload. Every job signs in again through SignIn, which reads the fields through
 * ConnectionSettings and saves them to Settings only after a successful sign-in. Jobs report
 * through Log, which both API clients also receive as a progress callback. Any exception a job
 * throws becomes a log line instead of leaving the window.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using CloudContactsAPI;
using CloudContactsDesktop.Properties;
using CloudContactsUploader;
using Newtonsoft.Json.Linq;

namespace CloudContactsDesktop
{
	/// <summary>
	/// The main window: the connection fields, a button for each job and a log that every message
	/// and every client callback writes to, a line each.
	/// </summary>
	class MainForm : Form
	{
		/// <summary>
		/// Three columns: a label, then a field that spans the other two, except the CSV file box,
		/// which spans one so the Browse button fits beside it.
		/// </summary>
		private readonly TableLayoutPanel fields = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 3 };
		private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
		internal readonly TextBox server = new TextBox();
		internal readonly TextBox partner = new TextBox();
		internal readonly TextBox username = new TextBox();
		internal readonly TextBox password = new TextBox { UseSystemPasswordChar = true };
		internal readonly ComboBox mode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		internal readonly TextBox contactId = new TextBox();
		internal readonly TextBox csvFile = new TextBox();
		internal readonly TextBox xsiServer = new TextBox();
		internal readonly TextBox xsiActions = new TextBox();
		internal readonly ComboBox directory = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		internal readonly TextBox log = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };

		public MainForm()
		{
			Text = Resources.AppName;
			Width = 720;
			Height = 640;
			// The items are the enum's own names, so SignIn can turn the selected text back into a
			// contactlistmode with Enum.Parse.
			mode.Items.AddRange(Enum.GetNames(typeof(contactlistmode)));
			directory.Items.AddRange(new object[] { BWXSIClient.EntCommon, BWXSIClient.GrpCommon });
			directory.SelectedIndex = 0;
			server.Text = Settings.Default.CloudContactsServer;
			partner.Text = Settings.Default.Partner;
			username.Text = Settings.Default.Username;
			// If the saved mode is not one of the names, no item is selected and mode.Text stays
			// empty, so the Enum.Parse in SignIn throws and the button handler logs it.
			mode.SelectedItem = Settings.Default.mode;
			AddField("Cloud Contacts server", server);
			AddField("Partner", partner);
			AddField("Username", username);
			AddField("Password", password);
			AddField("Mode", mode);
			AddField("Contact id", contactId);
			AddField("CSV file", csvFile);
			var browse = new Button { Text = "Browse...", AutoSize = true };
			browse.Click += (s, e) => Browse();
			fields.Controls.Add(browse);
			AddField("XSI server", xsiServer);
			AddField("XSI actions", xsiActions);
			AddField("Directory", directory);
			AddButton("Check credentials", () => SignIn());
			AddButton("List", ListContacts);
			AddButton("Show", ShowContact);
			AddButton("Delete", DeleteContact);
			AddButton("Purge", Purge);
			AddButton("Export CSV", Export);
			AddButton("CSV template", Template);
			AddButton("Upload CSV", UploadCsv);
			AddButton("Upload directory", UploadDirectory);
			// Docked controls are laid out from the last added to the first, so fields take the
			// top, buttons go below them and the log fills what is left.
			Controls.Add(log);
			Controls.Add(buttons);
			Controls.Add(fields);
		}

		private void AddField(string label, Control field)
		{
			field.Width = 400;
			fields.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
			fields.Controls.Add(field);
			fields.SetColumnSpan(field, field == csvFile ? 1 : 2);
		}

		private void AddButton(string text, Action job)
		{
			var button = new Button { Text = text, AutoSize = true };
			// Every job runs inside this handler, so an exception, such as a bad server address or
			// an unreadable file, becomes one log line and the window stays usable.
			button.Click += (s, e) =>
			{
				try
				{
					job();
				}
				catch (Exception ex)
				{
					Log(Resources.ExceptionInformation + ex.Message);
				}
			};
			buttons.Controls.Add(button);
		}

		internal void Log(string text)
		{
			log.AppendText(text + Environment.NewLine);
		}

		private SPsettings ConnectionSettings()
		{
			// Server and XSI values are trimmed; the partner is passed as typed.
			return new SPsettings(server.Text.Trim(), partner.Text, mode.Text, xsiServer.Text.Trim(), xsiActions.Text.Trim());
		}

		/// <summary>
		/// Signs in to the Cloud Contacts server; returns null, with the reason in the log, when it fails.
		/// </summary>
		internal CCServerClientAPI SignIn()
		{
			var settings = ConnectionSettings();
			// The check runs on the trimmed address, so one of only spaces counts as blank; an
			// address that is not a valid absolute URI makes new Uri throw, which the button
			// handler logs.
			if (settings.CCserver == "")
			{
				Log(Resources.Serveraddresscannotbeblank);
				return null;
			}
			var api = new CCServerClientAPI(new Uri(settings.CCserver));
			var status = api.accessToken(username.Text, password.Text, settings.CCpartner,
				(contactlistmode)Enum.Parse(typeof(contactlistmode), settings.CCmode));
			if (status != HttpStatusCode.OK)
			{
				Log(Resources.FailedCredentialsString + status);
				return null;
			}
			Log(Resources.CredentialsSuccessString);
			// Only a successful sign-in is saved, and the password is never written to settings.
			Settings.Default.CloudContactsServer = settings.CCserver;
			Settings.Default.Partner = settings.CCpartner;
			Settings.Default.Username = username.Text;
			Settings.Default.mode = settings.CCmode;
			Settings.Default.Save();
			return api;
		}

		private void Browse()
		{
			using (var dialog = new OpenFileDialog { CheckFileExists = false })
			{
				if (dialog.ShowDialog() == DialogResult.OK) csvFile.Text = dialog.FileName;
			}
		}

		private void ListContacts()
		{
			var api = SignIn();
			if (api == null) return;
			RootObject results;
			int count = api.Contacts(out results);
			// The count returned by Contacts bounds the loop, and each contact is logged as one
			// semicolon-separated line.
			for (int i = 0; i < count; i++) Log(results.data[i].CSV(';'));
			Log(string.Format(Resources.api_foundcount, count));
		}

		/// <summary>
		/// The contact id as a whole number, or null, with the reason in the log, when it is not one.
		/// </summary>
		private int? ContactId()
		{
			int id;
			// Any text int.TryParse accepts passes, negative numbers included; blank or
			// non-numeric text is refused.
			if (int.TryParse(contactId.Text, out id)) return id;
			Log(Resources.ErrorithfieldString + "Contact id");
			return null;
		}

		private void ShowContact()
		{
			var id = ContactId();
			// A bad id stops the job before any sign-in, and the single null check then covers
			// both failures.
			var api = id == null ? null : SignIn();
			if (api == null) return;
			string text;
			var status = api.Contact(id.Value, out text);
			Log(status == HttpStatusCode.OK ? text : status + " " + text);
		}

		private void DeleteContact()
		{
			var id = ContactId();
			var api = id == null ? null : SignIn();
			if (api == null) return;
			Log(api.Delete(id.Value).ToString());
		}

		private void Purge()
		{
			var api = SignIn();
			if (api == null) return;
			// The confirmation comes after sign-in, so bad credentials are reported without asking
			// first.
			if (MessageBox.Show(Resources.AreYouSurePurge, Resources.AppName, MessageBoxButtons.YesNo) != DialogResult.Yes) return;
			// Purge writes its own progress through Log; only a non-OK status adds a line here.
			var status = api.Purge(Log);
			if (status != HttpStatusCode.OK) Log(Resources.ResultsString + status);
		}

		private void Export()
		{
			var api = SignIn();
			if (api == null) return;
			var status = api.ExportCSV(csvFile.Text, Log);
			Log(status == HttpStatusCode.OK ? Resources.exportfinished : Resources.ResultsString + status);
		}

		internal void Template()
		{
			// The template goes to the path in the CSV file box; a false result is reported as a
			// failure to open that file.
			Log(CCServerClientAPI.GenerateCSVImportTemplate(csvFile.Text) ? Resources.templatecreatedmessage : Resources.ErroropeningFileString + csvFile.Text);
		}

		/// <summary>
		/// Uploads every line of the CSV file, in the import template's column order, whose first
		/// column is a whole number; other lines, such as the template's two heading rows, are skipped.
		/// </summary>
		internal void UploadCsv()
		{
			// Both file checks run before SignIn, so a missing file costs no request to the
			// server.
			if (csvFile.Text == "")
			{
				Log(Resources.NoCSVfilehasbeenselectedString);
				return;
			}
			if (!File.Exists(csvFile.Text))
			{
				Log(Resources.Csvfiledoesnotexist);
				return;
			}
			var api = SignIn();
			if (api == null) return;
			var contacts = new RootObject();
			var lines = File.ReadAllLines(csvFile.Text);
			for (int i = 0; i < lines.Length; i++)
			{
				// A plain split on semicolons: a value that holds a semicolon adds a column, and
				// the count check then refuses the line. For example, a line starting with 7 that
				// splits into 14 parts becomes one contact with id "7", while a line of 13 parts
				// is logged with its one-based line number.
				var columns = lines[i].Split(';');
				int id;
				if (!int.TryParse(columns[0], out id))
				{
					Log(Resources.SkipingUploadingrecord + (i + 1));
				}
				else if (columns.Length != 14)
				{
					Log(Resources.LogErrorWithLine + (i + 1));
				}
				else
				{
					contacts.data.Add(new contact { id = columns[0], contact_type = columns[1], name = columns[2], company = columns[3],
						phone1 = columns[4], phone2 = columns[5], phone3 = columns[6], address = columns[7], town = columns[8],
						postal_code = columns[9], country = columns[10], website = columns[11], email = columns[12], notes = columns[13] });
				}
			}
			Upload(api, contacts);
		}

		internal void UploadDirectory()
		{
			var api = SignIn();
			if (api == null) return;
			// The settings are read again because SignIn does not return them; the XSI client
			// signs in with the same username and password as the Cloud Contacts server.
			var settings = ConnectionSettings();
			var contacts = new RootObject();
			// GetDirectory adds the entries of the chosen directory to contacts and writes its
			// progress through Log.
			new BWXSIClient(settings.partnerXSPserver, settings.partnerXSPactions, username.Text, password.Text).GetDirectory(directory.Text, contacts, Log);
			Upload(api, contacts);
		}

		private void Upload(CCServerClientAPI api, RootObject contacts)
		{
			int created = 0;
			foreach (var c in contacts.data)
			{
				string reason;
				// Each contact is sent as JSON, and its reason is logged whether or not it was
				// created. With 5 contacts of which 2 are refused, the summary reports 3 of 5.
				if (api.CreateContact(JObject.FromObject(c), false, out reason) == HttpStatusCode.OK) created++;
				Log(c.name + ": " + reason);
			}
			Log(string.Format(Resources.UploadedString, created, contacts.data.Count));
		}
	}
}
