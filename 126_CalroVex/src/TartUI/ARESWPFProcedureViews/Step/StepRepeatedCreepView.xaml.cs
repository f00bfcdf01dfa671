/*
 * Code-behind for a WPF step procedure view backed by BaseAresStepViewModel. Unlike its sibling
 * views, it derives from BaseView and builds its ToString from its own named controls instead of
 * asking the view model. Each control goes through StringBuilder.Append(object), which writes that
 * control's own ToString. The multiplier rows appear only while the multiplication check box is
 * checked, and the step-termination block appears only while it is visible.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Step
{
	/// <summary>
	/// Interaction logic for StepRepeatedCreepView.xaml
	/// </summary>
	public partial class StepRepeatedCreepView : BaseView
	{
		public StepRepeatedCreepView()
		{
			InitializeComponent();
		}

		//*******************************************************************************

		public StepRepeatedCreepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
		{
			this.ViewModel = new BaseAresStepViewModel(doc, scalars, limits, instrument);

			InitializeComponent();
		}

		//*******************************************************************************

		public override string ToString()
		{
			// Example: with the box checked and the termination block visible, the text holds the
			// environmental block, then the combo and check box on one line, the multiplier, the
			// multiply repeat count, creep, recovery time, repeat count, displacement start, and
			// last the termination block with no trailing line break.
			StringBuilder dataResultsString = new StringBuilder();
			dataResultsString.Append(EnvironmentalBlock);
			dataResultsString.AppendLine();
			// No line break follows, so the check box text continues on the same line as the
			// combo.
			dataResultsString.Append(TorqueStressCombo);

			dataResultsString.Append(MultiplicationChk);
			dataResultsString.AppendLine();

			// IsChecked is a nullable bool. .Value needs it to be true or false; a null,
			// indeterminate state would throw InvalidOperationException.
			if (MultiplicationChk.IsChecked.Value)
			{
				dataResultsString.Append(ValueMultiplier);
				dataResultsString.AppendLine();
				dataResultsString.Append(MultiplyNumRepeats);
				dataResultsString.AppendLine();
			}

			dataResultsString.Append(ProcedureCreep);
			dataResultsString.AppendLine();
			dataResultsString.Append(RecoveryTime);
			dataResultsString.AppendLine();
			dataResultsString.Append(NumberRepeats);
			dataResultsString.AppendLine();
			dataResultsString.Append(DisplacementStartChk);
			dataResultsString.AppendLine();

			// IsVisible is false when the block or any ancestor is collapsed or hidden, or when it
			// is not in a displayed visual tree. In any of those cases the termination settings
			// are left out of the text.
			if (StepTerminationBlock.IsVisible)
			{
				dataResultsString.Append(StepTerminationBlock);
			}

			return dataResultsString.ToString();
		}

		//*******************************************************************************
	}     //class

	//*******************************************************************************
	//*******************************************************************************
}     //namespace

//*******************************************************************************
//*******************************************************************************
