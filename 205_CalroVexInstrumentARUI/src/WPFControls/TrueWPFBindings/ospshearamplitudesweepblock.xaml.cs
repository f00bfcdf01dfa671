/*
 * Renders the shown settings of the OSP shear amplitude sweep block as text. The non-discrete
 * panel and the discrete panel are checked in turn. Within each, only the controls currently
 * visible add one line each, in a fixed order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for OspShearAmplitudeSweepBlock.xaml
    /// </summary>
    public partial class OspShearAmplitudeSweepBlock : UserControl
    {
        public OspShearAmplitudeSweepBlock()
        {
            InitializeComponent();
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // WPF's IsVisible is true only when an element and all its ancestors are shown, so a
            // hidden panel drops all of its children.
            if (NoneDiscretePanel.IsVisible)
            {
                if (Strain.IsVisible) sb.AppendLine(Strain.ToString());
                if (StrainPercent.IsVisible) sb.AppendLine(StrainPercent.ToString());
                if (Displacement.IsVisible) sb.AppendLine(Displacement.ToString());
                if (LogPointControl.IsVisible) sb.AppendLine(LogPointControl.ToString());
                if (LinearPointControl.IsVisible) sb.AppendLine(LinearPointControl.ToString());
            }
            if (DiscretePanel.IsVisible)
            {
                if (StrainGridEdit.IsVisible) sb.AppendLine(StrainGridEdit.ToString());
                if (StrainPercentridEdit.IsVisible) sb.AppendLine(StrainPercentridEdit.ToString());
                if (DisplacementGridEdit.IsVisible) sb.AppendLine(DisplacementGridEdit.ToString());
            }

            // Trim removes the line break left by the last AppendLine; the result is empty when
            // nothing is visible.
            return sb.ToString().Trim();
        }
    }
}
