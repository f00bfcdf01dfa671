/*
 * Shows the settings of a single-step strain sweep through a BaseDMAProcedureViewModel and renders
 * them as text. ToString writes the environment, frequency and auto-tension blocks, then the
 * sweep-mode label with the checked amplitude-ramp option. It then writes whichever amplitude,
 * strain, point, increment and discrete-list blocks the current mode leaves visible, and ends with
 * the sweep count and the button panel.
 */
using System.Windows;
using System.Windows.Forms;
using FormsApp = System.Windows.Application;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Controls;
using System.Windows.Markup;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.VelroLio.Controls;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.TestSettings;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.CommonComponents.TartUI.WpfNGDMA;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.SingleStep
{
    /// <summary>
    /// Interaction logic for OscillationSingleStrainSweepView.xaml
    /// </summary>
    public partial class OscillationSingleStrainSweepView : BaseView
    {
        public OscillationSingleStrainSweepView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
            : base()
        {
            this.ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();
        }
        override public String ToString()
        {
            StringBuilder txt = new StringBuilder();

            txt.Append(this.EnvBlock.ToString());
            txt.AppendLine(FrequencyBlock.ToString());
            txt.Append(this.AutoTensionBlock.ToString());
            // The label gets no line break, so the checked ramp option's text ends the line. With
            // none checked, the next block's text lands on the same line.
            txt.Append(((ContentControl)SweepModeLabel).Content.ToString() + ": ");
            // Each option is tested against true on its own, so a null or false IsChecked is
            // skipped. A checked option's Content must be non-null.
            if (Link_ProcedureAmplitudeRampType_0.IsChecked == true)
            {
                txt.AppendLine(((ContentControl)Link_ProcedureAmplitudeRampType_0).Content.ToString());
            }
            if (Link_ProcedureAmplitudeRampType_1.IsChecked == true)
            {
                txt.AppendLine(((ContentControl)Link_ProcedureAmplitudeRampType_1).Content.ToString());
            }
            if (Link_ProcedureAmplitudeRampType_2.IsChecked == true)
            {
                txt.AppendLine(((ContentControl)Link_ProcedureAmplitudeRampType_2).Content.ToString());
            }
            // IsVisible is false for a hidden or collapsed block, or one under a hidden ancestor,
            // so only the fields shown for the chosen ramp type are written.
            if (AmplitudeBlock.IsVisible)
            {
                txt.AppendLine(AmplitudeBlock.ToString());
            }
            if (StrainBlock.IsVisible)
            {
                txt.AppendLine(StrainBlock.ToString());
            }
            if (PointsPerBlock.IsVisible)
            {
                txt.AppendLine(PointsPerBlock.ToString());
            }
            // Amplitude0Block itself is never written. Its visibility only gates the two increment
            // blocks, and each of those must also be visible to be written.
            if (Amplitude0Block.IsVisible)
            {
                if (FlowIncrementBlock.IsVisible) txt.AppendLine(FlowIncrementBlock.ToString());
                if (FlowIncrement2Block.IsVisible) txt.AppendLine(FlowIncrement2Block.ToString());
            }
            if (DiscreteOsc.IsVisible) {
                txt.AppendLine(DiscreteOsc.ToString());
            }
            if (DiscreteOscStrain.IsVisible) {
                txt.AppendLine(DiscreteOscStrain.ToString());
            }
            // The sweep count is written whatever its visibility.
            txt.AppendLine(NumberSweepsBlock.ToString());
            txt.Append(ClickButtonPanel.ToString());
            return txt.ToString();
        }
    }
}
