/*
 * Turns raw instrument readings into the values of the DMA real-time display and keeps track of
 * which of those values are shown on screen and on the touch screen. Refresh runs each update
 * inside a bucket transaction. Leveling tests publish only the phase residual. Other tests fill
 * the common values, then the oscillation values and the transient values, and each group is
 * computed, blanked or nulled depending on the procedure type and run state. Visible-variable
 * lists are kept separately for each procedure category and saved under a settings key for that
 * category. NaN-valued variables are treated as not applicable and are filtered out of the visible
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General.Converter;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.SimpleStep;
using CalroVex.Utils;
using System.Globalization;

namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
	public class DMARealTimeParameters : TartRealTimeParameters
	{
		/// <summary>
		/// Touch-screen signal set; its SignalChangeFlag is raised whenever the geometry or the
		/// test id changes so it rebuilds its display.
		/// </summary>
		private DMATouchScreenSignals dmaSignals;
		/// <summary>
		/// Obtained lazily in InitForTest; every calc method reads SelectedGeometry from it, so
		/// InitForTest has to run before Refresh reaches those methods.
		/// </summary>
		private IGeometryManager geomMgr;
		private OscMeasureMatrix oscMeasureMatrix;
		/// <summary>
		/// Sample temperatures outside the range -200 to 799 are blanked in Refresh instead of
		/// being displayed.
		/// </summary>
		private const double tempMinValue = -200d;
		private const double tempMaxValue = 799d;

		/// <summary>
		/// Values filled by calcDmaCommon for every non-leveling test; this list is also the
		/// "Common" group in GetParameterDictionary.
		/// </summary>
		private readonly Guid[] dmaCommonVariables = new Guid[]
		{
			RheologyScalarIds.HumidityMeasured,
			TartScalarIds.RTSGCALn2FillLevel,
			TartScalarIds.RTSRunTime,
			TartScalarIds.RTSStepTime,
			TartScalarIds.RTSRemainingTime,
			TartScalarIds.TempCntrlSetPtTempG,
			TartScalarIds.TempCntrlSampleTempG,
			TartScalarIds.RTSStiffness,
			TartScalarIds.RTSDrivePosition,
			RheologyScalarIds.ControlGap,
			TartScalarIds.RTSHeaterPower,
			TartScalarIds.RTSGCALn2Pressure,
			TartScalarIds.CntrlDMAForceDisplay,
		};

		/// <summary>
		/// Values computed by calcDmaDynamic during running oscillation tests, and blanked or
		/// nulled together otherwise.
		/// </summary>
		private readonly Guid[] dmaOscVariables = new Guid[]
		{
			TartScalarIds.DynModulus,
			TartScalarIds.DynCalcGp,
			TartScalarIds.DynCalcGpp,
			TartScalarIds.DynCalcStress,
			TartScalarIds.DynCalcStrn,
			TartScalarIds.DynCalcPhase,
			TartScalarIds.DynCalcTandelta,
			TartScalarIds.DynFreqDataHz,
			TartScalarIds.DynForceMagData,
			TartScalarIds.DynDispMagData,
			TartScalarIds.CntrlDMAAxialForceDisplay,
		};

		/// <summary>
		/// Values computed by calcDmaTransient for step, ramp and frequency-sweep tests.
		/// </summary>
		private readonly Guid[] dmaTransVariables = new Guid[]
		{
			TartScalarIds.StdyStressCalc,
			TartScalarIds.StdyStrainCalc,
			TartScalarIds.StdyStepDispl,
			TartScalarIds.StdyCreepComplCalc,
			TartScalarIds.StdyRecvComplCalc,
			TartScalarIds.StdyRecvStrainCalc,
			TartScalarIds.StdyModulusCalc,
		};

		/// <summary>
		/// Set by calcDmaCommon from the preload direction and then read by calcDmaDynamic in the
		/// same refresh; the initial -1 matches the PAct direction.
		/// </summary>
		private int directionSign = -1;
		
		public DMARealTimeParameters(AresG2Instrument instr, IMainApp theMainApp) : base(instr, theMainApp)
		{
			var allRealtime = new List<Guid>();

			// The order of RealTimeVariables is common, then oscillation, then transient, then the
			// phase residual, and the valid-variable lists keep that order.
			allRealtime.AddRange(dmaCommonVariables.ToList());
			allRealtime.AddRange(dmaOscVariables.ToList());
			allRealtime.AddRange(dmaTransVariables.ToList());
			allRealtime.Add(TartScalarIds.DynCalcPhaseResidual);

			RealTimeVariables = allRealtime.ToArray();
			RealTimeVisVariables = RealTimeVariables;

			WireRealTime();

			//both displays get everything
			var scalars=ProcScalars(ProcedureType.RealTime);
			// At construction no list has been stored yet, so the touch screen starts with
			// whichever variables are currently non-NaN.
			dmaSignals = new DMATouchScreenSignals(instr, geomWrapper);
			dmaSignals.InitTouchScreen(GetVisibleVariables(ProcedureType.RealTime), scalars, mainApp);

			viewProvider.SetAvailableScalars(allRealtime.ToList());
			oscMeasureMatrix = new OscMeasureMatrix(instr);

			((CalroVex.CommonComponents.General.SuperValue)ares.GeneralScalars.Bucket[TartScalarIds.StatusStatMode]).SuperValueChanged += new EventHandler<SuperValueChangedEventArgs>(DMAStatModeChanged);
		}

		public override bool InitForTest()
		{
			base.InitForTest();

			// The null check makes sure the geometry handler is attached only once, however often
			// InitForTest is called.
			if (geomMgr == null)
			{
				geomMgr = (instr as IInstrumentGeometry).GeometryManager;
				geomMgr.SelectedGeometryChanged += new EventHandler<AppDocEventArgs>(geomMgr_SelectedGeometryChanged);
			}

			return true;
		}

		private void geomMgr_SelectedGeometryChanged(object sender, AppDocEventArgs e)
		{
			dmaSignals.SignalChangeFlag = true;
		}

		private void calcDmaCommon()
		{
			var geom = geomMgr.SelectedGeometry as DMAClampGeometry;

			// With no DMA clamp geometry the preload defaults to PAct, giving sign -1; any other
			// preload direction gives +1.
			var pDir = geom == null ? SimpleStepGeometry.Preload.PAct : geom.PreloadDir;
			directionSign = pDir == SimpleStepGeometry.Preload.PAct ? -1 : 1;

			//CntrlDMAForceDisplay
			double force = ares.TransducerControl.CurrentNorm;
			// The normal force is displayed with the preload sign applied, so it reads positive or
			// negative depending on the clamp direction.
			force *= directionSign;
			setRealtime(TartScalarIds.CntrlDMAForceDisplay, force);

			DMAStatusScalars status = ((ares.GeneralScalars as AresTartScalars).DMAStatus as DMAStatusScalars);

			// The set point is blanked while temperature control is off.
			if (!ares.DMAControl.IsTempOn)
				blankRealtime(TartScalarIds.TempCntrlSetPtTempG);

			blankRealtime(TartScalarIds.RTSStiffness);
			nullRealtime(TartScalarIds.DynCalcPhaseResidual);

			// Times are shown only while running, and a zero step or remaining time is blanked
			// instead of shown as 0.
			if (ares.RunState == RunState.Running)
			{
				int runTime = status.RunTime;
				setRealtime(TartScalarIds.RTSRunTime, runTime);

				int stepTime = status.StepTime;
				if (stepTime != 0)
					setRealtime(TartScalarIds.RTSStepTime, stepTime);
				else 
					blankRealtime(TartScalarIds.RTSStepTime);

				int remainingTime = status.StatusTimeLeft;
				if (remainingTime != 0)
					setRealtime(TartScalarIds.RTSRemainingTime, remainingTime);
				else
					blankRealtime(TartScalarIds.RTSRemainingTime);
			}

			else
			{
				blankRealtime(TartScalarIds.RTSRunTime);
				blankRealtime(TartScalarIds.RTSStepTime);
				blankRealtime(TartScalarIds.RTSRemainingTime);
			}

			//gap
			int gapDirection = (geom == null) ? 1 : geom.GapDirection();
			// The gap value already in the bucket is re-signed by the geometry's gap direction, or
			// left unchanged when there is no clamp geometry.
			double gap = gapDirection * ((SuperValue)RealTimeBucket[RheologyScalarIds.ControlGap]).GetNumericValue();
			setRealtime(RheologyScalarIds.ControlGap, gap);
			
			//normal measured comes from RTSDrivePosition
			double nm = ares.MotorControl.CurrPos * 0.001;
			setRealtime(TartScalarIds.RTSDrivePosition, nm);

			//heater power
			double heater = ((SuperValue)ares.DMAControl.Bucket[TartScalarIds.RTSHeaterPower]).GetDouble();
			setRealtime(TartScalarIds.RTSHeaterPower, heater);

			//chiller
			DMAChillerAccessory chiller = ares.DMAControl.ChillerDevice;
			// Any accessory reading that does not apply to the fitted chiller stays NaN, and
			// showHideNaNScalars then drops it from the visible list.
			double n2Pres=double.NaN, n2Fill=double.NaN, humidity=double.NaN; 
			if (chiller == DMAChillerAccessory.GCA)
			{
				n2Pres = ((SuperValue)ares.DMAControl.Bucket[TartScalarIds.RTSGCALn2Pressure]).GetDouble();
				n2Fill = ((SuperValue)ares.DMAControl.Bucket[TartScalarIds.RTSGCALn2FillLevel]).GetDouble();
			}
			else if(chiller == DMAChillerAccessory.RH)
			{
				humidity = ((SuperValue)ares.DMAControl.Bucket[RheologyScalarIds.HumidityMeasured]).GetDouble();
			}

			setRealtime(TartScalarIds.RTSGCALn2Pressure, n2Pres);
			setRealtime(TartScalarIds.RTSGCALn2FillLevel, n2Fill);
			setRealtime(RheologyScalarIds.HumidityMeasured, humidity);
		}

		private void calcDmaCommonNull()
		{
			foreach (Guid id in dmaCommonVariables)
				nullRealtime(id);
		}

		private void calcDmaNullAll()
		{
			calcDmaCommonNull();
			calcDmaDynamicNull();
			calcDmaTransientNull();
		}

		private void calcDmaDynamic()
		{
			// The oscillation frequency is stored as an angular value, so dividing by 2π gives Hz;
			// 2π rad/s gives 1 Hz. At zero frequency the method stops and publishes no oscillation
			// values.
			double freq = getTartDicDbl(TocDef.TOCoscFreq) / (2 * Math.PI);
			if (freq == 0)
				return;

			// Force and displacement amplitudes are converted by fixed scale factors before any of
			// the later calculations.
			double forceAmp = getTartDicDbl(TocDef.TOCoscFText) * 0.00980665;
			double phaseShift = getTartDicDbl(TocDef.TOCoscPhsau);
			double dispAmp = getTartDicDbl(TocDef.TOCoscDtext) * 0.001;
			double dispPhase = getTartDicDbl(TocDef.TOCoscPhseau);

			// The axial force takes the preload sign computed earlier in calcDmaCommon, which is
			// why calcDmaCommon has to run first.
			double axialForce = directionSign * getTartDicDbl(TocDef.TOCmseOutLoadAxial) * 0.00980665;
			setRealtime(TartScalarIds.CntrlDMAAxialForceDisplay, axialForce);

			setRealtime(TartScalarIds.DynForceMagData, forceAmp);
			setRealtime(TartScalarIds.DynDispMagData, dispAmp);
			setRealtime(TartScalarIds.DynFreqDataHz, freq);

			// This replaces the force display written by calcDmaCommon with amplitude plus static
			// load; forceAmp 0.5 and axialForce -0.2 give 0.7.
			setRealtime(TartScalarIds.CntrlDMAForceDisplay, forceAmp + Math.Abs(axialForce));

			var geom = geomMgr.SelectedGeometry as DMAClampGeometry;

			if (geom != null)
			{
				var bendMode = (geom.GeomType != SimpleStepGeometry.SimpleStepGeomType.SSTenCanti);

				double strainConst = ((SuperValue)ares.MotorControl.Bucket[RheologyScalarIds.LinearStrainConstant]).GetDouble();
				double stressConst = ((SuperValue)ares.MotorControl.Bucket[RheologyScalarIds.LinearStressConstant]).GetDouble();

				// Stress and strain are linear in the amplitudes, using constants taken from the
				// motor-control bucket.
				double stress = stressConst * forceAmp;
				double strain = strainConst * dispAmp;

				setRealtime(TartScalarIds.DynCalcStress, stress);
				setRealtime(TartScalarIds.DynCalcStrn, strain);

				// A zero denominator yields NegativeInfinity rather than NaN, so stiffness and
				// modulus stay in the valid (non-NaN) variable list.
				double stiffness = dispAmp == 0 ? double.NegativeInfinity : forceAmp / dispAmp;
				double modulus = strain == 0 ? double.NegativeInfinity : stress / strain;
				setRealtime(TartScalarIds.RTSStiffness, stiffness);
				setRealtime(TartScalarIds.DynModulus, modulus);

				// The phase is wrapped into [-π/2, 3π/2); with phaseShift 0.1 and dispPhase 2.0
				// the result is -1.9, which is below -π/2 and becomes about 4.383.
				double phase = phaseShift - dispPhase;
				if (phase < (-Math.PI / 2))
					phase += 2 * Math.PI;
				else if (phase >= 3 * Math.PI / 2)
					phase -= 2 * Math.PI;

				setRealtime(TartScalarIds.DynCalcPhase, phase);
				setRealtime(TartScalarIds.DynCalcTandelta, Math.Tan(phase));

				// Storage and loss parts come from the modulus magnitude and the phase; at phase 0
				// all of the modulus goes to DynCalcGp.
				double gp = modulus * Math.Cos(phase);
				double gpp = modulus * Math.Sin(phase);
				setRealtime(TartScalarIds.DynCalcGp, gp);
				setRealtime(TartScalarIds.DynCalcGpp, gpp);
			}

			// The waveform matrix is refreshed only in the oscillation-equilibrium stat modes
			// listed in IsOscEquil.
			if (IsOscEquil)
				UpdateManualOscWaveform();

		}

		private void calcDmaDynamicNull()
		{
			foreach (var id in dmaOscVariables)
				nullRealtime(id);
		}

		private void calcDmaDynamicBlank()
		{
			foreach (var id in dmaOscVariables)
				blankRealtime(id);
		}

		private void calcDmaDynamicPhaseOnly()
		{
			// Everything else is nulled first, so during leveling only the phase residual survives
			// the NaN filter.
			calcDmaNullAll();
			double tanSigPhshau = getTartDicDbl(TocDef.TOCoscPhsau); //the phsau is the phase of the stress
			double tanSigPhseau = getTartDicDbl(TocDef.TOCoscPhseau); //the phseau is the phase of the strain
			// If either cached phase reads exactly zero, both phases are pulled directly from the
			// instrument and the values read are logged.
			if (tanSigPhshau == 0 || tanSigPhseau == 0)
			{
				string text = "calcDmaDynamicPhaseOnly() zero phase";
				ares.Notify(NotificationLevel.Message, TartInstrError.InfoMsg, text);
				tanSigPhshau = ((ITartWrap)ares.SuperTart).PullFloatObject(TocDef.TOCoscPhsau); //the phsau is the phase of the stress
				tanSigPhseau = ((ITartWrap)ares.SuperTart).PullFloatObject(TocDef.TOCoscPhseau);

				text = String.Format("pulled: {0} {1}", tanSigPhshau, tanSigPhseau);
				ares.Notify(NotificationLevel.Message, TartInstrError.InfoMsg, text);
			}


			double phase = tanSigPhshau - tanSigPhseau;	//lissajous143573.pdf pp 17, tanSigPhseau = phi + delta
			// The same wrap into [-π/2, 3π/2) as in calcDmaDynamic is applied before the π offset
			// below.
			if (phase < (-Math.PI / 2))
				phase += 2 * Math.PI;
			else if (phase >= 3 * Math.PI / 2)
				phase -= 2 * Math.PI;

			phase -= Math.PI;	//we asserted control with an old methodology that has the error shift baked in, remove it for this test
			setRealtime(TartScalarIds.DynCalcPhaseResidual, phase);
		}

		private void calcDmaTransient()
		{
			// Nothing is published here unless a DMA clamp geometry is selected, and in that case
			// the earlier transient values remain in the bucket.
			double dispAmp = 0.001 * getTartDicDbl(TocDef.TOCstdDM);
			double force = ares.TransducerControl.CurrentNorm;

			var geom = geomMgr.SelectedGeometry as DMAClampGeometry;
			if (geom != null)
			{
				var pDir = geom == null ? SimpleStepGeometry.Preload.PAct : geom.PreloadDir;
				// The sign is recomputed locally with the same rule as calcDmaCommon, and both
				// displacement and force are flipped with it.
				int directionSign = pDir == SimpleStepGeometry.Preload.PAct ? -1 : 1;
				var bendMode = (geom.GeomType != SimpleStepGeometry.SimpleStepGeomType.SSTenCanti);

				dispAmp *= directionSign;
				force *= directionSign;

				setRealtime(TartScalarIds.CntrlDMAForceDisplay, force);
				setRealtime(TartScalarIds.StdyStepDispl, dispAmp);

				double strainConst = ((SuperValue)ares.MotorControl.Bucket[RheologyScalarIds.LinearStrainConstant]).GetDouble();
				double stressConst = ((SuperValue)ares.MotorControl.Bucket[RheologyScalarIds.LinearStressConstant]).GetDouble();

				double stress = stressConst * force;
				double strain = strainConst * dispAmp;

				setRealtime(TartScalarIds.StdyStressCalc, stress);
				setRealtime(TartScalarIds.StdyStrainCalc, strain);

				MotorControlCmd motorCmdStatus = ((ares.MotorControl as AresG2MotorControl).MotorCmdStatus);
				// A modulus is reported only under transient strain control with nonzero strain;
				// otherwise it is NegativeInfinity.
				double modulus = (motorCmdStatus == MotorControlCmd.TransStrain) && (strain!=0) ? stress/strain : double.NegativeInfinity;
				setRealtime(TartScalarIds.StdyModulusCalc, modulus);

				double creepCompliance = double.NaN;
				double recvCompliance = double.NaN;
				double recvStrain = double.NaN;

				// Creep compliance is computed only for creep-type tests under steady torque with
				// compensation on; in every other case it stays NaN and is hidden.
				if (IsCreepRecovery)
				{
					double compensationOn = getTartDicDbl(TocDef.TOCmseIsCompensation);
					if (motorCmdStatus == MotorControlCmd.StdyTq && compensationOn != 0)
						creepCompliance = strain / stress;
				}

				setRealtime(TartScalarIds.StdyCreepComplCalc, creepCompliance);
				setRealtime(TartScalarIds.StdyRecvComplCalc, recvCompliance);
				setRealtime(TartScalarIds.StdyRecvStrainCalc, recvStrain);
			}
		}

		/// <summary>
		/// Reads the current procedure type from the dictionary on every access and maps the DMA
		/// and DMS creep or recovery ids to true.
		/// </summary>
		bool IsCreepRecovery
		{
			get
			{
				AresTestID id = (AresTestID)getTartDicInt(TocDef.TOC_RUN_Procedure_type);
				switch (id)
				{
					case AresTestID.DMACreep:
					case AresTestID.DMACreepRecov:
					case AresTestID.DMACreepTTS:
					case AresTestID.DMARecovery:
					case AresTestID.DMSCreep:
					case AresTestID.DMSCreepRecov:
					case AresTestID.DMSCreepTTS:
						return true;
				}
				return false;
			}
		}

		private void calcDmaTransientNull()
		{
			foreach (var id in dmaTransVariables)
				nullRealtime(id);
		}

		private void calcDmaTransientBlank()
		{
			foreach (var id in dmaTransVariables)
				blankRealtime(id);
		}

		/// <summary>
		/// Both helpers read the current value for a TocDef key straight from the instrument
		/// dictionary, as a double or as an int.
		/// </summary>
		private double getTartDicDbl(TocDef td)
		{
			ITartDictionary dic = ares.SuperTart.TartDic;
			return ((SuperValue)dic.GetTV(td)).GetDouble();
		}

		private int getTartDicInt(TocDef td)
		{
			ITartDictionary dic = ares.SuperTart.TartDic;
			return ((SuperValue)dic.GetTV(td)).GetInt();
		}
		/// <summary>
		/// Cached visible lists indexed by GetRealTimeVisibleIndex, which only ever returns 0 to 3.
		/// </summary>
		readonly List<Guid>[] _realTimeVisible = new List<Guid>[8];
		List<Guid> _lastValidVariables = new List<Guid>();
		int _lastRealTimeIndex = -1;

		/// <summary>
		/// Leveling maps to 3, oscillation to 1, step or real-time to 2, and anything else to 0. It
		/// depends on lastTestId and lastProcType, which Refresh updates.
		/// </summary>
		private int GetRealTimeVisibleIndex()
		{
			int ndx = 0;

			if(lastTestId == AresTestID.DMALeveling)
				ndx = 3;
			else if (lastProcType == ProcedureType.SimpleOscillation)
				ndx = 1;
			else if (lastProcType == ProcedureType.SimpleStep)
				ndx = 2;

			else if (lastProcType == ProcedureType.RealTime)
				ndx = 2;

			return ndx;
		}


		/// <summary>
		/// These start values select index 0 until the first Refresh records a real test;
		/// lastProcType is not updated during leveling.
		/// </summary>
		AresTestID lastTestId = AresTestID.Invalid;
		ProcedureType lastProcType = ProcedureType.ControlledStress;

		public override void Refresh()
		{
			base.Refresh();
			// All bucket writes for one refresh happen inside one transaction on RealTimeBucket.
			using (Transaction.On(RealTimeBucket))
			{
				double tempG = ((SuperValue)RealTimeBucket[TartScalarIds.TempCntrlSampleTempG]).GetNumericValue();
				if (tempG < tempMinValue || tempG > tempMaxValue)
					blankRealtime(TartScalarIds.TempCntrlSampleTempG);

				AresTestID currentTestId = (AresTestID)getTartDicInt(TocDef.TOC_RUN_Procedure_type);
				bool isRunning = ares.IsRunning;
				// A change of test id makes the touch screen rebuild its signals, and a switch
				// into leveling is logged.
				if (lastTestId != currentTestId)
				{
					dmaSignals.SignalChangeFlag = true;	//Hover handling
					lastTestId = currentTestId;

					if (currentTestId == AresTestID.DMALeveling)
					{
						string s = "Set testId == AresTestID.DMALeveling";
						ares.Notify(NotificationLevel.Message, TartInstrError.InfoMsg, s);
					}

				}

				if (currentTestId == AresTestID.DMALeveling)
				{
					calcDmaDynamicPhaseOnly();
				}

				else
				{
					calcDmaCommon();
					lastProcType = AresTartTest.GetAresProcType(currentTestId);
					if (lastProcType == ProcedureType.SimpleOscillation)
					{
						// A missing TART_isOscState reads as -1, which counts as an oscillation
						// state because only 0 is excluded.
						int isOscState = ares.SuperTart.TartScalars.GetInt(ScriptScalar.TART_isOscState, -1);
						if (isRunning && isOscState != 0)
							calcDmaDynamic();
						else
							calcDmaDynamicBlank();
					}
					else
						calcDmaDynamicNull();


					// Transient values are also computed for the DMARamp and DMAFreqSweep ids,
					// even when their procedure type is not SimpleStep.
					if (lastProcType==ProcedureType.SimpleStep || currentTestId == AresTestID.DMARamp || currentTestId == AresTestID.DMAFreqSweep)
					{
						if (isRunning)
							calcDmaTransient();
						else
							calcDmaTransientBlank();
					}
					else
						calcDmaTransientNull();

					// Nulled so the residual appears only during leveling.
					nullRealtime(TartScalarIds.DynCalcPhaseResidual);
				}

				// Must run after every value is set, because which variables are visible depends
				// on which ones are currently NaN.
				showHideNaNScalars();
				dmaSignals.Update(ProcScalars(ProcedureType.RealTime));

				testVisibleCount();
			}
			NotifyPyThunk();
		}

		/// <summary>
		/// Sorts every bucket value into infinite, NaN or other.
		/// </summary>
		void testVisibleCount()
		{
			int countI = 0;
			int countP = 0, countN = 0;

			foreach (Scalar s in RealTimeBucket)
			{
				SuperValue v = (SuperValue)s;
				double d = v.GetDouble();
				if (Double.IsInfinity(d))
					countP++;
				else if (Double.IsNaN(d))
					countN++;
				else
					countI++;
			}

		}

		private void showHideNaNScalars()
		{
			var validVariables = GetValidRealTimeVariables();
			int realtimeIndex = GetRealTimeVisibleIndex();

			// if the valid variables or the index has changed, update the visible variables
			if ((realtimeIndex != _lastRealTimeIndex || !validVariables.SequenceEqual(_lastValidVariables)) && ares.RealTimeHost != null)
			{
				// Each index is loaded from settings only the first time it is used; later changes
				// come through SetVisibleVariables.
				if (_realTimeVisible[realtimeIndex] == null)
				{
					LoadVisibleVariables(ProcedureType.RealTime, validVariables);
					dmaSignals.InitTouchScreen(_realTimeVisible[realtimeIndex], ProcScalars(ProcedureType.RealTime), mainApp);
				}
				_lastRealTimeIndex = realtimeIndex;
				_lastValidVariables = validVariables;
				ares.RealTimeHost.ForceDataUpdate();
			}
		}

		private List<Guid> GetValidRealTimeVariables()
		{
			List<Guid> validRealTimeVariables = new List<Guid>();
			foreach (Guid id in RealTimeVariables)
			{
				double value = ((SuperValue)RealTimeBucket[id]).GetNumericValue();
				if (!Double.IsNaN(value))
					validRealTimeVariables.Add(id);
			}

			return validRealTimeVariables;
		}

		public override List<Guid> GetVisibleVariables(ProcedureType procedureType)
		{
			if (procedureType == ProcedureType.RealTime)
			{
				int ndx = GetRealTimeVisibleIndex();

				var visVars=_realTimeVisible[ndx];
				if (visVars == null)	//i.e. we haven't yet stored the default to associate whith this index
				{
					visVars = GetValidRealTimeVariables();
				}
				return visVars;
			}
			else
				return base.GetVisibleVariables(procedureType);
		}

		//slight change in design: when loading don't store, when set variables, store to the specific index
		public override void SetVisibleVariables(ProcedureType procedureType, List<Guid> variables)
		{
			// A user selection is stored in the slot for the current category and then saved under
			// that category's settings key.
			if(procedureType == ProcedureType.RealTime)
			{
				int ndx = GetRealTimeVisibleIndex();

				_realTimeVisible[ndx] = variables;
				StoreVisibleVariables(procedureType);
			}
			else
			{
				base.SetVisibleVariables(procedureType, variables);
			}
		}

		protected override void LoadVisibleVariables(ProcedureType procedureType, List<Guid> defaultVariables)
		{
			if (procedureType == ProcedureType.RealTime)
			{
				int ndx = GetRealTimeVisibleIndex();
				// The stored list is read from settings under the category key, falling back to
				// defaultVariables.
				_realTimeVisible[ndx] = LoadGuidList(SettingsKey, GetRealTimeKey(ndx), defaultVariables, mainApp);
			}
			else
			{
				base.LoadVisibleVariables(procedureType, defaultVariables);
			}
		}

		string GetRealTimeKey(int index)
		{
			// The invariant culture keeps the key the same under any locale, e.g. "RealTime 2".
			return "RealTime " + index.ToString(CultureInfo.InvariantCulture);
		}

		protected override void StoreVisibleVariables(ProcedureType procedureType)
		{
			if (procedureType == ProcedureType.RealTime)
			{
				int ndx = GetRealTimeVisibleIndex();
				// The touch screen is re-initialised with the new list before the list is saved.
				dmaSignals.InitTouchScreen(_realTimeVisible[ndx], ProcScalars(ProcedureType.RealTime), mainApp);

				StoreGuidList(SettingsKey, GetRealTimeKey(ndx), _realTimeVisible[ndx], mainApp);
			}
			else
			{
				base.StoreVisibleVariables(procedureType);
			}
		}

		/// <summary>
		/// The three groups match the three variable arrays; the phase residual is in none of them.
		/// </summary>
		public override Dictionary<string, List<Guid>> GetParameterDictionary()
		{
			Dictionary<string, List<Guid>> dictionary = new Dictionary<string, List<Guid>>();

			dictionary.Add("Common", dmaCommonVariables.ToList());
			dictionary.Add("Oscillation", dmaOscVariables.ToList());
			dictionary.Add("Transient", dmaTransVariables.ToList());

			return dictionary;
		}

		public override string SettingsKey
		{
			get { return "DDMARealTime"; }
		}

		#region Oscillation testing status
		bool IsOscEquil
		{
			get
			{
				StatVectorMode state = ((ares.GeneralScalars as AresTartScalars).DMAStatus.StatMode);
				
				// These four stat modes count as oscillation equilibrium, both for the waveform
				// update and for switching the log on and off.
				bool isOscState = ( state == StatVectorMode.DMAWaitEquil || 
				                    state == StatVectorMode.DMAManualOsc || 
				                    state == StatVectorMode.TriosStat ||
				                    state == StatVectorMode.DMAMSEquil);

				return isOscState;
			}
		}

		bool UpdateManualOscWaveform()
		{
			return oscMeasureMatrix.UpdateWaveFormMatrix();
		}


		void DMAStatModeChanged(object sender, SuperValueChangedEventArgs e)
		{
			var state = ((ares.GeneralScalars as AresTartScalars).DMAStatus.StatMode);
			// The log is started or stopped only when its state differs from IsOscEquil, so
			// repeated events do not restart it.
			if (IsOscEquil && !oscMeasureMatrix.LogEnabled)
				oscMeasureMatrix.StartLog();
			else if (!IsOscEquil && oscMeasureMatrix.LogEnabled)
				oscMeasureMatrix.StopLog();
		}

		#endregion
	}
}
