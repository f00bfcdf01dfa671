/*
 * Chooses the set of real-time signal IDs to request for an instrument, based on its instrument
 * type. AresG2 and RSAG2 each get one fixed array. DMA gets three arrays (common, oscillation and
 * transient) joined into a new array on every request. Any other type gets an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAres;


namespace CalroVex.CommonComponents.InstrumentAresG2.CmdProxy
{
    internal class AresRealTimeSignalSet
    {
        
        /// <summary>
        /// Returned as the same array instance on every AresG2 call, so callers must not modify it.
        /// The order of IDs here is the order callers receive.
        /// </summary>
        private readonly Guid[] aresRealTimeVariables = new[]
        {
            TartScalarIds.CntrlXducerTorqueMeasG,    
            TartScalarIds.CntrlXducerNormalMeaseG,
            TartScalarIds.TempCntrlSampleTempG,
            TartScalarIds.TempCntrlSetPtTempG,
            RheologyScalarIds.ControlGap      ,
            TartScalarIds.CntrlMotorCurrPosG      ,
            TartScalarIds.CntrlMotorCurrDispG   ,
            TartScalarIds.CntrlMotorCurrVelG     ,
            TartScalarIds.StdyEtaCalc                ,
            TartScalarIds.StdyStressCalc             ,
            TartScalarIds.StdyShearRateCalc          ,
            TartScalarIds.StdyStrainCalc             ,
            RheologyScalarIds.StressConstant        ,
            RheologyScalarIds.StrainConstant        ,      
        };


        /// <summary>
        /// The RSAG2 set has no torque entry. It uses the RSA motor position and the linear stress
        /// and strain constants.
        /// </summary>
        private readonly Guid[] rsaRealTimeVariables = new[]
        {
            TartScalarIds.CntrlXducerNormalMeaseG,
            TartScalarIds.TempCntrlSampleTempG,
            TartScalarIds.TempCntrlSetPtTempG,
            RheologyScalarIds.ControlGap         ,
            TartScalarIds.CntrlMotorRSACurrPosG  ,
            TartScalarIds.StdyStressCalc            ,
            RheologyScalarIds.LinearStressConstant  ,
            RheologyScalarIds.LinearStrainConstant  ,
           
        };

        /// <summary>
        /// The three DMA lists are never returned on their own. They are concatenated by
        /// dmaSignals, with this list first.
        /// </summary>
        private readonly Guid[] dmaCommonVariables = new[]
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
            RheologyVariableConstants.HumidityMeasured,
            
        };

        private readonly Guid[] dmaOscVariables = new[]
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

        private readonly Guid[] dmaTransVariables = new[]
        {
            TartScalarIds.StdyStressCalc,
            TartScalarIds.StdyStrainCalc,
            TartScalarIds.StdyStepDispl,
            TartScalarIds.StdyCreepComplCalc,
            TartScalarIds.StdyRecvComplCalc,
            TartScalarIds.StdyRecvStrainCalc,
            TartScalarIds.StdyModulusCalc,
        };
        public AresRealTimeSignalSet()
        {
            
        }

        /// <summary>
        /// Switches on InstrumentType alone. An unrecognised type returns an empty array rather
        /// than null, so callers can iterate the result without a null check.
        /// </summary>
        internal Guid[] GetSignalSet(IInstrument instrument)
        {
            switch (instrument.InstrumentType)
            {
                case InstrumentType.AresG2:
                    return aresRealTimeVariables;

                case InstrumentType.RSAG2:
                    return rsaRealTimeVariables;

                case InstrumentType.DMA:
                    // Yields a newly built array on each call: 14 common, 11 oscillation and 7
                    // transient IDs, 32 in all.
                    return dmaSignals;

                default:
                    return new Guid[] { };
            }

        }

        /// <summary>
        /// Builds a fresh list on each access and appends the lists in common, oscillation,
        /// transient order without removing duplicates. The returned array is therefore owned by
        /// the caller.
        /// </summary>
        private Guid[] dmaSignals
        {
            get
            {
                var rv = new List<Guid>();

                rv.AddRange(dmaCommonVariables);
                rv.AddRange(dmaOscVariables);
                rv.AddRange(dmaTransVariables);

                return rv.ToArray();
            }
        }
    }
}
