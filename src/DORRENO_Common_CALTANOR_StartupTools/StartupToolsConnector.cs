using DORRENO.Common.CALTANOR.StartupTools.Registration;
using DORRENO.Common.CALTANOR.StartupTools.About;
using DORRENO.Common.CALTANOR.StartupTools.Updates;
using System;
using System.Diagnostics;
using System.Windows.Interop;

namespace DORRENO.Common.CALTANOR.StartupTools
{
	/// <summary>
	/// Provides access to all startup tool methods
	/// </summary>
	public class StartupToolsConnector
	{
		/// <summary>
		/// Title and CurrentVersion are checked once here. The view models rely on both being set.
		/// </summary>
		private readonly SoftwareDefinition _software;
		/// <summary>
		/// Each view model is created on first use and then reused, so the update log is downloaded
		/// and the registration file read at most once per connector.
		/// </summary>
		private UpdateDialogVM _update;
		private RegistrationVM _registration;

		/// <summary>
		/// Returns true if the user has attempted to check for updates and found one newer than their current
		/// </summary>
		/// <value>
		///   <c>true</c> if [updated version available]; otherwise, <c>false</c>.
		/// </value>
		public bool UpdatedVersionAvailable
		{
			get
			{
				// The first read downloads the update log. If that failed, no builds are held and
				// this is false.
				return Update.HasNewBuilds;
			}
		}

		/// <summary>
		/// Returns true if the user has registered
		/// </summary>
		/// <value>
		///   <c>true</c> if [has registered]; otherwise, <c>false</c>.
		/// </value>
		public bool HasRegistered
		{
			// The first read loads the registration file and may resend a saved registration that
			// was not sent.
			get { return Registration.HasRegistered; }
		}

		/// <summary>
		/// Gets updates view model
		/// </summary>
		internal UpdateDialogVM Update { get { return _update ?? (_update = new UpdateDialogVM(_software)); } }

		/// <summary>
		/// Gets registration view model.
		/// </summary>
		internal RegistrationVM Registration { get { return _registration ?? (_registration = new RegistrationVM(_software)); } }

		/// <summary>
		/// Initializes a new instance of the <see cref="StartupToolsConnector"/> class.
		/// </summary>
		/// <param name="software">The software.</param>
		/// <exception cref="System.ArgumentNullException">software</exception>
		/// <exception cref="System.Exception">
		/// The software must have a non-empty title.
		/// or
		/// The software version is required
		/// </exception>
		public StartupToolsConnector(SoftwareDefinition software)
		{
			// Make sure the user passed in a software
			_software = software ?? throw new ArgumentNullException(nameof(software));

			// Don't allow the title to be empty
			if (string.IsNullOrEmpty(_software.Title))
				throw new Exception("The software must have a non-empty title.");

			// Need a current version
			if (_software.CurrentVersion == null)
				throw new Exception("The software version is required");
		}

		/// <summary>
		/// Shows the registration dialog to the user.
		/// </summary>
		public bool ShowRegistrationDialog()
		{
			// Show the registration dialog
			Wnd_Register wnd = new Wnd_Register(Registration);
			// ShowDialog returns a nullable bool, and a window closed with no result counts as
			// false.
			return wnd.ShowDialog() == true;
		}

		/// <summary>
		/// Shows the update dialog to the user.
		/// </summary>
		public void ShowUpdateDialog()
		{
			Wnd_Updates wnd = new Wnd_Updates(Update);
			// This is shown without blocking, unlike the other two dialogs.
			wnd.Show();
		}


		/// <summary>
		/// Shows the about dialog to the user.
		/// </summary>
		public void ShowAboutDialog()
		{
			// Build the view model
			AboutVM vm = new AboutVM(_software);

			// Show the about dialog
			Dlg_About dlg = new Dlg_About(vm);

			// Find the correct window
			var helper = new WindowInteropHelper(dlg);
			// The dialog is parented to the process's main window so it stays above it.
			helper.Owner = Process.GetCurrentProcess().MainWindowHandle;

			// Show it
			dlg.ShowDialog();
		}
	}
}
