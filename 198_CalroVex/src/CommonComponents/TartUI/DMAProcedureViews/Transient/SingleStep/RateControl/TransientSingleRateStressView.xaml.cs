/*
 * Shows a single-step, rate-controlled stress procedure and reports its settings as text. A view
 * model built from the results document, procedure and limits pools backs the XAML controls.
 * ToString always includes the environment, auto-tension, transient and button-panel blocks. The
 * link controls and the force-ramp, ramp-from and ramp fields are added only while visible.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.CommonComponents.TartUI.WpfNGDMA;
using CalroVex.VelroLio.Controls;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.SingleStep.RateControl
{
	/// <summary>
	/// Interaction logic for TransientSingleRateStressView.xaml
	/// </summary>
	public partial class TransientSingleRateStressView : BaseView
	{
		public TransientSingleRateStressView(ResultsHandler.IResultsDoc doc, ResultsHandler.InstrumentGeneral.IProcedure procedure, List<ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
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
			if (Link_ProcedureInheritRate_D.IsVisible)
			{
				// The inherit-rate link is written as its label plus ": True" or ": False". A null
				// IsChecked counts as False.
				bldr.Append(Link_ProcedureInheritRate_D.Content.ToString() + ": ");
				bldr.AppendLine((Link_ProcedureInheritRate_D.IsChecked == true ? "True" : "False"));
			}

			if (Link_ProcedureLinearDisplacement_E.IsVisible)
			{
				bldr.AppendLine(Link_ProcedureLinearDisplacement_E.ToString());
			}

			if (ForceRampScalar.IsVisible) bldr.AppendLine(ForceRampScalar.ToString());
			if (RampFromScalar.IsVisible) bldr.AppendLine(RampFromScalar.ToString());
			if (RampScalar.IsVisible) bldr.AppendLine(RampScalar.ToString());

			// These blocks are appended whether visible or not, with no newline added here.
			bldr.Append(TransientBlock.ToString());
			bldr.Append(ClickButtonPanel.ToString());

			return bldr.ToString();
		}
	}
}
