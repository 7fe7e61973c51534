using DORRENO.Common.CALTANOR.StartupTools;
using System;

namespace AddinStartup
{
	/// <summary>
	/// What an add-in does with the startup tools when its host starts it
	/// </summary>
	static class Program
	{
		/// <summary>
		/// The dialogs are WPF windows, which need a single-threaded apartment thread.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Describe the add-in and the host it runs in
			SoftwareDefinition software = new SoftwareDefinition()
			{
				Title = "Sample Addin",
				CurrentVersion = new Version(1, 2),
				WebsiteLink = "http://www.addin-portal.example/sample-addin",
				Host = new HostSoftware() { Title = "Revit", ReleaseVersion = "2027", Build = "27.0.10.34", Language = "ENU" }
			};
			// This throws on a null definition, an empty title or a missing version.
			StartupToolsConnector connector = new StartupToolsConnector(software);

			// Ask for registration until it is done
			if (!connector.HasRegistered)
				connector.ShowRegistrationDialog();

			// Offer the newer builds
			if (connector.UpdatedVersionAvailable)
				connector.ShowUpdateDialog();

			connector.ShowAboutDialog();
		}
	}
}
