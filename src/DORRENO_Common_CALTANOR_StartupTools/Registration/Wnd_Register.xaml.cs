using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace DORRENO.Common.CALTANOR.StartupTools.Registration
{
	/// <summary>
	/// Interaction logic for Wnd_Register.xaml
	/// </summary>
	partial class Wnd_Register : Window
	{
		#region Private Fields
		RegistrationVM myVM;
		RoutedCommand cmdSubmit = new RoutedCommand();
		#endregion Private Fields

		#region Constructor
		public Wnd_Register(RegistrationVM vm)
		{
			InitializeComponent();

			// Build the VM
			myVM = vm;
			DataContext = myVM;

			// Add the command bindings
			CommandBinding cb = new CommandBinding(cmdSubmit, exec_Submit, avail_Submit);
			CommandBindings.Add(cb);
			btn_Submit.Command = cmdSubmit;
		}
		#endregion Constructor

		#region Event Methods
		private void exec_Submit(object sender, ExecutedRoutedEventArgs e)
		{
			// Submit runs before DialogResult is set, so the data is handled while the window is
			// still open.
			myVM.Submit();
			// Setting DialogResult closes the window and makes ShowDialog return true. It throws
			// if the window was not shown as a dialog.
			DialogResult = true;
		}

		private void avail_Submit(object sender, CanExecuteRoutedEventArgs e)
		{
			// WPF asks this again as input changes, so Submit stays enabled only while the view
			// model accepts the fields.
			e.CanExecute = myVM != null && myVM.CanSubmit();
			// Handled stops the query from going on to parent elements.
			e.Handled = true;
		}

		/// <summary>
		/// Binds a text field to its value, checked by a <see cref="ValidatorFields"/> for that field.
		/// A ValidationRule is no DependencyObject, so its field is set here rather than in the template.
		/// </summary>
		private void TextField_Loaded(object sender, RoutedEventArgs e)
		{
			TextBox tb = (TextBox)sender;
			Binding binding = new Binding(nameof(FieldVM.Value)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
			// The rule gets the field's own view model, so each text is checked against its field.
			binding.ValidationRules.Add(new ValidatorFields() { MyField = (FieldVM)tb.DataContext });
			tb.SetBinding(TextBox.TextProperty, binding);
		}

		/// <summary>
		/// The binding keeps back a text that its rule refuses, so the field gets every text here and CanSubmit sees what is typed.
		/// </summary>
		private void TextField_TextChanged(object sender, TextChangedEventArgs e)
		{
			TextBox tb = (TextBox)sender;
			((FieldVM)tb.DataContext).Value = tb.Text;
		}
		#endregion Event Methods
	}
}
