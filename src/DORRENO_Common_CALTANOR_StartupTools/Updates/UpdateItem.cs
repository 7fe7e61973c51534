using System.Diagnostics;

namespace DORRENO.Common.CALTANOR.StartupTools.Updates
{
	/// <summary>
	/// A single build item
	/// </summary>
	[DebuggerDisplay("UpdateItem : {Text}")]
	class UpdateItem : NotifyBase
	{
		#region Private Fields
		/// <summary>
		/// Text starts empty rather than null, so bindings show blank text before one is set.
		/// </summary>
		private string _text = string.Empty;
		#endregion Private Fields

		#region Public Properties
		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>
		/// The text.
		/// </value>
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				// Notifies only on an actual change, so setting the same text raises no event.
				if (_text != value)
				{
					_text = value;
					OnPropertyChanged(nameof(Text));
				}
			}
		}
		#endregion Public Properties
	}
}
