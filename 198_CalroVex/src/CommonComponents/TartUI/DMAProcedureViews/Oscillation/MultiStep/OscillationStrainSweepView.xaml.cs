/*
 * Builds a plain-text summary of a strain sweep procedure from the values shown in its XAML
 * controls, while the constructor pairs the view with a BaseDMAProcedureViewModel over the results
 * document, procedure and limits pools before InitializeComponent runs. ToString reads the
 * controls in a fixed order: frequency, sweep mode, whichever amplitude or strain inputs are on
 * screen, repeat count, then test settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.TestSettings;
using CalroVex.VelroLio.Controls;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.MultiStep
{
    /// <summary>
    /// Interaction logic for OscillationStrainSweepView.xaml
    /// </summary>
    public partial class OscillationStrainSweepView : BaseView
    {
        /// <summary>
        /// Creates a OscillationStrainSweepView object.
        /// </summary>
        /// <param name="doc">The results document</param>
        /// <param name="procedure">The strain sweep Procedure object</param>
        /// <param name="limits">The limits pools</param>
        public OscillationStrainSweepView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // create the view model for this view
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

            // intialize the visuals
            InitializeComponent();

        }

        /// <summary>
        /// String Override
        /// </summary>
        public override string ToString()
        {
            StringBuilder ReturnString = new StringBuilder();


            ReturnString.AppendLine(FreqScalar.ToString());
            // Append adds no newline, so the label and ": " stay open and the checked ramp type's
            // content finishes that line. If no ramp button is checked, the next block's text
            // follows the colon instead.
            ReturnString.Append(SweepModeLabel.Content.ToString() + ": ");
            // IsChecked is a bool?, so comparing with true treats a null state as unchecked. Each
            // checked button adds its own line.
            if (Link_ProcedureAmplitudeRampType_0.IsChecked == true)
                ReturnString.AppendLine(Link_ProcedureAmplitudeRampType_0.Content.ToString());
            if (Link_ProcedureAmplitudeRampType_1.IsChecked == true)
                ReturnString.AppendLine(Link_ProcedureAmplitudeRampType_1.Content.ToString());
            if (Link_ProcedureAmplitudeRampType_2.IsChecked == true)
                ReturnString.AppendLine(Link_ProcedureAmplitudeRampType_2.Content.ToString());

            // Only blocks whose IsVisible is true are written, so the summary holds just the
            // inputs currently displayed. IsVisible is also false when an ancestor is hidden.
            if (AmplitudeBlock.IsVisible == true)
                ReturnString.AppendLine(AmplitudeBlock.ToString());
            if (StrainBlock.IsVisible == true)
                ReturnString.AppendLine(StrainBlock.ToString());
            if (PointsDecade.IsVisible == true)
                ReturnString.AppendLine(PointsDecade.ToString());
            if (IncrementDisplacement.IsVisible == true)
                ReturnString.AppendLine(IncrementDisplacement.ToString());
            if (IncrementStrain.IsVisible == true)
                ReturnString.AppendLine(IncrementStrain.ToString());
            if (LinearDiscreteTable.IsVisible == true)
                ReturnString.AppendLine(LinearDiscreteTable.ToString());
            if (StrainDiscreteTable.IsVisible == true)
                ReturnString.AppendLine(StrainDiscreteTable.ToString());

            // Repeat count and test settings are written unconditionally and close every summary.
            ReturnString.AppendLine(RepeatCount.ToString());
            ReturnString.AppendLine(TestSettingsBlock.ToString());

            return ReturnString.ToString();
        }
    }
}
