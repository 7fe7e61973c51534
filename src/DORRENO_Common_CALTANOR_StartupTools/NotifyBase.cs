using System.ComponentModel;

namespace DORRENO.Common.CALTANOR.StartupTools
{
	/// <summary>
	/// Base class of the view models, tells the bindings when a property changes
	/// </summary>
	/// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
	abstract class NotifyBase : INotifyPropertyChanged
	{
		#region Events
		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion Events

		#region Protected Methods
		/// <summary>
		/// Raises <see cref="PropertyChanged"/> for the named property.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected void OnPropertyChanged(string propertyName)
		{
			// ?. reads the handler once, so a listener removed meanwhile causes no null error;
			// with no listener nothing is raised.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion Protected Methods
	}
}
