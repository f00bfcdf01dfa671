/*
 * Shows the four global graph options in a property grid bound to a private copy of their values.
 * OK copies them back into the GraphOptions, clamping the legend entry count, and Cancel discards
 * the copy. The controls are built in code, with the grid filling the area above a bottom strip of
 * buttons.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Curves;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Dialog that edits the global graph options. The values are edited on a detached holder and
    /// written to the options only when the user presses OK.
    /// </summary>
    public class GraphOptionsForm : Form
    {
        private readonly GraphOptions _options;
        private readonly OptionValues _values;
        private readonly PropertyGrid _propertyGrid;

        public GraphOptionsForm(GraphOptions options)
        {
            _options = options;
            // Because the grid edits a copy, Cancel, Escape or closing the window leaves the
            // options untouched.
            _values = new OptionValues
            {
                IncludeBackgroundWhenCopying = options.IncludeBackgroundWhenCopying,
                IncludeBackgroundWhenPrinting = options.IncludeBackgroundWhenPrinting,
                PointStampContents = options.PointStampContents,
                DefaultMaxLegendEntriesForNewGraphs = options.DefaultMaxLegendEntriesForNewGraphs
            };

            Text = "Graph Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(420, 260);

            _propertyGrid = new PropertyGrid
            {
                Dock = DockStyle.Fill,
                ToolbarVisible = false,
                HelpVisible = false,
                PropertySort = PropertySort.NoSort,
                SelectedObject = _values
            };

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            // Only OK gets a handler; its DialogResult closes the modal dialog after Click
            // returns, so the values are written before the caller sees OK.
            okButton.Click += OkButtonClick;

            var buttonPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                FlowDirection = FlowDirection.RightToLeft,
                Height = 36
            };
            // With right-to-left flow the first control added sits rightmost, so Cancel is at the
            // far right and OK is to its left.
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(okButton);

            // The Fill grid is added before the bottom-docked panel because docking lays out the
            // last added control first, so the panel takes its strip and the grid fills the rest.
            Controls.Add(_propertyGrid);
            Controls.Add(buttonPanel);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            _options.IncludeBackgroundWhenCopying = _values.IncludeBackgroundWhenCopying;
            _options.IncludeBackgroundWhenPrinting = _values.IncludeBackgroundWhenPrinting;
            _options.PointStampContents = _values.PointStampContents;
            // Only the legend count is clamped, and only here, so the grid can hold an
            // out-of-range value until OK is pressed.
            _options.DefaultMaxLegendEntriesForNewGraphs = GraphOptions.ClampMaxDisplayedLegendItems(_values.DefaultMaxLegendEntriesForNewGraphs);
        }

        private sealed class OptionValues
        {
            public bool IncludeBackgroundWhenCopying { get; set; }

            public bool IncludeBackgroundWhenPrinting { get; set; }

            public PointStampContents PointStampContents { get; set; }

            public int DefaultMaxLegendEntriesForNewGraphs { get; set; }
        }
    }
}
