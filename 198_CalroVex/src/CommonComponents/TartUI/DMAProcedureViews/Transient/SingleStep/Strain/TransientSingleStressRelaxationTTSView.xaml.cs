/*
 * Shows a single-step stress relaxation procedure with temperature steps and reports its settings
 * as text. The controls are backed by a view model built from the results document, procedure and
 * limits pools. ToString starts with the auto-tension block. It then lists the displacement,
 * strain, relaxation-time and recovery-time fields that are visible. Finally it always appends the
 * temperature-step, transient-sampling and button-panel blocks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.CommonComponents.TartUI.WpfNGDMA;
using CalroVex.VelroLio.Controls;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.SingleStep.Strain
{
	/// <summary>
	/// Interaction logic for TransientSingleStressRelaxationTTSView.xaml
	/// </summary>
	public partial class TransientSingleStressRelaxationTTSView : BaseView
	{
		public TransientSingleStressRelaxationTTSView(ResultsHandler.IResultsDoc doc, ResultsHandler.InstrumentGeneral.IProcedure procedure, List<ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
		{
			// The view model is set before InitializeComponent, so it exists when the XAML
			// controls are created.
			ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

			InitializeComponent();
		}

		public override string ToString()
		{
			StringBuilder bldr = new StringBuilder();

			bldr.Append(AutoTensionBlock.ToString());
			// Each scalar is included only while WPF reports it as displayed, so hidden fields are
			// left out of the text.
			if (DisplacementScalar.IsVisible) bldr.AppendLine(DisplacementScalar.ToString());
			if (StrainScalar.IsVisible) bldr.AppendLine(StrainScalar.ToString());
			if (RelaxTimeScalar.IsVisible) bldr.AppendLine(RelaxTimeScalar.ToString());
			if (RecoveryTimeScalar.IsVisible) bldr.AppendLine(RecoveryTimeScalar.ToString());

			// The temperature-step block goes before sampling and, like the other blocks, is added
			// whether or not it is visible.
			bldr.Append(this.TempStepBlock.ToString());
			bldr.Append(TransientSamplingBlock.ToString());
			bldr.Append(ClickButtonPanel.ToString());

			return bldr.ToString();
		}
	}
}
