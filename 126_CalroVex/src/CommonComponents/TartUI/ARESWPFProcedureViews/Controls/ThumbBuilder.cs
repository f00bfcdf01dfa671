using System;
using System.Text;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.Properties;
using CalroVex.RheologyWpfControls.Properties;

namespace CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls
{
	/// <summary>
	/// A utility class to build thumb strings for dialog items.
	/// </summary>
	public class ThumbBuilder
	{
		/// <summary>
		/// Gets the ViewModel
		/// </summary>
		private IBaseProcedureViewModel ViewModel { get; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="viewModel"></param>
		/// <param name="separator"></param>
		public ThumbBuilder(IBaseProcedureViewModel viewModel, string separator)
		{
			ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
			Separator = separator ?? throw new ArgumentNullException(nameof(separator));
		}
		/// <summary>
		/// Separator string.
		/// </summary>
		public string Separator { get; }

		/// <summary>
		/// Formats the value and unit of a validatable scalar to string.
		/// </summary>
		/// <param name="scalar"></param>
		/// <returns></returns>
		private string FormatValidatableScalar(IValidatableScalarProperty scalar)
		{
			// A space goes between value and unit only when the unit text is non-empty and starts
			// with a digit. For example, value 10 with unit "1/s" gives "10 1/s", but with unit
			// "Pa" it gives "10Pa". An empty unit leaves the value alone.
			var space = !(string.IsNullOrEmpty(scalar.Units) || !char.IsDigit(scalar.Units, 0)) ? " " : string.Empty;
			// The value is written with its default string conversion, so number format and
			// culture come from the value's own ToString.
			return scalar.Value + space + scalar.Units;
		}

		/// <summary>
		/// Formats the range from one validatable scalar to another to string.
		/// </summary>
		/// <param name="fromScalar"></param>
		/// <param name="toScalar"></param>
		/// <returns></returns>
		private string FormatValidatableScalarRange(IValidatableScalarProperty fromScalar, IValidatableScalarProperty toScalar)
			=> fromScalar.Value + " " + CommonStrings.To + " " + FormatValidatableScalar(toScalar);

		/// <summary>
		/// Formats a validatable scalar in the ViewModel to string.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public string FormatScalar(string name)
		{
			var scalar = ViewModel.ValidatableProperties[name];
			return FormatValidatableScalar(scalar);
		}

		/// <summary>
		/// Formats a scalar selected with an index scalar to string.
		/// </summary>
		/// <param name="selectorScalar"></param>
		/// <param name="itemScalars"></param>
		/// <returns></returns>
		private string ScalarSelectionToString(string selectorScalar, string[] itemScalars)
		{
			try
			{
				var index = ViewModel.ValidatableProperties[selectorScalar].ValueAsInt;
				// The selector's integer value is used directly as an array index into
				// itemScalars. Its order must match the item names in every caller. A selector
				// value outside the array bounds throws IndexOutOfRangeException and is not turned
				// into an empty label.
				var scalar = ViewModel.ValidatableProperties[itemScalars[index]];
				return FormatValidatableScalar(scalar);
			}
			catch
			{
				// The exception is rethrown unchanged, so callers see the original failure from
				// the lookup or the index.
				throw;
			}
		}

		/// <summary>
		/// Formats a range selected with an index scalar to string.
		/// </summary>
		/// <param name="selectorScalar"></param>
		/// <param name="itemScalars"></param>
		/// <returns></returns>
		private string RangeSelectionToString(string selectorScalar, string[,] itemScalars)
		{
			try
			{
				// The selector value picks a row of the two-column table. Column 0 is the start
				// scalar and column 1 is the end scalar.
				var index = ViewModel.ValidatableProperties[selectorScalar].ValueAsInt;
				var fromScalar = ViewModel.ValidatableProperties[itemScalars[index, 0]];
				var toScalar = ViewModel.ValidatableProperties[itemScalars[index, 1]];
				// Only the end value carries a unit, so a range reads like "1 to 100 rad/s". Both
				// ends are assumed to share the same unit.
				return FormatValidatableScalarRange(fromScalar, toScalar);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Formats a pair of scalars of the same unit type to string.
		/// </summary>
		/// <param name="selectorScalar"></param>
		/// <param name="itemScalars"></param>
		/// <returns></returns>
		private string PairSelectionToString(string selectorScalar, string[,] itemScalars)
		{
			try
			{
				// Both scalars in the chosen row are written with their own units and joined by a
				// single space, not by Separator.
				var index = ViewModel.ValidatableProperties[selectorScalar].ValueAsInt;
				var firstScalar = ViewModel.ValidatableProperties[itemScalars[index, 0]];
				var secondScalar = ViewModel.ValidatableProperties[itemScalars[index, 1]];
				return FormatValidatableScalar(firstScalar) + " " + FormatValidatableScalar(secondScalar);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// A boolean value indicating whether this operation is in shear mode or extensional mode.
		/// </summary>
		public bool IsShear => !(ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value);

		/// <summary>
		/// Enum equivalent to ProcedureFrequencyTypeSelect
		/// </summary>
		public enum FreqSweepType
		{
			/// <summary>
			/// Logarithmic
			/// </summary>
			Log = 0,
			/// <summary>
			/// Linear
			/// </summary>
			Linear = 1,
			/// <summary>
			/// Discrete
			/// </summary>
			Discrete = 2,
			/// <summary>
			/// FFT
			/// </summary>
			Fft = 3,
		}

		/// <summary>
		/// The type of the freq. sweep including single
		/// </summary>
		public enum FreqSweepTypeWithSingle
		{
			/// <summary>
			/// Single
			/// </summary>
			Single = 0,
			/// <summary>
			/// Log
			/// </summary>
			Log = 1,
			/// <summary>
			/// Linear
			/// </summary>
			Linear = 2,
			/// <summary>
			/// Discrete
			/// </summary>
			Discrete = 3
		}

		/// <summary>
		/// The frequency type of the single multiwave.
		/// </summary>
		public FreqSweepType ProcedureFrequencyTypeSelect => (FreqSweepType)ViewModel.ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt;

		/// <summary>
		/// Represents a type from a multi-wave procedure.
		/// </summary>
		public enum MultiwaveType
		{
			/// <summary>
			/// Single
			/// </summary>
			Single = 0,
			/// <summary>
			/// Isothermal
			/// </summary>
			Isothermal = 1,
			/// <summary>
			/// Ramp
			/// </summary>
			Ramp = 2,
			/// <summary>
			/// Step
			/// </summary>
			Step = 3,
		}

		/// <summary>
		/// Gets the type of the multi-wave.
		/// </summary>
		public MultiwaveType ProcedureMultiwaveType => (MultiwaveType)ViewModel.ValidatableProperties["ProcedureMultiwaveType"].ValueAsInt;

		/// <summary>
		/// Mode for shear operation in OSP.
		/// </summary>
		public enum ShearMode
		{
			/// <summary>
			/// 2D oscillation
			/// </summary>
			Oscillation2D = 0,
			/// <summary>
			/// Standard oscillation plus rotation
			/// </summary>
			Rotation = 1,
		}

		/// <summary>
		/// Gets the mode for shear operation in OSP.
		/// </summary>
		public ShearMode ProcedureOSPShearMode => (ShearMode)ViewModel.ValidatableProperties["ProcedureOSPShearMode"].ValueAsInt;

		/// <summary>
		/// Freq sweep type in OSP.
		/// </summary>
		public FreqSweepTypeWithSingle ProcedureFrequencyRampTypeWithSingle => (FreqSweepTypeWithSingle)ViewModel.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt;

		/// <summary>
		/// Vairable for axial amplitude control.
		/// </summary>
		public FreqSweepType ProcedureAmplitudeRampType => (FreqSweepType)ViewModel.ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt;

		/// <summary>
		/// Label for EOT temp. actions.
		/// </summary>
		public string ProcedureEOTTempActionCmd_Labels
		{
			get
			{
				// Index 0, 1 and 2 map to localized labels. Any other value, including a negative
				// one, yields an empty string rather than an exception.
				var index = ViewModel.ValidatableProperties["ProcedureEOTTempActionCmd"].ValueAsInt;

				if (index == 0)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningDielectric_Disabled_9;

				if (index == 1)
					return RheologyWpfControls.Properties.RheologyWpfControls.AR_ARConditioningEndOfTest_Settemperature_2;

				if (index == 2)
					return RheologyWpfControls.Properties.RheologyWpfControls.AR_AROscillationFastRamp_Inheritsetpoint_3;

				return string.Empty;
			}
		}

		/// <summary>
		/// Label for EOT auto-tension actions.
		/// </summary>
		public string ProcedureEOTAutoTensionMode_Labels
		{
			get
			{
				// Only 0 and 1 have labels here, and any other value yields an empty string.
				var index = ViewModel.ValidatableProperties["ProcedureEOTAutoTensionMode"].ValueAsInt;

				if (index == 0)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningDielectric_Disabled_9;

				if (index == 1)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_Active_14;

				return string.Empty;
			}
		}

		/// <summary>
		/// Labels for EOT transducer actions.
		/// </summary>
		public string ProcedureEOTTransducerRange_Labels
		{
			get
			{
				// This has four transducer choices, 0 to 3. The RSA variant below has only three
				// and maps index 2 to the high range.
				var index = ViewModel.ValidatableProperties["ProcedureEOTTransducerRange"].ValueAsInt;

				if (index == 0)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningTransducer_Maintain_16;

				if (index == 1)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningPrecondition_LowRange_19;

				if (index == 2)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningPrecondition_MidRange_20;

				if (index == 3)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningPrecondition_HighRange_21;

				return string.Empty;
			}
		}

		/// <summary>
		/// Labels for RSA EOT transducer actions.
		/// </summary>
		public string ProcedureRSAEOTTransducerRange_Labels
		{
			get
			{
				// Index 2 means high range here, while in ProcedureEOTTransducerRange_Labels it
				// means mid range. The numbering is specific to each property.
				var index = ViewModel.ValidatableProperties["ProcedureRSAEOTTransducerRange"].ValueAsInt;

				if (index == 0)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningTransducer_Maintain_16;

				if (index == 1)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningPrecondition_LowRange_19;

				if (index == 2)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningPrecondition_HighRange_21;

				return string.Empty;
			}
		}

		/// <summary>
		/// Label for EOT motor lock state.
		/// </summary>
		public string ProcedureEOTMotorLockState_Labels
		{
			get
			{
				// Index 0 reuses the "maintain" label shared with the transducer options.
				var index = ViewModel.ValidatableProperties["ProcedureEOTMotorLockState"].ValueAsInt;

				if (index == 0)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningTransducer_Maintain_16;

				if (index == 1)
					return RheologyWpfControls.Properties.RheologyWpfControls.Locked;

				if (index == 2)
					return RheologyWpfControls.Properties.RheologyWpfControls.Unlocked;

				return string.Empty;
			}
		}

		/// <summary>
		/// Label for auto-tension modes.
		/// </summary>
		public string ProcedureAutoTensionMode_Labels
		{
			get
			{
				// Unlike the fixed label lookups, this indexes the property's own SwtichText list.
				// A value past the end of that list throws instead of returning an empty string.
				var index = ViewModel.ValidatableProperties["ProcedureAutoTensionMode"].ValueAsInt;
				// The cast requires the stored property to be the concrete
				// ValidatableScalarProperty type, and any other implementation throws
				// InvalidCastException.
				var text = ((ValidatableScalarProperty)ViewModel.ValidatableProperties["ProcedureAutoTensionMode"]).SwtichText;
				return text[index];
			}
		}

		/// <summary>
		/// Label for auto-strain modes.
		/// </summary>
		public string ProcedureAutoStrainMode_Labels
		{
			get
			{
				// The same rules apply as for ProcedureAutoTensionMode_Labels: index into
				// SwtichText, with the concrete type required.
				var index = ViewModel.ValidatableProperties["ProcedureAutoStrainMode"].ValueAsInt;
				var text = ((ValidatableScalarProperty)ViewModel.ValidatableProperties["ProcedureAutoStrainMode"]).SwtichText;
				return text[index];
			}
		}

		/// <summary>
		/// Label for auto-trim gap modes (trimming gap).
		/// </summary>
		public string ProcedureAutoTrimTrimmingGap_Labels
		{
			get
			{
				// The trimming gap reads ProcedureAutoTrimGapMode1, and the testing gap below
				// reads ProcedureAutoTrimGapMode2.
				var index = ViewModel.ValidatableProperties["ProcedureAutoTrimGapMode1"].ValueAsInt;

				if (index == 0)
					return RheologyWpfControls.Properties.RheologyWpfControls.Trim;

				if (index == 1)
					return RheologyWpfControls.Properties.RheologyWpfControls.Other;

				return string.Empty;
			}
		}
		/// <summary>
		/// Label for auto-trim gap modes (testing gap).
		/// </summary>
		public string ProcedureAutoTrimTestingGap_Labels
		{
			get
			{
				var index = ViewModel.ValidatableProperties["ProcedureAutoTrimGapMode2"].ValueAsInt;

				if (index == 0)
					return RheologyWpfControls.Properties.RheologyWpfControls.Geometry;

				if (index == 1)
					return RheologyWpfControls.Properties.RheologyWpfControls.Other;

				return string.Empty;
			}
		}

		/// <summary>
		/// Label for gap close modes.
		/// </summary>
		public string ProcedureGapCloseMode_Labels
		{
			get
			{
				// Values 0 to 3 map to labels, and anything else gives an empty string.
				var index = ViewModel.ValidatableProperties["ProcedureGapCloseMode"].ValueAsInt;

				if (index == 0)
					return RheologyWpfControls.Properties.RheologyWpfControls.None;

				if (index == 1)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_FlowRamp_Linear_6;

				if (index == 2)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_Axialforce_5;

				if (index == 3)
					return RheologyWpfControls.Properties.RheologyWpfControls.Exponential;

				return string.Empty;
			}
		}

		/// <summary>
		/// Label for gap gap types.
		/// </summary>
		public string ProcedureGapGapType_Labels
		{
			get
			{
				// The order is geometry, loading, other, then trim. This differs from the trimming
				// gap options, where index 0 is trim.
				var index = ViewModel.ValidatableProperties["ProcedureGapGapType"].ValueAsInt;

				if (index == 0)
					return RheologyWpfControls.Properties.RheologyWpfControls.Geometry;

				if (index == 1)
					return RheologyWpfControls.Properties.RheologyWpfControls.Loading;

				if (index == 2)
					return RheologyWpfControls.Properties.RheologyWpfControls.Other;

				if (index == 3)
					return RheologyWpfControls.Properties.RheologyWpfControls.Trim;

				return string.Empty;
			}
		}

		/// <summary>
		/// Label for oscillatory ctrl mode.
		/// </summary>
		public string ProcedureOscillationControlledVariable_Labels
		{
			get
			{
				// Only the first two controlled-variable values get a label here. Values 2 to 5,
				// which ProcedureOscillationControlledVariable formats as displacement, strain
				// rate, stress and torque, return an empty string.
				var index = ViewModel.ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;

				if (index == 0)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningCreepPreTest_Strain_6;

				if (index == 1)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Strain_40;

				return string.Empty;
			}
		}

		/// <summary>
		/// Label for transducer range selection.
		/// </summary>
		public string ProcedureTransducerRangeSelection_Labels
		{
			get
			{
				// Values 0 to 2 are low, medium and high range, and anything else gives an empty
				// string.
				var index = ViewModel.ValidatableProperties["ProcedureTransducerRangeSelection"].ValueAsInt;

				if (index == 0)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningPrecondition_LowRange_19;

				if (index == 1)
					return RheologyWpfControls.Properties.RheologyWpfControls.MedRange;

				if (index == 2)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningPrecondition_HighRange_21;

				return string.Empty;
			}
		}

		/// <summary>
		/// Label for transducer tweak xducer mode.
		/// </summary>
		public string ProcedureTweakXducerMode_Labels
		{
			get
			{
				// Values 0 and 1 are maintain and override, and anything else gives an empty
				// string.
				var index = ViewModel.ValidatableProperties["ProcedureTweakXducerMode"].ValueAsInt;

				if (index == 0)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningTransducer_Maintain_16;

				if (index == 1)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_Override_9;

				return string.Empty;
			}
		}

		/// <summary>
		/// Label for transducer tweak xducer range.
		/// </summary>
		public string ProcedureTweakXducerRange_Labels
		{
			get
			{
				// This uses the same two labels as the mode, keyed on the range property.
				var index = ViewModel.ValidatableProperties["ProcedureTweakXducerRange"].ValueAsInt;

				if (index == 0)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningTransducer_Maintain_16;

				if (index == 1)
					return RheologyWpfControls.Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_Override_9;

				return string.Empty;
			}
		}

		/// <summary>
		/// Label/Thumb for UV mode.
		/// </summary>
		public string ProcedureUVMode => ScalarSelectionToString("ProcedureUVMode", new string[] { "ProcedureUVPowerLevel", "ProcedureUVIrradiation" });

		/// <summary>
		/// Label/Thumb for Preshear variable.
		/// </summary>
		public string ProcedurePreshearVariable => ScalarSelectionToString("ProcedurePreshearVariable",
			new string[] { "ProcedurePreshearRate", "ProcedurePreshearStress", "ProcedurePreshearVelocity", "ProcedurePreshearTorque" });

		/// <summary>
		/// Label/Thumb for frequency type.
		/// </summary>
		public string ProcedureFrequencyType_Osp => ScalarSelectionToString("ProcedureFrequencyType", new string[] { "ProcedureOspFreq", "ProcedureAngularOspFreq" });

		/// <summary>
		/// Label/Thumb for frequency type.
		/// </summary>
		public string ProcedureFrequencyType => ScalarSelectionToString("ProcedureFrequencyType", new string[] { "ProcedureFrequency", "ProcedureAngularFrequency" });



		/// <summary>
		/// Label/Thumb for oscillation mode.
		/// </summary>
		public string ProcedureOscillationControlledVariable => ScalarSelectionToString("ProcedureOscillationControlledVariable",
			new string[] { "ProcedureOscillatoryStrain", "ProcedureOscillatoryStrainPercent", "ProcedureOscillatoryDisplacement", "ProcedureOscillatoryStrainRate", "ProcedureOscillatoryStress", "ProcedureOscillatoryTorque" });

		/// <summary>
		/// Label/Thumb for axial oscillation mode.
		/// </summary>
		public string ProcedureOscillationAxialControlledVariable => ScalarSelectionToString("ProcedureOscillationAxialControlledVariable",
			new string[] { "ProcedureOscillatoryAxialStrain", "ProcedureOscillatoryAxialStrainPercent", "ProcedureOscillatoryAxialDisplacement" });

		/// <summary>
		/// Label/Thumb for strain mode.
		/// </summary>
		public string ProcedureStrainControlledVariable => ScalarSelectionToString("ProcedureStrainControlledVariable", new string[] { "ProcedureStrain", "ProcedureStrainPercent", "ProcedureDisplacement" });

		/// <summary>
		/// Label/Thumb for temperature ramp mode.
		/// </summary>
		public string ProcedureTemperatureRampTimeType => ScalarSelectionToString("ProcedureTemperatureRampTimeType", new string[] { "ProcedureTemperatureRampRate", "ProcedureTotalTime" });

		/// <summary>
		/// Label/Thumb for Temperature Step ctrl mode.
		/// </summary>
		public string ProcedureTemperatureIncrementType => ScalarSelectionToString("ProcedureTemperatureIncrementType", new string[] { "ProcedureTemperatureSteps", "ProcedureNumberOfTemperatures" });

		/// <summary>
		/// Label/Thumb for flow mode.
		/// </summary>
		public string ProcedureFlowControlledVariable => ScalarSelectionToString("ProcedureFlowControlledVariable", new string[] { "ProcedureShearRate", "ProcedureStress", "ProcedureAngularVelocity" });

		/// <summary>
		/// Label/Thumb for axial mode.
		/// </summary>
		public string ProcedureAxialControlledVariable => ScalarSelectionToString("ProcedureAxialControlledVariable",
			new string[] { "ProcedureConstantForce", "ProcedureConstantStress", "ProcedureConstantLinearRate", "ProcedureHenckyStrainRate" });

		/// <summary>
		/// Label/Thumb for axial mode.
		/// </summary>
		public string ProcedureAxialControlledVariable2 => ScalarSelectionToString("ProcedureAxialControlledVariable", new string[] { "ProcedureConstantForce", "ProcedureConstantStress" });

		/// <summary>
		/// Label/Thumb for extensional mode.
		/// </summary>
		public string ProcedureExtensionalControlledVariable => ScalarSelectionToString("ProcedureExtensionalControlledVariable", new string[] { "ProcedureTotalTime", "ProcedureFinalStrain" });

		/// <summary>
		/// Label/Thumb for frequency.
		/// </summary>
		public string ProcedureFrequencyType_Range => RangeSelectionToString("ProcedureFrequencyType",
				new string[,] { { "ProcedureFrequency", "ProcedureEndFrequency" }, { "ProcedureAngularFrequency", "ProcedureEndAngularFrequency" } });

		/// <summary>
		/// Label/Thumb for oscillation ranges.
		/// </summary>
		public string ProcedureOscillationControlledVariable_Ranges => RangeSelectionToString("ProcedureOscillationControlledVariable",
			new string[,] { { "ProcedureOscillatoryStrain", "ProcedureEndOscillatoryStrain" }, { "ProcedureOscillatoryStrainPercent", "ProcedureEndOscillatoryStrainPercent" },
				{ "ProcedureOscillatoryDisplacement", "ProcedureEndOscillatoryDisplacement" }, { "ProcedureOscillatoryStrainRate", "ProcedureEndOscillatoryStrainRate" },
				{ "ProcedureOscillatoryStress", "ProcedureEndOscillatoryStress" }, { "ProcedureOscillatoryTorque", "ProcedureEndOscillatoryTorque" } });

		/// <summary>
		/// Label for oscillation/step initial ranges.
		/// </summary>
		public string ProcedureInitialType => RangeSelectionToString("ProcedureInitialType",
			new string[,] { { "ProcedureInitialShearRate", "ProcedureFinalShearRate" }, { "ProcedureInitialStress", "ProcedureFinalStress" }, { "ProcedureAngularVelocity", "ProcedureEndAngularVelocity" } });

		/// <summary>
		/// Label for frequency in OspRotation case.
		/// </summary>
		public string ProcedureFrequencyType_Osp_Range => RangeSelectionToString("ProcedureFrequencyType", new string[,] { { "ProcedureOspFreq", "ProcedureEndOspFreq" }, { "ProcedureAngularOspFreq", "ProcedureEndAngularOspFreq" } });

		/// <summary>
		/// Label for the 2D Osp amplitude.
		/// </summary>
		public string ProcedureOsp2DAmplitude => PairSelectionToString("ProcedureOscillationControlledVariable",
				new string[,]
				{
					{ "ProcedureOscStrainZero", "ProcedureOrthoStrain" },
					{ "ProcedureOscStrainZeroPercent", "ProcedureOrthoStrainPercent" },
					{ "ProcedureDisplacementZero", "ProcedureOrthoDisplacement" }
				}
			);

		/// <summary>
		/// Label for the normal amplitude.
		/// </summary>
		public string ProcedureOspNormalAmplitude => ScalarSelectionToString("ProcedureOscillationControlledVariable", new string[] { "ProcedureOrthoStrain", "ProcedureOrthoStrainPercent", "ProcedureOrthoDisplacement" });

		/// <summary>
		/// Label for the rotation amplitude.
		/// </summary>
		public string ProcedureOspRotation => ScalarSelectionToString("ProcedureFlowControlledVariable", new string[] { "ProcedureStdyOscRate", "ProcedureAngularVelocity" });

		/// <summary>
		/// Label/Thumb for Osp amp and freq.
		/// This is an exception where the final string here is a concatenate of two strings.
		/// </summary>
		public string ProcedureOSPAmplitudeAndFrequency
		{
			get
			{
				// The parts are appended in a fixed order: amplitude, then Separator, then the
				// frequency part. Each condition that is false contributes an empty string.
				var isOscillation2D = ProcedureOSPShearMode == ShearMode.Oscillation2D;
				// These four flags are exclusive, because they compare one enum value. At most one
				// frequency branch adds text, and a value outside the enum adds none.
				var isSingle = ProcedureFrequencyRampTypeWithSingle == FreqSweepTypeWithSingle.Single;
				var isLog = ProcedureFrequencyRampTypeWithSingle == FreqSweepTypeWithSingle.Log;
				var isLinear = ProcedureFrequencyRampTypeWithSingle == FreqSweepTypeWithSingle.Linear;
				var isDiscrete = ProcedureFrequencyRampTypeWithSingle == FreqSweepTypeWithSingle.Discrete;

				var thumbOrLabelString = new StringBuilder();
				// In 2D oscillation, the amplitude is the zero and orthogonal pair, joined by a
				// space.
				thumbOrLabelString.Append(isOscillation2D ? ProcedureOsp2DAmplitude : string.Empty);
				// In rotation mode, the text is the rotation rate followed by Separator and the
				// normal amplitude. For example, with Separator ", " this gives "1 1/s, 5 %"
				// before the frequency part.
				thumbOrLabelString.Append(!isOscillation2D ? ProcedureOspRotation + Separator + ProcedureOspNormalAmplitude : string.Empty);
				// This separator is always appended, even when the frequency part below turns out
				// empty.
				thumbOrLabelString.Append(Separator);
				thumbOrLabelString.Append(isSingle ? ProcedureFrequencyType_Osp : string.Empty);
				// For log and linear sweeps, a second Separator is placed before the range. The
				// result looks like "A, , 1 to 100 Hz" with Separator ", ".
				thumbOrLabelString.Append((isLog || isLinear) ? Separator : string.Empty);
				// The range follows the same selector as the single frequency,
				// ProcedureFrequencyType, so Hz and angular forms stay consistent.
				thumbOrLabelString.Append((isLog || isLinear) ? ProcedureFrequencyType_Osp_Range : string.Empty);
				// A discrete sweep shows a fixed localized word instead of any frequency values.
				thumbOrLabelString.Append(isDiscrete ? RheologyWpfControls.Properties.RheologyWpfControls.Ares_OscillationDMAStrainSweep_Discrete_6 : string.Empty);
				return thumbOrLabelString.ToString();
			}
		}
	}
}
