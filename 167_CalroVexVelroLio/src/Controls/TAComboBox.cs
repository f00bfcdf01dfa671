/*
 * A ComboBox that applies the "TaComboBoxStyle" resource when it is constructed and describes its
 * current selection as text.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.VelroLio.Controls
{
	/// <summary>
	/// OpenSource controls does not have the style set into
	/// the ComboBoxControl.
	/// </summary>
	public class TAComboBox : ComboBox
	{
		public TAComboBox()
			: base()
		{
			// FindResource throws if the key cannot be found, and a resource that is not a Style
			// leaves Style null.
			Style = FindResource("TaComboBoxStyle") as Style;
		}

		public override string ToString()
		{
			if (SelectedItem is ComboBoxItem &&
				(SelectedItem as ComboBoxItem).Content != null)
			{
				var builder = new StringBuilder();
				builder.Append((SelectedItem as ComboBoxItem).Content);
				builder.AppendLine();
				return builder.ToString();
			}
			else if (SelectedItem != null)
			{
				return SelectedItem.ToString();
			}
			return string.Empty;
		}
	}
}
