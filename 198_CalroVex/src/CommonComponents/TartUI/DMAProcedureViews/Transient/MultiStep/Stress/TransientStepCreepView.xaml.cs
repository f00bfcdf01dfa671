using System.Text;
using System.Collections.Generic;
using System.Windows.Controls;

using CalroVex.VelroLio.Controls;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.TransientTestSettings;
using CalroVex.CommonComponents.TartUI.CommonViewModels;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.MultiStep.Stress
{
    /// <summary>
    /// Interaction logic for TransientStepCreepView.xaml
    /// </summary>
    public partial class TransientStepCreepView : CalroVex.VelroLio.Controls.BaseView
    {
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="doc">IResultsDoc: Document associated with this instance</param>
        /// <param name="procedure">IProcedure: Procedure associated with this instance</param>
        /// <param name="limits">List&lt;ILimitsPool&gt;: Limits associated with this view</param>
        public TransientStepCreepView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // Create ViewModel
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            // The view model must exist before InitializeComponent so XAML bindings see it as soon
            // as they are created.
            InitializeComponent();
        }

        /// <summary>
        /// Returns a description of an instance of this class.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Each scalar appears in the text only while visible, so hidden settings never reach
            // the description.
            if (ForceScalar.IsVisible) sb.AppendLine(ForceScalar.ToString());
            if (StressScalar.IsVisible) sb.AppendLine(StressScalar.ToString());
            if (CreepTimeScalar.IsVisible) sb.AppendLine(CreepTimeScalar.ToString());

            // Append adds no separator, so the transient block's text is followed directly by the
            // test settings text.
            sb.Append(TransientBlock.ToString());
            sb.Append(TestSettings.ToString());

            return sb.ToString();
        }
    }
}
