/*
 * Drives MainForm directly against a fresh StandIn server per test and checks the lines it writes
 * to its log box. Each test fills the connection fields, calls one form method, and compares log
 * lines with resource strings. Most checks read Lines[Length - 2], because the last element of
 * Lines is an empty string after the final line break.
 */
using System.IO;
using System.Linq;
using CloudContactsDesktop.Properties;
using Xunit;

namespace CloudContactsDesktop.Tests
{
	public class FormTests
	{
		/// <summary>
		/// Fills the connection fields so that contact and directory requests both reach the
		/// StandIn server; it does not call SignIn itself.
		/// </summary>
		private static MainForm SignedInForm(StandIn standIn)
		{
			var form = new MainForm();
			form.server.Text = standIn.Url;
			form.partner.Text = StandIn.Partner;
			form.username.Text = StandIn.User;
			form.password.Text = StandIn.Password;
			form.mode.SelectedItem = "group";
			form.xsiServer.Text = standIn.Url;
			form.xsiActions.Text = "com.broadsoft.xsi-actions";
			return form;
		}

		[Fact]
		public void SignInRefusesABlankServerStopsOnAWrongPasswordAndSavesOnSuccess()
		{
			using (var standIn = new StandIn())
			{
				var form = SignedInForm(standIn);
				// A blank server address must fail before any request, giving null and the first
				// log line.
				form.server.Text = " ";
				Assert.Null(form.SignIn());
				form.server.Text = standIn.Url;
				form.password.Text = "wrong";
				// With the wrong password the server answers 401, and only one failure line is
				// logged, so UploadDirectory stops after the failed sign-in.
				form.UploadDirectory();
				form.password.Text = StandIn.Password;
				Assert.NotNull(form.SignIn());
				Assert.Equal(new[] { Resources.Serveraddresscannotbeblank, Resources.FailedCredentialsString + "Unauthorized", Resources.CredentialsSuccessString, "" }, form.log.Lines);
				// A successful sign-in writes the server and user into Settings.Default, the
				// persisted user settings.
				Assert.Equal(standIn.Url, Settings.Default.CloudContactsServer);
				Assert.Equal(StandIn.User, Settings.Default.Username);
			}
		}

		[Fact]
		public void UploadCsvTakesTheTemplatesSamplesOnce()
		{
			using (var standIn = new StandIn())
			{
				var form = SignedInForm(standIn);
				form.csvFile.Text = Path.GetTempFileName();
				form.Template();
				File.AppendAllText(form.csvFile.Text, "7;too;few\n");
				form.UploadCsv();
				Assert.Contains(Resources.LogErrorWithLine + 6, form.log.Lines);
				Assert.Contains(Resources.SkipingUploadingrecord + 1, form.log.Lines);
				Assert.Contains(Resources.SkipingUploadingrecord + 2, form.log.Lines);
				Assert.Contains("Jamie Sample: " + Resources.api_created, form.log.Lines);
				// Both samples are created on the first run: 2 uploaded of 2.
				Assert.Equal(string.Format(Resources.UploadedString, 2, 2), form.log.Lines[form.log.Lines.Length - 2]);
				form.UploadCsv();
				// The server rejects a second contact with the same name with 409, so a repeat run
				// uploads 0 of 2.
				Assert.Contains("Alex Sample: " + Resources.api_reasonAlreadyexists, form.log.Lines);
				Assert.Equal(string.Format(Resources.UploadedString, 0, 2), form.log.Lines[form.log.Lines.Length - 2]);
				File.Delete(form.csvFile.Text);
				form.UploadCsv();
				Assert.Equal(Resources.Csvfiledoesnotexist, form.log.Lines[form.log.Lines.Length - 2]);
			}
		}

		[Fact]
		public void UploadDirectoryCreatesEveryEntry()
		{
			using (var standIn = new StandIn())
			{
				var form = SignedInForm(standIn);
				form.UploadDirectory();
				// Sixty is the number of EnterpriseCommon entries and more than the server's
				// default page of 50, so every entry must be fetched, not just the first page.
				Assert.Equal(string.Format(Resources.UploadedString, 60, 60), form.log.Lines[form.log.Lines.Length - 2]);
				Assert.Equal(60, form.log.Lines.Count(l => l.EndsWith(": " + Resources.api_created)));
			}
		}
	}
}
