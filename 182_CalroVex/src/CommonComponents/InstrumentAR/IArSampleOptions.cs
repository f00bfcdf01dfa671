using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Options;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// The sample settings of the AR instrument options; Clone and the scalar accessors come from IArBaseOptions.
    /// </summary>
    public interface IArSampleOptions : IArBaseOptions
    {
        void SetInstrument(IInstrumentAr instrument);

        void Set(IArSampleOptions source);
    }
}
