/*
 * Backs the single-step creep and recovery procedure view and renders its settings as text. The
 * constructor wraps the results document, procedure and limits in a BaseDMAProcedureViewModel for
 * the base view before loading the XAML. ToString works in a fixed order: the environment and
 * auto-tension block summaries, then the visible force, stress and time fields, then the sampling
 * block and button panel.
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
	/// Interaction logic for TransientSingleStepCreepRecovView.xaml
	/// </summary>
	public partial class TransientSingleStepCreepRecovView : BaseView
    {
        public TransientSingleStepCreepRecovView(IResultsDoc doc, IProcedure procedure,
            List<ILimitsPool> limits)
        {
            // The view model is assigned ahead of InitializeComponent, so it exists before any
            // XAML element is built.
            this.ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

            InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder StrBld = new StringBuilder();

            StrBld.Append(EnvBlock.ToString());
            StrBld.Append(AutoTensionStepBlock.ToString());


            // Each field is appended with a line break and only when visible, so a hidden field
            // leaves no line in the output.
            if (ConstantForce.IsVisible)
                StrBld.AppendLine(ConstantForce.ToString());
            if (StressScalar.IsVisible)
                StrBld.AppendLine(StressScalar.ToString());
            if (ProcedureTotalTime.IsVisible)
                StrBld.AppendLine(ProcedureTotalTime.ToString());
            if (RecoveryTime.IsVisible)
                StrBld.AppendLine(RecoveryTime.ToString());

            StrBld.Append(SamplingBlock.ToString());

            StrBld.Append(ClickButtonPanel.ToString());

            return StrBld.ToString();
        }
    }
}
