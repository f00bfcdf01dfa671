/*
 * Shows a single-step stress relaxation procedure and reports its settings as text. The controls
 * are backed by a view model built from the results document, procedure and limits pools. ToString
 * begins with the environment and auto-tension blocks. It then lists the visible displacement,
 * strain, relaxation-time and recovery-time fields. It ends with the transient-sampling and
 * button-panel blocks, which are always included.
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
	/// Interaction logic for TransientSingleStressRelaxationView.xaml
	/// </summary>
	public partial class TransientSingleStressRelaxationView : BaseView
	{
		public TransientSingleStressRelaxationView(ResultsHandler.IResultsDoc doc, ResultsHandler.InstrumentGeneral.IProcedure procedure, List<ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
		{
			// The view model is set before InitializeComponent, so it exists when the XAML
			// controls are created.
			ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

			InitializeComponent();
		}

		public override string ToString()
		{
			StringBuilder bldr = new StringBuilder();

			bldr.Append(this.EnvBlock.ToString());
			bldr.Append(AutoTensionBlock.ToString());
			// Each scalar is written on its own line only while displayed, so hidden fields are
			// skipped.
			if (DisplacementScalar.IsVisible) bldr.AppendLine(DisplacementScalar.ToString());
			if (StrainScalar.IsVisible) bldr.AppendLine(StrainScalar.ToString());
			if (RelaxTimeScalar.IsVisible) bldr.AppendLine(RelaxTimeScalar.ToString());
			if (RecoveryTimeScalar.IsVisible) bldr.AppendLine(RecoveryTimeScalar.ToString());

			// These blocks are appended regardless of visibility, with no newline added here.
			bldr.Append(TransientSamplingBlock.ToString());
			bldr.Append(ClickButtonPanel.ToString());

			return bldr.ToString();
		}
	}
}
