/*
 * Oscillation amplitude view model that picks which increment property and discrete-value list to
 * show, for both the main and the axial oscillation controlled variables. Handlers on the two
 * controlled variables raise notifications for their matching selected properties. A refresh of
 * the scalar lists re-announces the two discrete lists. A handler on linear geometry mode pulls
 * the amplitude ramp type back to 1 when the mode is on and the type is above 2. Dispose removes
 * the three subscriptions made in the constructor.
 */
#region Using declarations

using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

#endregion

namespace CalroVex.InstrumentARUI.ViewModels
{
	internal class DHROscillationAmplitudeViewModel : BaseDHROscillationViewModel
	{
		/// <summary>
		/// The two optional flags are passed straight to the oscillation base class; beyond that,
		/// the constructor only attaches handlers.
		/// </summary>
		public DHROscillationAmplitudeViewModel(
			IResultsDoc doc,
			ScalarBucket scalars,
			List<ILimitsPool> limits,
			IInstrumentAr instrument,
			bool supportContinuousOsc = true,
			bool supportTransientDataCollection = true)
			: base(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection)
		{
			((INotifyPropertyChanged)BooleanProperties["ProcedureLinearGeometryMode"]).PropertyChanged += LinearGeometryModeChanged;
			ValidatableProperties["ARProcedureOscillationControlledVariable"].PropertyChanged += OscillationControlledVariableChanged;
			ValidatableProperties["ARProcedureOscillationAxialControlledVariable"].PropertyChanged += OscillationAxialControlledVariableChanged;
		}

		/// <summary>
		/// The discrete list getters look up ListScalars by name, so bound views must re-read them
		/// after a refresh. The increment properties are not re-raised here.
		/// </summary>
		protected override void OnScalarListsRefreshed()
		{
			RaisePropertyChanged(nameof(AxialDiscreteOscillatoryVariable));
			RaisePropertyChanged(nameof(DiscreteOscillatoryVariable));
		}

		private void ARProcedureOscTerminationVariableChanged(object sender, PropertyChangedEventArgs e)
		{
			RaisePropertyChanged("ARProcedureOscTerminationVariable");
		}

		private void OscillationAxialControlledVariableChanged(object sender, PropertyChangedEventArgs e)
		{
			RaisePropertyChanged(nameof(AxialIncrementVariable));
			RaisePropertyChanged(nameof(AxialDiscreteOscillatoryVariable));
		}

		private void OscillationControlledVariableChanged(object sender, PropertyChangedEventArgs e)
		{
			RaisePropertyChanged(nameof(IncrementVariable));
			RaisePropertyChanged(nameof(DiscreteOscillatoryVariable));
		}

		private void LinearGeometryModeChanged(object sender, PropertyChangedEventArgs e)
		{
			// Runs on any PropertyChanged from the linear geometry mode property but acts only
			// while the mode is on. Example: with the mode on, ramp type 3 is written back as "1",
			// while types 0 to 2 are kept.
			if (BooleanProperties["ProcedureLinearGeometryMode"].Value &&
				ValidatableProperties["ProcedureAmplitudeRampType"]
					.ValueAsInt >
				2)
			{
				ValidatableProperties["ProcedureAmplitudeRampType"].Value = "1";
			}
		}

		public IValidatableScalarProperty IncrementVariable
		{
			get
			{
				// The controlled variable is read as a double and truncated by the int cast, so
				// 3.0 selects the strain increment. Values outside 0 to 3 fall to strain percent.
				var oscillationControlledVariable =
					ValidatableProperties["ARProcedureOscillationControlledVariable"].DoubleValue;

				switch ((int)oscillationControlledVariable)
				{
					case 0:
						return ValidatableProperties["ProcedureOscillatoryTorqueIncrement"];
					case 1:
						return ValidatableProperties["ProcedureOscillatoryStressIncrement"];
					case 2:
						return ValidatableProperties["ProcedureOscillatoryDisplacementIncrement"];
					case 3:
						return ValidatableProperties["ProcedureOscillatoryStrainIncrement"];
					default:
						return ValidatableProperties["ProcedureOscillatoryStrainPercentIncrement"];
				}
			}
		}

		public IValidatableScalarProperty AxialIncrementVariable
		{
			get
			{
				// Only 0 and 1 have their own cases; any other truncated value falls through to
				// the strain percent increment after the switch.
				var oscillationControlledVariable =
					ValidatableProperties["ARProcedureOscillationAxialControlledVariable"].DoubleValue;

				switch ((int)oscillationControlledVariable)
				{
					case 0:
						return ValidatableProperties["ArProcedureOscillatoryAxialDisplacementIncrement"];
					case 1:
						return ValidatableProperties["ArProcedureOscillatoryAxialStrainIncrement"];
				}

				return ValidatableProperties["ArProcedureOscillatoryAxialStrainPercentIncrement"];
			}
		}

		public IScalarDoubleListProperty DiscreteOscillatoryVariable
		{
			get
			{
				// Uses the same mapping as IncrementVariable, so for every controlled value the
				// increment and the discrete list refer to the same quantity.
				var oscillationControlledVariable =
					ValidatableProperties["ARProcedureOscillationControlledVariable"].DoubleValue;

				switch ((int)oscillationControlledVariable)
				{
					case 0:
						return ListScalars["ProcedureDiscreteOscillatoryTorques"];
					case 1:
						return ListScalars["ProcedureDiscreteOscillatoryStresses"];
					case 2:
						return ListScalars["ProcedureDiscreteOscillatoryDisplacements"];
					case 3:
						return ListScalars["ProcedureDiscreteOscillatoryStrains"];
					default:
						return ListScalars["ProcedureDiscreteOscillatoryStrainPercents"];
				}
			}
		}

		public IScalarDoubleListProperty AxialDiscreteOscillatoryVariable
		{
			get
			{
				// Mirrors AxialIncrementVariable: 0 gives displacements, 1 gives strains, and any
				// other value gives strain percents.
				var oscillationControlledVariable =
					ValidatableProperties["ARProcedureOscillationAxialControlledVariable"].DoubleValue;

				switch ((int)oscillationControlledVariable)
				{
					case 0:
						return ListScalars["ArProcedureDiscreteOscillatoryAxialDisplacements"];
					case 1:
						return ListScalars["ArProcedureDiscreteOscillatoryAxialStrains"];
				}

				return ListScalars["ArProcedureDiscreteOscillatoryAxialStrainPercents"];
			}
		}

		/// <summary>
		/// Removes the same three handlers attached in the constructor before the base class cleans
		/// up.
		/// </summary>
		public override void Dispose()
		{
			((INotifyPropertyChanged)BooleanProperties["ProcedureLinearGeometryMode"]).PropertyChanged -= LinearGeometryModeChanged;
			ValidatableProperties["ARProcedureOscillationControlledVariable"].PropertyChanged -= OscillationControlledVariableChanged;
			ValidatableProperties["ARProcedureOscillationAxialControlledVariable"].PropertyChanged -= OscillationAxialControlledVariableChanged;

			base.Dispose();
		}
	}
}
