/*
 * Checks that the connector refuses a definition without a title or version, and that AboutVM
 * derives its texts from the definition it was given.
 */
using DORRENO.Common.CALTANOR.StartupTools;
using DORRENO.Common.CALTANOR.StartupTools.About;
using System;
using Xunit;

namespace StartupTools.Tests
{
	public class ConnectorTests
	{
		[Fact]
		public void Connector_RefusesDefinitionWithoutSoftwareTitleOrVersion()
		{
			Assert.Throws<ArgumentNullException>(() => new StartupToolsConnector(null));
			// Assert.Throws matches the exact type, so these checks need a plain Exception with
			// this message, not a subclass of it.
			Assert.Equal("The software must have a non-empty title.", Assert.Throws<Exception>(() => new StartupToolsConnector(new SoftwareDefinition() { Title = "", CurrentVersion = new Version(1, 0) })).Message);
			Assert.Equal("The software version is required", Assert.Throws<Exception>(() => new StartupToolsConnector(new SoftwareDefinition() { Title = "Sample Addin" })).Message);
		}

		[Fact]
		public void About_ShowsVersionWebsiteAndTitleWithHostWhenThereIsOne()
		{
			SoftwareDefinition software = new SoftwareDefinition() { Title = "Sample Addin", CurrentVersion = new Version(1, 2), WebsiteLink = "http://www.addin-portal.example/sample-addin" };
			AboutVM about = new AboutVM(software);

			Assert.Equal("Version 1.2", about.Version);
			Assert.Equal("www.addin-portal.example/sample-addin", about.WebsiteText);
			Assert.Equal("Autodesk Sample Addin | About", about.DialogTitle);

			// Host is set after the view model exists, so the second title shows that DialogTitle
			// reads the definition each time rather than once at construction.
			software.Host = new HostSoftware() { Title = "Revit" };
			Assert.Equal("Autodesk Sample Addin for Revit | About", about.DialogTitle);
		}
	}
}
