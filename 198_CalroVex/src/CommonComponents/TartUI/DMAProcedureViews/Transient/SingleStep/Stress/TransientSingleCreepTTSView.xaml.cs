/*
 * Hosts the TransientSingleCreepTTS procedure view and produces its text summary. The constructor
 * gives the base view a BaseDMAProcedureViewModel built from the results document, procedure and
 * limits, then loads the XAML. ToString joins the summaries of the contained blocks and scalar
 * controls in a fixed order.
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
	/// Interaction logic for TransientSingleCreepTTSView.xaml
	/// </summary>
	public partial class TransientSingleCreepTTSView : BaseView
    {
        public TransientSingleCreepTTSView(IResultsDoc doc, IProcedure procedure,
            List<ILimitsPool> limits)
        {
            // The view model is created before InitializeComponent, so it is already set when the
            // XAML elements are constructed.
            this.ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

            InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder StrBld = new StringBuilder();

            StrBld.Append(AutoTensionBlock.ToString());

            // Only visible scalar controls are listed, each on its own line; hidden ones are left
            // out of the summary.
            if (SweepForce.IsVisible)
                StrBld.AppendLine(SweepForce.ToString());
            if (StressScalar.IsVisible)
                StrBld.AppendLine(StressScalar.ToString());
            if (CreepTimeScalar.IsVisible)
                StrBld.AppendLine(CreepTimeScalar.ToString());
            if (RecoveryTimeScalar.IsVisible)
                StrBld.AppendLine(RecoveryTimeScalar.ToString());

            StrBld.Append(TempStepBlock.ToString());

            StrBld.Append(TransientBlock.ToString());
            StrBld.Append(ClickButtonPanel.ToString());

            return StrBld.ToString();
        }
    }
}
