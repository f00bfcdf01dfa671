/*
 * Summarizes the panel as text: the total-time control on one line, then the sampling-rate-type
 * control, each trimmed.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for OscillationTimePanel.xaml
    /// </summary>
    public partial class OscillationTimePanel : UserControl
    {
        public OscillationTimePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The summary is built whether or not the panel is visible.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder s = new System.Text.StringBuilder();

            // Each part is trimmed before AppendLine so padding from a child cannot add blank
            // lines; the final Trim removes the trailing newline.
            s.AppendLine(TotalTime.ToString().Trim());
            s.AppendLine(Link_ARProcedureOscillationSamplingRateType_E.ToString().Trim());

            return s.ToString().Trim();
        }
    }
}
