/*
 * Shows a multi-step creep and recovery procedure and reports its settings as text. A view model
 * built from the results document, procedure and limits pools backs the XAML controls. ToString
 * lists the constant-force, stress, total-time and recovery-time fields only when they are
 * visible, then always appends the sampling block and the settings panel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.TransientTestSettings;
using CalroVex.VelroLio.Controls;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.MultiStep.Stress
{
	/// <summary>
	/// Interaction logic for TransientStepCreepRecovView.xaml
	/// </summary>
	public partial class TransientStepCreepRecovView : BaseView
	{
		public TransientStepCreepRecovView(ResultsHandler.IResultsDoc doc, ResultsHandler.InstrumentGeneral.IProcedure procedure, List<ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
		{
			// The view model is set before InitializeComponent, so it already exists when the XAML
			// controls are created.
			ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

			InitializeComponent();
		}

		public override string ToString()
		{
			StringBuilder bldr = new StringBuilder();
			// WPF IsVisible is true only while a control is actually displayed, so a hidden field
			// is left out, and so is every field here before the view is shown.
			if (ConstantForce.IsVisible) bldr.AppendLine(ConstantForce.ToString());
			if (StressScalar.IsVisible) bldr.AppendLine(StressScalar.ToString());
			if (ProcedureTotalTime.IsVisible) bldr.AppendLine(ProcedureTotalTime.ToString());
			if (RecoveryTime.IsVisible) bldr.AppendLine(RecoveryTime.ToString());

			// These blocks are added with Append whether or not they are visible, so any line
			// break comes from their own text.
			bldr.Append(SamplingBlock.ToString());
			bldr.Append(SettingsPanel.ToString());

			return bldr.ToString();
		}
	}
}
