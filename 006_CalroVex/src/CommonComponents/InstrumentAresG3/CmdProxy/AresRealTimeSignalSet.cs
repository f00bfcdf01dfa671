/*
 * Supplies a fixed real-time signal set of fourteen identifiers drawn from TartScalarIds,
 * RheologyScalarIds and MotorControlBase. GetSignalSet ignores its instrument argument and hands
 * back the same array on every call.
 */
using System;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3.CmdProxy
{
    internal class AresRealTimeSignalSet
    {
        private readonly Guid[] aresG3RealTimeVariables = {

            TartScalarIds.CntrlXducerTorqueMeasG,
            TartScalarIds.CntrlXducerNormalMeaseG,
            TartScalarIds.TempCntrlSampleTempG,
            TartScalarIds.TempCntrlSetPtTempG,
            RheologyScalarIds.ControlGap,
            TartScalarIds.CntrlMotorCurrPosG,
            MotorControlBase.CntrlMotorCurrDispG,
            MotorControlBase.CntrlMotorCurrVelG,
            TartScalarIds.StdyEtaCalc,
            TartScalarIds.StdyStressCalc,
            TartScalarIds.StdyShearRateCalc,
            TartScalarIds.StdyStrainCalc,
            RheologyScalarIds.StressConstant,
            RheologyScalarIds.StrainConstant
        };

        internal Guid[] GetSignalSet(IInstrument instrument)
        {
            // Returns the field itself rather than a copy, so a caller that writes into the array
            // changes the set for all later calls on this object.
            return aresG3RealTimeVariables;
        }
    }
}
