/*
 * Builds the lists of procedure types and integer sub-types that can be offered for three kinds of
 * procedure: ARES/RSA multi-step, DMA multi-step and DMA single-step. The lists depend on
 * instrument family, user level, online state, active feature, OSP flag and DMA chiller accessory.
 * Each GetPermittedProcedureTypes method walks a fixed candidate array and keeps a type only when
 * the matching GetPermittedSubTypes method returns at least one sub-type for it, so the sub-type
 * switches alone decide what is allowed. Every call recomputes its answer from the wrapped
 * instrument, and nothing is cached. Sub-types come back in the order they are added, which is
 * often not numeric order.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    internal class ProcFractoryLists
    {
        #region Fields

        /// <summary>
        /// The instrument whose type, user level, online flag, general scalars and DMA control
        /// drive every filter below. It is assigned once in the constructor.
        /// </summary>
        private readonly AresG2Instrument ares;

        #endregion

        #region Helper Methods

        private bool bIsEngr
        {
            get
            {
                // True for user levels whose numeric value is 0 or 1. Because the enum is cast to
                // int, changing the numeric values of UserLevel changes which users pass.
                return (int)ares.UserLevel <= 1;
            }
        }
        private bool bIsAres
        {
            get
            {
                // Offline instrument types count as well, so an offline session gets the same
                // family checks as the connected instrument.
                return ares.InstrType == TartInstrType.AresG2 || ares.InstrType == TartInstrType.AresG2Offline;
            }
        }
        private bool bIsRSA
        {
            get
            {
                return ares.InstrType == TartInstrType.RSAG2 || ares.InstrType == TartInstrType.RSAG2Offline;
            }
        }
        private bool bIsDMA
        {
            get
            {
                return ares.InstrType == TartInstrType.NGDMA || ares.InstrType == TartInstrType.NGDMAOffline;
            }
        }
        /// <summary>
        /// Being offline widens several lists: the OSP-gated labyrinth sub-types and the
        /// feature-gated oscillatory sub-types are all offered when the instrument is not online.
        /// </summary>
        private bool isOnline
        {
            get
            {
                return ares.IsOnline;
            }
        }

        #endregion

        #region Constructor

        internal ProcFractoryLists(AresG2Instrument instrument)
        {
            ares = instrument;
        }

        #endregion

        #region Methods

        internal void TestGetPermitted()
        {
            List<ProcedureType> temp = GetPermittedProcedureTypesDMAMultiStep();
            foreach (ProcedureType type in temp)
            {
                List<int> subtemp = GetPermittedSubTypesDMAMultiStep(type);
                foreach (int subtype in subtemp)
                {
                }
            }
        }
        /// <summary>
        /// The candidate order here sets the order of the returned list. A candidate drops out when
        /// its sub-type list is empty, for example Flex on an RSA below the engineering user
        /// levels, or GeometryLabyrinth on any non-ARES instrument.
        /// </summary>
        internal List<ProcedureType> GetPermittedProcedureTypesAresRSA()
        {
            List<ProcedureType> permittedTypes = new List<ProcedureType>();

            ProcedureType[] potentialTypes = new ProcedureType[] { ProcedureType.Oscillation, ProcedureType.Flex, ProcedureType.StepandHold, 
                ProcedureType.StepandHoldRamp, ProcedureType.Oscillatory, ProcedureType.SingleWaveform, ProcedureType.GeometryLabyrinth,
                ProcedureType.AutoTension};

            foreach (ProcedureType potentialType in potentialTypes)
            {
                if (GetPermittedSubTypesAresRSA(potentialType).Count > 0)
                    permittedTypes.Add(potentialType);
            }

            return permittedTypes;
        }
        /// <summary>
        /// Flex, StepandHold, StepandHoldRamp, SingleWaveform and GeometryLabyrinth have no case in
        /// GetPermittedSubTypesDMAMultiStep, so they are always filtered out. The result is always
        /// Oscillatory, Oscillation and the three DMATCPrep types, whatever the instrument type.
        /// </summary>
        internal List<ProcedureType> GetPermittedProcedureTypesDMAMultiStep()
        {
            List<ProcedureType> permittedTypes = new List<ProcedureType>();

            ProcedureType[] potentialTypes = new ProcedureType[] { ProcedureType.Oscillatory, ProcedureType.Flex, ProcedureType.StepandHold, 
                ProcedureType.StepandHoldRamp, ProcedureType.Oscillation, ProcedureType.SingleWaveform, ProcedureType.GeometryLabyrinth, 
                ProcedureType.DMATCPrepStep, ProcedureType.DMATCPrepStepAndHold, ProcedureType.DMATCPrepHold};

            foreach (ProcedureType potentialType in potentialTypes)
            {
                if (GetPermittedSubTypesDMAMultiStep(potentialType).Count > 0)
                    permittedTypes.Add(potentialType);
            }

            return permittedTypes;
        }
        /// <summary>
        /// The result is empty for any non-DMA instrument. For a DMA it is Oscillation and the
        /// three DMATCPrep types, because the other candidates have no case in
        /// GetPermittedSubTypesDMASingleStep.
        /// </summary>
        internal List<ProcedureType> GetPermittedProcedureTypesDMASingleStep()
        {
            List<ProcedureType> permittedTypes = new List<ProcedureType>();

            ProcedureType[] potentialTypes = new ProcedureType[] { ProcedureType.Oscillation, ProcedureType.Flex, ProcedureType.StepandHold, 
                ProcedureType.StepandHoldRamp, ProcedureType.Oscillatory, ProcedureType.SingleWaveform, ProcedureType.GeometryLabyrinth,
                ProcedureType.DMATCPrepStep, ProcedureType.DMATCPrepStepAndHold, ProcedureType.DMATCPrepHold};

            foreach (ProcedureType potentialType in potentialTypes)
            {
                if (GetPermittedSubTypesDMASingleStep(potentialType).Count > 0)
                    permittedTypes.Add(potentialType);
            }

            return permittedTypes;
        }

        internal List<int> GetPermittedSubTypesAresRSA(ProcedureType type)
        {
            List<int> subTypes = new List<int>();

            // Without general scalars, the feature becomes the enum's zero value and OSP counts as
            // off. Any gated sub-type then appears only through the offline tests below.
            AresFeaturesID feature = (AresFeaturesID)(ares.GeneralScalars != null ? ((AresTartScalars)ares.GeneralScalars).ActiveFeature : 0);
            bool ospEnabled = (ares.GeneralScalars != null ? ((AresTartScalars)ares.GeneralScalars).OSPEnabled : false);

            switch (type)
            {
                // Eight literal ids are returned for every instrument type, with no feature, level
                // or online checks.
                case ProcedureType.Oscillation:

                    subTypes.Add(1);
                    subTypes.Add(2);
                    subTypes.Add(3);
                    subTypes.Add(4);
                    subTypes.Add(5);
                    subTypes.Add(6);
                    subTypes.Add(7);
                    subTypes.Add(14);

                    break;
                case ProcedureType.GeometryLabyrinth:
                    // Labyrinth sub-types need an ARES and either OSP enabled or the instrument
                    // offline. RSA and DMA always get an empty list here, so GeometryLabyrinth is
                    // dropped from their procedure list.
                    if ((ospEnabled || !isOnline) && bIsAres)
                    {
                        subTypes.Add((int)ProcSubTypesLabyrinth.LabCone);                   //1 - DynLabyrinthCone
                        subTypes.Add((int)ProcSubTypesLabyrinth.LabPartialCone);            //2 - DynLabyrinthParCone
                        subTypes.Add((int)ProcSubTypesLabyrinth.LabRegularStrs);            //3 - DynLabyrinthStrStr
                    }
                    break;
                case ProcedureType.Flex:
                    // An RSA instead gets only creep and recovery, and only at the engineering
                    // user levels. A DMA, or an RSA at a higher level, gets an empty list, so Flex
                    // is dropped.
                    if (bIsAres)             //Flex is only avail to Ares
                    {
                        subTypes.Add((int)ProcSubTypesFlex.FlexLivingStrMod);               //1 - FlexLivingStrMod
                        subTypes.Add((int)ProcSubTypesFlex.FlexLostStrMod);                 //2 - FlexLostStrMod
                        subTypes.Add((int)ProcSubTypesFlex.FlexLostCompliance);             //3 - FlexLostCompliance
                    }
                    else if (bIsEngr && bIsRSA)
                    {
                        subTypes.Add((int)ProcSubTypesFlex.CreepRecovery);                  //1 - Creep&Recovery
                    }
                    break;
                case ProcedureType.StepandHold:
                    subTypes.Add((int)ProcSubTypesStepAndHold.SHTorqueRelaxation);          //1 - SHTorqueRelaxation
                    subTypes.Add((int)ProcSubTypesStepAndHold.SHStrainSaveTorqueRelax);     //2 - SHStrainSaveTorqueRelax
                    // The iterate sub-type is added for ARES or DMA instrument types, so an RSA
                    // gets three step-and-hold sub-types and the others get four.
                    if (bIsAres || bIsDMA)
                        subTypes.Add((int)ProcSubTypesStepAndHold.SHStrainSaveTorqoeIterate);
                    subTypes.Add((int)ProcSubTypesStepAndHold.SHRateFullTimeDate);          //4 - SHRateFullTimeDate
                    break;
                case ProcedureType.StepandHoldRamp:
                    subTypes.Add((int)ProcSubTypesRampAndHold.SHRTorqueRelaxAt);            //1 - SHROmegaRelaxAt
                    // Four ramp-and-hold sub-types are always present. ARES adds one and DETA adds
                    // two, so an ARES with DETA gets seven and an RSA without DETA gets four.
                    if (bIsAres)
                        subTypes.Add((int)ProcSubTypesRampAndHold.SHRTorqueRelaxAtSaveStrain);      //2 - SHRTorqueRelaxSaveSt
                    subTypes.Add((int)ProcSubTypesRampAndHold.SHRTorqueRelaxAtBy);          //3 - SHRTorqueRelaxAtBy
                    subTypes.Add((int)ProcSubTypesRampAndHold.SHRTorqueRelaxAtFullTimeDate);   //7 - SHRTorqueRelaxAtFullTimeDate
                    subTypes.Add((int)ProcSubTypesRampAndHold.SHRTorqueRelaxAtByIterate);       //8 - SHRTorqueRelaxAtIterate
                    // These two sub-types depend only on the active feature, not on online state,
                    // unlike the feature gates in the Oscillatory case.
                    if (feature == AresFeaturesID.DETA)
                    {
                        subTypes.Add((int)ProcSubTypesRampAndHold.SHRHighRateAt);               //6 - SHRHighRateAt
                        subTypes.Add((int)ProcSubTypesRampAndHold.SHRTorqueRelaxAtBigStep);             //9 - SHRTorqueRelaxAtBigStep
                    }
                    break;
                case ProcedureType.SingleWaveform:
                    subTypes.Add((int)ProcSubTypesSimpleWaveform.SimpleOscSweep);           //1 - SimpleWaveformOscSweep
                    break;
                case ProcedureType.Oscillatory:
                    subTypes.Add((int)ProcSubTypesOscillatory.OscFixedTempStrainSweep);     //5 - OscFixedTempStrainSweep
                    subTypes.Add((int)ProcSubTypesOscillatory.OscFixedStrainTimeSweep);     //7 - OscFixedStrainTimeSweep
                    subTypes.Add((int)ProcSubTypesOscillatory.OscFixedTempTimeSweep);       //6 - OscFixedTempTimeSweep
                    // Each feature-gated sub-type appears when its feature is active or the
                    // instrument is offline. Offline, all three are listed. Online, at most one is
                    // listed because a single ActiveFeature value is compared; for example, online
                    // with UV gives six fixed entries plus UvCure, seven in all.
                    if (feature == AresFeaturesID.DETA || !isOnline)
                        subTypes.Add((int)ProcSubTypesOscillatory.OscFixedRate);            //10- OscFixedRate
                    if (feature == AresFeaturesID.UV  || !isOnline)
                        subTypes.Add((int)ProcSubTypesOscillatory.Uv_Cure);                 //12- UvCure
                    if (feature == AresFeaturesID.ER || !isOnline)
                        subTypes.Add((int)ProcSubTypesOscillatory.Er_Cure);                 //11- ErCure
                    // These three sub-types are always appended after the gated ones, which is why
                    // the list is not in numeric order.
                    subTypes.Add((int)ProcSubTypesOscillatory.OscFixedTempFreqSweep);       //2 - OscFixedTempFreqSweep
                    subTypes.Add((int)ProcSubTypesOscillatory.OscFixedTempTension);         //4 - OscFixedTempTension
                    subTypes.Add((int)ProcSubTypesOscillatory.OscFixedFreqTimeSweep);       //8 - OscFixedFreqTimeSweep
                    break;

                // Both auto-tension sub-types are returned for every instrument type.
                case ProcedureType.AutoTension:
                    subTypes.Add((int)ProcSubTypesAutoTension.AutoTension);                 //0 - Auto Tension
                    subTypes.Add((int)ProcSubTypesAutoTension.AutoTensionTorqBias);         //1 - Auto Tension w/ Torque Bias
                    break;
            }

            return subTypes;
        }
        /// <summary>
        /// DMA multi-step sub-types are not filtered by instrument type. Only the Oscillatory case
        /// varies, depending on the chiller accessory reported by DMAControl; each case casts
        /// values from a different DMA enum.
        /// </summary>
        internal List<int> GetPermittedSubTypesDMAMultiStep(ProcedureType type)
        {
            List<int> subTypes = new List<int>();
            switch (type)
            {
                case ProcedureType.Oscillation:
                    subTypes.Add((int)DmaWaveformTypes.OscFreqSweepGapStrain);              //30- Freq Sweep
                    subTypes.Add((int)DmaWaveformTypes.OscTempGapStrain);                   //34- Temp Ramp
                    subTypes.Add((int)DmaWaveformTypes.FlowRampGapStrain);                  //35- Ramp Shear Rate
                    subTypes.Add((int)DmaWaveformTypes.FlowRampGapTorque);                  //32- Flow Torque
                    subTypes.Add((int)DmaWaveformTypes.OscTempGapTorque);                   //31- Temp Torque
                    subTypes.Add((int)DmaWaveformTypes.FreqSweepTempGapStrain);             //36- Freq & Temp Sweeps
                    subTypes.Add((int)DmaWaveformTypes.SAOS_OMOStep);                       //33- SAOS OMO/Stress Split
                    subTypes.Add((int)DmaWaveformTypes.OscFixedTempFreqStress);             //37- Multi frequency
                    subTypes.Add((int)DmaWaveformTypes.DmaDynMultiFreqSweeps);              //39- Multiple Frequency Sweeps
                    break;
                case ProcedureType.DMATCPrepStep:
                    subTypes.Add((int)DmaStepAndHoldTypes.RelaxationTestAndHold);           //23- Relaxation and Recovery Test
                    subTypes.Add((int)DmaStepAndHoldTypes.RelaxationRecoveryStressWithIterate);    //26- Static Sweep
                    subTypes.Add((int)DmaStepAndHoldTypes.RelaxationRecoveryIterateDate);   //28- Dynamic Static Sweep
                    break;
                case ProcedureType.DMATCPrepStepAndHold:
                    subTypes.Add((int)DmaRampAndHoldTypes.RampAndHold);                     //24- Ramp and Hold
                    subTypes.Add((int)DmaRampAndHoldTypes.RelaxationTestAndHoldRand);       //25- Double Relax
                    subTypes.Add((int)DmaRampAndHoldTypes.RelaxationRecoveryStressWithIterate);  //27- Ramped Static Sweep
                    subTypes.Add((int)DmaRampAndHoldTypes.RelaxationRecoveryIterateDate);   //29- Dynamic Ramped Static Sweep
                    break;
                case ProcedureType.DMATCPrepHold:
                    subTypes.Add((int)DmaTemperatureTypes.TempStepDma);                     //21- Temperature Step
                    subTypes.Add((int)DmaTemperatureTypes.TempRampDma);                     //22- Temperature Ramp
                    break;
                case ProcedureType.Oscillatory:
                    subTypes.Add((int)DmaGeometryLabyrinthTypes.RegularTests);              //19- DMA Regular Tests
                    // The humidity sub-type and the three GCA sub-types all read the same
                    // ChillerDevice value, so at most one of the two groups appears. A null
                    // DMAControl hides both groups.
                    if (isHumidityEnabled)
                        subTypes.Add((int)DmaGeometryLabyrinthTypes.HumidityTests);         //20- DMA Humidity Test
                    if (isGCAEnabled)
                        subTypes.Add((int)DmaGeometryLabyrinthTypes.GCA_StaticLeonardEtAl); //27 - GCA Static Leonard Et Al
                    subTypes.Add((int)DmaGeometryLabyrinthTypes.OscTestFixedAmp);           //25- DMA Standard Oscillation Tests With Fixed Amplitudes
                    subTypes.Add((int)DmaGeometryLabyrinthTypes.StaticLeonardBaclesetAl);   //21- DMA Static Leonard Baclesetal
                    if (isGCAEnabled)
                        subTypes.Add((int)DmaGeometryLabyrinthTypes.GCA_Static);            //22- GCA Static
                    if (isGCAEnabled)
                        subTypes.Add((int)DmaGeometryLabyrinthTypes.GCA_StaticTransient);   //23- GCA Static Transient
                    subTypes.Add((int)DmaGeometryLabyrinthTypes.DmaStaticCreepRecovery);    //24- DMA Static Creep & Recovery
                    subTypes.Add((int)DmaGeometryLabyrinthTypes.PressureRampDMA);           //26- Pressure Ramp DMA
                    break;
            }

            return subTypes;
        }
        internal List<int> GetPermittedSubTypesDMASingleStep(ProcedureType type)
        {
            List<int> subTypes = new List<int>();
            if (bIsDMA)             //No single step for non DMA units
            {
                // Any other instrument type leaves every list empty, which in turn makes
                // GetPermittedProcedureTypesDMASingleStep return no types.
                switch (type)
                {
                    case ProcedureType.Oscillation:
                        // Ten literal ids are added without conditions, in an order that is not
                        // numeric.
                        subTypes.Add(16);
                        subTypes.Add(20);
                        subTypes.Add(21);
                        subTypes.Add(18);
                        subTypes.Add(17);
                        subTypes.Add(22);
                        subTypes.Add(19);
                        subTypes.Add(23);
                        subTypes.Add(38);
                        subTypes.Add(26);
                        break;
                    case ProcedureType.DMATCPrepStep:
                        subTypes.Add((int)DmaSingleStepLabyrinth.SingleStepLabyrinthRegularTests);      //12 - DMA Regular Tests
                        subTypes.Add((int)DmaSingleStepLabyrinth.SingleStepLabyrinthOscTestsAmp);       //15- Dma Oscillary Tests With Fixed Amplitudes
                        subTypes.Add((int)DmaSingleStepLabyrinth.SingleStepLabyrinthStaticLeonardBaclesetAl);   //17- Static With Flowsweep And Year Oscilations Leonar Baclesand Al
                        break;
                    case ProcedureType.DMATCPrepStepAndHold:
                        subTypes.Add((int)DmaSingleStepLabyrinth.SingleStepLabyrinthStaticLeonardWithRampedTorsionBarIterateDetect);     //13- Estimate Linear Position And Tension Using Torsion Bar Interference
                        subTypes.Add((int)DmaSingleStepLabyrinth.SingleStepLabyrinthStaticLeonardWithRampedTorsionBarIterateDetectSampleFixt);    //14- Torsion Bar Interference Detection With Sample Fixture
                        subTypes.Add((int)DmaSingleStepLabyrinth.SingleStepLabyrinthStaticLeonardWithRampedInteferenceDet);     //16- Torsion Bar Interference Detection
                        subTypes.Add((int)DmaSingleStepLabyrinth.SingleStepLabyrinthStaticLeonardAfterTorsionalBarInterUnCond);     //18- Adjust Tension An Shear After Set To Zero At Crossover Can Be Used After Running 10/11/12/13/14/15/16
                        break;
                    case ProcedureType.DMATCPrepHold:
                        subTypes.Add((int)DmaSingleStepLabyrinth.SingleStepLabyrinthStaticLeonardWithRampedTurnBarSlackDetect);     //10- Torsion Bar Slack Detection
                        subTypes.Add((int)DmaSingleStepLabyrinth.SingleStepLabyrinthStaticLeonardWithRampedTorsionBarSoftStiffDetectSampleFixt);    //11- Torsion Bar Slack Detection With Sample Fixture
                        break;
                }
            }

            return subTypes;
        }

        #endregion

        #region Instrument Specific Helper Methods

        private bool isHumidityEnabled
        {
            get
            {
                // True only when DMAControl exists and reports the RH chiller accessory; a null
                // DMAControl gives false.
                if(ares.DMAControl != null && ares.DMAControl.ChillerDevice == DMAChillerAccessory.RH)
                    return true;
                return false;
            }
        }
        private bool isGCAEnabled
        {
            get
            {
                // True only when DMAControl exists and reports the GCA chiller accessory; a null
                // DMAControl gives false.
                if (ares.DMAControl != null && ares.DMAControl.ChillerDevice == DMAChillerAccessory.GCA)
                    return true;
                return false;
            }
        }

        #endregion
    }
}
