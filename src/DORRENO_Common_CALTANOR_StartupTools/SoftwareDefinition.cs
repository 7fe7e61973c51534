using System;
using System.Diagnostics;
using System.Windows.Media;

namespace DORRENO.Common.CALTANOR.StartupTools
{
	/// <summary>
	/// When a definition has no host, dialog titles drop the " for" tag and update links keep their
	/// placeholder tags as written. A host's ReleaseVersion fills both placeholder tags.
	/// </summary>
	public class HostSoftware
	{
		// The main title of the hosting software
		public string Title { get; set; }
		// The release version of the hosting software
		public string ReleaseVersion { get; set; }
		// The build of the hosting software
		public string Build { get; set; }
		// The language of the hosting software
		public string Language { get; set; }
	}

	/// <summary>
	/// Defines the information required for this software.
	/// </summary>
	[DebuggerDisplay("{Title} {CurrentVersion}")]
	public class SoftwareDefinition
	{
		#region Public Properties
		// Dialog image
		public ImageSource DialogImage { get; set; }

		// Software icon
		public ImageSource DialogIcon { get; set; }

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>
		/// The title.
		/// </value>
		public string Title { get; set; }

		/// <summary>
		/// Gets or sets the host.
		/// </summary>
		/// <value>
		/// The host.
		/// </value>
		public HostSoftware Host { get; set; }

		/// <summary>
		/// Gets or sets the main website link for this product.
		/// </summary>
		/// <value>
		/// The website link.
		/// </value>
		public string WebsiteLink { get; set; }

		/// <summary>
		/// Gets or sets the support link for this product.
		/// </summary>
		/// <value>
		/// The support link.
		/// </value>
		public string SupportLink { get; set; } = "http://www.addin-portal.example/support.html";

		/// <summary>
		/// Gets the current version.
		/// </summary>
		/// <value>
		/// The current version.
		/// </value>
		public Version CurrentVersion { get; set; }
		#endregion Public Properties
	}
}
