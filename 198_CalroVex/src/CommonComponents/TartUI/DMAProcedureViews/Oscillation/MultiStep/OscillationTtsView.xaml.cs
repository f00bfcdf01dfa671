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
    /// Interaction logic for OscillationTTSView.xaml
    /// </summary>
    public partial class OscillationTTSView : BaseView
    {
        /// <summary>
        /// Creates a OscillationTTSView object.
        /// </summary>
        /// <param name="doc">The results document</param>
        /// <param name="procedure">The TTS Procedure object</param>
        /// <param name="limits">The limits pools</param>
        public OscillationTTSView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // create the view model for this view
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            // The view model is assigned before InitializeComponent so that bindings in the XAML
            // find their data context as soon as the visuals are built.
            InitializeComponent();
        }

        /// <summary>
        /// String Overload
        /// </summary>
        public override string ToString()
        {
            StringBuilder ReturnString = new StringBuilder();

            // The parameter block and the frequency and test settings blocks are appended without
            // a line break, so any line ending between sections comes from each block's own text.
            ReturnString.Append(ParamBlock.ToString());
            ReturnString.AppendLine(Temperature.ToString());
            ReturnString.AppendLine(Increment.ToString());
            ReturnString.AppendLine(SoakTime.ToString());
            ReturnString.Append(FreqBlock.ToString());
            ReturnString.Append(TestSettingsBlock.ToString());
            // The summary follows the on-screen order: parameters, temperature, increment, soak
            // time, frequency, then test settings.
            return ReturnString.ToString(); ;
        }

    }
}
