/*
 * Maps procedure types and ramp (sub) types to display names and back, and serves as the base
 * factory that holds template procedures, finds them by instrument, procedure and ramp type, and
 * hands out clones. The static constructor builds the name lists once, and each list is indexed by
 * the integer value of the type or ramp type, so list position is the key in both directions.
 * CreateProcedure records the choice through saveDef, finds a matching template in procs and
 * clones it through CloneProcedure, which also tells the instrument about the new copy.
 * SetAsDefault and SetToDefault copy parameters between a procedure and its matching template.
 * Derived classes supply the container, the default steps, the permission rules and the form names
 * through the abstract members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    using Properties = CalroVex.Common.ResultsHandler.Properties;

    ///<summary>The base class that others derive from.  Subclasses provide instrument specific functionality.</summary>
    public abstract class ProcedureFactoryGeneral : IProcedureFactory
    {
        #region Constructors
        /// <summary>
        /// Starts the cached last choice at Oscillation with ramp type 5 and creates both lists
        /// empty. While procs is empty, every lookup below returns null or an empty list, and
        /// CreateProcedure returns null.
        /// </summary>
        protected ProcedureFactoryGeneral(IInstrument instr)
        {
            // Kept so CloneProcedure can report each new clone and GetSubTypeName can tell which
            // ramp name set to use; it may be null, which GetSubTypeName tolerates through the
            // null-conditional check.
            this.instrumentContext = instr;
            this.lastProcType = ProcedureType.Oscillation;
            this.lastRampType = 5;

            this.procs = new List<IProcedure>();
            this.procRecs = new List<ProcRecord>();
        }
        #endregion

        #region Data
        /// <summary>
        /// Template procedures that every GetProcedureRef overload searches and that
        /// CreateProcedure clones. SetAsDefault writes into these objects in place, so a change to
        /// a template affects every later clone made from it.
        /// </summary>
        protected List<IProcedure> procs;

        /// <summary>all procedure types regardless of whether they are permitted (valid) for the current conditions</summary>
        protected List<ProcRecord> procRecs;

        /// <summary>
        /// Instrument this factory serves. If it implements IInstrumentProcedure, it receives every
        /// clone made by CloneProcedure.
        /// </summary>
        protected IInstrument instrumentContext;

        #region Names of procedure types
        /// <summary>
        /// Display names of procedure types; the entry at position n is the name of the
        /// ProcedureType whose integer value is n, because GetProcedureTypeName indexes it with
        /// (int)type and GetProcedureType casts an index back to the enum.
        /// </summary>
        private static readonly List<string> EnglishProcTypeNames;
        #endregion

        #region Names of ramp types
        // Do not leave any gaps!
        // These precisely correspond to ProcTypeRampType enum

        private static readonly List<string> EnglishOscillationRampTypeNames;

        /// <summary>
        /// Flow ramp names, indexed by ramp type; its ten entries cover ramp types 0 to 9.
        /// </summary>
        private static readonly List<string> EnglishFlowRampTypeNames;

        /// <summary>
        /// Step ramp names, also used for the three DMATrans procedure types in
        /// GetSubTypeNameStatic; several names appear twice, so the reverse lookup returns only the
        /// first position.
        /// </summary>
        private static readonly List<string> EnglishStepRampTypeNames;

        /// <summary>
        /// Ramp names of the Other procedure type, indexed by ramp type like every list here.
        /// </summary>
        private static readonly List<string> EnglishOtherRampTypeNames;

        /// <summary>
        /// Script ramp names; only three entries, so ramp types above 2 give "InvalidSubType" from
        /// GetSubTypeNameStatic.
        /// </summary>
        private static readonly List<string> EnglishScriptRampTypeNames;

        /// <summary>
        /// Conditioning ramp names; GetSubTypeNameStatic and GetSubType both use it for
        /// ProcedureType.Conditioning.
        /// </summary>
        private static readonly List<string> EnglishInstrumentCntrlRampTypeNames;

        /// <summary>
        /// Orthogonal oscillation ramp names used when the instrument is not AresG2.
        /// </summary>
        private static readonly List<string> EnglishOrthogonalOscRampTypeNames;

        /// <summary>
        /// Orthogonal oscillation ramp names used for AresG2 instruments. It has the same length as
        /// the list above, and positions 4 to 10 hold the same entries, so only the names at 1 to
        /// 3, 11 and 12 differ between the two sets.
        /// </summary>
        private static readonly List<string> EnglishOrthogonalOscRampTypeNamesOldOSP;

        /// <summary>
        /// Powder ramp names, indexed by ramp type; positions 6 to 8 are filled so that the
        /// consolidation name lands at index 9.
        /// </summary>
        private static readonly List<string> EnglishPowderRampTypeNames;

        /// <summary>
        /// Dielectric ramp names. Unlike the other ramp lists it has no undefined entry at 0, so
        /// ramp type 0 names the peak hold entry.
        /// </summary>
        private static readonly List<string> EnglishDielectricRampTypeNames;
        #endregion

        #region Cached last state used (set, for instance, at save)
        /// <summary>
        /// Last procedure type and ramp type chosen. The base saveDef does nothing, so in this
        /// class they keep their constructor values unless a derived class overrides saveDef.
        /// </summary>
        protected ProcedureType lastProcType;
        protected int lastRampType;
        #endregion
        #endregion

        #region Static
        /// <summary>
        /// Runs once before the first use of any static list or static method, so the lists exist
        /// before GetSubTypeNameStatic, GetProcedureTypeNameStatic or GetStepName reads them.
        /// Adding, removing or reordering an entry shifts every later index and changes which enum
        /// value each name belongs to.
        /// </summary>
        [Localizable(false)]
        static ProcedureFactoryGeneral()
        {
        #region Populate Type Names
        // Must correspond to ProcedureType

          EnglishProcTypeNames = new List<string>();
          EnglishProcTypeNames.Add(Properties.Resources.ProcUndefined);
          EnglishProcTypeNames.Add(Properties.Resources.ProcNone);
          EnglishProcTypeNames.Add(Properties.Resources.ProcOscillation);
          EnglishProcTypeNames.Add(Properties.Resources.ProcFlow);
          EnglishProcTypeNames.Add(Properties.Resources.ProcStepTransient);
          EnglishProcTypeNames.Add(Properties.Resources.ProcOther);
          EnglishProcTypeNames.Add(Properties.Resources.ProcConditioning);
          EnglishProcTypeNames.Add(Properties.Resources.ProcScript);
          EnglishProcTypeNames.Add("TTS");
          EnglishProcTypeNames.Add("RelaxationSpectrum");
          EnglishProcTypeNames.Add("ContinuousRelaxationSpectrum");
          EnglishProcTypeNames.Add("LRM");
          EnglishProcTypeNames.Add("MemoryFunction");
          EnglishProcTypeNames.Add("MWD");
          EnglishProcTypeNames.Add("RetardationSpectrum");
          EnglishProcTypeNames.Add(Properties.Resources.ProcAnalysis);
          EnglishProcTypeNames.Add("ContinuousRetardationSpectrum");
          EnglishProcTypeNames.Add("NGDMA");
          EnglishProcTypeNames.Add("NGDSC");
          EnglishProcTypeNames.Add("NGSDT");
          EnglishProcTypeNames.Add("NGTGA");
          EnglishProcTypeNames.Add("NGTMA");
          EnglishProcTypeNames.Add(Properties.Resources.OrchestratorImport);
          EnglishProcTypeNames.Add( Properties.Resources.ProcFreqSpectrum );
          EnglishProcTypeNames.Add( Properties.Resources.ProcHarmonicSummary );
          EnglishProcTypeNames.Add("DSC " + Properties.Resources.ProcStandard);
          EnglishProcTypeNames.Add("DSC " + Properties.Resources.ProcCalibration);
          EnglishProcTypeNames.Add("DSC " + Properties.Resources.ProcModulated);
          EnglishProcTypeNames.Add("DSC " + Properties.Resources.ProcDiagnostics);
          EnglishProcTypeNames.Add("DSC " + Properties.Resources.ProcKinetics);
          EnglishProcTypeNames.Add("TGA " + Properties.Resources.ProcStandard);
          EnglishProcTypeNames.Add("TGA " + Properties.Resources.ProcCalibration);
          EnglishProcTypeNames.Add("TGA " + Properties.Resources.ProcModulated);
          EnglishProcTypeNames.Add("TGA " + Properties.Resources.ProcDiagnostics);
          EnglishProcTypeNames.Add("TGA " + Properties.Resources.ProcKinetics);
          EnglishProcTypeNames.Add("Ares " + Properties.Resources.ProcCalibration);
          EnglishProcTypeNames.Add("TGA " + Properties.Resources.ProcPunchForce);
          EnglishProcTypeNames.Add("SA " + Properties.Resources.ProcPunchForce);
          EnglishProcTypeNames.Add("NGSA");
          EnglishProcTypeNames.Add("SA " + Properties.Resources.ProcCalibration);
          EnglishProcTypeNames.Add(Properties.Resources.ProcThermSpecialAnalysis);

          EnglishProcTypeNames.Add("SDT " + Properties.Resources.ProcStandard);
          EnglishProcTypeNames.Add("SDT " + Properties.Resources.ProcCalibration);
          EnglishProcTypeNames.Add("SDT " + Properties.Resources.ProcModulated);
          EnglishProcTypeNames.Add("SDT " + Properties.Resources.ProcDiagnostics);
          EnglishProcTypeNames.Add("SDT " + Properties.Resources.ProcKinetics);
          // The entries marked "don't localize" are literal text, while most others come from the
          // resource class; the reverse lookup in GetProcedureType matches on whatever text ends
          // up in the list.
          EnglishProcTypeNames.Add("Nano DSC");      // don't localize
          EnglishProcTypeNames.Add("TGA Mass Spec"); // don't localize
          EnglishProcTypeNames.Add("TGA FTIR");      // don't localize
          EnglishProcTypeNames.Add(Properties.Resources.ProcOrthogonal);
          EnglishProcTypeNames.Add("DSCSeiko");     // don't localize
          EnglishProcTypeNames.Add("SDTHiRes");     // don't localize
          EnglishProcTypeNames.Add(Properties.Resources.DMATransDispl);
          EnglishProcTypeNames.Add(Properties.Resources.DMATransForce);
          EnglishProcTypeNames.Add(Properties.Resources.DMATransRate);
          EnglishProcTypeNames.Add("RuboTGACal");
          EnglishProcTypeNames.Add("RuboTGAStandard");
          EnglishProcTypeNames.Add("TMA Standard");
          EnglishProcTypeNames.Add("TMA Calibration");
          EnglishProcTypeNames.Add(Properties.Resources.ProcEndOfTest);
          EnglishProcTypeNames.Add("SA Standard");
          EnglishProcTypeNames.Add("SaSorptionIsotherm");
          EnglishProcTypeNames.Add("EsgWinTest");
          EnglishProcTypeNames.Add("TmaRHSorptionIsotherm");
          EnglishProcTypeNames.Add(Properties.Resources.ProcPowder);
          EnglishProcTypeNames.Add("SorptionIsothermGas4");
          EnglishProcTypeNames.Add(Properties.Resources.RheoImpedanceFlow);

        #endregion Populate Type Names
        #region Populate Ramp Type Names
        // Must correspond to ProcedureType

          EnglishOscillationRampTypeNames = new List<string>();
          // DMAFrequency is added at positions 16, 30 and 43, and the block after it repeats as
          // well; GetSubType returns the lowest matching index, so a name stored at 30 or 43 reads
          // back as 16, or lower if an earlier entry has the same text.
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcUndefined);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcFrequency);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcTempRamp);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcTempSweep);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcAmplitude);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcTime);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcMultiWave);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcFastSampling);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcFilterCalOld);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcPhaseCalibration);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcStressControl);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcFilterCalibration);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcManual);
          EnglishOscillationRampTypeNames.Add("MagTemp " + Properties.Resources.ProcCalibration);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcCycleSweep);
          EnglishOscillationRampTypeNames.Add("A/D " + Properties.Resources.ProcGainCalibration);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAFrequency);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATemperatureRamp);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATemperatureSweep);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATempFreqSweep);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAStrainSweep);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAStressSweep);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATime);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAFatigue);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAInertiaPhase);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAInertiaMass);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATempRampMulti);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATempSweepMulti);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATempFreqMulti);
          EnglishOscillationRampTypeNames.Add("Leveling " + Properties.Resources.ProcCalibration);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAFrequency);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATemperatureRamp);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATemperatureSweep);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATempFreqSweep);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAStrainSweep);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAStressSweep);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATime);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAFatigue);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATempFreqRamp);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMSTempFreqRamp);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAIdleOsc);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcOWCh);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcForce);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAFrequency);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATemperatureRamp);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATemperatureSweep);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATempFreqSweep);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAStrainSweep);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAStressSweep);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATime);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAFatigue);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATempFreqRamp);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMSTempFreqRamp);
          EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAIdleOsc);

          // NOTE: If new ramp types are added, check the LoadInstKeyProcedureReference method to see if there is a place holder
          //       that needs to be added.

          EnglishOrthogonalOscRampTypeNames = new List<string>();
          // Positions 9 and 10 both hold ProcTime and positions 11 and 12 both hold
          // ProcOSPTempSweep, so the reverse lookup returns 9 and 11 for those names.
          EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcUndefined);
          EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcOSPTempRamp);
          EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcOSPFrequencySweep);
          EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcOSPStrainSweep);
          EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcTemperatureTestRot);
          EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcFrequencySweepRot);
          EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcStrainSweepRot);
          EnglishOrthogonalOscRampTypeNames.Add("OrthoPhase " + Properties.Resources.ProcCalibration);
          EnglishOrthogonalOscRampTypeNames.Add("OrthoInertia " + Properties.Resources.ProcCalibration);
          EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcTime);
          EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcTime);
          EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcOSPTempSweep);
          EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcOSPTempSweep);

          EnglishOrthogonalOscRampTypeNamesOldOSP = new List<string>();
          EnglishOrthogonalOscRampTypeNamesOldOSP.Add(Properties.Resources.ProcUndefined);
          EnglishOrthogonalOscRampTypeNamesOldOSP.Add(Properties.Resources.ProcTemperatureTest);
          EnglishOrthogonalOscRampTypeNamesOldOSP.Add(Properties.Resources.ProcFrequencySweep);
          EnglishOrthogonalOscRampTypeNamesOldOSP.Add(Properties.Resources.ProcStrainSweep);
          EnglishOrthogonalOscRampTypeNamesOldOSP.Add(Properties.Resources.ProcTemperatureTestRot);
          EnglishOrthogonalOscRampTypeNamesOldOSP.Add(Properties.Resources.ProcFrequencySweepRot);
          EnglishOrthogonalOscRampTypeNamesOldOSP.Add(Properties.Resources.ProcStrainSweepRot);
          EnglishOrthogonalOscRampTypeNamesOldOSP.Add("OrthoPhase " + Properties.Resources.ProcCalibration);
          EnglishOrthogonalOscRampTypeNamesOldOSP.Add("OrthoInertia " + Properties.Resources.ProcCalibration);
          EnglishOrthogonalOscRampTypeNamesOldOSP.Add(Properties.Resources.ProcTime);
          EnglishOrthogonalOscRampTypeNamesOldOSP.Add(Properties.Resources.ProcTime);
          EnglishOrthogonalOscRampTypeNamesOldOSP.Add(Properties.Resources.ProcTempSweep);
          EnglishOrthogonalOscRampTypeNamesOldOSP.Add(Properties.Resources.ProcTempSweep);

          EnglishPowderRampTypeNames = new List<string>();
          EnglishPowderRampTypeNames.Add( Properties.Resources.ProcUndefined );
          EnglishPowderRampTypeNames.Add( Properties.Resources.ProcPowderShear );
          EnglishPowderRampTypeNames.Add( Properties.Resources.ProcPowderFlowability );
          EnglishPowderRampTypeNames.Add( Properties.Resources.ProcPowderFlowConditioning );
          EnglishPowderRampTypeNames.Add( Properties.Resources.ProcPowderCompressibility );
          EnglishPowderRampTypeNames.Add( Properties.Resources.ProcPowderWallFriction );
          // These three entries only hold positions 6 to 8; removing them would move the
          // consolidation name from ramp type 9 to 6.
          EnglishPowderRampTypeNames.Add( "" );
          EnglishPowderRampTypeNames.Add( "" );
          EnglishPowderRampTypeNames.Add( "" );
          EnglishPowderRampTypeNames.Add( Properties.Resources.ProcPowderConsolidation );

          EnglishFlowRampTypeNames = new List<string>();
          EnglishFlowRampTypeNames.Add(Properties.Resources.ProcUndefined);
          EnglishFlowRampTypeNames.Add(Properties.Resources.ProcRamp);
          EnglishFlowRampTypeNames.Add(Properties.Resources.ProcTempRamp);
          EnglishFlowRampTypeNames.Add(Properties.Resources.ProcSweep);
          EnglishFlowRampTypeNames.Add("MotorTqCal");
          EnglishFlowRampTypeNames.Add("MotorTqChk");
          EnglishFlowRampTypeNames.Add("MotorFricChk");
          EnglishFlowRampTypeNames.Add(Properties.Resources.ProcPeakHold);
          EnglishFlowRampTypeNames.Add("BearingTest");
          EnglishFlowRampTypeNames.Add(Properties.Resources.ProcRampLoop);

          EnglishStepRampTypeNames = new List<string>();
          // ProcSineStrain appears at both 4 and 35, and the DMA block from 10 repeats from 21, so
          // names from the later positions read back through GetSubType as their first occurrence.
          EnglishStepRampTypeNames.Add(Properties.Resources.ProcUndefined);
          EnglishStepRampTypeNames.Add(Properties.Resources.ProcCreep);
          EnglishStepRampTypeNames.Add(Properties.Resources.ProcStressRelaxation);
          EnglishStepRampTypeNames.Add(Properties.Resources.ProcStressGrowth);
          EnglishStepRampTypeNames.Add(Properties.Resources.ProcSineStrain);
          EnglishStepRampTypeNames.Add("ArbyWave");
          EnglishStepRampTypeNames.Add(Properties.Resources.ProcRepeatedCreep);
          EnglishStepRampTypeNames.Add("OSP " + Properties.Resources.ProcSineStrain);
          EnglishStepRampTypeNames.Add("OSP " + Properties.Resources.ProcSineSteady);
          EnglishStepRampTypeNames.Add("OrthoForcePos " + Properties.Resources.ProcCalibration);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAStrainRamp);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAStressRamp);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAStepStrain);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMACreep);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMACreepRecov);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAStepStrainTTS);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMACreepTTS);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAIsoStrain);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAIsoStress);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAEncoderCal);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAStepRelax);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAStrainRamp);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAStressRamp);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAStepStrain);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMACreep);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMACreepRecov);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAStepStrainTTS);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMACreepTTS);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAIsoStrain);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAIsoStress);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAStepRelax);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAIdleTrans);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMAManualStep);
          EnglishStepRampTypeNames.Add(Properties.Resources.DMARecovery);
          EnglishStepRampTypeNames.Add(Properties.Resources.ProcCreepRecovery);
          EnglishStepRampTypeNames.Add(Properties.Resources.ProcSineStrain);

          EnglishOtherRampTypeNames = new List<string>();
          EnglishOtherRampTypeNames.Add(Properties.Resources.ProcUndefined);
          EnglishOtherRampTypeNames.Add(Properties.Resources.ProcAxial);
          EnglishOtherRampTypeNames.Add(Properties.Resources.ProcExtensional);
          EnglishOtherRampTypeNames.Add(Properties.Resources.ProcArbitraryWave);
          EnglishOtherRampTypeNames.Add(Properties.Resources.ProcExtensionalPrestratch);
          EnglishOtherRampTypeNames.Add(Properties.Resources.ProcEvent);
          EnglishOtherRampTypeNames.Add(Properties.Resources.Dielectric);
          EnglishOtherRampTypeNames.Add(Properties.Resources.ProcTempRamp + " IsoForce");
          EnglishOtherRampTypeNames.Add(Properties.Resources.ProcTempRamp + " IsoStrain");
          EnglishOtherRampTypeNames.Add(Properties.Resources.Dielectric_DMA);
          EnglishOtherRampTypeNames.Add(Properties.Resources.ProcSampleLoading);
          EnglishOtherRampTypeNames.Add(Properties.Resources.Tribology);
          EnglishOtherRampTypeNames.Add(Properties.Resources.TribologySweep);
          EnglishOtherRampTypeNames.Add(Properties.Resources.ProcOWCh);
          EnglishOtherRampTypeNames.Add(Properties.Resources.ProcOWChBaseline);
          EnglishOtherRampTypeNames.Add(Properties.Resources.ProcArbitraryWaveRepeat);

          EnglishScriptRampTypeNames = new List<string>();
          EnglishScriptRampTypeNames.Add(Properties.Resources.ProcUndefined);
          EnglishScriptRampTypeNames.Add(Properties.Resources.ProcSource);
          EnglishScriptRampTypeNames.Add(Properties.Resources.ProcBinary);

          EnglishInstrumentCntrlRampTypeNames = new List<string>();
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcUndefined);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcPreConditioning);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcSampleLoading);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcEndOfTest);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcAdvancedOptions);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcTransducer);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcStressControl);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcSample);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcOptions);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcDigital + " I/O");
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.Dielectric);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ElectroRheology);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.UVCuring);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.MagnetoRheology);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.MotorControl);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.Microscope);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcDMAEnvironmental);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.Humidity);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.InterfacialPump);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMATemp);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMAHumidity);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMACondOther);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMACondRepeat);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMACondStress);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMACondStrain);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMACondData);
		  EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMACondPreload);
          EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMACondGCA);
		  EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcRaman);
		  EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.MeasureLength);
		  EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.AresCondRepeat);
                  EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.AutoTrim);

          EnglishDielectricRampTypeNames = new List<string>();
          // Starts directly with the peak hold name; there is no undefined placeholder here,
          // unlike the other ramp lists.
          EnglishDielectricRampTypeNames.Add(Properties.Resources.ProcPeakHold);
          EnglishDielectricRampTypeNames.Add(Properties.Resources.ProcSweep);
          EnglishDielectricRampTypeNames.Add(Properties.Resources.ProcTransient);
          EnglishDielectricRampTypeNames.Add(Properties.Resources.ProcRamp);
        #endregion
        }
        #endregion

        #region General behavior
        /// <summary>
        /// Thin wrapper over GetSubTypeName: the result depends only on rampType and the instrument
        /// context, not on proc beyond picking the list.
        /// </summary>
        public string GetProcString(ProcedureType proc, int rampType)
        {
            return GetSubTypeName(proc, rampType);
        }

      public bool ExpressMode
      {
         get;
         set;
      }

      /// <summary>when something changes that might enable/disable procedures.  Triggers the OnValidProcedureChanged event.</summary>
      public virtual void SignalOptionChange(IInstrument instr)
      {
            // Raises OnValidProcedureChanged with this factory as sender; the null check skips the
            // call when nobody has subscribed.
            if(this.OnValidProcedureChanged != null) this.OnValidProcedureChanged(this, EventArgs.Empty);
      }

      /// <summary>
      /// Template method: builds the container from the derived CreateContainer, then adds each
      /// step from CreateDefaultSteps in list order, so the container's step order matches that
      /// list.
      /// </summary>
      public virtual IProcedure CreateDefaultProcedure()
      {
        IProcedure containerNode = CreateContainer();
            List<IProcedure> steps = CreateDefaultSteps();

        foreach(IProcedure step in steps)
        {
          containerNode.AddStep(step);
        }

        return containerNode;
      }

      ///<summary>save the state (as the last used value) of a specific step</summary>
      protected virtual void saveDef(ProcedureType procType, int rampType)
      {
      }

      /// <summary>
      /// Empty hook for derived classes; this class never calls it.
      /// </summary>
      protected virtual void init()
      {
      }

      /// <summary>
      /// Returns the factory's own procs list, not a copy, so callers who add or remove items
      /// change what every later lookup and CreateProcedure sees.
      /// </summary>
      public System.Collections.Generic.List<IProcedure> GetProceduresRef()
      {
        return this.procs;
      }

      /// <summary>
      /// Builds a new list of templates for iType plus those whose instrument type is Undefined,
      /// which apply to any instrument; the order follows procs.
      /// </summary>
      public List<IProcedure> GetProceduresRef(InstrumentType iType)
      {
        List<IProcedure> procs = new List<IProcedure>();
        foreach(IProcedure p in this.procs)
          if(p.InstrumentType == iType || p.InstrumentType == InstrumentType.Undefined)
            procs.Add(p);

        return procs;
      }

      /// <summary>
      /// Requires an exact match on both instrument and procedure type; unlike the overload above,
      /// Undefined-instrument templates are not included.
      /// </summary>
      public List<IProcedure> GetProceduresRef(InstrumentType iType, ProcedureType pType)
      {
        List<IProcedure> procs = new List<IProcedure>();
        foreach(IProcedure p in this.procs)
          if(p.InstrumentType == iType && p.ProcedureType == pType)
            procs.Add(p);

        return procs;
      }

      /// <summary>
      /// Returns the first template in procs whose instrument, procedure and ramp type all match,
      /// or null. rampType must unbox to int, so a boxed enum with an int underlying type works,
      /// while a boxed long or a null throws.
      /// </summary>
      public IProcedure GetProcedureRef(InstrumentType iType, ProcedureType pType, object rampType)
      {
        foreach(IProcedure p in this.procs)
        {
          if(p.InstrumentType == iType && p.ProcedureType == pType && p.RampType == (int)rampType)
            return p;
        }

        return null;
      }

      /// <summary>
      /// Matches on the enum's member name from ToString and the template's RampTypeName text,
      /// returning the first hit or null; no instrument type is checked.
      /// </summary>
      public IProcedure GetProcedureRef(string sType, string sRampType)
      {
        foreach(IProcedure p in this.procs)
          if(p.ProcedureType.ToString() == sType && p.RampTypeName == sRampType)
            return p;

        return null;
      }

      /// <summary>
      /// Finds the template matching p's three keys; p.RampType is an int, which boxes and unboxes
      /// cleanly in the overload it calls.
      /// </summary>
      public IProcedure GetProcedureRef(IProcedure p)
      {
        return this.GetProcedureRef(p.InstrumentType, p.ProcedureType, p.RampType);
      }

      /// <summary>
      /// saveDef runs before the lookup, so the choice is recorded even when no template matches
      /// and the method returns null. Callers that only preview a procedure can pass saveAsLast
      /// false to leave the last-used state untouched.
      /// </summary>
      public virtual IProcedure CreateProcedure(InstrumentType iType, ProcedureType pType, object rampType, bool saveAsLast = true)
      {
        if(saveAsLast)
          this.saveDef(pType, (int)rampType);

        IProcedure proc = this.GetProcedureRef(iType, pType, rampType);
        return (proc != null)? this.CloneProcedure(proc) : null;
      }

      /// <summary>
      /// Clones through IProcedure.Clone and, when the instrument implements IInstrumentProcedure,
      /// passes the clone to ProcedureCreated before returning it.
      /// </summary>
      public virtual IProcedure CloneProcedure(IProcedure p)
      {
        IProcedure p1 = p.Clone() as IProcedure;
        if(this.instrumentContext is IInstrumentProcedure)
        {
          (instrumentContext as IInstrumentProcedure).ProcedureCreated(p1);
        }

        return p1;
      }

      /// <summary>
      /// Walks the tree depth first: children are stored as defaults before their parent. If a
      /// child fails, the method returns false at once, but children handled earlier have already
      /// been copied into their templates.
      /// </summary>
      public virtual bool SetAsDefault(IProcedure p)
      {
        // First do children
        for(int i=0; i<p.StepCount; i++)
        {
          // Reject if any of the steps fails to set as default
          bool success = SetAsDefault(p.GetStep(i));
          // Example: with three steps where the second has no template, step one is copied, step
          // two returns false, and step three and the parent are never processed.
          if (!success)
            return false;
        }

        // For now - do not let undefines be setable to defaults.
        if(p.ProcedureType == ProcedureType.Undefined)
          return true;

        // Then, see what the procedure default is
        IProcedure def = GetProcedureRef(p);
        // A procedure with no matching template in procs is rejected; nothing is created for it.
        if(def != null)
        {
          // copy the parameters and names
          def.CopyFrom(p);
          return true;
        }

        return false;
      }

      public void SetToDefault(IProcedure p)
      {
        // Looks up the template by p's own keys and copies it back into p; the lookup returns null
        // when procs holds no match.
        IProcedure def = GetProcedureRef(p);
        p.CopyFrom(def); // copy the parameters and names
      }

      ///<summary>Do nothing; only overridden in certain derived classes</summary>
      public virtual void LoadExpressFromResource(IProcedure procedure)
      {
      }
      #endregion

      #region Lists of procedures and procedure meta information
      public List<ProcRecord> ProcRecords
      {
        // Exposes the live procRecs list rather than a copy.
        get { return this.procRecs; }
      }

      public List<ProcRecord> ValidProcRecords
      {
        // Builds a fresh list on each call holding the records whose Valid flag is set, in the
        // order of ProcRecords.
        get
        {
          List<ProcRecord> recs = new List<ProcRecord>();
          foreach(ProcRecord rec in this.ProcRecords)
            if(rec.Valid) recs.Add(rec);

          return recs;
        }
      }

      ///<summary>Returns an empty list; derived classes supply the permitted types.</summary>
      public virtual List<ProcedureType> GetPermittedProcedureTypes()
      {
        // A new empty list on every call, so callers can change it without affecting the factory.
        List<ProcedureType> types = new List<ProcedureType>();
        return types;
      }

      public virtual List<ProcedureType> GetAllProcedureTypes()
      {
        // Seven procedure types in this fixed order; Step, Powder, Dielectric and EndOfTest are
        // not among them.
        List<ProcedureType> types = new List<ProcedureType> { ProcedureType.None,
                                     ProcedureType.Oscillation,
                                     ProcedureType.Flow,
                                     ProcedureType.Script,
                                     ProcedureType.Other,
                                     ProcedureType.Conditioning,
                                     ProcedureType.OrthogonalOsc };
        return types;
      }

      ///<summary>Get a formal name for a procedure type</summary>
      public virtual string GetProcedureTypeName(ProcedureType type)
      {
        // Indexes the static list by the enum's integer value; a value past the end of the list
        // throws ArgumentOutOfRangeException, which is not caught here.
        return EnglishProcTypeNames[(int)type];
      }

      public static string GetProcedureTypeNameStatic(ProcedureType type)
      {
        // Same lookup as GetProcedureTypeName but callable without a factory instance and not
        // overridable.
        return EnglishProcTypeNames[(int)type];
      }

      public virtual List<string> GetProcedureTypeNames(List<ProcedureType> types)
      {
        List<string> names = new List<string>();
        foreach(ProcedureType type in types)
        {
          // Goes through the virtual GetProcedureTypeName, so a derived override also changes the
          // names returned here.
          names.Add(GetProcedureTypeName(type));
        }

        return names;
      }

      public virtual ProcedureType GetProcedureType(string name)
      {
        // An unknown name gives ProcedureType.None; a known name gives the enum value equal to its
        // first position in EnglishProcTypeNames.
        ProcedureType type = ProcedureType.None;
        if(EnglishProcTypeNames.Contains(name))
        {
          type = (ProcedureType)(EnglishProcTypeNames.IndexOf(name));
        }

        return type;
      }

      public virtual List<ProcedureType> GetProcedureTypes(List<string> names)
      {
        List<ProcedureType> types = new List<ProcedureType>();
        foreach(string name in names)
        {
          // Uses the virtual single-name lookup, so unknown names become None in the output and
          // the list keeps the input's length and order.
          types.Add(this.GetProcedureType(name));
        }

        return types;
      }
      #endregion

      #region Sub type names (ramp types)
      public string GetSubTypeName(ProcedureType type, int subType)
      {
        // Uses the old orthogonal oscillation names only when the instrument context exists and is
        // AresG2; a null context compares as not AresG2 and gets the newer names.
        string typeName = GetSubTypeNameStatic(type, subType, this.instrumentContext?.InstrumentType == InstrumentType.AresG2);

        // english case
        return typeName;
      }

    public static string GetSubTypeNameStatic(ProcedureType type, int subType, bool useOldOSPNames = false)
    {
      // Returned unchanged for procedure types with no case below and for EndOfTest sub types
      // other than 0 and 1.
      string typeName = "Undefined";

      try
      {
        // Each case indexes one static list with subType; an index below zero or past the end
        // makes the List indexer throw ArgumentOutOfRangeException, handled by the catch below.
        switch(type)
        {
          case ProcedureType.Oscillation:
            typeName = EnglishOscillationRampTypeNames[subType];
              break;

          case ProcedureType.Flow:
            typeName = EnglishFlowRampTypeNames[subType];
              break;

          // All four types share the Step list, so Step and the three DMATrans types give the same
          // name for the same subType.
          case ProcedureType.Step:
          case ProcedureType.DMATransDispl:
          case ProcedureType.DMATransForce:
          case ProcedureType.DMATransRate:
            typeName = EnglishStepRampTypeNames[subType];
              break;

          case ProcedureType.Other:
            typeName = EnglishOtherRampTypeNames[subType];
              break;

          case ProcedureType.Script:
            typeName = EnglishScriptRampTypeNames[subType];
              break;

          case ProcedureType.Conditioning:
            typeName = EnglishInstrumentCntrlRampTypeNames[subType];
              break;

        case ProcedureType.OrthogonalOsc:
            // Both orthogonal lists have thirteen entries, so the same subType range is valid
            // whichever list is chosen.
            typeName = useOldOSPNames ? EnglishOrthogonalOscRampTypeNamesOldOSP[subType] : EnglishOrthogonalOscRampTypeNames[subType];
            break;

        case ProcedureType.EndOfTest:
            // EndOfTest has no list; only 0 and 1 are named, and any other value leaves
            // "Undefined" without reaching the catch.
            switch(subType)
            {
              case 0: typeName = Properties.Resources.Instrument;
                      break;

              case 1: typeName = Properties.Resources.Analysis;
                  break;
            }
          break;

          case ProcedureType.Powder:
            typeName = EnglishPowderRampTypeNames[subType];
              break;

          case ProcedureType.Dielectric:
            typeName = EnglishDielectricRampTypeNames[subType];
              break;
          }
    }
      catch(System.ArgumentOutOfRangeException)
    {
          // Traces the type and subType and returns "InvalidSubType" instead of throwing, so
          // callers always get a string. Example: Script with subType 3 indexes a three-entry list
          // and ends here.
          Trace.WriteLine("GetSubTypeNameStatic: Out of range: " + type.ToString() + " subType: " + subType.ToString());
      typeName = "InvalidSubType";
    }
        return typeName;
  }

    public List<string> GetSubTypeNames(ProcedureType type, List<int> list)
    {
      List<string> names = new List<string>();
      foreach(int item in list)
      {
        // Goes through the instance method, so every name here follows the same AresG2 choice of
        // orthogonal names.
        names.Add(GetSubTypeName(type, item));
      }
      return names;
    }

    public int GetSubType(ProcedureType type, string name)
    {
      // Stays 0 for an unknown name and for types without a case, which include EndOfTest and the
      // three DMATrans types; 0 is also the index of the undefined entry in most lists, so a miss
      // and an undefined name look the same.
      int subType = 0;

      switch(type)
      {
        case ProcedureType.Oscillation:
          if(EnglishOscillationRampTypeNames.Contains(name))
            subType = EnglishOscillationRampTypeNames.IndexOf(name);
          break;

        case ProcedureType.OrthogonalOsc:
          // Checks the current names first, then the AresG2 names, so a name held by both lists
          // resolves through the current list. A name held only by the old list, such as
          // ProcTemperatureTest, resolves to 1.
          if(EnglishOrthogonalOscRampTypeNames.Contains(name))
            subType = EnglishOrthogonalOscRampTypeNames.IndexOf(name);
          else if(EnglishOrthogonalOscRampTypeNamesOldOSP.Contains(name))
            subType = EnglishOrthogonalOscRampTypeNamesOldOSP.IndexOf(name);
          break;

        case ProcedureType.Flow:
          if(EnglishFlowRampTypeNames.Contains(name))
            subType = EnglishFlowRampTypeNames.IndexOf(name);
          break;

        case ProcedureType.Step:
          if(EnglishStepRampTypeNames.Contains(name))
            subType = EnglishStepRampTypeNames.IndexOf(name);
          break;

        case ProcedureType.Other:
          if(EnglishOtherRampTypeNames.Contains(name))
            subType = EnglishOtherRampTypeNames.IndexOf(name);
          break;

        case ProcedureType.Script:
          if(EnglishScriptRampTypeNames.Contains(name))
            subType = EnglishScriptRampTypeNames.IndexOf(name);
          break;

        case ProcedureType.Conditioning:
          if(EnglishInstrumentCntrlRampTypeNames.Contains(name))
            subType = EnglishInstrumentCntrlRampTypeNames.IndexOf(name);
          break;

       case ProcedureType.Powder:
          if(EnglishPowderRampTypeNames.Contains(name))
            subType = EnglishPowderRampTypeNames.IndexOf(name);
          break;

        case ProcedureType.Dielectric:
          // In this list 0 is a real entry, the peak hold name, so an unknown name reads back the
          // same as peak hold.
          if(EnglishDielectricRampTypeNames.Contains(name))
            subType = EnglishDielectricRampTypeNames.IndexOf(name);
          break;
      }

      return subType;
    }

    public List<int> GetSubTypes(ProcedureType type, List<string> names)
    {
      List<int> subTypes = new List<int>();
      foreach(string name in names)
      {
        // Order and length match the input; names that are not found become 0.
        subTypes.Add(this.GetSubType(type, name));
      }

      return subTypes;
    }
    #endregion

      #region Non hierarchical methods
      ///<summary>Main procedure type and ramp type combined into string.  This is the GUI side name.  Naming conventions.</summary>
      public static string GetStepName(ProcedureType procType, int rampType, bool useOldOSPNames = false)
      {
        // The prefix comes from Procedure.TypeNames, not from EnglishProcTypeNames, indexed by the
        // enum's integer value.
        string prefix = Procedure.TypeNames()[(int)procType];

        string typeString = GetSubTypeNameStatic(procType, rampType, useOldOSPNames);
        // Example: Oscillation with ramp type 1 gives the Procedure.TypeNames entry for
        // Oscillation, a hyphen, then the ProcFrequency resource text. A ramp type out of range
        // gives the prefix followed by "-InvalidSubType".
        return string.Format("{0}-{1}", prefix, typeString);
      }

      public virtual IProcedure TryGetLoadableProcedure(IProcedure procedure, out string reason, bool forceLoad = false)
      {
        // The base always accepts: reason is empty and the result is a plain clone, without the
        // ProcedureCreated notice that CloneProcedure sends.
        reason = "";
        return (IProcedure)procedure.Clone();
      }

      public virtual string GetShortSummary(IProcedure proc, CalroVex.CommonComponents.Variables.IVariablesHandler variableHandler)
      {
        // The base has no summary and returns an empty string for every procedure.
        return string.Empty;
      }

      public virtual void LoadInstKeyProcedureReference()
      {
      }
      #endregion

      #region IProcedureFactory Members

      /// <summary>
      /// Raised by SignalOptionChange when options change that may alter which procedures are
      /// valid.
      /// </summary>
      public event EventHandler OnValidProcedureChanged;

      /// <summary>
      /// Derived classes build the single default step; unlike the two members below it is public.
      /// </summary>
      public abstract IProcedure CreateDefaultStep();
      /// <summary>
      /// Supplies the steps that CreateDefaultProcedure adds to the container, in the order given.
      /// </summary>
      protected abstract List<IProcedure> CreateDefaultSteps();
      /// <summary>
      /// Supplies the container that CreateDefaultProcedure fills and returns.
      /// </summary>
      protected abstract IProcedure CreateContainer();
      #endregion

      /// <summary>
      /// Derived classes decide whether a procedure is permitted under current conditions; the base
      /// never calls this itself.
      /// </summary>
      public abstract bool IsAllowed(IProcedure p);
      /// <summary>
      /// Returns the ramp type integers permitted for a procedure type; includeAll is passed
      /// through to the derived class.
      /// </summary>
      public abstract List<int> GetPermittedSubTypes(ProcedureType type, bool includeAll = false);
      public abstract string GetFormName(IProcedure procedure);

  }
}
