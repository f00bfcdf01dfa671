/*
 * Code-behind for the single-step creep procedure view. It creates a BaseDMAProcedureViewModel
 * from the document, procedure and limits before InitializeComponent, and its ToString builds a
 * text summary of the form. Block summaries are appended as returned, while each visible scalar is
 * added on its own line.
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
	/// Interaction logic for TransientSingleStepCreepView.xaml
	/// </summary>
	public partial class TransientSingleStepCreepView : BaseView
    {
        public TransientSingleStepCreepView(IResultsDoc doc, IProcedure procedure,
            List<ILimitsPool> limits)
        {
            this.ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

            InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder StrBld = new StringBuilder();

            StrBld.Append(EnvBlock.ToString());
            StrBld.Append(AutoTenstionStepBlock.ToString());

            // The scalars are tested independently. If none is visible, the summary goes straight
            // from the auto-tension block to the transient block.
            if (ForceScalar.IsVisible)
                StrBld.AppendLine(ForceScalar.ToString());
            if (StressScalar.IsVisible)
                StrBld.AppendLine(StressScalar.ToString());
            if (CreepTimeScalar.IsVisible)
                StrBld.AppendLine(CreepTimeScalar.ToString());

            StrBld.Append(TransientBlock.ToString());
            StrBld.Append(ClickButtonPanel.ToString());

            return StrBld.ToString();
        }
    }
}
