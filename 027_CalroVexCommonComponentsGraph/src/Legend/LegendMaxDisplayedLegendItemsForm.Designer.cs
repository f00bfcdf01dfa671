namespace CalroVex.CommonComponents.Graph.Legend {
    using System.Windows.Forms;
    using CalroVex.CommonComponents.Graph.Properties;

    internal sealed class LegendMaxDisplayedLegendItemsForm : Form {
        private readonly NumericUpDown _numericUpDown;

        public LegendMaxDisplayedLegendItemsForm(int currentValue, IWin32Window owner)
        {
            Text = Resources.LegendMaxDisplayedLegendItems_DialogTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(360, 110);

            var prompt = new System.Windows.Forms.Label
            {
                AutoSize = true,
                Location = new System.Drawing.Point(12, 14),
                Text = string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    Resources.LegendMaxDisplayedLegendItems_DialogPrompt,
                    1,
                    200)
            };

            _numericUpDown = new NumericUpDown
            {
                Location = new System.Drawing.Point(12, 40),
                Width = 80,
                Minimum = 1,
                Maximum = 200,
                Value = GraphOptions.ClampMaxDisplayedLegendItems(currentValue)
            };

            var okButton = new System.Windows.Forms.Button
            {
                Text = Resources.LegendMaxDisplayedLegendItems_DialogOk,
                DialogResult = DialogResult.OK,
                Location = new System.Drawing.Point(192, 72),
                Width = 75
            };

            var cancelButton = new System.Windows.Forms.Button
            {
                Text = Resources.LegendMaxDisplayedLegendItems_DialogCancel,
                DialogResult = DialogResult.Cancel,
                Location = new System.Drawing.Point(273, 72),
                Width = 75
            };

            Controls.Add(prompt);
            Controls.Add(_numericUpDown);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public int Value => (int)_numericUpDown.Value;
    }
}
