/*
 * Code-behind for the TransientSingleStepIsoStress procedure view. It sets a
 * BaseDMAProcedureViewModel from the document, procedure and limits, loads the XAML, and
 * summarizes the form as text. ToString appends the auto-tension block, then the visible force and
 * stress scalars, then the sampling, ramp and button panel blocks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.Controls;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.SingleStep.Stress
{
	/// <summary>
	/// Interaction logic for TransientSingleStepIsoStressView.xaml
	/// </summary>
	public partial class TransientSingleStepIsoStressView : BaseView
    {
        public TransientSingleStepIsoStressView(IResultsDoc doc, IProcedure procedure,
            List<ILimitsPool> limits)
        {
            this.ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

            InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder StrBld = new StringBuilder();

            // Block summaries are added with Append, not AppendLine, so any line breaks between
            // blocks must come from the blocks' own ToString output.
            StrBld.Append(AutoTensionBlock.ToString());

            if (ForceScalar.IsVisible)
                StrBld.AppendLine(ForceScalar.ToString());
            if (StressScalar.IsVisible)
                StrBld.AppendLine(StressScalar.ToString());

            StrBld.Append(TransientSamplingBlock.ToString());
            StrBld.Append(RampBlock.ToString());
            StrBld.Append(ClickButtonPanel.ToString());

            return StrBld.ToString();
        }
    }
}
