using System.Collections.Generic;
using System.Text;
using System.Windows;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.TransientTestSettings;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.MultiStep.RateControl
{
    /// <summary>
    /// Interaction logic for TransientRateStrainView.xaml
    /// </summary>
    public partial class TransientRateStrainView : BaseView
    {
        /// <summary>
        /// Standard constructor which creates the view model necessary
        /// </summary>
        /// <param name="doc">Access to basic test information.</param>
        /// <param name="procedure">The current logical version of this procedure that contains full logical backing information.</param>
        /// <param name="limits">The list of limit pools we can utilize for setting a constraint</param>
        public TransientRateStrainView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // The view model is assigned before InitializeComponent so the XAML bindings find
            // their source when the markup is built.
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

            InitializeComponent();
        }

        /// <summary>
        /// Provides a string of all the data values visible from this control and down.
        /// </summary>
        /// <returns>Component details as a string for clipboard</returns>
        public override string ToString()
        {
            StringBuilder outputBuilder = new StringBuilder();
            // Only visible controls are written, so the summary matches what the user currently
            // sees; a hidden control contributes no line at all.
            if (Link_ProcedureInheritRate_D.IsVisible)
            {
                outputBuilder.Append($"{Link_ProcedureInheritRate_D.Content.ToString()}: ");
                // IsChecked is a nullable bool, so an indeterminate (null) state prints as
                // "False".
                outputBuilder.AppendLine(Link_ProcedureInheritRate_D.IsChecked == true ? "True" : "False");
            }
            if (Link_ProcedureLinearDisplacement_E.IsVisible)
            {
                outputBuilder.AppendLine(Link_ProcedureLinearDisplacement_E.ToString());
            }
            if (DisplaementRateScalar.IsVisible) outputBuilder.AppendLine(DisplaementRateScalar.ToString());

            if (InheritRateCheckBox.IsVisible)
            {
                outputBuilder.Append($"{InheritRateCheckBox.Content.ToString()}: ");
                outputBuilder.AppendLine(InheritRateCheckBox.IsChecked == true ? "True" : "False");
            }
            if (RampFromScalar.IsVisible) outputBuilder.AppendLine(RampFromScalar.ToString());
            if (StrainRateScalar.IsVisible) outputBuilder.AppendLine(StrainRateScalar.ToString());

            // The transient block and test settings are appended without a visibility check, and
            // their text is added as-is because each already ends its own lines.
            outputBuilder.Append(TransientBlock.ToString());
            outputBuilder.Append(TestSettings.ToString());
            return outputBuilder.ToString();
        }
    }
}
