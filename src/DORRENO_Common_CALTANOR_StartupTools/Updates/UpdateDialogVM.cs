using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;

namespace DORRENO.Common.CALTANOR.StartupTools.Updates
{
	/// <summary>
	/// Used to hold builds of this product
	/// </summary>
	class UpdateDialogVM : NotifyBase
	{
		#region Private Fields
		/// <summary>
		/// Sorted newest first once a full read completes.
		/// </summary>
		List<BuildVM> _builds = new List<BuildVM>();
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets a value indicating whether this <see cref="UpdateDialogVM"/> is valid.
		/// </summary>
		/// <value>
		///   <c>true</c> if valid; otherwise, <c>false</c>.
		/// </value>
		public bool IsValid { get; }

		/// <summary>
		/// Returns whether there are new builds
		/// </summary>
		/// <value>
		///   <c>true</c> if [has new builds]; otherwise, <c>false</c>.
		/// </value>
		public bool HasNewBuilds { get { return _builds.Any(x => x.BuildVersion > Software.CurrentVersion); } }

		/// <summary>
		/// Returns a list of new builds
		/// </summary>
		/// <value>
		/// The new builds.
		/// </value>
		public List<BuildVM> NewBuilds
		{
			get
			{
				// Version compares numerically by component, so 1.10.0 is newer than 1.2.0. A
				// missing component ranks below zero, so 1.2.0 is newer than 1.2.
				return _builds.Where(x => x.BuildVersion > Software.CurrentVersion).ToList();
			}
		}

		/// <summary>
		/// Gets the latest build.
		/// </summary>
		/// <value>
		/// The latest build.
		/// </value>
		public BuildVM LatestBuild
		{
			get
			{
				// Null when no builds were read.
				return _builds.OrderByDescending(x => x.BuildVersion).FirstOrDefault();
			}
		}

		/// <summary>
		/// Gets the download URL to the latest build
		/// </summary>
		/// <value>
		/// The download URL.
		/// </value>
		public string DownloadURL { get; private set; }

		/// <summary>
		/// Gets the update history URL
		/// </summary>
		/// <value>
		/// The history URL.
		/// </value>
		public string HistoryURL { get; private set; }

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
				return "Autodesk " + Software.Title + HostTag + " | Updates";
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
				if (Software?.Host != null)
					return $" for {Software.Host.Title}";
				else
					return string.Empty;
			}
		}

		/// <summary>
		/// Gets the software.
		/// </summary>
		/// <value>
		/// The software.
		/// </value>
		public SoftwareDefinition Software { get; }
		#endregion Public Properties

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateDialogVM"/> class.
		/// </summary>
		/// <param name="software">The software.</param>
		public UpdateDialogVM(SoftwareDefinition software)
		{
			// Store the software
			Software = software;

			// Read the build logs for this software
			IsValid = ReadBuilds();
		}
		#endregion Constructor

		#region Private Methods
		/// <summary>
		/// Returns false on any download or parse error. DownloadURL and HistoryURL then stay null
		/// unless they were read before the error.
		/// </summary>
		private bool ReadBuilds()
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, loading never fetches external DTDs or entities named in the
				// log.
				doc.XmlResolver = null;

				// Build the URL for update website
				// Second part of the URL - the xml file name - will be read from the title of the software.
				string url = Path.Combine(@"http://addin-portal.example/updates/", Software.Title.Replace(@" ", string.Empty) + "_UpdateLog.xml");

				// Get the data from the website and read as a xml file
				using (var client = new WebClient())
				{
					// The log name is the title with spaces removed plus "_UpdateLog.xml", so "My
					// Tool" gives "MyTool_UpdateLog.xml". The base ends in "/", so Path.Combine
					// only appends.
					doc.LoadXml(client.DownloadString(url));
				}

				// Get the root of the xml
				var root = doc.LastChild;

				// Get the URLs
				DownloadURL = root.Attributes["DownloadURL"].Value;
				// The root is the last top-level node, after any declaration. Both URL attributes
				// must exist; a missing one throws and the log reads as invalid.
				HistoryURL = root.Attributes["HistoryURL"].Value;

				// Clean the URLs up if required by replacing the tags that might be there
				if (Software.Host != null)
				{
					// Both placeholder tags take the host's release version. Without a host they
					// stay in the links as written.
					DownloadURL = DownloadURL.Replace("{RevitYear}", Software.Host.ReleaseVersion).Replace("{HostRelease}", Software.Host.ReleaseVersion);
					HistoryURL = HistoryURL.Replace("{RevitYear}", Software.Host.ReleaseVersion).Replace("{HostRelease}", Software.Host.ReleaseVersion);
				}

				// Loop through each build
				foreach (XmlElement ele in root.ChildNodes)
				{
					// Build the version
					BuildVM build = new BuildVM()
					{
						BuildVersion = Version.Parse(ele.Attributes["Version"].Value),
						ReleaseDate = DateTime.Parse(ele.Attributes["ReleaseDate"].Value),
						Description = ele.Attributes["Description"].Value
					};

					// Loop through the updates and add to this VM
					foreach (XmlNode node in ele.ChildNodes)
						build.Updates.Add(new UpdateItem() { Text = node.Attributes["Description"].Value });

					// Add the build
					_builds.Add(build);
				}

				// Order by build version
				_builds = _builds.OrderByDescending(x => x.BuildVersion).ToList();
			}
			catch
			{
				return false;
			}
			// Reached only when every build and update entry parsed. Every child of the root must
			// be an element with Version, ReleaseDate (parsed in the current culture) and
			// Description.
			return true;
		}

		#endregion Private Methods
	}
}
