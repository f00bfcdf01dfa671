/*
 * Base view model for procedure editors of this instrument family. The constructor reads the
 * procedure type and ramp type from the scalar bucket and uses them to choose which list of repeat
 * variables the editor shows. It also connects to the instrument so the camera and oven indicators
 * can update: instrument device and oven events become PropertyChanged notifications for
 * CameraConnected and ETCConnected, and those getters then query the instrument directly. The view
 * model listens to its own PropertyChanged so that a ScalarListScalars change re-announces the
 * termination and equilibrium lists exposed by derived classes. Dispose undoes every subscription
 * before handing over to the base class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.Utils;

namespace CalroVex.InstrumentARUI.ViewModels
{
	public class BaseDHRProcedureViewModel : BaseProcedureViewModel
	{
		/// <summary>
		/// Held so the connection getters can query it and so Dispose can detach the handlers; set
		/// to null once disposed.
		/// </summary>
		private IInstrumentAr _instrument;

		public BaseDHRProcedureViewModel(
			IResultsDoc doc,
			ScalarBucket scalars,
			List<ILimitsPool> limits,
			IInstrumentAr instrument)
			: base(doc, scalars, limits)
		{
			// A missing scalar falls back to Undefined and ramp type 0. The stored number is cast
			// straight to the enum, so it must match the enum's values.
			ProcedureType = scalars.Contains(ScalarIds.ProcedureType) ? (ProcedureType)scalars.Get(ScalarIds.ProcedureType).GetNumericValue() : ProcedureType.Undefined;
			RampType = scalars.Contains(ScalarIds.RampType) ? (int)scalars.Get(ScalarIds.RampType).GetNumericValue() : 0;
			// The same RampType number is read against a different enum for each procedure type,
			// so it selects different lists depending on ProcedureType. When no case matches, for
			// example with ProcedureType.Undefined, RepeatVariables is never assigned and stays
			// null.
			switch (ProcedureType)
			{
				case ProcedureType.Oscillation:
					switch ((OscillationRampType)RampType)
					{
						case OscillationRampType.Amplitude:
							RepeatVariables = ScalarListScalars["ARProcedureOscRepeatScalarsAmplitudeSweep"];
							break;
						case OscillationRampType.Time:
							RepeatVariables = ScalarListScalars["ARProcedureOscRepeatScalarsNoFrequency"];
							break;
						case OscillationRampType.Frequency:
						case OscillationRampType.FreqTemperature:
							RepeatVariables = ScalarListScalars["ARProcedureOscRepeatScalarsNoTemperature"];
							break;
						case OscillationRampType.Temperature:
							RepeatVariables = ScalarListScalars["ARProcedureOscRepeatScalars"];
							break;
					}

					break;
				case ProcedureType.Other:
					switch ((OtherRampType)RampType)
					{
						case OtherRampType.ArbitraryWave:
							RepeatVariables = ScalarListScalars["ARProcedureArbyWaveRepeatScalars"];
							break;
						case OtherRampType.Axial:
							RepeatVariables = ScalarListScalars["ARProcedureAxialRepeatScalars"];
							break;
						case OtherRampType.DETA:
							RepeatVariables = ScalarListScalars["ARProcedureDielectricRepeatScalars"];
							break;
						case OtherRampType.DetaDma:
							RepeatVariables = ScalarListScalars["ARProcedureDielectricDmaRepeatScalars"];
							break;
						case OtherRampType.Extensional:
							RepeatVariables = ScalarListScalars["ARProcedureExtensionalRepeatScalars"];
							break;
						case OtherRampType.TemperatureRampIsoStrain:
						case OtherRampType.TemperatureRampIsoForce:
							RepeatVariables = ScalarListScalars["ARProcedureTempRampIsoStrainRepeatScalars"];
							break;
					}

					break;
				case ProcedureType.Flow:
					switch ((FlowRampType)RampType)
					{
						case FlowRampType.Ramp:
						case FlowRampType.Sweep:
							RepeatVariables = ScalarListScalars["ARProcedureFlowRepeatScalarsAmplitude"];
							break;
						case FlowRampType.Flow:
							RepeatVariables = ScalarListScalars["ARProcedureFlowRepeatScalarsNoTemperature"];
							break;
						case FlowRampType.TemperatureRamp:
							RepeatVariables = ScalarListScalars["ARProcedureFlowRepeatScalars"];
							break;
					}

					break;
				case ProcedureType.Step:
					switch ((StepRampType)RampType)
					{
						case StepRampType.Creep:
							RepeatVariables = ScalarListScalars["ARProcedureCreepRepeatScalars"];
							break;
						case StepRampType.StressGrowth:
							RepeatVariables = ScalarListScalars["ARProcedureStressGrowthRepeatScalars"];
							break;
						case StepRampType.StressRelaxation:
							RepeatVariables = ScalarListScalars["ARProcedureStressRelaxationRepeatScalars"];
							break;
					}

					break;
			}

			// Derived classes expose TerminationVariables and EquilibriumVariables as lookups into
			// ScalarListScalars, so those names are re-raised whenever a ScalarListScalars change
			// is announced.
			PropertyChanged += OnTerminationVariableVarChanged;

			_instrument = instrument;
			_instrument.DeviceChanged += OnCameraAvailabilityChanged;
			_instrument.OvenStateChanged += OnOvenStateChanged;
			// The accessory subscription is made only if the instrument implements
			// IArInstrumentAccessories and has an accessories object. Either the instrument or its
			// accessories can then refresh CameraConnected. Dispose repeats this check to detach
			// the handler.
			var accessoriesInstrument = _instrument as IArInstrumentAccessories;
			if (accessoriesInstrument?.Accessories != null)
			{
				accessoriesInstrument.Accessories.DeviceChanged += OnCameraAvailabilityChanged;
			}

			// Both capability flags are read once here and not refreshed later, unlike the
			// connection properties, which query the instrument on every read.
			SupportsNormalForceControl = instrument.Supports(InstrumentCapability.LinearMotorDrive);
			SupportsOvenTemperatureSystem = instrument.CheckIfSupportsTemperatureSystem(TemperatureSystem.ArOven) ||
											instrument.CheckIfSupportsTemperatureSystem(TemperatureSystem.ArOven600);
		}

		public bool SupportsNormalForceControl { get; }

		public bool SupportsOvenTemperatureSystem { get; }


		private void OnOvenStateChanged(object sender, OvenStateEventArgs e)
		{
			RaisePropertyChanged("ETCConnected");
		}

		private void OnCameraAvailabilityChanged(object sender, EventArgs e)
		{
			RaisePropertyChanged("CameraConnected");
		}

		public bool CameraConnected => _instrument.CheckIfCameraIsConnected();

		/// <summary>
		/// While the instrument is offline, this is true whenever an oven system is supported.
		/// While online, the oven state must also be something other than NotFitted. Example:
		/// supported, online and NotFitted gives false.
		/// </summary>
		public bool ETCConnected =>
			SupportsOvenTemperatureSystem && (!_instrument.IsOnline || _instrument.OvenState != OvenState.NotFitted);

		public bool LinearGeometryMode =>
			ProcedureScalarBucket[RheologyScalarIds.ProcedureLinearGeometryMode].GetBool();

		/// <summary>
		/// Set only by the constructor switch; null when the procedure and ramp type combination
		/// has no matching list.
		/// </summary>
		public IScalarScalarListProperty RepeatVariables { get; private set; }

		public override string ThumbnailString
		{
			get
			{
				// Doc serves as the variables handler when it is present. Otherwise the
				// application-wide handler is taken from MainApp.App, which must implement
				// IVariablesApp or the cast throws.
				IVariablesHandler varUserHandler = Doc ?? ((IVariablesApp)MainApp.App).VariablesHandler;

				return ProcedureSummaryGenerator.GetThumbnail(ProcedureType, RampType, ProcedureScalarBucket,
					varUserHandler, false);
			}
		}

		/// <summary>
		/// Reacts only to ScalarListScalars; the re-raised names match properties defined in
		/// derived classes such as the step view model.
		/// </summary>
		protected void OnTerminationVariableVarChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ScalarListScalars")
			{
				RaisePropertyChanged("TerminationVariables");
				RaisePropertyChanged("EquilibriumVariables");
			}
		}


		public override void Dispose()
		{
			PropertyChanged -= OnTerminationVariableVarChanged;

			// The null check means a second Dispose call skips the instrument detachment. Nulling
			// the field afterwards releases the instrument reference.
			if (_instrument != null)
			{
				_instrument.DeviceChanged -= OnCameraAvailabilityChanged;
				_instrument.OvenStateChanged -= OnOvenStateChanged;
				var accessoriesInstrument = _instrument as IArInstrumentAccessories;
				if (accessoriesInstrument?.Accessories != null)
				{
					accessoriesInstrument.Accessories.DeviceChanged -= OnCameraAvailabilityChanged;
				}
				_instrument = null;
			}

			// The base class is disposed last, after every handler attached in this class has been
			// removed.
			base.Dispose();
		}
	}
}
