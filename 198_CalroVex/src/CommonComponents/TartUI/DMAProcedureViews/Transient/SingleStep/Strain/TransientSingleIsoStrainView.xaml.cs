/*
 * Shows a single-step isostrain procedure and reports its settings as text. The auto-tension block
 * comes first. The displacement and strain fields follow only when visible. The transient,
 * temperature-ramp and button-panel blocks are always appended. The controls are backed by a view
 * model built from the results document, procedure and limits pools.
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
	/// Interaction logic for TransientSingleIsoStrainView.xaml
	/// </summary>
	public partial class TransientSingleIsoStrainView : BaseView
	{
		public TransientSingleIsoStrainView(ResultsHandler.IResultsDoc doc, ResultsHandler.InstrumentGeneral.IProcedure procedure, List<ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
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
			// The displacement and strain fields are each listed only while displayed, so either
			// one, both or neither may appear.
			if (DisplacementScalar.IsVisible) bldr.AppendLine(DisplacementScalar.ToString());
			if (StrainScalar.IsVisible) bldr.AppendLine(StrainScalar.ToString());

			// These blocks are added unconditionally with Append, so any line breaks come from
			// their own output.
			bldr.Append(TransientBlock.ToString());
			bldr.Append(TempRampBlock.ToString());
			bldr.Append(ClickButtonPanel.ToString());

			return bldr.ToString();
		}
	}
}
