/*
 * Shows a single-step, rate-controlled strain procedure and reports its settings as text, reading
 * the controls in their on-screen order. A view model built from the results document, procedure
 * and limits pools backs the XAML controls. The environment, auto-tension, transient and
 * button-panel blocks are always included. The two link controls, displacement rate, inherit-rate
 * check box, ramp-from and strain-rate fields appear only while visible.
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
	/// Interaction logic for TransientSingleRateStrainView.xaml
	/// </summary>
	public partial class TransientSingleRateStrainView : BaseView
	{
		public TransientSingleRateStrainView(ResultsHandler.IResultsDoc doc, ResultsHandler.InstrumentGeneral.IProcedure procedure, List<ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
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
				// A check box is written as its label followed by ": True" or ": False", instead
				// of calling its own ToString.
				bldr.Append(Link_ProcedureInheritRate_D.Content.ToString() + ": ");
				// IsChecked is a nullable bool, so an indeterminate (null) state also prints
				// False.
				bldr.AppendLine((Link_ProcedureInheritRate_D.IsChecked == true ? "True" : "False"));
			}

			if (Link_ProcedureLinearDisplacement_E.IsVisible)
			{
				bldr.AppendLine(Link_ProcedureLinearDisplacement_E.ToString());
			}

			if (DisplacementRateScalar.IsVisible) bldr.AppendLine(DisplacementRateScalar.ToString());
			if (InheritRateCheckBox.IsVisible)
			{
				bldr.Append(InheritRateCheckBox.Content.ToString() + ": ");
				bldr.AppendLine((InheritRateCheckBox.IsChecked == true ? "True" : "False"));
			}
			if (RampFromScalar.IsVisible) bldr.AppendLine(RampFromScalar.ToString());
			if (StrainRateScalar.IsVisible) bldr.AppendLine(StrainRateScalar.ToString());

			// These trailing blocks are always added, with no newline of their own.
			bldr.Append(TransientBlock.ToString());
			bldr.Append(ClickButtonPanel.ToString());

			return bldr.ToString();
		}
	}
}
