/*
 * Code-behind for the temperature ramp oscillation view, set up the same way as the manual view:
 * the view model is created before the markup loads. ToString builds a text summary from both
 * control visibility and live view-model values. These are the controlled variable, strain type,
 * acquisition mode, frequency ramp type, linear geometry mode and camera connection. Those values
 * pick one of four numbered control sets, and only that set's blocks are appended.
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
	/// Interaction logic for DHROscillationTemperatureRampView.xaml
	/// </summary>
	public partial class DHROscillationTemperatureRampView : BaseView
	{
		public DHROscillationTemperatureRampView() { InitializeComponent(); }
		public DHROscillationTemperatureRampView(IResultsDoc doc, CalroVex.CommonComponents.General.ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument, bool supportContinuousOsc = true)
		{
			ViewModel = new BaseDHROscillationViewModel(doc, scalars, limits, instrument, supportContinuousOsc, true);
            InitializeComponent();
        }
		public object StrainAdvancedPanel { get; private set; }

		/// <summary>
		/// Hidden controls contribute nothing; the unlimited-mode and express-mode branches are
		/// mutually exclusive, and unlimited mode is checked first.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(EnvironmentBlock.ToString());

			if (SampleSCombo.IsVisible)
			{
				sb.Append(SampleSCombo.ToString());
			}
			if (RotationalControlledVariable.IsVisible)
			{
				if (RotationalSCombo.IsVisible)
					sb.Append(RotationalSCombo.ToString());
			}
			if (AxialControlledVariable.IsVisible)
			{
				sb.Append(AxialSCombo.ToString());
			}

			sb.Append(FreqRampBlock.ToString());
			if (UnlimitedModeOptions.IsVisible)
			{
				// Values above 1 choose the strain panel and values below 2 choose the stress
				// panel, so every integer picks exactly one. For example, 2 appends StrainAdvPanel
				// and 1 appends StressAdvPanel.
				if (ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariable"].ValueAsInt > 1)
				{
					sb.Append(StrainAdvPanel.ToString());
				}
				else if (ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariable"].ValueAsInt < 2)
				{
					sb.Append(StressAdvPanel.ToString());
				}
				if(DataExpander.IsVisible)
                {
					// With linear geometry mode off, sets 1 to 3 are used. With it on, set 4 is
					// used, and set 4 has no harmonic or force-and-gap entries.
					if (!ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value)
					{
						if (ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariable"].ValueAsInt > 1)
						{
							// Strain type 2 uses set 1. Any other strain type uses set 2, which
							// has no mode block, always includes the wave block and ignores the
							// acquisition mode.
							if (ViewModel.ValidatableProperties["ArProcedureControlledStrainType"].ValueAsInt == 2)
							{
								sb.Append(ModeBlock1.ToString());
								sb.Append(TimeBlock1.ToString());
								// Acquisition mode 1 adds the force-and-gap and rate entries, and
								// mode 0 adds the wave block. Any other value adds neither.
								if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1)
								{
									sb.Append(ForceAndGapChk1.ToString());
									sb.Append(RateBlock1.ToString());
								}
								// A ramp type of 0 omits the split-data combo; any other value
								// includes it.
								if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt != 0)
									sb.Append(SplitDataCombo1.ToString());
								if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0)
									sb.Append(WaveBlock1.ToString());

								// The saved-image block is listed only while a camera is reported
								// as connected.
								if ((ViewModel as BaseDHRProcedureViewModel).CameraConnected)
									sb.Append(SaveImage1.ToString());
								sb.Append(HarmonicBlock1.ToString());
							}
							else
							{
								sb.Append(TimeBlock2.ToString());
								if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt != 0)
									sb.Append(SplitDataCombo2.ToString());
								sb.Append(WaveBlock2.ToString());
								if ((ViewModel as BaseDHRProcedureViewModel).CameraConnected)
									sb.Append(SaveImage2.ToString());
								sb.Append(HarmonicBlock2.ToString());
							}
						}
						else
						{
							// This is the stress branch, where the controlled variable is at most
							// 1. Set 3 applies the same acquisition-mode, ramp-type and camera
							// rules as set 1.
							sb.Append(ModeBlock3.ToString());
							sb.Append(TimeBlock3.ToString());
							if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1)
							{
								sb.Append(ForceAndGapChk3.ToString());
								sb.Append(RateBlock3.ToString());
							}
							if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt != 0)
								sb.Append(SplitDataCombo3.ToString());
							if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0)
								sb.Append(WaveBlock3.ToString());

							if ((ViewModel as BaseDHRProcedureViewModel).CameraConnected)
								sb.Append(SaveImage3.ToString());
							sb.Append(HarmonicBlock3.ToString());
						}
					}
					else
					{
						// Set 4 adds the rate entry in mode 1 but has no force-and-gap checkbox.
						sb.Append(ModeBlock4.ToString());
						sb.Append(TimeBlock4.ToString());
						if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1)
						{
							sb.Append(RateBlock4.ToString());
						}
						if (ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt != 0)
							sb.Append(SplitDataCombo4.ToString());
						if (ViewModel.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 0)
							sb.Append(WaveBlock4.ToString());

						if ((ViewModel as BaseDHRProcedureViewModel).CameraConnected)
							sb.Append(SaveImage4.ToString());
					}
				}
				// Controlled flow is included only when it is visible and the procedure is
				// continuous.
				if(ControlledFlow.IsVisible)
				{
					if(ViewModel.BooleanProperties["ArProcedureIsContinuous"].Value)
                    {
						sb.Append(ControlledFlowBlock.ToString());
					}
				}
				if(StepTerminationExpanderPanel.IsVisible)
				{
					sb.Append(StepTerminationBlock.ToString());
				}
			}
			else if(ExpressModeOptions.IsVisible)
			{
				sb.Append(ExpressMode.ToString());
			}
			return sb.ToString();
		}
	}
}
