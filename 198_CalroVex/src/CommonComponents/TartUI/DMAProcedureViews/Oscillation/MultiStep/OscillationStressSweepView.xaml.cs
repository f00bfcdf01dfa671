/*
 * Produces a text description of a stress sweep procedure from the live state of its controls. The
 * constructor builds a BaseDMAProcedureViewModel from the results document, procedure and limits
 * pools before loading the XAML. ToString walks through frequency, sweep mode, the force or stress
 * inputs currently displayed, repeat count and test settings, in that order.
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
    /// Interaction logic for OscillationStressSweepView.xaml
    /// </summary>
    public partial class OscillationStressSweepView : BaseView
    {
        /// <summary>
        /// Creates a OscillationStressSweepView object.
        /// </summary>
        /// <param name="doc">The results document</param>
        /// <param name="procedure">The stress sweep Procedure object</param>
        /// <param name="limits">The limits pools</param>
        public OscillationStressSweepView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // create the view model for this view
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

            // intialize the visuals
            InitializeComponent();
        }

        /// <summary>
        /// String override
        /// </summary>
        public override string ToString()
        {
            StringBuilder ReturnString = new StringBuilder();


            ReturnString.AppendLine(FreqScalar.ToString());
            // The mode label and colon are left without a line break, so the content of whichever
            // ramp button is checked completes the line.
            ReturnString.Append(SweepModeLabel.Content.ToString() + ": ");
            // The nullable IsChecked must equal true for a button to be written. Unchecked or null
            // buttons add nothing, and if several report true, each adds a line.
            if (Link_ProcedureAmplitudeRampType_0.IsChecked == true)
                ReturnString.AppendLine(Link_ProcedureAmplitudeRampType_0.Content.ToString());
            if (Link_ProcedureAmplitudeRampType_1.IsChecked == true)
                ReturnString.AppendLine(Link_ProcedureAmplitudeRampType_1.Content.ToString());
            if (Link_ProcedureAmplitudeRampType_2.IsChecked == true)
                ReturnString.AppendLine(Link_ProcedureAmplitudeRampType_2.Content.ToString());

            // Force and stress fields, point density, increments and discrete tables appear only
            // while IsVisible is true, so inputs the view is not showing stay out of the text.
            if (StressSweepForce.IsVisible == true)
                ReturnString.AppendLine(StressSweepForce.ToString());
            if (RampStress.IsVisible == true)
                ReturnString.AppendLine(RampStress.ToString());
            if (PointsDecade.IsVisible == true)
                ReturnString.AppendLine(PointsDecade.ToString());
            if (IncrementForce.IsVisible == true)
                ReturnString.AppendLine(IncrementForce.ToString());
            if (IncrementStress.IsVisible == true)
                ReturnString.AppendLine(IncrementStress.ToString());
            if (OscDiscreteTable.IsVisible == true)
                ReturnString.AppendLine(OscDiscreteTable.ToString());
            if (OscDiscreteStressesTable.IsVisible == true)
                ReturnString.AppendLine(OscDiscreteStressesTable.ToString());
            // These two lines are written regardless of the selected ramp type.
            ReturnString.AppendLine(RepeatCount.ToString());
            ReturnString.AppendLine(TestSettingsBlock.ToString());

            // The text ends with the newline that AppendLine adds after the test settings.
            return ReturnString.ToString();
        }
    }
}
