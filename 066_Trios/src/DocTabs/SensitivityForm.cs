/*
 * Modal dialog that asks for a window width. The WindowWidth setter fills the text box. OK parses
 * the text in the current culture and takes it only if it is above zero, otherwise it keeps the
 * dialog open and reselects the text. Cancel closes without changing the stored value.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Trios.DocTabs
{
	/// <summary>
	/// Asks for the window width of the sensitivity derivative. OK is accepted only for a positive
	/// number.
	/// </summary>
	public class SensitivityForm : Form
	{
		private Label _windowWidthLabel;
		private TextBox _windowWidthTextBox;
		private Button _okButton;
		private Button _cancelButton;
		/// <summary>
		/// The text box stays empty until WindowWidth is set, so pressing OK before then is
		/// refused.
		/// </summary>
		private double _windowWidth = 1.0;

		public SensitivityForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The window width shown when the dialog opens and entered when it closes with OK.
		/// </summary>
		public double WindowWidth
		{
			get { return _windowWidth; }
			set
			{
				_windowWidth = value;
				_windowWidthTextBox.Text = value.ToString(CultureInfo.CurrentCulture);
			}
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			double value;
			// For example, "0", "-1" or "abc" keep the dialog open, while "2.5" under a culture
			// that uses a point as the decimal sign is accepted.
			if (double.TryParse(_windowWidthTextBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) && value > 0)
			{
				_windowWidth = value;
				DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				_windowWidthTextBox.Focus();
				_windowWidthTextBox.SelectAll();
			}
		}

		private void InitializeComponent()
		{
			_windowWidthLabel = new Label { Text = "Window width", Location = new Point(12, 15), Size = new Size(100, 20) };
			_windowWidthTextBox = new TextBox { Location = new Point(120, 12), Size = new Size(120, 20), TabIndex = 0 };
			_okButton = new Button { Text = "OK", Location = new Point(84, 48), Size = new Size(75, 25), TabIndex = 1 };
			_cancelButton = new Button { Text = "Cancel", Location = new Point(165, 48), Size = new Size(75, 25), TabIndex = 2, DialogResult = DialogResult.Cancel };
			_okButton.Click += OkButton_Click;

			Text = "Sensitivity";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(252, 85);
			AcceptButton = _okButton;
			CancelButton = _cancelButton;
			Controls.AddRange(new Control[] { _windowWidthLabel, _windowWidthTextBox, _okButton, _cancelButton });
		}
	}
}
