using System;

namespace DORRENO.Common.CALTANOR.StartupTools.About
{
	/// <summary>
	/// About ViewModel
	/// </summary>
	class AboutVM
	{
		#region Public Properties
		/// <summary>
		/// Gets the version.
		/// </summary>
		/// <value>
		/// The version.
		/// </value>
		public string Version { get { return "Version " + Software.CurrentVersion; } }

		/// <summary>
		/// Gets the copyright.
		/// </summary>
		/// <value>
		/// The copyright.
		/// </value>
		public string Copyright { get { return "Copyright " + DateTime.Now.Year + " Autodesk, Inc."; } }

		/// <summary>
		/// Gets the website text.
		/// </summary>
		/// <value>
		/// The website text.
		/// </value>
		public string WebsiteText { get { return Software.WebsiteLink.Replace(@"http://", string.Empty); } }

		/// <summary>
		/// Gets the website link.
		/// </summary>
		/// <value>
		/// The website link.
		/// </value>
		public string WebsiteLink { get { return Software.WebsiteLink; } }

		/// <summary>
		/// Gets the support text.
		/// </summary>
		/// <value>
		/// The support text.
		/// </value>
		public string SupportText { get { return @"Click here for support"; } }

		/// <summary>
		/// Gets the support link.
		/// </summary>
		/// <value>
		/// The support link.
		/// </value>
		public string SupportLink { get { return Software.SupportLink; } }

		/// <summary>
		/// Gets the dialog title.
		/// </summary>
		/// <value>
		/// The dialog title.
		/// </value>
		public string DialogTitle
		{
			get
			{
				// With Title "Tool" and a host titled "Host", the title ends in "Tool for Host |
				// About". Without a host it ends in "Tool | About".
				return "Autodesk " + Software.Title + HostTag + " | About";
			}
		}

		/// <summary>
		/// Gets the host tag, this will be an empty string if there is no host, otherwise it will be " for {HostTitle}"
		/// This is used to build the dialog title.
		/// </summary>
		/// <value>
		/// The host tag.
		/// </value>
		public string HostTag
		{
			get
			{
				// The null-conditional also covers a missing software definition and gives an
				// empty tag.
				if (Software?.Host != null)
					return $" for {Software.Host.Title}";
				else
					return string.Empty;
			}
		}

		/// <summary>
		/// Gets the software definition.
		/// </summary>
		/// <value>
		/// The software.
		/// </value>
		public SoftwareDefinition Software { get; private set; }
		#endregion Public Properties

		#region Constructor
		/// <summary>
		/// The definition is kept by reference, so later changes to it show on the next property
		/// read.
		/// </summary>
		public AboutVM(SoftwareDefinition software)
		{
			Software = software;
		}
		#endregion Constructor
	}
}
