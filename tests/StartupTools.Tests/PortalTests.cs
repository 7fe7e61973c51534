/*
 * Runs the connector against a local Portal over HTTP: the fixture picks a free port, serves
 * update logs from the test output folder and moves ApplicationData to a temporary folder. The
 * tests check update listing, registration posting, and how a saved registration file sets
 * HasRegistered, reading posts back from the lines the Portal appends.
 */
using AddinPortal;
using DORRENO.Common.CALTANOR.StartupTools;
using DORRENO.Common.CALTANOR.StartupTools.Registration;
using DORRENO.Common.CALTANOR.StartupTools.Updates;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Web;
using Xunit;

namespace StartupTools.Tests
{
	/// <summary>
	/// Starts the add-in portal stand-in as the HTTP proxy, and points ApplicationData at a temporary folder
	/// </summary>
	public sealed class PortalFixture : IDisposable
	{
		public string DataFolder { get; } = AppContext.BaseDirectory;
		public string AppData { get; } = Directory.CreateTempSubdirectory().FullName;
		private readonly Portal _portal;

		public PortalFixture()
		{
			// Binding port 0 makes the OS pick a free port; the listener is stopped at once so the
			// Portal can listen on that port.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();

			// Clears posts left by earlier runs so Posted only sees this run's lines; File.Delete
			// does nothing when the file is missing.
			File.Delete(Path.Combine(DataFolder, "registrations.txt"));
			_portal = new Portal(port, DataFolder);
			_portal.Start();
			// Requests made through the default WebRequest proxy now reach the Portal, which
			// answers by path alone, whatever host the URL names.
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
			// On Unix, .NET takes ApplicationData from XDG_CONFIG_HOME, so registration files land
			// in the temporary folder that Dispose deletes.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
		}

		public void Dispose()
		{
			_portal.Stop();
			Directory.Delete(AppData, true);
		}
	}

	public class PortalTests : IClassFixture<PortalFixture>
	{
		private readonly PortalFixture _portal;

		public PortalTests(PortalFixture portal)
		{
			_portal = portal;
		}

		private static SoftwareDefinition Software(string title)
		{
			return new SoftwareDefinition() { Title = title, CurrentVersion = new Version(1, 2), Host = new HostSoftware() { Title = "Revit", ReleaseVersion = "2027" } };
		}

		/// <summary>
		/// The values that the portal recorded for the given software
		/// </summary>
		private System.Collections.Specialized.NameValueCollection Posted(string title)
		{
			// Each stored line is a form body parsed as a query string; Last picks the newest post
			// for the title and throws if there is none.
			return File.ReadAllLines(Path.Combine(_portal.DataFolder, "registrations.txt")).Select(HttpUtility.ParseQueryString).Last(x => x["Software"] == title);
		}

		private string RegFile(string title)
		{
			return Path.Combine(_portal.AppData, "Autodesk", "ExtensionReg", title + ".rer");
		}

		[Fact]
		public void Updates_ListOnlyNewerBuildsWithHostReleaseInUrls()
		{
			StartupToolsConnector connector = new StartupToolsConnector(Software("Sample Addin"));

			// Only 1.3.0 is expected as newer than 1.2, and both URLs carry the host release 2027
			// taken from Software.
			Assert.True(connector.UpdatedVersionAvailable);
			BuildVM build = Assert.Single(connector.Update.NewBuilds);
			Assert.Equal(new Version(1, 3, 0), build.BuildVersion);
			Assert.Equal(2, build.Updates.Count);
			Assert.Equal("http://www.addin-portal.example/downloads/SampleAddin_2027.msi", connector.Update.DownloadURL);
			Assert.Equal("http://www.addin-portal.example/history/SampleAddin_2027.html", connector.Update.HistoryURL);

			// A title whose update log the Portal can't serve gets a 404 and reports no update.
			Assert.False(new StartupToolsConnector(Software("Addin Without Log")).UpdatedVersionAvailable);
		}

		[Fact]
		public void Register_NeedsRequiredFieldsAndEmailThenPostsAndRemembers()
		{
			RegistrationVM registration = new StartupToolsConnector(Software("Register Addin")).Registration;
			Assert.False(registration.CanSubmit());

			registration.Fields.Single(x => x.Name == "First Name").Value = "Ada";
			registration.Fields.Single(x => x.Name == "Last Name").Value = "Lovelace";
			// A value with no domain part still fails CanSubmit although both names are filled.
			registration.Fields.Single(x => x.Name == "Email").Value = "ada";
			Assert.False(registration.CanSubmit());

			registration.Fields.Single(x => x.Name == "Email").Value = "ada@example.org";
			Assert.True(registration.CanSubmit());
			registration.Submit();

			var posted = Posted("Register Addin");
			// Fields left untouched are posted with their defaults, "- None -" for industry and
			// False for opt-out.
			Assert.Equal(new[] { "1.2", "Revit", "2027", "Ada", "Lovelace", "ada@example.org", "- None -", "False" },
				new[] { posted["SoftwareVersion"], posted["Host"], posted["HostVersion"], posted["FirstName"], posted["LastName"], posted["Email"], posted["Industry"], posted["OptOut"] });
			Assert.Contains("Submitted=\"True\"", File.ReadAllText(RegFile("Register Addin")));
			Assert.True(new StartupToolsConnector(Software("Register Addin")).HasRegistered);
		}

		[Fact]
		public void RegistrationState_FollowsTheSavedFileAndPostsAgainWhatWasNotSubmitted()
		{
			Assert.False(new StartupToolsConnector(Software("Saved Addin")).HasRegistered);

			// WriteAllText doesn't create folders; this folder also holds the Broken Addin file
			// written below.
			Directory.CreateDirectory(Path.GetDirectoryName(RegFile("Saved Addin")));
			File.WriteAllText(RegFile("Saved Addin"), "<RegistrationData Software=\"Saved Addin\" Submitted=\"False\"><Field Name=\"First Name\" Value=\"Grace\" /><Field Name=\"Team\" Value=\"Navy\" /></RegistrationData>");
			Assert.True(new StartupToolsConnector(Software("Saved Addin")).HasRegistered);
			var posted = Posted("Saved Addin");
			// Field names are posted without their spaces, and the Team field, which the form
			// doesn't have, is posted too.
			Assert.Equal(new[] { "Grace", "Navy" }, new[] { posted["FirstName"], posted["Team"] });
			Assert.Contains("Submitted=\"True\"", File.ReadAllText(RegFile("Saved Addin")));

			// A file that can't be read doesn't ask the user again
			File.WriteAllText(RegFile("Broken Addin"), "not xml");
			Assert.True(new StartupToolsConnector(Software("Broken Addin")).HasRegistered);
		}
	}
}
