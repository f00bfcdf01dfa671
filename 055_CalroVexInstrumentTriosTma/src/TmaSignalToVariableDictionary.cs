using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CommonServiceLocator;

namespace CalroVex.InstrumentTriosTma
{
	/// <summary>
	/// This class contains ALL the TMA signals and their associated Variables.
	/// </summary>
	public static class TmaSignalToVariableDictionary
	{
		/// <summary>
		/// This function populates this dictionary by getting a reference to the Signals Service
		/// and calling its Add(), passing it the information needed to populate a single item on the dictionary. 
		/// </summary>
		public static void PopulateSignalToVariableDictionary()
		{
			// The service is resolved here rather than injected. If the locator returns null, the
			// method returns before anything is registered, so no TMA signal gets a variable and
			// no error is raised.
			ISignalsService signals = ServiceLocator.Current.GetInstance<ISignalsService>();
			if (signals == null)
			{
				return;
			} //END if ( signals==null )

			// This check comes after the signals check, so a missing service ends the method
			// before the application is examined. A main application that is not an IVariablesApp
			// also leaves every signal unregistered, without any error.
			IVariablesApp vapp = Utils.MainApp.App as IVariablesApp;
			if (vapp == null)
			{
				return;
			} //END if ( vapp==null )

			// The 'as' cast yields null when the handler does not implement IVariablesHandler.
			// That value is passed unchanged to every Add call below.
			IVariablesHandler vh = vapp.VariablesHandler as IVariablesHandler;

			// Each call ties one signal number, scoped by the MercuryTma instrument type, to one
			// variable constant. The numbers run from 1 to 190 across this method and are the keys
			// that experiment data is matched on. Changing a number changes which variable
			// incoming data for that signal is shown as.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 1, vh, VariableConstants.ExperimentTimeSeconds);

			// The sample temperature chain runs from raw ADC counts (2) through mV (3) and uV (4)
			// to uncalibrated, corrected and averaged Celsius values (5 to 8).
			signals.Add(MercuryInstrumentTypes.MercuryTma, 2, vh, ThermalCommon.ThermalVariableConstants.IdFepSampleTemperatureAdc_Counts);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 4, vh, ThermalCommon.ThermalVariableConstants.IdFepSampleTemperature_uV);

			// This signal is generated in the FEP and This signal was added for the Thinner process.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 5, vh, ThermalCommon.ThermalVariableConstants.IdFepSampleTemperatureUncalUncorr_C);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 6, vh, ThermalCommon.ThermalVariableConstants.IdFepSampleTemperatureUncal_C);

			// This signal is generated in the FEP. Corrected
			signals.Add(MercuryInstrumentTypes.MercuryTma, 7, vh, VariableConstants.Temperature);

			// Signal 3 is registered after signal 7, so the order of the calls does not follow the
			// signal numbers. Each number is still paired with its own variable.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 3, vh, ThermalCommon.ThermalVariableConstants.IdFepSampleTemperatureAdc_mV);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 8, vh, ThermalCommon.ThermalVariableConstants.IdFepSampleTemperatureAvg_C);

			// The furnace temperature signals (9 to 15) repeat the same counts, mV, uV,
			// uncalibrated, calibrated and average pattern as the sample temperature.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 9, vh, ThermalCommon.ThermalVariableConstants.IdFepFurnaceTemperatureAdc_Counts);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 10, vh, ThermalCommon.ThermalVariableConstants.IdFepFurnaceTemperatureAdc_mV);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 11, vh, ThermalCommon.ThermalVariableConstants.IdFepFurnaceTemperature_uV);

			// This signal was added for the Thinner process. Used as the Primary input to the Furnace Thinner 
			signals.Add(MercuryInstrumentTypes.MercuryTma, 12, vh, ThermalCommon.ThermalVariableConstants.IdFepFurnaceTemperatureUncalUncorr_C);

			// This signal is generated in the FEP and Centers the data on the desired expected direction. For Example, 
			// the Furnace Temp may go from 30C to 1000C. But the signal would go from -40C (meaning cooling) up to 930C.
			// This signal will look like the first temp as it ramps up, but then will actually hit 0C at the end. 
			signals.Add(MercuryInstrumentTypes.MercuryTma, 13, vh, ThermalCommon.ThermalVariableConstants.IdFepFurnaceTemperatureUncal_C);

			// This signal is generated in the FEP. Actual Measured Temperature. Corrected using a Calibration 
			signals.Add(MercuryInstrumentTypes.MercuryTma, 14, vh, ThermalCommon.ThermalVariableConstants.IdFepFurnaceTemperature_C);

			// This signal is generated in the FEP. Average of the input signal over time.  
			signals.Add(MercuryInstrumentTypes.MercuryTma, 15, vh, ThermalCommon.ThermalVariableConstants.IdFepFurnaceTemperatureAvg_C);

			// The heater temperature signals (16 to 22) follow the same pattern as the furnace
			// signals.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 16, vh, ThermalCommon.ThermalVariableConstants.IdFepHeaterTemperatureAdc_Counts);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 17, vh, ThermalCommon.ThermalVariableConstants.IdFepHeaterTemperatureAdc_mV);

			// This signal is generated in the FEP. 
			signals.Add(MercuryInstrumentTypes.MercuryTma, 18, vh, ThermalCommon.ThermalVariableConstants.IdFepHeaterTemperature_uV);

			// This signal was added for the Thinner process. Used as the Primary input to the Heater Thinner.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 19, vh, ThermalCommon.ThermalVariableConstants.IdFepHeaterTemperatureUncalUncorr_C);

			// This signal is generated in the FEP and Centers the data on the desired expected direction. For Example, 
			// the Furnace Temp may go from 30C to 1000C. But the signal would go from -40C (meaning cooling) up to 930C.
			// This signal will look like the first temp as it ramps up, but then will actually hit 0C at the end. 
			signals.Add(MercuryInstrumentTypes.MercuryTma, 20, vh, ThermalCommon.ThermalVariableConstants.IdFepHeaterTemperatureUncal_C);

			// This signal is generated in the FEP. Actual Measured Temperature. Corrected using a Calibration 
			signals.Add(MercuryInstrumentTypes.MercuryTma, 21, vh, ThermalCommon.ThermalVariableConstants.IdFepHeaterTemperature_C);

			// This signal is generated in the FEP. Average of the input signal over time.  
			signals.Add(MercuryInstrumentTypes.MercuryTma, 22, vh, ThermalCommon.ThermalVariableConstants.IdFepHeaterTemperatureAvg_C);

			// The reference junction signals (23 to 26) go from counts through mV and uV to
			// Celsius, with no average stage.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 23, vh, ThermalCommon.ThermalVariableConstants.IdFepReferenceJunctionAdc_Counts);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 24, vh, ThermalCommon.ThermalVariableConstants.IdFepReferenceJunctionAdc_mV);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 25, vh, ThermalCommon.ThermalVariableConstants.IdFepReferenceJunction_uV);

			// This signal is generated in the FEP. 
			signals.Add(MercuryInstrumentTypes.MercuryTma, 26, vh, ThermalCommon.ThermalVariableConstants.IdFepReferenceJunction_C);

			// signal that represents the lengh of the sample in the chamber before correction
			signals.Add(MercuryInstrumentTypes.MercuryTma, 27, vh, ThermalCommon.ThermalVariableConstants.IdFepInitialLengthUncal_um);

			// next signal that represents the lengh of the sample in the chamber after correction
			signals.Add(MercuryInstrumentTypes.MercuryTma, 28, vh, ThermalCommon.ThermalVariableConstants.IdFepInitialLength_um);

			// Average of the FEP calculated sample's initial length (temperature and CTE correction).
			signals.Add(MercuryInstrumentTypes.MercuryTma, 29, vh, ThermalCommon.ThermalVariableConstants.IdFepInitialLengthAvg_um);

			// This signal is generated in the FEP. 
			signals.Add(MercuryInstrumentTypes.MercuryTma, 30, vh, ThermalCommon.ThermalVariableConstants.IdFepLvdtReading_counts);

			// LVDT readings are registered as counts (30) and mV (31). The micrometre form is
			// registered separately as signal 97.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 31, vh, ThermalCommon.ThermalVariableConstants.IdFepLvdtReading_mv);

			// This signal is similar to the DimensionChangeUncalibrated in the UIP but without the thinner. This signal is the 
			// dimension change with no temperature, thermal expansion or machine compliance correction applied.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 32, vh, ThermalCommon.ThermalVariableConstants.IdFepDeltaLengthUncalUncorr_um);

			// This signal derives from the DimensionChangeUncalibrated after the quartz correction is applied. IT
			// accounts for the quartz thermal expansion.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 33, vh, ThermalCommon.ThermalVariableConstants.IdFepDeltaLengthQuartzCorr_um);

			// signal that represents the measured change in lengh of the sample as it is heated. I.e. after correction.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 34, vh, ThermalCommon.ThermalVariableConstants.IdFepDeltaLength_um);

			// Signals 34 to 37 are the corrected length change and current length, each with its
			// averaged form.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 35, vh, ThermalCommon.ThermalVariableConstants.IdFepDeltaLengthAvg_um);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 36, vh, ThermalCommon.ThermalVariableConstants.IdFepCurrentLength_um);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 37, vh, ThermalCommon.ThermalVariableConstants.IdFepCurrentLengthAvg_um);

			// This signal is sent to the FCM.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 38, vh, ThermalCommon.ThermalVariableConstants.IdFepForceRequested_N);

			// This signal is generated in the FEP and is sent to the UIP. It is a conversion from DacCounts
			signals.Add(MercuryInstrumentTypes.MercuryTma, 39, vh, ThermalCommon.ThermalVariableConstants.IdFepForceApplied_N);

			// The force signals cover the requested force (38), the applied force (39), its
			// average (40) and the DAC counts behind it (41).
			signals.Add(MercuryInstrumentTypes.MercuryTma, 40, vh, ThermalCommon.ThermalVariableConstants.IdFepForceAvg_N);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 41, vh, ThermalCommon.ThermalVariableConstants.IdFepForceDAC_Counts);

			// Units and description are passed explicitly by named argument only for some signals.
			// The other calls leave those arguments to the defaults of Add.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 42, vh, ThermalCommon.ThermalVariableConstants.IdFepStrain_Percent, units: "%", description: Resources.Strain);

			// Signal 43 is the strain slope per minute and pairs with strain signal 42.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 43, vh, ThermalCommon.ThermalVariableConstants.IdFepStrainSlope_Percent_Min);

			// This signal is generated in the FEP. Calculated value.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 44, vh, ThermalCommon.ThermalVariableConstants.IdFepStainSetPoint_Percent);

			// This signal is generated in the FEP. Calculated value.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 45, vh, ThermalCommon.ThermalVariableConstants.IdFepStress_MPa, units: "MPa", description: Resources.Stress);

			// Signal 46 is the stress slope per minute and pairs with stress signal 45.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 46, vh, ThermalCommon.ThermalVariableConstants.IdFepStressSlope_MPa_Min);

			// Signal 47 is the secant modulus. It is registered without the units or description
			// arguments that signal 45 passes.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 47, vh, ThermalCommon.ThermalVariableConstants.IdFepSecantModulus_MPa);

			// This signal is generated in the FEP. Calculated value.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 48, vh, ThermalCommon.ThermalVariableConstants.IdFepTangentModulus_MPa);

			// This signal is generated in the FEP. Calculated value.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 49, vh, ThermalCommon.ThermalVariableConstants.IdFepRelaxationModulus_MPa, description: Resources.RelaxationModulus);

			// This signal is generated in the FEP. Measures the rigidity of a material. Calculated value.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 50, vh, ThermalCommon.ThermalVariableConstants.IdFepStiffness_MPa);

			// This signal is generated in the FEP. Calculated value.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 51, vh, ThermalCommon.ThermalVariableConstants.IdFepCreepCompliance_1_MPa, description: Resources.CreepCompliance);

			// signal that represents the immediate change in length when stress is removed or applied. -Recorded in the FEP. Calculated value.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 52, vh, ThermalCommon.ThermalVariableConstants.IdFepRecoveryCompliance_1_MPa);

			// This signal is generated in the FEP. Calculated value. Reversible length change as a percentage 
			signals.Add(MercuryInstrumentTypes.MercuryTma, 53, vh, ThermalCommon.ThermalVariableConstants.IdFepStrainRecovery_Percent);

			// This signal is generated in the FEP and is a representation of the Commanded Output Power that the FEP is telling the FCM to send to the chamber.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 54, vh, ThermalCommon.ThermalVariableConstants.IdFepPowerRequestedByFEP_W);

			// This signal is generated in the FEP. This channel is used for KM and FM functionality. It represents the temperature setpoint.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 55, vh, ThermalCommon.ThermalVariableConstants.IdFepSetPointTemperature_C);

			// This signal is generated in the FEP. Related to Efficiancy. 
			signals.Add(MercuryInstrumentTypes.MercuryTma, 56, vh, ThermalCommon.ThermalVariableConstants.IdFepProgrammedRate_C_min);

			// This signal is generated in the FEP. Related to Efficiancy. 
			signals.Add(MercuryInstrumentTypes.MercuryTma, 57, vh, ThermalCommon.ThermalVariableConstants.IdFepActualRampRate_C_min);

			// This signal is generated in the FEP. Represents the Temperature Phase (r) of the temperature modulation.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 58, vh, ThermalCommon.ThermalVariableConstants.IdFepModulatedTemperaturePhase_Rad);

			// This signal is generated in the FEP. Represents the delay angle between the angular displacement of the applied force and the resultant torque of the quartz shaft suspended the sample assembly.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 59, vh, ThermalCommon.ThermalVariableConstants.IdFepModulatedForcePhase_Rad);

			// Signals 60 to 62 are state flags (ramping, temperature modulating, cooling), not
			// measured quantities.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 60, vh, ThermalCommon.ThermalVariableConstants.IdFepIsRamping);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 61, vh, ThermalCommon.ThermalVariableConstants.IdFepIsTempModulating);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 62, vh, ThermalCommon.ThermalVariableConstants.IdFepIsCooling);

			// This signal is generated in the FEP
			signals.Add(MercuryInstrumentTypes.MercuryTma, 63, vh, ThermalCommon.ThermalVariableConstants.IdFepTempOperatingState);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 64, vh, ThermalCommon.ThermalVariableConstants.IdFepTemperatureP_Coef);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 65, vh, ThermalCommon.ThermalVariableConstants.IdFepTemperatureI_Coef);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 66, vh, ThermalCommon.ThermalVariableConstants.IdFepTemperatureD_Coef);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 67, vh, ThermalCommon.ThermalVariableConstants.IdFepTemperatureP_Term);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 68, vh, ThermalCommon.ThermalVariableConstants.IdFepTemperatureI_Term);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 69, vh, ThermalCommon.ThermalVariableConstants.IdFepTemperatureD_Term);

			// This signal is generated in the FEP. Represents the gas flow rate for the sample gas.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 70, vh, ThermalCommon.ThermalVariableConstants.IdSampleGasFlowRate_mLperMin);

			// Signal 71 is the FCM's supplied power. It is distinct from the power requested by
			// the FEP (54) and the power delivered (72).
			signals.Add(MercuryInstrumentTypes.MercuryTma, 71, vh, ThermalCommon.ThermalVariableConstants.IdFcmPowerSupplied_W);

			// This signal is generated in the FCM. It is the Watts equivalent value of the actual amount of power that the FCM has determined the Furnace is using based on current, voltage, and Power Factor. 
			signals.Add(MercuryInstrumentTypes.MercuryTma, 72, vh, ThermalCommon.ThermalVariableConstants.IdFcmPowerDelivered_W);

			// This signal is generated in the FCM. It is the Line Frequency of the current AC source that power is being fed from. We'll use it to Calc the Power Factor.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 73, vh, ThermalCommon.ThermalVariableConstants.IdFcmLineFrequency_Hz);

			// This signal is generated in the FCM. It is the RMS Current on the Positive line into the board from the linear power supply.
			// This signal derives from SignalConstants.POWER_SUPPLY_POS_CURRENT_RMS_COUNTS. It is converted from DAC bits to Amps.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 74, vh, ThermalCommon.ThermalVariableConstants.IdFcmPowerSupplyPosCurrentRms_A);

			// This signal is generated in the FCM. It is the RMS Current on the Negative line into the board from the linear power supply.
			// This signal derives from SignalConstants.POWER_SUPPLY_NEG_CURRENT_RMS_COUNTS. It is converted from DAC bits to Amps.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 75, vh, ThermalCommon.ThermalVariableConstants.IdFcmPowerSupplyNegCurrentRms_A);

			// This signal is generated in the FCM. It is the RMS Current on "A" side Current Path for the Furnace and related circuitry.
			// This signal derives from SignalConstants.FURNACE_A_CURRENT_RMS_COUNTS. It is converted from DAC bits to Amps.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 76, vh, ThermalCommon.ThermalVariableConstants.IdFcmFurnaceACurrentRms_A);

			// This signal is generated in the FCM. It is the RMS Current on "B" side Current Path for the Furnace and related circuitry.
			// This signal derives from SignalConstants.FURNACE_B_CURRENT_RMS_COUNTS. It is converted from DAC bits to Amps.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 77, vh, ThermalCommon.ThermalVariableConstants.IdFcmFurnaceBCurrentRms_A);

			// This signal is generated in the FCM. It is the RMS Voltage on the Positive line into the board from the linear power supply.
			// This signal derives from SignalConstants.POWER_SUPPLY_POS_VOLTAGE_RMS_COUNTS. It is converted from DAC bits to Volts.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 78, vh, ThermalCommon.ThermalVariableConstants.IdFcmPowerSupplyPosVoltageRms_V);

			// This signal is generated in the FCM. It is the RMS Voltage on the Negative line into the board from the linear power supply.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 79, vh, ThermalCommon.ThermalVariableConstants.IdFcmPowerSupplyNegVoltageRms_V);

			// This signal is generated in the FCM. It is the RMS Voltage on the "A" side current path for the Furnace and related circuitry.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 80, vh, ThermalCommon.ThermalVariableConstants.IdFcmFurnaceAVoltageRms_V);

			// This signal is generated in the FCM. It is the RMS Voltage on the "B" side current path for the Furnace and related circuitry.
			// This signal derives from SignalConstants.FURNACE_B_VOLTAGE_RMS_COUNTS. It is converted from DAC bits to Volts.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 81, vh, ThermalCommon.ThermalVariableConstants.IdFcmFurnaceBVoltageRms_V);

			// This signal is generated in the FCM. It is the RMS Voltage on the furnace. It derives from the Other 2
			// Furnace related Voltages. It is converted from DAC bits to Volts.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 82, vh, ThermalCommon.ThermalVariableConstants.IdFcmFurnaceABVoltageRms_V);

			// This signal is generated in the FCM. It is the true impedance of the Furnace by dividing it's Voltage by Current.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 83, vh, ThermalCommon.ThermalVariableConstants.IdFcmFurnaceImpedance_Ohms);

			// This signal is generated in the FCM. It is the average impedance of the Furnace.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 84, vh, ThermalCommon.ThermalVariableConstants.IdFcmFurnaceImpedanceAvg_Ohms);

			// These signals are generated in the FEP, and may be sent either to the UIP (for display and analysis) or to the FCM
			signals.Add(MercuryInstrumentTypes.MercuryTma, 85, vh, ThermalCommon.ThermalVariableConstants.IdModulatedTemperature);
			// The modulated temperature group (85 to 95) breaks the signal into average,
			// baseline-subtracted, cosine, sine and amplitude components.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 86, vh, ThermalCommon.ThermalVariableConstants.IdModulatedAverageTemperature);

			// Baseline-subtracted temperature is the input to the cosine and sine signals that
			// follow.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 87, vh, ThermalCommon.ThermalVariableConstants.IdModulatedBaselineSubtractedTemperature);

			// Cosine signals 88 to 90 are the raw, baseline-subtracted and averaged forms.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 88, vh, ThermalCommon.ThermalVariableConstants.IdModulatedCosine);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 89, vh, ThermalCommon.ThermalVariableConstants.IdModulatedBaselineSubtractedTemperatureCosine);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 90, vh, ThermalCommon.ThermalVariableConstants.IdModulatedAverageBaselineSubtractedTemperatureCosine);

			// Sine signals 91 to 93 mirror cosine signals 88 to 90.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 91, vh, ThermalCommon.ThermalVariableConstants.IdModulatedSine);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 92, vh, ThermalCommon.ThermalVariableConstants.IdModulatedBaselineSubtractedTemperatureSine);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 93, vh, ThermalCommon.ThermalVariableConstants.IdModulatedAverageBaselineSubtractedTemperatureSine);

			// Signal 94 is the amplitude and 95 its filtered form, as in the force and length groups.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 94, vh, ThermalCommon.ThermalVariableConstants.IdModulatedTemperatureAmplitude);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 95, vh, ThermalCommon.ThermalVariableConstants.IdModulatedTemperatureAmplitudeFilt);

			// Signals 96 to 101 cover the modulated force request, LVDT position and the
			// compliance and quartz corrections that feed the dimension change.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 96, vh, ThermalCommon.ThermalVariableConstants.IdFepForceRequestedModulated_N);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 97, vh, ThermalCommon.ThermalVariableConstants.IdFepLvdtReading_um);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 98, vh, ThermalCommon.ThermalVariableConstants.IdFepLvdtMeasurePosition_um);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 99, vh, ThermalCommon.ThermalVariableConstants.IdFepComplianceCorrection_um);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 100, vh, ThermalCommon.ThermalVariableConstants.IdFepQuartzCorrection_um);
			// The normalized dimension change (delta L over initial L) gets an explicit
			// description from the resources.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 101, vh, ThermalCommon.ThermalVariableConstants.IdFepDeltaLOverLo, description: Resources.DimensionChangeNormalized);

			// Fan speed is registered both as raw counts (102) and in RPM (103).
			signals.Add(MercuryInstrumentTypes.MercuryTma, 102, vh, ThermalCommon.ThermalVariableConstants.IdFcmFanSpeed_Counts);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 103, vh, ThermalCommon.ThermalVariableConstants.IdFcmFanSpeed_RPM);

			// Signals 104 and 105 hold the length and modulated length in micrometres.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 104, vh, ThermalCommon.ThermalVariableConstants.IdLength_um);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 105, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLength_um);

			// Dimension change (106) and modulated dimension change (107) carry resource
			// descriptions.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 106, vh, ThermalCommon.ThermalVariableConstants.IdDimensionChange_um, description: Resources.DimensionChange);

			signals.Add(MercuryInstrumentTypes.MercuryTma, 107, vh, ThermalCommon.ThermalVariableConstants.IdModulatedDimensionChange_um, description: Resources.ModulatedDimensionChange);
			// The Avg and AvgAvg pairs are successive averaging stages of the same quantity.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 108, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLengthAvg_um);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 109, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLengthAvgAvg_um);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 110, vh, ThermalCommon.ThermalVariableConstants.IdDimensionChangeAvg_um);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 111, vh, ThermalCommon.ThermalVariableConstants.IdDimensionChangeAvgAvg_um);
			// Signals 112 and 113 are the DTMA cosine and sine components.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 112, vh, ThermalCommon.ThermalVariableConstants.IdDTMACosine);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 113, vh, ThermalCommon.ThermalVariableConstants.IdDTMASine);

			// The modulated force group (114 to 122) gives average, baseline-subtracted, cosine,
			// sine, amplitude and phase, with filtered forms of amplitude and phase.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 114, vh, ThermalCommon.ThermalVariableConstants.IdModulatedForceAvg);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 115, vh, ThermalCommon.ThermalVariableConstants.IdModulatedForceAvgAvg);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 116, vh, ThermalCommon.ThermalVariableConstants.IdModulatedForceBaselineSubtracted);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 117, vh, ThermalCommon.ThermalVariableConstants.IdModulatedForceBaselineSubtractedCosine);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 118, vh, ThermalCommon.ThermalVariableConstants.IdModulatedForceBaselineSubtractedSine);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 119, vh, ThermalCommon.ThermalVariableConstants.IdModulatedForceAmplitude);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 120, vh, ThermalCommon.ThermalVariableConstants.IdModulatedForceAmplitudeFilt);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 121, vh, ThermalCommon.ThermalVariableConstants.IdModulatedForcePhase);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 122, vh, ThermalCommon.ThermalVariableConstants.IdModulatedForcePhaseFilt);

			// The modulated length group (123 to 129) has the same layout as the modulated force
			// group (114 to 122).
			signals.Add(MercuryInstrumentTypes.MercuryTma, 123, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLengthBaselineSubtracted);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 124, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLengthBaselineSubtractedCosine);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 125, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLengthBaselineSubtractedSine);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 126, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLengthAmplitude);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 127, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLengthAmplitudeFilt);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 128, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLengthPhase);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 129, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLengthPhaseFilt);

			// Signals 130 to 136 give the phase shift and the stiffness, storage, loss and tan
			// delta results derived from it.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 130, vh, ThermalCommon.ThermalVariableConstants.IdModulatedPhaseShift_unc);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 131, vh, ThermalCommon.ThermalVariableConstants.IdModulatedPhaseShift_cal);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 132, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLengthAmplitudeFilt_cal);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 133, vh, ThermalCommon.ThermalVariableConstants.IdModulatedStiffness);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 134, vh, ThermalCommon.ThermalVariableConstants.IdModulatedStorage_MPa);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 135, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLoss_MPa);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 136, vh, ThermalCommon.ThermalVariableConstants.IdModulatedTanDelta);

			// Signals 137 and 138 are the storage and loss moduli that carry display descriptions.
			// Signals 134 and 135 are registered without them.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 137, vh, ThermalCommon.ThermalVariableConstants.IdModulatedStorageModulus_MPa, description: Resources.StorageModulus);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 138, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLossModulus_MPa, description: Resources.LossModulus);

			//MTMA Modulated signals
			signals.Add(MercuryInstrumentTypes.MercuryTma, 139, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedLength);
			// The MTMA group (139 to 162) covers modulated length components, phases,
			// cycle-delayed temperature and the total, reversible and non-reversible alpha values.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 140, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedAverageLength);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 141, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedBaselineSubtractedLength);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 142, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedBaselineSubtractedLengthSine);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 143, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedBaselineSubtractedLengthCosine);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 144, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedLengthAmplitude);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 145, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedAverageBaselineSubtractedLengthCosine);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 146, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedAverageBaselineSubtractedLengthSine);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 147, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedLengthAmplitudeFilt);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 148, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedTemperaturePhase);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 149, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedLengthPhase);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 150, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedPhaseDifference);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 151, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedAlphaReversible);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 152, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedCycleDelayedTemperature);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 153, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedCycleDeltaTemperature);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 154, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedAverageBaselineSubtractedLength);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 155, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedAlphaTotal);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 156, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedAlphaNonReversible);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 157, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedAlpha);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 158, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedAverageAlpha);
			// The per-point reversible dimension change is described with the uncalibrated
			// resource string.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 159, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedReversibleDimensionChangePerPt, description: Resources.RevDimensionChangeUncalibrated);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 160, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedAverageAverageLength);

			// Signals 161 and 162 split the dimension change into reversible and non-reversible
			// parts, each with its own description.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 161, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedReversibleDimensionChange, description: Resources.RevDimensionChange);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 162, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedNonReversibleDimensionChange, description: Resources.NonRevDimensionChange);

			// Signals 163 to 166 are averaged sine and cosine components of the
			// baseline-subtracted length and force.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 163, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLengthBaselineSubtractedSineAvg);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 164, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLengthBaselineSubtractedCosineAvg);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 165, vh, ThermalCommon.ThermalVariableConstants.IdModulatedForceBaselineSubtractedSineAvg);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 166, vh, ThermalCommon.ThermalVariableConstants.IdModulatedForceBaselineSubtractedCosineAvg);

			// The raw sample temperature signal is registered here, separate from the corrected
			// Temperature variable used for signal 7.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 167, vh, ThermalCommon.ThermalVariableConstants.IdFepSampleTemperature_C_RawSignal);

			// Signal 168 is the cycle-delayed average length, registered apart from the rest of
			// the MTMA group.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 168, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedCycleDelayedAvgLength);

			// This signal is generated in the FEP. Summation of all of the forces applied to the sample as within the time period of the previous experiment.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 169, vh, ThermalCommon.ThermalVariableConstants.IdFepCumulativeForceRequested_N);

			// Modulated force frequency (170) and stiffness (171) are registered as plain
			// variables without descriptions.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 170, vh, ThermalCommon.ThermalVariableConstants.IdModulatedForceFrequency);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 171, vh, ThermalCommon.ThermalVariableConstants.IdStiffness);

			// Signal 172 is the corrected form of the modulated force request, signal 96.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 172, vh, ThermalCommon.ThermalVariableConstants.IdFepForceRequestedModulated_N_corrected);

			// sample length without temperature correction (CTE).
			signals.Add(MercuryInstrumentTypes.MercuryTma, 173, vh, ThermalCommon.ThermalVariableConstants.IdFepDeltaLength_um_without_CTE);
			// Signal 174 is the averaged length change without CTE correction. It carries the
			// uncalibrated dimension change description.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 174, vh, ThermalCommon.ThermalVariableConstants.IdFepDeltaLengthAvg_um_without_CTE, description: Resources.DimensionChangeUncalibrated);
			
			// Signals 175 to 182 are filtered forms of the phase, modulus, tan delta and alpha
			// signals registered earlier.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 175, vh, ThermalCommon.ThermalVariableConstants.IdModulatedPhaseShift_unc_filt);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 176, vh, ThermalCommon.ThermalVariableConstants.IdModulatedPhaseShift_cal_filt);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 177, vh, ThermalCommon.ThermalVariableConstants.IdModulatedStiffness_filt);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 178, vh, ThermalCommon.ThermalVariableConstants.IdModulatedStorage_MPa_filt);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 179, vh, ThermalCommon.ThermalVariableConstants.IdModulatedLoss_MPa_filt);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 180, vh, ThermalCommon.ThermalVariableConstants.IdModulatedTanDelta_filt);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 181, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedAlphaTotal_filt);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 182, vh, ThermalCommon.ThermalVariableConstants.IdMTMAModulatedPhaseDifference_filt);

			// Signals 183 and 184 are two averaging stages of the modulated current length.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 183, vh, ThermalCommon.ThermalVariableConstants.IdModulatedCurrentLengthAvg);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 184, vh, ThermalCommon.ThermalVariableConstants.IdModulatedCurrentLengthAvgAvg);

			// The HA signals (185 to 189) give status, humidity and temperature, each with its
			// setpoint.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 185, vh, ThermalCommon.ThermalVariableConstants.IdHAStatus);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 186, vh, ThermalCommon.ThermalVariableConstants.IdHAHumidity);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 187, vh, ThermalCommon.ThermalVariableConstants.IdHATemperature);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 188, vh, ThermalCommon.ThermalVariableConstants.IdHAHumiditySetPoint);
			signals.Add(MercuryInstrumentTypes.MercuryTma, 189, vh, ThermalCommon.ThermalVariableConstants.IdHATemperatureSetPoint);

			// Signal 190 is dimension change as a percentage, alongside the micrometre form
			// registered as signal 106.
			signals.Add(MercuryInstrumentTypes.MercuryTma, 190, vh, ThermalCommon.ThermalVariableConstants.IdDimensionChange_Percent);
		}
	}
}
