using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.SimpleStep;
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.CommonComponents.InstrumentAresG3
	{
	public class AresTartTest
		{
		///<summary>
		///The algorithm to convert Tart V test、procedure type to M7 test type,
		///The procType have the same valuee as M7, which denote Oscillation, StepStrain, FlowStrain, DMA.
		///</summary>
		public static AresTestID GetAresTestID(ProcedureType p, object rt)
			{
			foreach (aresTestProc entry in testProcTbl)
				{
				// Ramp types from different enums are matched by hash code. This relies on an
				// enum's hash equaling its underlying value, as the trailing comment states, so a
				// ramp of any enum type compares against the stored int. Two enums with the same
				// number match equally, which makes ProcType the only thing that separates them. A
				// null rt throws here.
				if (p == entry.ProcType && rt.GetHashCode() == entry.RampType.GetHashCode()) // GetHashCode() for the related enum should return the enum itself.
					{
					return entry.TestID;
					}
				}
			// Unknown is the not-found result. GetDataMode maps it to TestFlowStrain, and
			// GetStepName maps it to Conditioning.
			return AresTestID.Unknown;
			}

		///<summary>
		///This is to overcome one problem in the GetAresTestID, which is we use a specfic method to
		///create DMA. That is we put the DMA geometry as a parameter of the DataModelParameters
		///in the procedure resulting in the need to provide an overide of the test type for DMA.
		///</summary>
		public static AresTestID GetDMATestID(ProcedureType p, object rt)
			{
			foreach (aresTestProc entry in dmaTestProcOverrideTbl)
				{
				if (p == entry.ProcType && rt.GetHashCode() == entry.RampType.GetHashCode()) // GetHashCode() for the related enum should return the enum itself.
					{
					return entry.TestID;
					}
				}

			// Any procedure and ramp pair not in the override table falls back to the general
			// table, so non-DMA tests still resolve through this method.
			return GetAresTestID( p, rt );
			}

		public static ProcedureType GetAresProcType(AresTestID id)
			{
			foreach (aresTestProc entry in testProcTbl)
				{
				if (id == entry.TestID)
					{
					return entry.ProcType;
					}
				}
			// An ID missing from the table yields default(ProcedureType), the enum's zero value,
			// not an error.
			return default(ProcedureType);
			}

		public static int GetAresRampType(AresTestID id)
			{
			foreach (aresTestProc entry in testProcTbl)
				{
				if (id == entry.TestID)
					{
					return entry.RampType;
					}
				}
			// 0 means not found, but it may also be a real ramp value in some ramp enum, so
			// callers cannot tell the two cases apart.
			return 0;
			}

		/// <summary>
		/// Return true if this type of procedure/ramp type combination is under freerun mode control
		/// </summary>
		public static bool GetFRTMode(ProcedureType procType, int rampType, GeometryType geomType)
			{
			// A DMA geometry forces free-run mode whatever the procedure or ramp, and the table is
			// never consulted for it.
			if (GeometryAresG3Factory.IsAresDMAGeometry(geomType))
				{
				return true;
				}

			foreach (aresTestProc entry in testProcTbl)
				{
				// This matches the first row with the same procedure and ramp. With duplicated
				// pairs, the flag comes from the earlier row.
				if (entry.ProcType == procType && entry.RampType == rampType)
					{
					return entry.bFRTMode;
					}
				}
			// A pair that is not in the table, including the DMA-only procedure types from the
			// override table, reports not free-run.
			return false;
			}

		/// <summary>
		/// Returns the step name, in M7 terms, for use in the RT client and PostTest task.
		/// </summary>
		public static string GetStepName(AresTestID id)
			{
			// Unknown has no table row, so it is answered here as Conditioning rather than passed
			// to the step-name factory.
			if (id == AresTestID.Unknown)
				{
				return "Conditioning";
				}

			// An ID with no table row gives the default procedure type and ramp 0 here, and that
			// pair is still passed to the step-name factory.
			ProcedureType procType = AresTartTest.GetAresProcType(id);
			int rampType = AresTartTest.GetAresRampType(id);
			return ProcedureFactoryGeneral.GetStepName(procType, rampType);
			}

		/// <summary>
		/// Returns a ProcedureType that corresponds to the input test type.
		/// </summary>
		public static ProcedureType GetDataMode(AresTestID testType)
			{
			// This grouping is independent of the table's ProcType. For example, ExtVisc is
			// TestOther in the table but TestFlowStrain here, and the ortho-mode tests are
			// TestOrthoMode in the table but FRT here.
			switch (testType)
				{
				case AresTestID.SingleStrn:
				case AresTestID.FreqStrn:
				case AresTestID.TempStrn:
				case AresTestID.TempFreqStrn:
				case AresTestID.StrnStrn:
				case AresTestID.TimeStrn:
				case AresTestID.TempRampStrn:
				case AresTestID.MultiWavePt:
				case AresTestID.MultiWaveRamp:
				case AresTestID.FastRamp:
				case AresTestID.FilterCalOld:
				case AresTestID.PhaseCal:
				case AresTestID.CreepPreTest:
				case AresTestID.FilterCal:
				case AresTestID.MagTempCal:
				case AresTestID.DETA:
				case AresTestID.Fatigue:
				case AresTestID.ManualOsc:
				case AresTestID.DetaDma:
				case AresTestID.ADGainCal:
				case AresTestID.OrthoPhaseCal:
					return ProcedureType.TestOscillation;

				// Unknown falls in the flow-strain group, so an unresolved test still gets a data
				// mode.
				case AresTestID.Unknown:
				case AresTestID.ArbyWave:
				case AresTestID.StepStrn:
				case AresTestID.StdyStepRate:
				case AresTestID.Creep:
				case AresTestID.StepSineStrn:
				case AresTestID.FlowRamp:
				case AresTestID.AxialTest:
				case AresTestID.RateRamp:
				case AresTestID.ExtVisc:
				case AresTestID.TMAStrain:
				case AresTestID.TMAForce:
				case AresTestID.GapLoading:
				case AresTestID.DMAManualStep:
					return ProcedureType.TestFlowStrain;

				case AresTestID.StdyRateSwp:
					return ProcedureType.TestFlowRate;

				case AresTestID.MotorTqCal:
				case AresTestID.MotorTqChk:
				case AresTestID.MotorFricChk:
				case AresTestID.OSPTempRamp:
				case AresTestID.OSPFreqSwp:
				case AresTestID.OSPStrnSwp:
				case AresTestID.OSPTempRampRot:
				case AresTestID.OSPFreqSwpRot:
				case AresTestID.OSPStrnSwpRot:
				case AresTestID.OSPInertiaCal:
				case AresTestID.OSPForcePosCal:
				case AresTestID.OSPSineStrn:
				case AresTestID.OSPSineStrnRot:
				case AresTestID.TribologyStep:
				case AresTestID.TribologySwp:
				case AresTestID.DMAFreqSwp:
				case AresTestID.DMATempSwp:
				case AresTestID.DMATempRamp:
				case AresTestID.DMATempFreqSwp:
				case AresTestID.DMAStrainSweep:
				case AresTestID.DMAStressSweep:
				case AresTestID.DMATimeSweep:
				case AresTestID.DMAFatigue:
				case AresTestID.DMATempFreqRamp:
				case AresTestID.DMSFreqSwp:
				case AresTestID.DMSTempSwp:
				case AresTestID.DMSTempRamp:
				case AresTestID.DMSTempFreqSwp:
				case AresTestID.DMSStrainSweep:
				case AresTestID.DMSStressSweep:
				case AresTestID.DMSTimeSweep:
				case AresTestID.DMSFatigue:
				case AresTestID.DMSTempFreqRamp:
				case AresTestID.DMATempRampMulti:
				case AresTestID.DMAInertiaCal:
				case AresTestID.DMAInertiaMass:
				case AresTestID.DMALeveling:
				case AresTestID.DMSIdleOsc:
				// Every ID not listed above, including all DMA and DMS step or ramp IDs and
				// DMSIdleTrans, falls through to FRT. A new test ID therefore defaults to FRT
				// unless it is added to another group.
				default:
					return ProcedureType.FRT;
				}
			}

		/// <summary>
		/// One table row: a test ID with its procedure type, its ramp type stored as an int so that
		/// ramps from different enums can share one field, and whether it runs in free-run mode.
		/// </summary>
		internal struct aresTestProc
			{
			public AresTestID TestID;
			public ProcedureType ProcType;
			public int RampType;
			public bool bFRTMode;

			public aresTestProc(AresTestID id, ProcedureType p, object rt, bool bFRT)
				{
				TestID = id;
				ProcType = p;
				// The unboxing cast needs rt to be a boxed enum whose underlying type is int, or
				// an int. Any other boxed type, such as a long or a byte, throws
				// InvalidCastException during static initialization of the table, which breaks
				// every method of the class.
				RampType = (int)rt;
				bFRTMode = bFRT;
				}
			};

		/// <summary>
		/// Shared lookup table for every mapping method. Lookups scan from the top and the first
		/// match wins, so row order matters. Several rows share a procedure type and ramp value.
		/// For example, FreqStrn and TempFreqStrn both pair Oscillation with SingleWave, so
		/// GetAresTestID for that pair returns FreqStrn and never TempFreqStrn. CreepPreTest
		/// appears twice, and the ID-based lookups always return its Oscillation row.
		/// </summary>
		private static readonly aresTestProc[] testProcTbl = new aresTestProc[]
			{
			new aresTestProc(AresTestID.SingleStrn, ProcedureType.Oscillation, OscillationRampType.SingleWave, false),
			new aresTestProc(AresTestID.FreqStrn, ProcedureType.Oscillation, OscillationRampType.Frequency, false),
			new aresTestProc(AresTestID.TempStrn, ProcedureType.Oscillation, OscillationRampType.TemperatureSweep, false),
			new aresTestProc(AresTestID.TempFreqStrn, ProcedureType.Oscillation, OscillationRampType.SingleWave, false),
			new aresTestProc(AresTestID.StrnStrn, ProcedureType.Oscillation, OscillationRampType.Amplitude, false),
			new aresTestProc(AresTestID.TimeStrn, ProcedureType.Oscillation, OscillationRampType.Time, false),
			new aresTestProc(AresTestID.TempRampStrn, ProcedureType.Oscillation, OscillationRampType.TemperatureRamp, false),
			new aresTestProc(AresTestID.FastRamp, ProcedureType.Oscillation, OscillationRampType.FastRamp, false),
			new aresTestProc(AresTestID.MultiWaveRamp, ProcedureType.Oscillation, OscillationRampType.Multiwave, false),

			new aresTestProc(AresTestID.ExtVisc, ProcedureType.TestOther, OtherRampType.ExtVisc, true),

			new aresTestProc(AresTestID.FilterCal, ProcedureType.Oscillation, OscillationRampType.FilterCal, false),
			new aresTestProc(AresTestID.ADGainCal, ProcedureType.Oscillation, OscillationRampType.ADGainCal, false),
			new aresTestProc(AresTestID.PhaseCal, ProcedureType.Oscillation, OscillationRampType.PhaseCal, false),
			new aresTestProc(AresTestID.CreepPreTest, ProcedureType.Oscillation, OscillationRampType.CreepPreTestCal, false),
			new aresTestProc(AresTestID.Fatigue, ProcedureType.Oscillation, OscillationRampType.Fatigue, false),

			new aresTestProc(AresTestID.StepStrn, ProcedureType.TestFlowStrain, StepRampType.StepStrain, false),
			new aresTestProc(AresTestID.Creep, ProcedureType.TestFlowStrain, StepRampType.Creep, true),
			new aresTestProc(AresTestID.StepSineStrn, ProcedureType.TestFlowStrain, StepRampType.StepSineStrain, false),
			new aresTestProc(AresTestID.StdyStepRate, ProcedureType.TestFlowStrain, StepRampType.StdyStepRate, true),

			new aresTestProc(AresTestID.AxialTest, ProcedureType.TestOther, OtherRampType.AxialTest, false),
			new aresTestProc(AresTestID.ArbyWave, ProcedureType.TestOther, OtherRampType.ArbyWave, false),
			new aresTestProc(AresTestID.DETA, ProcedureType.TestOther, OtherRampType.DETA, false),
			new aresTestProc(AresTestID.TMAForce, ProcedureType.TestOther, OtherRampType.TMA_FORCE, false),
			new aresTestProc(AresTestID.TMAStrain, ProcedureType.TestOther, OtherRampType.TMA_STRAIN, false),

			//M7.5 StdyStepRate FlowRate mode without torque ajustment for normal + force air controls
			new aresTestProc(AresTestID.StdyRateSwp, ProcedureType.TestFlowRate, FlowRampType.FlowSweep, true),

			new aresTestProc(AresTestID.FlowRamp, ProcedureType.TestFlowRate, FlowRampType.FlowRamp, true),
			new aresTestProc(AresTestID.RateRamp, ProcedureType.TestFlowRate, FlowRampType.RateRamp, false),

			new aresTestProc(AresTestID.MotorTqCal, ProcedureType.TestFlowRate, FlowRampType.MotTorqueCal, false),
			new aresTestProc(AresTestID.MotorTqChk, ProcedureType.TestFlowRate, FlowRampType.MotTorqueChk, false),
			new aresTestProc(AresTestID.MotorFricChk, ProcedureType.TestFlowRate, FlowRampType.MotFricChk, false),

			new aresTestProc(AresTestID.MagTempCal, ProcedureType.Oscillation, OscillationRampType.MagTempCal, false),
			new aresTestProc(AresTestID.ManualOsc, ProcedureType.Oscillation, OscillationRampType.Manual, false),
			new aresTestProc(AresTestID.DetaDma, ProcedureType.TestOther, OtherRampType.DetaDma, false),
			new aresTestProc(AresTestID.GapLoading, ProcedureType.TestOther, OtherRampType.GapLoading, false),
			new aresTestProc(AresTestID.CreepPreTest, ProcedureType.Conditioning, ConditioningCntrlType.CreepPreTest, false),

			//orthomode test types only M9.0 +
			new aresTestProc(AresTestID.OSPTempRamp, ProcedureType.TestOrthoMode, OrthogonalOscRampType.OrthoTempRamp, true),
			new aresTestProc(AresTestID.OSPFreqSwp, ProcedureType.TestOrthoMode, OrthogonalOscRampType.OrthoFreqSweep, true),
			new aresTestProc(AresTestID.OSPStrnSwp, ProcedureType.TestOrthoMode, OrthogonalOscRampType.OrthoStrainSweep, true),
			new aresTestProc(AresTestID.OSPTempRampRot, ProcedureType.TestOrthoMode, OrthogonalOscRampType.OrthoTempRampRot, true),
			new aresTestProc(AresTestID.OSPFreqSwpRot, ProcedureType.TestOrthoMode, OrthogonalOscRampType.OrthoFreqSweepRot, true),
			new aresTestProc(AresTestID.OSPStrnSwpRot, ProcedureType.TestOrthoMode, OrthogonalOscRampType.OrthoStrainSweepRot, true),

			new aresTestProc(AresTestID.OrthoPhaseCal, ProcedureType.TestOrthoMode, OrthogonalOscRampType.OrthoPhaseCal, true),
			new aresTestProc(AresTestID.OSPInertiaCal, ProcedureType.TestOrthoMode, OrthogonalOscRampType.OSPInertiaCal, true),

			new aresTestProc(AresTestID.OSPForcePosCal, ProcedureType.TestFlowStrain, StepRampType.OrthoForcePosCalRamp, true),
			new aresTestProc(AresTestID.OSPSineStrn, ProcedureType.TestFlowStrain, StepRampType.OrthoStepSineStrain, true),
			new aresTestProc(AresTestID.OSPSineStrnRot, ProcedureType.TestFlowStrain, StepRampType.OrthoStepSineStrainRot, true),

			new aresTestProc(AresTestID.TribologyStep, ProcedureType.TestOther, OtherRampType.TribologyStep, false),
			new aresTestProc(AresTestID.TribologySwp, ProcedureType.TestOther, OtherRampType.TribologySwep, false),

			new aresTestProc(AresTestID.DMAFreqSwp, ProcedureType.Oscillation, OscillationRampType.DMAFrequency, false),
			new aresTestProc(AresTestID.DMATempSwp, ProcedureType.Oscillation, OscillationRampType.DMATemperatureSweep, false),
			new aresTestProc(AresTestID.DMATempRamp, ProcedureType.Oscillation, OscillationRampType.DMATemperatureRamp, false),
			new aresTestProc(AresTestID.DMATempFreqSwp, ProcedureType.Oscillation, OscillationRampType.DMATempFreqSweep, false),
			new aresTestProc(AresTestID.DMAStrainSweep, ProcedureType.Oscillation, OscillationRampType.DMAStrainSweep, false),
			new aresTestProc(AresTestID.DMAStressSweep, ProcedureType.Oscillation, OscillationRampType.DMAStressSweep, false),
			new aresTestProc(AresTestID.DMATimeSweep, ProcedureType.Oscillation, OscillationRampType.DMATime, false),
			new aresTestProc(AresTestID.DMAFatigue, ProcedureType.Oscillation, OscillationRampType.DMAFatigue, false),
			new aresTestProc(AresTestID.DMATempFreqRamp, ProcedureType.Oscillation, OscillationRampType.DMATempFreqRamp, false),

			new aresTestProc(AresTestID.DMSFreqSwp, ProcedureType.Oscillation, OscillationRampType.DMSFrequency, false),
			new aresTestProc(AresTestID.DMSTempSwp, ProcedureType.Oscillation, OscillationRampType.DMSTemperatureSweep, false),
			new aresTestProc(AresTestID.DMSTempRamp, ProcedureType.Oscillation, OscillationRampType.DMSTemperatureRamp, false),
			new aresTestProc(AresTestID.DMSTempFreqSwp, ProcedureType.Oscillation, OscillationRampType.DMSTempFreqSweep, false),
			new aresTestProc(AresTestID.DMSStrainSweep, ProcedureType.Oscillation, OscillationRampType.DMSStrainSweep, false),
			new aresTestProc(AresTestID.DMSStressSweep, ProcedureType.Oscillation, OscillationRampType.DMSStressSweep, false),
			new aresTestProc(AresTestID.DMSTimeSweep, ProcedureType.Oscillation, OscillationRampType.DMSTime, false),
			new aresTestProc(AresTestID.DMSFatigue, ProcedureType.Oscillation, OscillationRampType.DMSFatigue, false),
			new aresTestProc(AresTestID.DMSTempFreqRamp, ProcedureType.Oscillation, OscillationRampType.DMSTempFreqRamp, false),

			new aresTestProc(AresTestID.DMATempRampMulti, ProcedureType.Oscillation, OscillationRampType.DMATempRampMulti, false),

			new aresTestProc(AresTestID.DMAInertiaCal, ProcedureType.Oscillation, OscillationRampType.DMAInertiaPhase, false),
			new aresTestProc(AresTestID.DMAInertiaMass, ProcedureType.Oscillation, OscillationRampType.DMAInertiaMass, false),
			new aresTestProc(AresTestID.DMALeveling, ProcedureType.Oscillation, OscillationRampType.DMALeveling, false),

			new aresTestProc(AresTestID.DMAStrainRamp, ProcedureType.TestFlowStrain, StepRampType.DmaStrain, false),
			new aresTestProc(AresTestID.DMAStressRamp, ProcedureType.TestFlowStrain, StepRampType.DmaStress, false),
			new aresTestProc(AresTestID.DMAStepStrain, ProcedureType.TestFlowStrain, StepRampType.DMAStepStrain, false),
			new aresTestProc(AresTestID.DMACreep, ProcedureType.TestFlowStrain, StepRampType.DMACreep, false),
			new aresTestProc(AresTestID.DMACreepRecov, ProcedureType.TestFlowStrain, StepRampType.DmaCreepRecovery, false),
			new aresTestProc(AresTestID.DMAStepStrainTTS, ProcedureType.TestFlowStrain, StepRampType.DMAStepStrainTTS, false),
			new aresTestProc(AresTestID.DMACreepTTS, ProcedureType.TestFlowStrain, StepRampType.DMACreepTTS, false),
			new aresTestProc(AresTestID.DMAIsoStrain, ProcedureType.TestFlowStrain, StepRampType.DMAIsoStrain, false),
			new aresTestProc(AresTestID.DMAIsoStress, ProcedureType.TestFlowStrain, StepRampType.DMAIsoStress, false),

			new aresTestProc(AresTestID.DMAEncoderCal, ProcedureType.TestFlowStrain, StepRampType.DMAEncoderCal, false),
			new aresTestProc(AresTestID.DMAStepRelax, ProcedureType.TestFlowStrain, StepRampType.DmaStepRelaxation, false),
			new aresTestProc(AresTestID.DMARecovery, ProcedureType.TestFlowStrain, StepRampType.DMARecovery, false),

			new aresTestProc(AresTestID.DMSStrainRamp, ProcedureType.TestFlowStrain, StepRampType.DmsStrain, false),
			new aresTestProc(AresTestID.DMSStressRamp, ProcedureType.TestFlowStrain, StepRampType.DmsStress, false),
			new aresTestProc(AresTestID.DMSStepStrain, ProcedureType.TestFlowStrain, StepRampType.DMSStepStrain, false),
			new aresTestProc(AresTestID.DMSCreep, ProcedureType.TestFlowStrain, StepRampType.DMSCreep, false),
			new aresTestProc(AresTestID.DMSCreepRecov, ProcedureType.TestFlowStrain, StepRampType.DmsCreepRecovery, false),
			new aresTestProc(AresTestID.DMSStepStrainTTS, ProcedureType.TestFlowStrain, StepRampType.DMSStepStrainTTS, false),
			new aresTestProc(AresTestID.DMSCreepTTS, ProcedureType.TestFlowStrain, StepRampType.DMSCreepTTS, false),
			new aresTestProc(AresTestID.DMSIsoStrain, ProcedureType.TestFlowStrain, StepRampType.DMSIsoStrain, false),
			new aresTestProc(AresTestID.DMSIsoStress, ProcedureType.TestFlowStrain, StepRampType.DMSIsoStress, false),
			new aresTestProc(AresTestID.DMSStepRelax, ProcedureType.TestFlowStrain, StepRampType.DmsStepRelaxation, false),
			new aresTestProc(AresTestID.DMAManualStep, ProcedureType.TestFlowStrain, StepRampType.DMAManualStep, false),

			new aresTestProc(AresTestID.DMSIdleOsc, ProcedureType.Oscillation, OscillationRampType.DMSIdleOsc, false),
		    new aresTestProc(AresTestID.DMSIdleTrans, ProcedureType.TestFlowStrain, StepRampType.DMSIdleTrans, false),
		   };

		/// <summary>
		/// DMA override table, consulted only by GetDMATestID before testProcTbl. Each entry keeps
		/// the TestID and RampType of its testProcTbl row but pairs them with a DMA procedure type,
		/// so a DMA procedure and ramp resolves to the DMA test ID. The reverse lookups never read
		/// this table, so GetAresProcType still returns the testProcTbl procedure type for these
		/// IDs.
		/// </summary>
		private static readonly aresTestProc[] dmaTestProcOverrideTbl = new aresTestProc[]
			{
			new aresTestProc(AresTestID.DMAStrainRamp, ProcedureType.DMAData, StepRampType.DmaStrain, false),
			new aresTestProc(AresTestID.DMAStressRamp, ProcedureType.DMAData, StepRampType.DmaStress, false),
			new aresTestProc(AresTestID.DMAStepStrain, ProcedureType.DmaFrtCompatibleFlowForce, StepRampType.DMAStepStrain, false),
			new aresTestProc(AresTestID.DMACreep, ProcedureType.DmaFrtCompatibleControlForce, StepRampType.DMACreep, false),
			new aresTestProc(AresTestID.DMACreepRecov, ProcedureType.DmaFrtCompatibleControlForce, StepRampType.DmaCreepRecovery, false),
			new aresTestProc(AresTestID.DMAStepStrainTTS, ProcedureType.DmaFrtCompatibleFlowForce, StepRampType.DMAStepStrainTTS, false),
			new aresTestProc(AresTestID.DMACreepTTS, ProcedureType.DmaFrtCompatibleControlForce, StepRampType.DMACreepTTS, false),
			new aresTestProc(AresTestID.DMAIsoStrain, ProcedureType.DmaFrtCompatibleFlowForce, StepRampType.DMAIsoStrain, false),
			new aresTestProc(AresTestID.DMAIsoStress, ProcedureType.DmaFrtCompatibleControlForce, StepRampType.DMAIsoStress, false),
			};
		}
	}
