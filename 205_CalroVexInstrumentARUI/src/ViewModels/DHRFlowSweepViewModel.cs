/*
 * Flow sweep view model that builds on the ramp limits and uses the flow controlled variable to
 * pick which increment property and which discrete-value list the editor shows. A change to that
 * variable raises notifications for both selected properties so bindings re-read them. Dispose
 * removes the handler before the ramp view model's own cleanup.
 */
#region Using declarations

using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.CommonComponents.General;
using System.ComponentModel;

#endregion


namespace CalroVex.InstrumentARUI.ViewModels
{
	public class DHRFlowSweepViewModel : DHRFlowRampViewModel
	{
		public DHRFlowSweepViewModel(
			IResultsDoc doc,
			ScalarBucket scalars,
			List<ILimitsPool> limits,
			IInstrumentAr instrument)
			: base(doc, scalars, limits, instrument)
		{
			// The handler is on the validatable property itself, so any PropertyChanged it raises
			// refreshes both selections.
			ValidatableProperties["ARProcedureFlowControlledVariable"].PropertyChanged += ArProcedureFlowControlledVariableChanged;
		}

		private void ArProcedureFlowControlledVariableChanged(object sender, PropertyChangedEventArgs e)
		{
			RaisePropertyChanged(nameof(IncrementVariable));
			RaisePropertyChanged(nameof(DiscreteVariable));
		}

		public IValidatableScalarProperty IncrementVariable
		{
			get
			{
				// The value is mapped case by case, and anything outside 0 to 3 falls back to the
				// oscillatory strain percent increment. Example: 1 returns the angular velocity
				// increment.
				var controlVariable =
					(int)ValidatableProperties["ARProcedureFlowControlledVariable"].ValueAsInt;

				switch (controlVariable)
				{
					case 0:
						return ValidatableProperties["ProcedureShearRateIncrement"];
					case 1:
						return ValidatableProperties["ProcedureAngularVelocityIncrement"];
					case 2:
						return ValidatableProperties["ProcedureStressIncrement"];
					case 3:
						return ValidatableProperties["ProcedureTorqueIncrement"];
					default:
						return ValidatableProperties["ProcedureOscillatoryStrainPercentIncrement"];
				}
			}
		}

		public IScalarDoubleListProperty DiscreteVariable
		{
			get
			{
				// Only 0 to 2 have their own cases here, so 3 and every other value return the
				// discrete torques list.
				var controlVariable =
					(int)ValidatableProperties["ARProcedureFlowControlledVariable"].ValueAsInt;

				switch (controlVariable)
				{
					case 0:
						return ListScalars["ProcedureDiscreteShearRates"];
					case 1:
						return ListScalars["ProcedureDiscreteAngularVelocities"];
					case 2:
						return ListScalars["ProcedureDiscreteStresses"];
					default:
						return ListScalars["ProcedureDiscreteTorques"];
				}
			}
		}

		public override void Dispose()
		{
			ValidatableProperties["ARProcedureFlowControlledVariable"].PropertyChanged -= ArProcedureFlowControlledVariableChanged;

			base.Dispose();
		}
	}
}
