/*
 * Shows each zone of a results file by name in a checked list, with every zone checked at the
 * start, plus a one-file-per-step option. The caller reads ZoneIndices and OneFilePerZone after
 * the dialog closes, and the results log gets a line that counts the chosen steps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    /// <summary>
    /// Lets the user pick the steps (zones) of a results file to split out, and whether each goes
    /// to a file of its own.
    /// </summary>
    public class TransformSplitForm : Form, IResultsLogAdditionalText
    {
        private readonly CheckedListBox _zonesListBox = new CheckedListBox();
        private readonly CheckBox _oneFilePerZoneCheckBox = new CheckBox();

        public TransformSplitForm(IResultsFile results)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 300);

            _zonesListBox.CheckOnClick = true;
            _zonesListBox.SetBounds(12, 12, 296, 200);
            // A null file leaves the list empty, so ZoneIndices then returns no indices.
            if (results != null)
            {
                for (int i = 0; i < results.Count; i++)
                {
                    // Items are added in zone order, so a list index equals the zone's index in
                    // the file.
                    _zonesListBox.Items.Add(results[i].Name, true);
                }
            }

            _oneFilePerZoneCheckBox.Text = "One file per step";
            _oneFilePerZoneCheckBox.AutoSize = true;
            _oneFilePerZoneCheckBox.Location = new Point(12, 225);

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 262) };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 262) };
            AcceptButton = okButton;
            CancelButton = cancelButton;

            Controls.AddRange(new Control[] { _zonesListBox, _oneFilePerZoneCheckBox, okButton, cancelButton });
        }

        /// <summary>
        /// Indices of the checked zones, in file order.
        /// </summary>
        public List<int> ZoneIndices
        {
            get
            {
                var indices = new List<int>();
                foreach (int index in _zonesListBox.CheckedIndices)
                {
                    indices.Add(index);
                }
                // Sorting makes the zone order ascending whatever order CheckedIndices enumerates
                // in.
                indices.Sort();
                return indices;
            }
        }

        public bool OneFilePerZone => _oneFilePerZoneCheckBox.Checked;

        public string AdditionalTextForResultsLog
        {
            get
            {
                // Picks the one-file or one-file-per-step wording. A missing resource becomes an
                // empty format, and the format receives the checked zone count, for example 3 when
                // three steps are checked.
                string format = OneFilePerZone ? Resources.AdditionalTextSplitOneFilePerStep : Resources.AdditionalTextSplitOneFile;
                return String.Format(format ?? string.Empty, ZoneIndices.Count);
            }
        }
    }
}
