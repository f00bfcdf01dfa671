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
    /// Interaction logic for OscillationTemperatureSweepView.xaml
    /// </summary>
    public partial class OscillationTemperatureSweepView : BaseView
    {
        /// <summary>
        /// Creates a OscillationTemperatureSweepView object.
        /// </summary>
        /// <param name="doc">The results document</param>
        /// <param name="procedure">The temperature sweep Procedure object</param>
        /// <param name="limits">The limits pools</param>
        public OscillationTemperatureSweepView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // create the view model for this view
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

            // intialize the visuals
            InitializeComponent();
        }

        /// <summary>
        /// string Override
        /// </summary>
        public override string ToString()
        {
            // Settings are written in display order; each AppendLine puts one field per line.
            StringBuilder ReturnString = new StringBuilder();
            // Append takes the block as an object, so no line break follows its text and it runs
            // straight into the frequency line.
            ReturnString.Append(ParamBlock);
            ReturnString.AppendLine(FreqScalar.ToString());
            // The humidity block is written only while it is visible, so the summary leaves it out
            // when the view hides it.
            if (HumidityBlock.IsVisible == true)
                ReturnString.AppendLine(HumidityBlock.ToString());
            ReturnString.AppendLine(TemperatureScalar.ToString());
            ReturnString.AppendLine(TemperatureIncrement.ToString());
            ReturnString.AppendLine(SoakTime.ToString());
            // The test settings block closes the summary and is always included.
            ReturnString.AppendLine(TestSettingsBlock.ToString());
            return ReturnString.ToString();
        }
    }
}
