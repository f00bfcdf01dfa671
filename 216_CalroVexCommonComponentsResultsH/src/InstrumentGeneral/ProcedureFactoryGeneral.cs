/*
 * Shared base for instrument procedure factories: it keeps a list of template procedures, answers
 * lookups against it by instrument type, procedure type and ramp number, and hands out clones
 * rather than the templates themselves. Subclasses supply the container, default steps, permission
 * rules and form names through the abstract members. The procs and procRecs lists are created
 * empty here, and nothing in this class adds to them. A static constructor builds ordered name
 * tables once, and the name lookups treat a list position as the numeric value, so table order
 * links names to numbers. SetAsDefault writes an edited procedure back into its matching template,
 * and SetToDefault copies a template back out.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;

using CalroVex.CommonComponents.GeneralUI;

using CalroVex.CommonComponents.ResultsHandler.Definitions;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

using System.Diagnostics;
using CalroVex.CommonComponents.ResultsHandler.Properties;

#endregion

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Abstract, so a concrete factory must implement the step, container, permission and form-name
    /// members below before CreateDefaultProcedure or any permission query can work.
    /// </summary>
    public abstract class ProcedureFactoryGeneral : IProcedureFactory
    {
        #region Fields

        /// <summary>
        /// Template procedures that every lookup scans in list order; the first match wins, so a
        /// second template with the same instrument type, procedure type and ramp number is never
        /// found.
        /// </summary>
        protected List<Procedure> procs;
        /// <summary>
        /// Records exposed through ProcRecords and filtered by ValidProcRecords.
        /// </summary>
        protected List<ProcRecord> procRecs;
        /// <summary>
        /// Instrument the factory serves; CloneProcedure notifies it about each new copy when it
        /// implements IInstrumentProcedure.
        /// </summary>
        protected IInstrument instrumentContext;

        #endregion

        #region Constructors

        /// <summary>
        /// Uses a fresh GeneralInstrument as context and leaves lastProcType and lastRampType at
        /// their default values, unlike the other constructor.
        /// </summary>
        protected ProcedureFactoryGeneral()
        {
            instrumentContext = new GeneralInstrument();
            // Both constructors start with empty lists, so every lookup returns null or an empty
            // result until procs is filled.
            procs = new List<Procedure>();
            procRecs = new List<ProcRecord>();

        }
        /// <summary>
        /// Stores the caller's instrument as given; with a null instr, the is test in
        /// CloneProcedure is false and the notification is skipped.
        /// </summary>
        protected ProcedureFactoryGeneral(IInstrument instr)
        {
            instrumentContext = instr;
            // The starting remembered choice is the oscillation type with ramp 5, which is the
            // ProcTime entry of the oscillation name table.
            lastProcType = ProcedureType.Oscillation;
            lastRampType = 5;
            procs = new List<Procedure>();
            procRecs = new List<ProcRecord>();

        }

        #endregion

        //Abstracts
        public abstract Procedure CreateDefaultStep();

        protected abstract List<Procedure> CreateDefaultSteps();

        protected abstract Procedure CreateContainer();

        public abstract bool IsAllowed(Procedure p);

        public abstract List<int> GetPermittedSubTypes(ProcedureType type, bool includeAll = false);
        public abstract string GetFormName(Procedure procedure);

        /// <summary>
        /// Each table maps a list position to a number: GetProcedureTypeName indexes this one by
        /// the enum's integer value, and the sub-type tables are indexed by ramp number, so
        /// inserting or removing an entry shifts the meaning of every later one.
        /// </summary>
        private static readonly List<string> EnglishProcTypeNames = new List<string>();

        private static readonly List<string> EnglishOscillationRampTypeNames = new List<string>();

        private static readonly List<string> EnglishFlowRampTypeNames = new List<string>();

        private static readonly List<string> EnglishStepRampTypeNames = new List<string>();

        private static readonly List<string> EnglishOtherRampTypeNames = new List<string>();

        private static readonly List<string> EnglishScriptRampTypeNames = new List<string>();

        private static readonly List<string> EnglishInstrumentCntrlRampTypeNames = new List<string>();

        private static readonly List<string> EnglishOrthogonalOscRampTypeNames = new List<string>();

        /// <summary>
        /// Remembered procedure type and ramp number; in this class only the instrument constructor
        /// assigns them, and saveDef is the hook that receives the same pair from CreateProcedure.
        /// </summary>
        protected ProcedureType lastProcType;
        protected int lastRampType;
        /// <summary>
        /// Runs once before the class is first used, so every static lookup sees full tables;
        /// resource strings are read only here, so later culture changes do not alter the stored
        /// names.
        /// </summary>
        [Localizable(false)]
        static ProcedureFactoryGeneral()
        {
            // Positions count from 0 in the order of these calls; GetProcedureType(name) returns
            // the position of the first equal entry.
            EnglishProcTypeNames.Add(Properties.Resources.ProcUndefined);
            EnglishProcTypeNames.Add(Properties.Resources.ProcNone);
            EnglishProcTypeNames.Add(Properties.Resources.ProcOscillation);
            EnglishProcTypeNames.Add(Properties.Resources.ProcFlow);
            EnglishProcTypeNames.Add(Properties.Resources.ProcStepTransient);
            EnglishProcTypeNames.Add(Properties.Resources.ProcOther);
            EnglishProcTypeNames.Add(Properties.Resources.ProcConditioning);
            EnglishProcTypeNames.Add(Properties.Resources.ProcScript);

            EnglishProcTypeNames.Add("TTS");                                // TTS         = 10;
            EnglishProcTypeNames.Add("RelaxationSpectrum");                 // RS          = 11;
            EnglishProcTypeNames.Add("ContinuousRelaxationSpectrum");       // CRS         = 12;
            EnglishProcTypeNames.Add("LRM");                                // LRM         = 13;
            EnglishProcTypeNames.Add("MemoryFunction");                     // MEMF        = 14;
            EnglishProcTypeNames.Add("MWD");                                // MWD         = 15;
            EnglishProcTypeNames.Add("RetardationSpectrum");                // RETS        = 16;
            EnglishProcTypeNames.Add(Properties.Resources.ProcAnalysis);           // ANALYSIS    = 17;
            EnglishProcTypeNames.Add("ContinuousRetardationSpectrum");      // CRETS       = 18;
            EnglishProcTypeNames.Add("NGDMA");                              // NGDMA       = 19;
            EnglishProcTypeNames.Add("NGDSC");                              // NGDSC       = 20;
            EnglishProcTypeNames.Add("NGSDT");                              // NGSDT       = 21;
            EnglishProcTypeNames.Add("NGTGA");                              // NGTGA       = 22;
            EnglishProcTypeNames.Add("NGTMA");                              // NGTMA       = 23;
            EnglishProcTypeNames.Add(Properties.Resources.OrchestratorImport);     // ORCHIMPORT  = 24;
            EnglishProcTypeNames.Add(Properties.Resources.ProcFreqSpectrum);      // FREQSPECTRUM= 25;
            EnglishProcTypeNames.Add(Properties.Resources.ProcHarmonicSummary);   // HARMONICSUMMARY = 26;
            EnglishProcTypeNames.Add("DSC " + Properties.Resources.ProcStandard);         // DSCSTANDARD = 27;
            EnglishProcTypeNames.Add("DSC " + Properties.Resources.ProcCalibration);      // DSCCALIBRATION = 28;
            EnglishProcTypeNames.Add("DSC " + Properties.Resources.ProcModulated);        // DSCMODULATED = 29;
            EnglishProcTypeNames.Add("DSC " + Properties.Resources.ProcDiagnostics);      // DSCDIAGNOSTICS = 30;
            EnglishProcTypeNames.Add("DSC " + Properties.Resources.ProcKinetics);         // DSCKINETICS = 31;
            EnglishProcTypeNames.Add("TGA " + Properties.Resources.ProcStandard);         // TGASTANDARD = 32;
            EnglishProcTypeNames.Add("TGA " + Properties.Resources.ProcCalibration);      // TGACALIBRATION = 33;
            EnglishProcTypeNames.Add("TGA " + Properties.Resources.ProcModulated);        // TGAMODULATED = 34;
            EnglishProcTypeNames.Add("TGA " + Properties.Resources.ProcDiagnostics);      // TGADIAGNOSTICS = 35;
            EnglishProcTypeNames.Add("TGA " + Properties.Resources.ProcKinetics);         // TGAKINETICS = 36;
            EnglishProcTypeNames.Add("Ares " + Properties.Resources.ProcCalibration);     // ARESCALIBRATION = 37;
            EnglishProcTypeNames.Add("TGA " + Properties.Resources.ProcPunchForce);       // TGAPUNCHFORCE = 38;
            EnglishProcTypeNames.Add("SA " + Properties.Resources.ProcPunchForce);        // SAPUNCHFORCE = 39;
            EnglishProcTypeNames.Add("NGSA");                                             // NGSA = 40
            EnglishProcTypeNames.Add("SA " + Properties.Resources.ProcCalibration);       // SACALIBRATION = 41;
            EnglishProcTypeNames.Add(Properties.Resources.ProcThermSpecialAnalysis);	    // THERMAL = 42
            EnglishProcTypeNames.Add("SDT " + Properties.Resources.ProcStandard);			// SDTSTANDARD = 43
            EnglishProcTypeNames.Add("SDT " + Properties.Resources.ProcCalibration);      // SDTCALIBRATION = 44
            EnglishProcTypeNames.Add("SDT " + Properties.Resources.ProcModulated);        // SDTMODULATED = 45
            EnglishProcTypeNames.Add("SDT " + Properties.Resources.ProcDiagnostics);      // SDTDIAGNOSTICS = 46
            EnglishProcTypeNames.Add("SDT " + Properties.Resources.ProcKinetics);         // SDTKINETICS = 47
            EnglishProcTypeNames.Add("Nano DSC");                                         // NANODSC = 48
            EnglishProcTypeNames.Add("TGA Mass Spec");                                    // TGAMASSSPEC = 49
            EnglishProcTypeNames.Add("TGA FTIR");                                         // TGAFTIR = 50
            EnglishProcTypeNames.Add(Properties.Resources.ProcOrthogonal);                // ORTHOGONAL = 51
            EnglishProcTypeNames.Add("DSCSeiko");
            EnglishProcTypeNames.Add("SDTHiRes");
            EnglishProcTypeNames.Add(Properties.Resources.DMATransDispl);
            EnglishProcTypeNames.Add(Properties.Resources.DMATransForce);
            EnglishProcTypeNames.Add(Properties.Resources.DMATransRate);
            EnglishProcTypeNames.Add("RuboTGACal");
            EnglishProcTypeNames.Add("RuboTGAStandard");
            EnglishProcTypeNames.Add("TMA Standard");
            EnglishProcTypeNames.Add("TMA Calibration");
            EnglishProcTypeNames.Add(Properties.Resources.ProcEndOfTest);
            EnglishProcTypeNames.Add("SA Standard");

            // Oscillation ramp names, where the position is the ramp number passed to
            // GetSubTypeNameStatic; for example ramp 2 returns the ProcTempRamp resource.
            EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcUndefined);                 // OSCILLATIONUNDEFINED = 0;
            EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcFrequency);                 // FREQUENCY = 1;
            EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcTempRamp);                  // TEMPERATURERAMP = 2;
            EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcTempSweep);                 // TEMPERATURESWEEP = 3;
            EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcAmplitude);                 // AMPLITUDESWEEP = 4;  
            EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcTime);                          // TIME = 5;
            EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcMultiWave);                 // MULTIWAVE = 6;
            EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcFastSampling);              // FASTSAMPLING = 7;
            EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcFilterCalOld);              // FILTERCAL_OLD = 8;
            EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcPhaseCalibration);          // PHASECAL = 9;
            EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcStressControl);             // STRESSCONTROL = 10;
            EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcFilterCalibration);         // FILTERCAL = 11;
            EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcManual);                    // MANUAL = 12
            EnglishOscillationRampTypeNames.Add("MagTemp " + Properties.Resources.ProcCalibration);  // MAGTEMPERATURECAL = 13; // Temperature calibration - Rheology type
            EnglishOscillationRampTypeNames.Add(Properties.Resources.ProcCycleSweep);                // CYCLESWEEP = 14;	// Cycle Sweep
            EnglishOscillationRampTypeNames.Add("A/D " + Properties.Resources.ProcGainCalibration);   // ADGAINCAL = 15;	// A/D Gain Cal.
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAFrequency);                  //      16
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATemperatureRamp);            //      17
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATemperatureSweep);           //      18
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATempFreqSweep);              //      19
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAStrainSweep);                //  	20
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAStressSweep);                //      21
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATime);                       //	22
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAFatigue);                    //	23
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAInertiaPhase);               //	24	Phase # Calculation
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAInertiaMass);                //	25
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATempRampMulti);              //	26
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATempSweepMulti);             //	27
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATempFreqMulti);              //	28
            EnglishOscillationRampTypeNames.Add("Leveling " + Properties.Resources.ProcCalibration); //	29	= LEVELINGCAL
            //30 - 35  collides with Ortho Osc
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAFrequency);                  //  36
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATemperatureRamp);            //	37
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATemperatureSweep);           //	38
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATempFreqSweep);              //	39
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAStrainSweep);                //	40
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAStressSweep);                //	41
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATime);                       //	42
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAFatigue);                    //	43
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMATempFreqRamp);               //	44	DMA Multi
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMSTempFreqRamp);               //	45	DMA Multi
            EnglishOscillationRampTypeNames.Add(Properties.Resources.DMAIdleOsc);            		     //	46	DMA Multi


            //COLLIDES WITH Oscillation
            EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcUndefined);                  //  OrthogonalOsc = 30;
            // Read through the OrthogonalOsc case with its own ramp numbers from 0, so ramp 1
            // gives ProcTemperatureTest, and with nine entries ramp 9 is already out of range.
            EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcTemperatureTest);            //	OrthogonalTempTest = 31;
            EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcFrequencySweep);             //	OrthogonalFrequencySweep = 32;
            EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcStrainSweep);                //	OrthogonalStrainSweep = 33;
            EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcTemperatureTestRot);         //	OrthogonalTempTestRot = 34;
            EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcFrequencySweepRot);          // OrthogonalFrequencySweepRot = 35;
            EnglishOrthogonalOscRampTypeNames.Add(Properties.Resources.ProcStrainSweepRot);             // OrthogonalStrainSweepRot = 36;
            EnglishOrthogonalOscRampTypeNames.Add("OrthoPhase " + Properties.Resources.ProcCalibration);  //OrthogonalPhaseCal  = 37;
            EnglishOrthogonalOscRampTypeNames.Add("OrthoInertia " + Properties.Resources.ProcCalibration);  //OrthogonalInertiaCal= 38;

            // Flow ramp names, ten entries; ramp 3 gives the ProcSweep resource, and ramp 10 or
            // higher gives "InvalidSubType".
            EnglishFlowRampTypeNames.Add(Properties.Resources.ProcUndefined);                    // FLOWUNDEFINED = 0;
            EnglishFlowRampTypeNames.Add(Properties.Resources.ProcRamp);                         // RAMP = 1;	// Gap Rotation in Rheometers
            EnglishFlowRampTypeNames.Add(Properties.Resources.ProcTempRamp);                     // TEMPERATURERAMP = 2;
            EnglishFlowRampTypeNames.Add(Properties.Resources.ProcSweep);                        // SWEEP = 3;
            EnglishFlowRampTypeNames.Add("MotorTqCal");                                          // MOTORTQCAL = 4;	// Motor Torque Cal.
            EnglishFlowRampTypeNames.Add("MotorTqChk");                                          // MOTORTQCHK = 5;	// Motor Torque Check 
            EnglishFlowRampTypeNames.Add("MotorFricChk");                                        // MOTORFRICCHK = 6;	// Motor Friction Check
            EnglishFlowRampTypeNames.Add(Properties.Resources.ProcPeakHold);                     // PEAKHOLD = 7;	// Peak Hold Test
            EnglishFlowRampTypeNames.Add("BearingTest");                                         // BEARINGTEST2 = 8; // Obsolete
            EnglishFlowRampTypeNames.Add(Properties.Resources.ProcRampLoop);                     // RAMPLOOP = 9;  // Normal Rotation

            // Shared by Step and the three DMA transient types in GetSubTypeNameStatic, so one
            // ramp number names the same entry for all four.
            EnglishStepRampTypeNames.Add(Properties.Resources.ProcUndefined);                   // STEPUNDEFINED = 0;
            EnglishStepRampTypeNames.Add(Properties.Resources.ProcCreep);                       // CREEP = 1;  //used to be TMA CREEP
            EnglishStepRampTypeNames.Add(Properties.Resources.ProcStressRelaxation);            // STRESSRELAXATION = 2;
            EnglishStepRampTypeNames.Add(Properties.Resources.ProcStressGrowth);                // STRESSGROWTH = 3;
            EnglishStepRampTypeNames.Add(Properties.Resources.ProcSineStrain);                  // SINESTRAIN = 4;
            EnglishStepRampTypeNames.Add("ArbyWave");                                           // ARBYWAVE = 5;
            EnglishStepRampTypeNames.Add(Properties.Resources.ProcRepeatedCreep);               // REPEATEDCREEP = 6;
            EnglishStepRampTypeNames.Add("OSP " + Properties.Resources.ProcSineStrain);                   // OSP_SINESTRAIN = 7;
            EnglishStepRampTypeNames.Add("OSP " + Properties.Resources.ProcSineSteady);                   // OSP_SINESTEADY = 8;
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
            // This entry and the next eight repeat names added just above, and the DMAStepRelax
            // after them repeats the one before; GetSubType returns the first position for each.
            EnglishStepRampTypeNames.Add(Properties.Resources.DMAStrainRamp);
            EnglishStepRampTypeNames.Add(Properties.Resources.DMAStressRamp);
            EnglishStepRampTypeNames.Add(Properties.Resources.DMAStepStrain);
            EnglishStepRampTypeNames.Add(Properties.Resources.DMACreep);
            EnglishStepRampTypeNames.Add(Properties.Resources.DMACreepRecov);
            EnglishStepRampTypeNames.Add(Properties.Resources.DMAStepStrainTTS);
            EnglishStepRampTypeNames.Add(Properties.Resources.DMACreepTTS);
            EnglishStepRampTypeNames.Add(Properties.Resources.DMAIsoStrain);
            EnglishStepRampTypeNames.Add(Properties.Resources.DMAIsoStress);
            EnglishStepRampTypeNames.Add(Properties.Resources.DMAStepRelax);  //new FE_Step_Relax
            EnglishStepRampTypeNames.Add(Properties.Resources.DMAIdleTrans);
            EnglishStepRampTypeNames.Add(Properties.Resources.DMAManualStep);
            EnglishStepRampTypeNames.Add(Properties.Resources.DMARecovery);                        //new FE_Step_Recovery
            EnglishStepRampTypeNames.Add(Properties.Resources.ProcCreepRecovery);                   //new FE_Step_Creep_Recovery


            // Other ramp names in ramp-number order; ramp 7 joins the ProcTempRamp resource with
            // the fixed suffix " IsoForce".
            EnglishOtherRampTypeNames.Add(Properties.Resources.ProcUndefined);                //OTHERUNDEFINED };
            EnglishOtherRampTypeNames.Add(Properties.Resources.ProcAxial);                    //{ AXIAL = 1;
            EnglishOtherRampTypeNames.Add(Properties.Resources.ProcExtensional);              //	EXTENSIONAL = 2;
            EnglishOtherRampTypeNames.Add(Properties.Resources.ProcArbitraryWave);            //	ARBYWAVE = 3;
            EnglishOtherRampTypeNames.Add(Properties.Resources.ProcExtensionalPrestratch);    //	EXTENSIONALPRESTRATCH = 4;
            EnglishOtherRampTypeNames.Add(Properties.Resources.ProcEvent);                    //	EVENT = 5;
            EnglishOtherRampTypeNames.Add(Properties.Resources.Dielectric);              //	//new OtherDielectric
            EnglishOtherRampTypeNames.Add(Properties.Resources.ProcTempRamp + " IsoForce");   // OtherIsoForceRamp               = 7,
            EnglishOtherRampTypeNames.Add(Properties.Resources.ProcTempRamp + " IsoStrain");  // OtherIsoStrainRamp              = 8,
            EnglishOtherRampTypeNames.Add(Properties.Resources.Dielectric_DMA);          //	   //new I_OtherDielectricDMA     = 9,
            EnglishOtherRampTypeNames.Add(Properties.Resources.ProcSampleLoading);            //I_OtherSampleLoading           = 10,
            EnglishOtherRampTypeNames.Add(Properties.Resources.Tribology);               //	//new I_OtherTribology         = 11,
            EnglishOtherRampTypeNames.Add(Properties.Resources.TribologySweep);          //	//new I_OtherTribologySweep    = 12 };

            // Only three entries, so Script ramp numbers 0 to 2 are the only valid ones.
            EnglishScriptRampTypeNames.Add(Properties.Resources.ProcUndefined);                       // { SCRIPTUNDEFINED, SOURCE, BINARY };
            EnglishScriptRampTypeNames.Add(Properties.Resources.ProcSource);
            EnglishScriptRampTypeNames.Add(Properties.Resources.ProcBinary);

            // Conditioning ramp names; DMACondRepeat is added at positions 22 and 30, and
            // GetSubType resolves that name to 22.
            EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcUndefined);                          //enum CONTROLTYPES { INSTRUMENTUNDEFINED, AUTOPRETEST, SAMPLELOADING, 
            EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcPreConditioning);                        //	PRECONDITIONING, SAMPLELOADING, ENDOFTEST, AUTOFILLTRIM, TRANSDUCER, STRESSCONTROL,
            EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcSampleLoading);                          //    SAMPLE, OPTIONS1, DIGItalIO, DielectricOutput, ELECTRORHEOLOGY, UVCURING, MAGNETORHEOLOGY,
            EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcEndOfTest);                              //	MOTORCONTROL, MICROSCOPE, DMA_ENVIROMENTAL, HUMIDITY, INTERFACIAL_PUMP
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
            EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMACondStress); //{STRESSCONTROL=20
            EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMACondStrain);
            EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMACondData);
            EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMACondPreload);
            EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMACondGCA);  
            EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.ProcRaman);
            EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.MeasureLength);
            EnglishInstrumentCntrlRampTypeNames.Add(Properties.Resources.DMACondRepeat);


        }

        /// <summary>
        /// Returns exactly what GetSubTypeName returns for the same pair.
        /// </summary>
        public string GetProcString(ProcedureType proc, int rampType)
        {
            return GetSubTypeName(proc, rampType);
        }

        /// <summary>
        /// Plain flag; nothing in this class reads it.
        /// </summary>
        public bool ExpressMode { get; set; }
        #region ProcedureFactory Interface

        /// <summary>
        /// Ignores instr and only raises OnValidProcedureChanged; the null check means nothing
        /// happens when there are no subscribers.
        /// </summary>
        public virtual void SignalOptionChange(IInstrument instr)
        {
            if (OnValidProcedureChanged != null)
                OnValidProcedureChanged(this, EventArgs.Empty);
        }
        //Create Procedure Methods
        public virtual Procedure CreateDefaultProcedure()
        {
            // The container comes from the subclass, and steps are appended in the order
            // CreateDefaultSteps returns them; an empty list yields an empty container.
            Procedure proc = CreateContainer();
            List<Procedure> defaultSteps = CreateDefaultSteps();
            foreach (Procedure deft in defaultSteps)
            {
                proc.AddStep(deft);
            }

            return proc;
        }

        /// <summary>
        /// Empty hook; CreateProcedure calls it with the requested type and ramp before the
        /// template lookup, so an override runs even when no template matches.
        /// </summary>
        protected virtual void saveDef(ProcedureType procType, int rampType)
        {
        }

        /// <summary>
        /// Empty hook with no caller in this class.
        /// </summary>
        protected virtual void init()
        {
        }

        /// <summary>
        /// Returns the factory's own list, not a copy, so adding or removing entries through it
        /// changes what every later lookup sees.
        /// </summary>
        public List<Procedure> GetProceduresRef()
        {
            return procs;
        }

        /// <summary>
        /// Templates with InstrumentType.Undefined act as wildcards and are included for any iType;
        /// the list is new but holds the same template objects.
        /// </summary>
        public List<Procedure> GetProceduresRef(InstrumentType iType)
        {
            List<Procedure> retList = new List<Procedure>();
            foreach (Procedure p in procs)
                if (p.InstrumentType == iType || p.InstrumentType == InstrumentType.Undefined)
                    retList.Add(p);
            return retList;
        }

        /// <summary>
        /// Exact match on both types; unlike the one-argument overload, templates with an Undefined
        /// instrument type are not included.
        /// </summary>
        public List<Procedure> GetProceduresRef(InstrumentType iType, ProcedureType pType)
        {
            List<Procedure> retList = new List<Procedure>();
            foreach (Procedure p in procs)
                if (p.InstrumentType == iType && p.ProcedureType == pType)
                    retList.Add(p);
            return retList;
        }

        /// <summary>
        /// Returns the template itself, not a clone, so editing the result changes what later
        /// CreateProcedure calls copy.
        /// </summary>
        public Procedure GetProcedureRef(InstrumentType iType, ProcedureType pType, object rampType)
        {
            foreach (Procedure p in procs)
            {
                // Short-circuiting means rampType is unboxed only for entries whose two types
                // already match; it must then unbox to int, as a boxed int or int-based enum does,
                // or the cast throws.
                if (p.InstrumentType == iType && p.ProcedureType == pType && p.RampType == (int)rampType)
                    return p;
            }
            return null;
        }

        //Gets the reference to the procedure with the correct name.
        public Procedure GetProcedureRef(string sType, string sRampType)
        {
            // Compares the enum identifier from ToString, not the names in EnglishProcTypeNames,
            // together with RampTypeName; instrument type is ignored and the first match is
            // returned.
            foreach (Procedure p in procs)
                if (p.ProcedureType.ToString() == sType && p.RampTypeName == sRampType)
                    return p;

            return null;
        }

        /// <summary>
        /// p.RampType is an int boxed into object, so the unboxing in the three-argument overload
        /// succeeds.
        /// </summary>
        public Procedure GetProcedureRef(Procedure p)
        {
            return GetProcedureRef(p.InstrumentType, p.ProcedureType, p.RampType);
        }

        public Procedure CreateProcedure(InstrumentType iType, ProcedureType pType, object rampType, bool saveAsLast = true)
        {
            // With saveAsLast, the int cast runs before any template is checked, so a rampType
            // that cannot unbox to int throws even if procs is empty.
            if (saveAsLast)
                saveDef(pType, (int)rampType);
            // Null when no template matches; a match is always cloned, so callers never get the
            // template itself.
            Procedure p = GetProcedureRef(iType, pType, rampType);
            if (p != null)
                return CloneProcedure(p);
            return null;
        }

        /// <summary>
        /// Copies the template with Clone and lets the instrument context act on the copy before it
        /// is returned.
        /// </summary>
        public virtual Procedure CloneProcedure(Procedure p)
        {
            Procedure retProc = p.Clone() as Procedure;
            // Instruments that do not implement IInstrumentProcedure get the copy with no
            // notification.
            if (instrumentContext is IInstrumentProcedure)
            {
                (instrumentContext as IInstrumentProcedure).ProcedureCreated(retProc);
            }

            return retProc;
        }

        /// <summary>
        /// Works depth first: each step is written to its own template before the procedure itself,
        /// and the first step with no matching template stops the walk with false.
        /// </summary>
        public virtual bool SetAsDefault(Procedure p)
        {
            //Step first
            for (int i = 0; i < p.StepCount; i++)
            {
                // Steps written before a failing one keep their new values; nothing is rolled
                // back.
                bool b = SetAsDefault(p.GetStep(i));
                if (!b)
                    return false;
            }

            // Undefined-type procedures are not looked up, so their result depends only on their
            // steps; a container whose two steps both match returns true after both copies.
            if (p.ProcedureType == ProcedureType.Undefined)
                return true;

            // Matched on instrument type, procedure type and ramp number, and CopyFrom overwrites
            // the template in place.
            Procedure procFound = GetProcedureRef(p);

            if (procFound != null)
            {
                procFound.CopyFrom(p);
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Copies only from p's own template, with no step walk; the lookup result is not checked,
        /// so a template must exist for p's instrument type, procedure type and ramp.
        /// </summary>
        public void SetToDefault(Procedure p)
        {
            Procedure def = GetProcedureRef(p);
            p.CopyFrom(def);
        }

        /// <summary>
        /// Empty hook; the base does nothing with the procedure.
        /// </summary>
        public virtual void LoadExpressFromResource(Procedure procedure)
        {
        }

        /// <summary>
        /// Same list object as procRecs, so changes through it are changes to the factory's
        /// records.
        /// </summary>
        public List<ProcRecord> ProcRecords { get { return procRecs; } }

        public List<ProcRecord> ValidProcRecords
        {
            get
            {
                // Builds a new list on each read, keeping the original order and skipping records
                // whose Valid is false.
                List<ProcRecord> outList = new List<ProcRecord>();
                foreach (ProcRecord r in ProcRecords)
                    if (r.Valid)
                        outList.Add(r);
                return outList;
            }
        }

        /// <summary>
        /// In this class, only SignalOptionChange raises this event.
        /// </summary>
        public event EventHandler OnValidProcedureChanged;


        //Virtuals

        public virtual List<ProcedureType> GetPermittedProcedureTypes()
        {
            // The base permits nothing and returns a new empty list; an override has to supply the
            // permitted set.
            List<ProcedureType> ret = new List<ProcedureType>();
            return ret;
        }



        /// <summary>
        /// A fixed seven-entry list that leaves out Step and the DMA transient types; it is built
        /// new on each call, so callers may change it.
        /// </summary>
        public virtual List<ProcedureType> GetAllProcedureTypes()
        {
            List<ProcedureType> ret = new List<ProcedureType>
            { ProcedureType.None, ProcedureType.Oscillation, ProcedureType.Flow,
              ProcedureType.Script, ProcedureType.Other, ProcedureType.Conditioning, ProcedureType.OrthogonalOsc };
            return ret;
        }

        public virtual string GetProcedureTypeName(ProcedureType type)
        {
            // Indexes by the enum's integer value with no range check, so a value past the table
            // throws ArgumentOutOfRangeException instead of returning a placeholder as the
            // sub-type lookup does.
            return EnglishProcTypeNames[(int)type];
        }

        /// <summary>
        /// Same table lookup, callable without an instance; overrides of GetProcedureTypeName do
        /// not apply here.
        /// </summary>
        public static string GetProcedureTypeNameStatic(ProcedureType type)
        {
            return EnglishProcTypeNames[(int)type];
        }

        /// <summary>
        /// Goes through the virtual GetProcedureTypeName, so an override's names are used; output
        /// order matches input order.
        /// </summary>
        public virtual List<string> GetProcedureTypeNames(List<ProcedureType> types)
        {
            List<string> names = new List<string>();
            foreach (ProcedureType type in types)
            {
                names.Add(GetProcedureTypeName(type));
            }
            return names;
        }

        public virtual ProcedureType GetProcedureType(string name)
        {
            ProcedureType ret = ProcedureType.None;

            if (EnglishProcTypeNames.Contains(name))
            {
                // Contains followed by IndexOf finds the first equal entry; an unknown or null
                // name leaves the result at ProcedureType.None.
                ret = (ProcedureType)EnglishProcTypeNames.IndexOf(name);
            }

            return ret;
        }

        /// <summary>
        /// Unknown names map to None, so the result has one entry per input name.
        /// </summary>
        public virtual List<ProcedureType> GetProcedureTypes(List<string> names)
        {
            List<ProcedureType> types = new List<ProcedureType>();
            foreach (string name in names)
            {
                types.Add(GetProcedureType(name));
            }
            return types;
        }


        /// <summary>
        /// Non-virtual instance form of GetSubTypeNameStatic.
        /// </summary>
        public string GetSubTypeName(ProcedureType type, int subType)
        {
            return GetSubTypeNameStatic(type, subType);
        }

        /// <summary>
        /// Three outcomes: the table entry for a valid sub-type, "Undefined" for a type with no
        /// case or an EndOfTest sub-type other than 0 or 1, and "InvalidSubType" when subType is
        /// negative or past the table end; for example Flow with 12 is past the ten flow entries
        /// and gives "InvalidSubType".
        /// </summary>
        public static string GetSubTypeNameStatic(ProcedureType type, int subType)
        {
            string ret = "Undefined";

            // A list indexer throws ArgumentOutOfRangeException for a bad index, and the catch
            // below turns that into a placeholder instead of letting it escape.
            try
            {
                switch (type)
                {
                    case ProcedureType.Oscillation:
                        ret = EnglishOscillationRampTypeNames[subType];
                        break;
                    case ProcedureType.Flow:
                        ret = EnglishFlowRampTypeNames[subType];
                        break;
                    case ProcedureType.Step:
                    case ProcedureType.DMATransDispl:
                    case ProcedureType.DMATransForce:
                    case ProcedureType.DMATransRate:
                        ret = EnglishStepRampTypeNames[subType];
                        break;
                    case ProcedureType.Other:
                        ret = EnglishOtherRampTypeNames[subType];
                        break;
                    case ProcedureType.Script:
                        ret = EnglishScriptRampTypeNames[subType];
                        break;
                    case ProcedureType.Conditioning:
                        ret = EnglishInstrumentCntrlRampTypeNames[subType];
                        break;
                    case ProcedureType.OrthogonalOsc:
                        ret = EnglishOrthogonalOscRampTypeNames[subType];
                        break;
                    // EndOfTest has no table; only sub-types 0 and 1 have names.
                    case ProcedureType.EndOfTest:
                        switch (subType)
                        {
                            case 0:
                                ret = Properties.Resources.Instrument;
                                break;
                            case 1:
                                ret = Properties.Resources.Analysis;
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // Writes the type and sub-type to trace listeners before falling back.
                Trace.WriteLine("GetSubTypeNameStatic: Out of range: " + type + " subType: " + subType);
                ret = "InvalidSubType";
            }

            return ret;
        }

        /// <summary>
        /// Names come back in input order; bad numbers show as "InvalidSubType" or "Undefined"
        /// instead of failing the whole call.
        /// </summary>
        public List<string> GetSubTypeNames(ProcedureType type, List<int> list)
        {
            List<string> names = new List<string>();
            foreach (int i in list)
            {
                names.Add(GetSubTypeName(type, i));
            }
            return names;
        }

        /// <summary>
        /// Reverse of the name lookup: returns the first position of name in the type's table, or 0
        /// when the name is absent or the type has no case; the DMA transient types and EndOfTest,
        /// which the name lookup handles, reach the default here and give 0.
        /// </summary>
        public int GetSubType(ProcedureType type, string name)
        {
            int ret = 0;
            switch (type)
            {
                case ProcedureType.Oscillation:
                    if (EnglishOscillationRampTypeNames.Contains(name))
                    {
                        ret = EnglishOscillationRampTypeNames.IndexOf(name);
                    }
                    break;
                case ProcedureType.OrthogonalOsc:
                    if (EnglishOrthogonalOscRampTypeNames.Contains(name))
                    {
                        ret = EnglishOrthogonalOscRampTypeNames.IndexOf(name);
                    }
                    break;
                case ProcedureType.Flow:
                    if (EnglishFlowRampTypeNames.Contains(name))
                    {
                        ret = EnglishFlowRampTypeNames.IndexOf(name);
                    }
                    break;
                case ProcedureType.Step:
                    if (EnglishStepRampTypeNames.Contains(name))
                    {
                        ret = EnglishStepRampTypeNames.IndexOf(name);
                    }
                    break;
                case ProcedureType.Other:
                    if (EnglishOtherRampTypeNames.Contains(name))
                    {
                        ret = EnglishOtherRampTypeNames.IndexOf(name);
                    }
                    break;
                case ProcedureType.Script:
                    if (EnglishScriptRampTypeNames.Contains(name))
                    {
                        ret = EnglishScriptRampTypeNames.IndexOf(name);
                    }
                    break;
                case ProcedureType.Conditioning:
                    if (EnglishInstrumentCntrlRampTypeNames.Contains(name))
                    {
                        ret = EnglishInstrumentCntrlRampTypeNames.IndexOf(name);
                    }
                    break;

                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// One number per input name, in order; unknown names become 0.
        /// </summary>
        public List<int> GetSubTypes(ProcedureType type, List<string> names)
        {
            List<int> ret = new List<int>();
            foreach (string name in names)
            {
                ret.Add(GetSubType(type, name));
            }
            return ret;
        }

        /// <summary>
        /// Builds "type-subtype" from two different sources, Procedure.TypeNames for the type and
        /// GetSubTypeNameStatic for the ramp; Flow with ramp 3 gives the Flow entry of TypeNames, a
        /// hyphen, then the ProcSweep resource.
        /// </summary>
        public static string GetStepName(ProcedureType procType, int rampType)
        {
            // Not wrapped in a try, so a procType past the end of TypeNames throws, while a bad
            // rampType only becomes "InvalidSubType".
            string sProcType = Procedure.TypeNames()[(int)procType];
            string sRampType = GetSubTypeNameStatic(procType, rampType);

            return string.Format("{0}-{1}", sProcType, sRampType);
        }

        #endregion

        /// <summary>
        /// Used with Instrument and ProcedureFactory to determine
        /// if loading of a procedure is either possible or feasible.
        /// For example in Orthogonal mode, loading a 'TimeSweep' type
        /// procedure in the 'Load from Memory' button does not work.
        /// </summary>
        /// <param name="procedure"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        //Instruments should override, this needs to be determined in each proc. factory
        public virtual bool CanLoad(Procedure procedure, out string reason)
        {
            // The base answer is always loadable; reason is set to an empty string because an out
            // parameter must be assigned before returning.
            reason = "";
            return true;
        }
        /// <summary>
        /// Get the shortened summary of the procedure 
        /// </summary>
        /// <param name="proc"></param>
        /// <returns></returns>
        public virtual string GetShortSummary(Procedure proc, IVariablesHandler variableHandler)
        {
            // The base has no summary, so it returns an empty string and ignores both arguments.
            return string.Empty;
        }
    }
}
