/*
 * Code-behind for the manual oscillation procedure view. The parameterized constructor creates a
 * BaseDHROscillationViewModel before InitializeComponent, so the view model already exists when
 * the markup loads. ToString then builds a plain-text summary from the sections currently shown on
 * screen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Oscillation
{
	/// <summary>
	/// Interaction logic for DHROscillationManualView.xaml
	/// </summary>
	public partial class DHROscillationManualView : BaseView
	{
		/// <summary>
		/// Loads only the markup and creates no view model.
		/// </summary>
		public DHROscillationManualView() { InitializeComponent(); }
		public DHROscillationManualView(IResultsDoc doc, CalroVex.CommonComponents.General.ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument, bool supportContinuousOsc = true)
		{
			ViewModel = new BaseDHROscillationViewModel(doc, scalars, limits, instrument, supportContinuousOsc, true);
			InitializeComponent();
		}

		/// <summary>
		/// Appends each section's own text in layout order and leaves out hidden sections, so the
		/// result reflects what the user can currently see.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(EnvironmentalBlock.ToString());
			sb.AppendLine();
			sb.Append(ControlledLabel.ToString());
			sb.Append(" ");
			// The rotational and axial checks are independent, so both combos are appended if both
			// rows are visible.
			if (RotationalControlledVariable.IsVisible)
			{
				sb.Append(RotationalCombo.ToString());
			}
			if (AxialControlledVariable.IsVisible)
			{
				sb.Append(AxialCombo.ToString());
				sb.AppendLine();
			}

			if (StrainPanel.IsVisible)
			{
				sb.Append(StrainPanel.ToString());
			}
			if (StressPanel.IsVisible)
			{
				sb.Append(StressPanel.ToString());
			}

			if (DataAcqExpander.IsVisible)
			{
				sb.Append(TimeBlock.ToString());
				sb.Append(WaveBlock.ToString());
				sb.Append(SaveImageBlock.ToString());
				// The harmonic block is left out whenever the linear geometry mode flag is true.
				if(!ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value)
					sb.Append(HarmonicBlock.ToString());
			}

			return sb.ToString();
		}
	}
}
