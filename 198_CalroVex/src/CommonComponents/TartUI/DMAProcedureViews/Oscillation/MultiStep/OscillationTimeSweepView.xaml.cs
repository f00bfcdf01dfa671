/*
 * Summarises a time sweep procedure as text taken from its controls. The constructor attaches a
 * BaseDMAProcedureViewModel built from the results document, procedure and limits pools before
 * InitializeComponent runs. ToString writes the parameter block, frequency, duration, sampling
 * mode and the visible sampling inputs, then the test settings.
 */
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
    /// Interaction logic for OscillationTimeSweepView.xaml
    /// </summary>
    public partial class OscillationTimeSweepView : BaseView
    {
        /// <summary>
        /// Creates a OscillationTimeSweepView object.
        /// </summary>
        /// <param name="doc">The results document</param>
        /// <param name="procedure">The time sweep Procedure object</param>
        /// <param name="limits">The limits pools</param>
        public OscillationTimeSweepView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // create the view model for this view
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

            // intialize the visuals
            InitializeComponent();

        }

        /// <summary>
        /// string override
        /// </summary>
        public override string ToString()
        {
            StringBuilder ReturnString = new StringBuilder();

            // Append(object) writes ParamBlock's own ToString text with no newline added, so
            // whatever that text ends with decides whether the frequency text starts a new line.
            ReturnString.Append(ParamBlock);
            ReturnString.AppendLine(FreqScalar.ToString());
            ReturnString.AppendLine(Duration.ToString());
            ReturnString.Append(SampleModeTitle.Content.ToString() + ": ");
            // Only option 0 is tested. In any other state, including null, option 1's content is
            // written, so exactly one sampling mode name follows the colon.
            if (Link_ProcedureSamplingRateType_0.IsChecked == true)
                ReturnString.AppendLine(Link_ProcedureSamplingRateType_0.Content.ToString());
            else
                ReturnString.AppendLine(Link_ProcedureSamplingRateType_1.Content.ToString());
            // Interval and point count are included only when visible, so the output holds
            // whichever of them the view currently shows.
            if (SamplingInterval.IsVisible == true)
                ReturnString.AppendLine(SamplingInterval.ToString());
            if (NumberOfPoints.IsVisible == true)
                ReturnString.AppendLine(NumberOfPoints.ToString());
            // Test settings are always appended last.
            ReturnString.AppendLine(TestSettingsBlock.ToString());

            return ReturnString.ToString();
        }
    }
}
