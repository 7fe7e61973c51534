/*
 * Picks the WPF data template for a registration field row. A FieldVM is mapped by its FieldType
 * to one of three templates set from outside, and any other item falls back to the base selector.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DORRENO.Common.CALTANOR.StartupTools.Registration
{
	/// <summary>
	/// Used to get the UI template for a given field
	/// </summary>
	/// <seealso cref="System.Windows.Controls.DataTemplateSelector" />
	class FieldTemplateSelector : DataTemplateSelector
	{
		public DataTemplate TextFieldTemplate { get; set; }
		public DataTemplate ListFieldTemplate { get; set; }
		public DataTemplate CheckBoxTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// Items that are not a FieldVM fall back to the base result, as do enum values outside
			// the three cases below.
			if (!(item is FieldVM vm))
				return base.SelectTemplate(item, container);

			switch (vm.FieldType)
			{
				case FieldVM.FieldTypes.Checkbox:
					return CheckBoxTemplate;
				case FieldVM.FieldTypes.List:
					return ListFieldTemplate;
				case FieldVM.FieldTypes.Text:
					return TextFieldTemplate;
				default:
					return base.SelectTemplate(item, container);
			}
		}
	}
}
