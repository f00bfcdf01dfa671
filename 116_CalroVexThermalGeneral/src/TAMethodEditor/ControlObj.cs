using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CalroVex.ThermalGeneral.TAMethodEditor
{
	/// <summary>
	/// One control of a method/procedure template layout, as saved to (and read back from) the
	/// layout XML: LoadControlLayout rebuilds the control from it, SaveControlLayout takes it from
	/// the control. ComboBox and ListView items are kept as one ';'-separated string (ListView
	/// items by their Tag, the run GUID or file path, else by their text).
	/// </summary>
	[Serializable]
	public class ControlObj
	{
		public string Name { get; set; }
		public string ControlType { get; set; }
		public string Text { get; set; }
		public Point Location { get; set; }
		public Size Size { get; set; }
		public int TabIndex { get; set; }
		public string Tooltip { get; set; }
		public string AccessibleDefaultActionDescription { get; set; }
		public bool Enabled { get; set; }
		public bool Visible { get; set; }
		public bool Checked { get; set; }
		public bool ReadOnly { get; set; }
		public string Items { get; set; }

		/// <summary>
		/// For XmlSerializer.
		/// </summary>
		public ControlObj()
		{
			Enabled = true;
			Visible = true;
		}

		public ControlObj(Control ctrl, ToolTip tooltip)
		{
			Name = ctrl.Name;
			ControlType = ctrl.GetType().Name;
			Text = ctrl.Text;
			Location = ctrl.Location;
			Size = ctrl.Size;
			TabIndex = ctrl.TabIndex;
			Tooltip = tooltip != null ? tooltip.GetToolTip(ctrl) : null;
			AccessibleDefaultActionDescription = ctrl.AccessibleDefaultActionDescription;
			Enabled = ctrl.Enabled;
			Visible = ctrl.Visible;

			var checkBox = ctrl as CheckBox;
			if (checkBox != null)
				Checked = checkBox.Checked;
			var radioButton = ctrl as RadioButton;
			if (radioButton != null)
				Checked = radioButton.Checked;
			var textBox = ctrl as TextBoxBase;
			if (textBox != null)
				ReadOnly = textBox.ReadOnly;
			var comboBox = ctrl as ComboBox;
			if (comboBox != null)
				Items = string.Join(";", comboBox.Items.Cast<object>().Select(item => Convert.ToString(item)));
			var listView = ctrl as ListView;
			if (listView != null)
				Items = string.Join(";", listView.Items.Cast<ListViewItem>().Select(item => item.Tag != null ? item.Tag.ToString() : item.Text));
		}
	}
}
