using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

namespace DORRENO.Common.CALTANOR.StartupTools.Registration
{
	/// <summary>
	/// Represents a single registration field
	/// </summary>
	[DebuggerDisplay("{Name} : {Value}")]
	class FieldVM : NotifyBase
	{
		#region Private Fields
		/// <summary>
		/// Name starts empty rather than null, so SubmitName can call Replace before a name is set.
		/// </summary>
		private string _name = string.Empty;
		private string _description = string.Empty;
		private List<string> _options = new List<string>();
		private object _value;
		private bool _boolValue = false;
		private bool _required = false;
		private FieldTypes _fType = FieldTypes.Text;
		private bool _validateAsEmail = false;
		#endregion Private Fields

		#region Public Properties
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name != value)
				{
					_name = value;
					OnPropertyChanged(nameof(Name));
					// SubmitName is derived from the name, so bindings on it are told as well.
					OnPropertyChanged(nameof(SubmitName));
				}
			}
		}

		/// <summary>
		/// Gets the name of the submit.
		/// </summary>
		/// <value>
		/// The name of the submit.
		/// </value>
		public string SubmitName { get { return _name.Replace(@" ", string.Empty); } }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		public object Value
		{
			get
			{
				return _value;
			}
			set
			{
				if (_value != value)
				{
					_value = value;
					OnPropertyChanged(nameof(Value));
				}
			}
		}

		/// <summary>
		/// Gets or sets the description.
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
		/// Gets or sets a value indicating whether [required].
		/// </summary>
		/// <value>
		///   <c>true</c> if [required]; otherwise, <c>false</c>.
		/// </value>
		public bool Required
		{
			get
			{
				return _required;
			}
			set
			{
				if (_required != value)
				{
					_required = value;
					OnPropertyChanged(nameof(Required));
				}
			}
		}

		/// <summary>
		/// Gets or sets the options.
		/// </summary>
		/// <value>
		/// The options.
		/// </value>
		public List<string> Options
		{
			get
			{
				return _options;
			}
			set
			{
				if (_options != value)
				{
					_options = value;
					OnPropertyChanged(nameof(Options));
					OnPropertyChanged("UseOptions");
					OnPropertyChanged("UseText");
					// Replacing the options keeps Value among them: a value not in the new list is
					// reset to the first option. With Value "" and options starting "- None -",
					// Value becomes "- None -". An empty list leaves Value as it is.
					if (_options.Count > 0 && !_options.Contains(Value))
						Value = _options[0];
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the field.
		/// </summary>
		/// <value>
		/// The type of the field.
		/// </value>
		public FieldTypes FieldType
		{
			get
			{
				return _fType;
			}
			set
			{
				if (_fType != value)
				{
					_fType = value;
					OnPropertyChanged(nameof(FieldType));
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [validate as email].
		/// </summary>
		/// <value>
		///   <c>true</c> if [validate as email]; otherwise, <c>false</c>.
		/// </value>
		public bool ValidateAsEmail
		{
			get
			{
				return _validateAsEmail;
			}
			set
			{
				if (_validateAsEmail != value)
				{
					_validateAsEmail = value;
					OnPropertyChanged(nameof(ValidateAsEmail));
				}
			}
		}
		#endregion Public Properties

		/// <summary>
		/// Returns true if this items value can be validated.
		/// </summary>
		/// <returns></returns>
		public bool Validate()
		{
			if (ValidateAsEmail)
				return ValidateEmail(Value.ToString());
			return true;
		}

		/// <summary>
		/// Determines whether this value is an email address.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static bool ValidateEmail(string value)
		{
			Regex match = new Regex(@".+@.+\..+");
			return match.IsMatch(value);
		}

		/// <summary>
		/// Enum that holds the various field types
		/// </summary>
		public enum FieldTypes
		{
			Text,
			List,
			Checkbox,
		}
	}
}
