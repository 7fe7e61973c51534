using System;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace DORRENO.Common.CALTANOR.StartupTools.Updates
{
	/// <summary>
	/// Represents a single software build
	/// </summary>
	[DebuggerDisplay("BuildVM : {BuildVersion} / {ReleaseDate}")]
	class BuildVM : NotifyBase
	{
		#region Private Fields
		/// <summary>
		/// Until it is set, DateDisplay shows DateTime.MinValue in the current culture's short date
		/// pattern.
		/// </summary>
		private DateTime _release = DateTime.MinValue;
		private string _description = string.Empty;
		#endregion Private Fields

		#region Public Properties
		public Version BuildVersion
		{
			get
			{
				return _version;
			}
			set
			{
				// Version's != compares values, so assigning an equal version raises no change.
				if (_version != value)
				{
					_version = value;
					OnPropertyChanged(nameof(BuildVersion));
				}
			}
		}
		/// <summary>
		/// This is null until a version is set.
		/// </summary>
		Version _version;

		/// <summary>
		/// Gets or sets the release date.
		/// </summary>
		/// <value>
		/// The release date.
		/// </value>
		public DateTime ReleaseDate
		{
			get
			{
				return _release;
			}
			set
			{
				if (_release != value)
				{
					_release = value;
					OnPropertyChanged(nameof(ReleaseDate));
					// DateDisplay is derived from ReleaseDate, so its bindings must be told as
					// well or they keep showing the old date.
					OnPropertyChanged(nameof(DateDisplay));
				}
			}
		}

		/// <summary>
		/// Gets the date display.
		/// </summary>
		/// <value>
		/// The date display.
		/// </value>
		public string DateDisplay { get { return ReleaseDate.ToShortDateString(); } }

		/// <summary>
		/// Gets or sets a brief description of this build.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				if (_description != value)
				{
					_description = value;
					OnPropertyChanged(nameof(Description));
				}
			}
		}

		/// <summary>
		/// Gets or sets the list of bullet points indicating things that were updates or added.
		/// </summary>
		/// <value>
		/// The updates.
		/// </value>
		public ObservableCollection<UpdateItem> Updates { get; set; }
		#endregion Public Properties

		#region Constructor
		public BuildVM()
		{
			// Updates raises no change when it is replaced, so bindings only follow items added to
			// this collection.
			Updates = new ObservableCollection<UpdateItem>();
		}
		#endregion Constructor
	}
}
