using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace DORRENO.Common.CALTANOR.StartupTools.Registration
{
	/// <summary>
	/// Registration view model
	/// </summary>
	internal class RegistrationVM : NotifyBase
	{
		#region Public Properties

		private const string _receiverUrl = @"http://www.addin-portal.example/registration/register.php";
		/// <summary>
		/// There is one file per software title, under the roaming application-data folder, named
		/// as the title plus ".rer".
		/// </summary>
		private readonly string _regFile;

		/// <summary>
		/// Gets a value indicating whether [has registered].
		/// </summary>
		/// <value>
		///   <c>true</c> if [has registered]; otherwise, <c>false</c>.
		/// </value>
		public bool HasRegistered { get; private set; }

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
				return "Autodesk " + Software.Title + HostTag + " | Registration";
			}
		}

		/// <summary>
		/// Gets the host tag, this will be an empty string if there is no host, otherwise it will be " for {HostTitle}"
		/// This is used to build the dialog title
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
		/// Gets the software definition.
		/// </summary>
		/// <value>
		/// The software.
		/// </value>
		public SoftwareDefinition Software { get; private set; }

		/// <summary>
		/// Gets the fields.
		/// </summary>
		/// <value>
		/// The fields.
		/// </value>
		public List<FieldVM> Fields { get; } = new List<FieldVM>();
		#endregion Public Properties

		#region Constructor
		/// <summary>
		/// Fields are built and Software stored before the saved file is read. Saved values are
		/// matched to the fields by name, and reading can resubmit, which uses Software.
		/// </summary>
		public RegistrationVM(SoftwareDefinition software)
		{
			// Add our fields
			Fields.Add(new FieldVM() { Name = "First Name", Required = true, Value = string.Empty });
			Fields.Add(new FieldVM() { Name = "Last Name", Required = true, Value = string.Empty });
			Fields.Add(new FieldVM() { Name = "Company Name", Required = false, Value = string.Empty });
			Fields.Add(new FieldVM() { Name = "Email", Required = true, Value = string.Empty, ValidateAsEmail = true });
			Fields.Add(new FieldVM() { Name = "Country", Value = string.Empty, Required = false });
			// Options is set after Value in this initializer, so the empty value is replaced by "-
			// None -".
			Fields.Add(new FieldVM()
			{
				Name = "Industry",
				Required = false,
				Value = string.Empty,
				FieldType = FieldVM.FieldTypes.List,
				Options = new List<string>()
				{
					{ "- None -" },
					{ "Architecture" },
					{ "Civil" },
					{ "Construction Management" },
					{ "Facilities" },
					{ "Gaming" },
					{ "General Contractor" },
					{ "Geospatial" },
					{ "GIS" },
					{ "Landscape" },
					{ "Mechanical Design" },
					{ "MEP" },
					{ "Public Works" },
					{ "Structure" },
					{ "Visualization" },
					{ "Other" }
				}
			});
			// Value is a bool here, so it is sent and saved as "True" or "False".
			Fields.Add(new FieldVM() { Name = "Opt Out", Required = false, Value = false, FieldType = FieldVM.FieldTypes.Checkbox, Description = "I would like to opt out of future communications about this product." });

			// Store the software
			Software = software;

			// Build the registration file path
			_regFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", "ExtensionReg", software.Title + @".rer");

			// Try to read the saved registration file, this will return false if we need to ask the user for registration data
			HasRegistered = GetSavedRegData();
		}
		#endregion Constructor

		#region Public Methods
		/// <summary>
		/// Determines whether this instance can submit the registration.
		/// </summary>
		/// <returns></returns>
		public bool CanSubmit()
		{
			// Only required fields block submission. Each must have non-empty text and, if marked
			// as email, pass the email check. Optional fields are never checked here.
			return !Fields.Any(x => x.Required && (string.IsNullOrEmpty(x.Value.ToString()) || !x.Validate()));
		}

		/// <summary>
		/// Submits this registration, to its intended location.
		/// </summary>
		public void Submit()
		{
			// Assume we've not worked
			bool submitSuccess;

			// Wrap in a try / catch
			try
			{
				// Simple method of submitting the data, this will fail if the user
				// isn't connected
				using (WebClient client = new WebClient())
				{
					// Build the values to submit
					NameValueCollection vals = new NameValueCollection()
					{
						{ @"SoftwareVersion", Software.CurrentVersion == null ? string.Empty : Software.CurrentVersion.ToString() },
						{ @"Host", Software.Host?.Title },
						{ @"HostVersion", Software.Host?.ReleaseVersion },
						{ @"HostBuild", Software.Host?.Build },
						{ @"HostLanguage", Software.Host?.Language },
						{  @"Software", Software.Title }
					};

					// Loop through the fields
					Fields.ForEach(x => vals.Add(x.SubmitName, x.Value.ToString()));

					// Submit
					client.UploadValues(_receiverUrl, vals);
				}

				// Any failure in building or sending the values, including having no connection,
				// lands in the catch and is recorded as not submitted.
				submitSuccess = true;
			}
			catch
			{
				// A failed upload still counts as registered. The file saved with Submitted false
				// makes the next load send it again.
				submitSuccess = false;
			}

			// Save the reg data
			SaveRegData(submitSuccess);

			// Note that we've registered
			HasRegistered = true;
		}

		/// <summary>
		/// Saves the reg data.
		/// </summary>
		/// <param name="submitSucceded">if set to <c>true</c> [submit succeded].</param>
		private void SaveRegData(bool submitSucceded)
		{
			// Wrap it all in a try catch
			try
			{
				// Create our document
				XmlDocument doc = new XmlDocument();

				// Add the XML signature
				XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", "yes");
				// The declaration goes in before the root so it stays the first node of the
				// document.
				doc.AppendChild(dec);

				// Create our root node
				XmlElement root = doc.CreateElement("RegistrationData");

				// Add our software attribute
				XmlAttribute sw = doc.CreateAttribute("Software");
				sw.Value = Software.Title;
				root.Attributes.Append(sw);

				// Add our status attribute
				XmlAttribute sub = doc.CreateAttribute("Submitted");
				// This is stored as "True" or "False", which bool.Parse reads back on the next
				// load.
				sub.Value = submitSucceded.ToString();
				root.Attributes.Append(sub);

				// Loop through our values
				foreach (FieldVM f in Fields)
				{
					// Create a new node
					XmlElement ele = doc.CreateElement("Field");

					// Add the attributes
					XmlAttribute name = doc.CreateAttribute("Name");
					// The display name is saved rather than SubmitName, because the loader matches
					// fields by Name.
					name.Value = f.Name;
					ele.Attributes.Append(name);

					XmlAttribute val = doc.CreateAttribute("Value");
					val.Value = f.Value.ToString();
					ele.Attributes.Append(val);

					// Add it into our stack
					root.AppendChild(ele);
				}

				// Add the root to the xml doc
				doc.AppendChild(root);

				// Delete the save file if it's already present
				if (File.Exists(_regFile))
					File.Delete(_regFile);

				// Make sure our directory structure is there
				FileInfo finfo = new FileInfo(_regFile);
				// CreateDirectory builds every missing folder in the path.
				if (!Directory.Exists(finfo.Directory.FullName))
					Directory.CreateDirectory(finfo.Directory.FullName);

				// Create an xml writer
				XmlTextWriter xw = new XmlTextWriter(_regFile, Encoding.UTF8);
				xw.Formatting = Formatting.Indented;
				doc.WriteTo(xw);

				// Close the xml writer
				xw.Close();
			}
			catch
			{
				// Note that we've failed to save it
			}
		}

		/// <summary>
		/// Gets the saved registration data.
		/// </summary>
		/// <returns></returns>
		private bool GetSavedRegData()
		{
			// Check if we've already got a registration file that's been submitted to us, this will tell us whether
			// or not we've done our job
			if (!File.Exists(_regFile))
				return false;

			// Try to read the saved information
			try
			{
				// Create and load our file
				XmlDocument doc = new XmlDocument();
				// With no resolver, loading never fetches external DTDs or entities named in the
				// file.
				doc.XmlResolver = null;

				// An unsubmitted file is loaded into the fields and sent again, and Submit then
				// rewrites the file. Any error from here on, such as a missing attribute or an
				// unparsable Submitted value, counts as registered, so the user is not asked
				// again.
				doc.Load(_regFile);

				// Get the root node
				XmlNode root = doc.GetElementsByTagName(@"RegistrationData")[0];

				// Check if we've already submitted
				if (bool.Parse(root.Attributes[@"Submitted"].Value))
					return true;

				// Loop through the field nodes
				foreach (XmlNode child in root.ChildNodes)
				{
					// Get the name and value
					string n = child.Attributes[@"Name"].Value;
					// Every Field node needs both Name and Value attributes. Names not among the
					// built-in fields become new text fields, so their values are sent too.
					string v = child.Attributes[@"Value"].Value;

					// Find the correct field
					var field = Fields.FirstOrDefault(x => x.Name == n);

					// If it's not one of ours, add it
					if (field == null)
						Fields.Add(new FieldVM() { Name = n, Value = v });
					else
						field.Value = v;
				}

				// Submit it
				Submit();

				// Return true, we've submitted
				return true;
			}
			catch
			{
				// Don't ask the user again
				return true;
			}
		}
		#endregion Public Methods
	}
}
