/*
 * Window bound to an UpdateDialogVM that offers the latest download. The constructor binds a
 * routed download command to the button, which is enabled only while DownloadURL is non-empty.
 * Running the command, like clicking a hyperlink, opens the address in the shell, and any failure
 * is shown in an error message box instead of being thrown.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace DORRENO.Common.CALTANOR.StartupTools.Updates
{
	/// <summary>
	/// Interaction logic for Wnd_Updates.xaml
	/// </summary>
	partial class Wnd_Updates : Window
	{
		#region Private Fields
		UpdateDialogVM myVM;
		RoutedCommand cmdDownload = new RoutedCommand();
		#endregion Private Fields

		#region Constructor
		public Wnd_Updates(UpdateDialogVM vm)
		{
			InitializeComponent();

			// Build the VM
			myVM = vm;
			DataContext = myVM;

			// Add the command bindings
			CommandBinding cb = new CommandBinding(cmdDownload, exec_Download, avail_Download);
			CommandBindings.Add(cb);
			btn_Download.Command = cmdDownload;
		}
		#endregion Constructor

		#region Event Methods
		private void exec_Download(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				// Only hand a web address to the shell
				Uri uri = new Uri(myVM.DownloadURL);
				// Only http and https pass; throwing here sends other schemes, such as a file
				// address, to the same error box as a malformed URL.
				if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
					throw new UriFormatException();

				Process.Start(uri.AbsoluteUri);
			}
			catch
			{
				MessageBox.Show(@"Error starting download, please contact program creators for support.", @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void avail_Download(object sender, CanExecuteRoutedEventArgs e)
		{
			// A null view model also leaves the command disabled; setting Handled stops the query
			// from routing further.
			e.CanExecute = !string.IsNullOrEmpty(myVM?.DownloadURL);
			e.Handled = true;
		}

		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			try
			{
				// Only hand a web address to the shell
				if (e.Uri.Scheme != Uri.UriSchemeHttp && e.Uri.Scheme != Uri.UriSchemeHttps)
					throw new UriFormatException();

				Process.Start(e.Uri.AbsoluteUri);
			}
			catch
			{
				MessageBox.Show(@"Error following link, please contact program creators for support.", @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
		#endregion Event Methods
	}
}
