using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Options;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// The conditioning settings of the AR instrument options; Clone and the scalar accessors come from IArBaseOptions.
    /// </summary>
    public interface IArConditioningOptions : IArBaseOptions
    {
        double VelocityWaitTolerance { get; set; }

        ZeroSpeedAfterPreshearType ZeroSpeedAfterPreshear { get; set; }

        bool ZeroNormalForceBeforeRun { get; set; }

        void Set(IArConditioningOptions source);
    }
}
