/*
 * Builds a fixed-size dialog in code that lists the given DsDevice objects by Name and preselects
 * the one matching selectedName, or else the first. OK, Enter or a double-click on an item closes
 * it with DialogResult.OK, and Cancel or Escape closes it with Cancel; the caller then reads
 * SelectedDevice.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace CalroVex.VideoCapture
{
    /// <summary>
    /// Dialog that lists the capture devices and lets the user pick one.
    /// </summary>
    public class DeviceSelector : Form
    {
        private readonly ListBox _deviceListBox = new ListBox();
        private readonly Button _okButton = new Button();
        private readonly Button _cancelButton = new Button();

        public DeviceSelector(ArrayList devices, string selectedName)
        {
            Text = Properties.Resources.Video_Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 200);

            _deviceListBox.SetBounds(8, 8, 304, 150);
            _deviceListBox.DisplayMember = "Name";
            // Setting DialogResult closes the dialog when it is shown modally, so a double-click
            // with no item selected leaves it open.
            _deviceListBox.DoubleClick += (s, e) => { if (_deviceListBox.SelectedItem != null) { DialogResult = DialogResult.OK; } };

            _okButton.Text = "OK";
            _okButton.DialogResult = DialogResult.OK;
            _okButton.SetBounds(156, 166, 75, 25);

            _cancelButton.Text = "Cancel";
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.SetBounds(237, 166, 75, 25);

            Controls.Add(_deviceListBox);
            Controls.Add(_okButton);
            Controls.Add(_cancelButton);
            AcceptButton = _okButton;
            CancelButton = _cancelButton;

            if (devices != null)
            {
                // Every entry must be a DsDevice, because the foreach cast throws for any other
                // item. If several devices share selectedName, the last one stays selected.
                foreach (DsDevice device in devices)
                {
                    int index = _deviceListBox.Items.Add(device);
                    if (device.Name == selectedName)
                    {
                        _deviceListBox.SelectedIndex = index;
                    }
                }
            }
            // Covers a null or unmatched selectedName. With an empty list nothing is selected, and
            // SelectedDevice returns null.
            if (_deviceListBox.SelectedIndex < 0 && _deviceListBox.Items.Count > 0)
            {
                _deviceListBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The device selected in the list, or null.
        /// </summary>
        public DsDevice SelectedDevice
        {
            get { return _deviceListBox.SelectedItem as DsDevice; }
        }
    }
}
