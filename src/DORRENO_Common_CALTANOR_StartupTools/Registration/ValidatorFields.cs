using System.Linq;
using System.Windows.Controls;

namespace DORRENO.Common.CALTANOR.StartupTools.Registration
{
	/// <summary>
	/// Validator used to check the required controls are there.
	/// </summary>
	/// <seealso cref="System.Windows.Controls.ValidationRule" />
	class ValidatorFields : ValidationRule
	{
		/// <summary>
		/// This must be set, usually from XAML, before validation runs, because every check reads
		/// it.
		/// </summary>
		public FieldVM MyField { get; set; }

		/// <summary>
		/// When overridden in a derived class, performs application-specific validation of object values.
		/// </summary>
		/// <param name="value">The value from the binding target to check.</param>
		/// <param name="cultureInfo">The culture to use in this rule.</param>
		/// <returns>A <see cref="T:System.Windows.Controls.ValidationResult" /> object.</returns>
		public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
		{
			// Make sure the value is the required type
			var val = value?.ToString();

			// Required fields need a value
			if (MyField.Required && string.IsNullOrEmpty(val))
				return new ValidationResult(false, @"This field is required, you must enter a value.");

			// The email check runs whether or not the field is required, so it also applies to an
			// optional email field.
			if (MyField.ValidateAsEmail && !FieldVM.ValidateEmail(val))
				return new ValidationResult(false, @"Please enter a valid email address.");

			return new ValidationResult(true, null);
		}
	}
}
