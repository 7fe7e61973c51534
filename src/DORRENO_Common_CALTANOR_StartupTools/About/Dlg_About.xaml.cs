/*
 * Code-behind of the about window: the AboutVM passed in becomes its binding source, and its
 * hyperlinks open outside the window.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace DORRENO.Common.CALTANOR.StartupTools.About
{
	/// <summary>
	/// Interaction logic for Dlg_About.xaml
	/// </summary>
	partial class Dlg_About : Window
	{
		#region Constructor
		public Dlg_About(AboutVM vm)
		{
			InitializeComponent();
			// Set after InitializeComponent so the bindings declared in the XAML resolve against
			// the view model.
			DataContext = vm;
		}
		#endregion Constructor

		#region Event Methods
		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			try
			{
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
