/*
 * Code-behind for a WPF step procedure view backed by BaseAresStepViewModel, with one extra
 * read-only flag, IsCreepRecovery, chosen by the caller. The full constructor sets the view model
 * and the flag before InitializeComponent, so both already hold their values while the XAML
 * elements are built. ToString and the thumbnail text come from the view model, not from the flag.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using System.Collections.Generic;
using System.Windows.Controls;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using System.Windows;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Step
{
	/// <summary>
	/// Interaction logic for StepCreepView.xaml
	/// </summary>
	public partial class StepCreepView : BaseViewEx
	{
		/// <summary>
		/// Get-only auto-property, so it can be set only in a constructor. The parameterless
		/// constructor never sets it, which leaves it false.
		/// </summary>
		public bool IsCreepRecovery { get; }

		//*******************************************************************************

		public StepCreepView()
		{
			InitializeComponent();
		}

		//*******************************************************************************

		public StepCreepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool isCreepRecovery = false)
		{
			this.ViewModel = new BaseAresStepViewModel(doc, scalars, limits, instrument);

			// Callers that omit the optional argument get false, the same value the parameterless
			// constructor leaves in place.
			this.IsCreepRecovery = isCreepRecovery;
			InitializeComponent();
		}

		//*******************************************************************************

		public override string ToString()
		{
			return (ViewModel).ToString();
		}

		//*******************************************************************************

		public override string GetThumbnailText()
		{
			// Returns the view model's ThumbnailString; IsCreepRecovery plays no part in it.
			return this.ViewModel.ThumbnailString;
		}

		//*******************************************************************************
	}     //class

	//*******************************************************************************
	//*******************************************************************************
}     //namespace

//*******************************************************************************
//*******************************************************************************
