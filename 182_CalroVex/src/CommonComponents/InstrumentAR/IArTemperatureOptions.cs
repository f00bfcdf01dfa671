using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Options;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// The temperature settings of the AR instrument options; Clone and the scalar accessors come from IArBaseOptions.
    /// </summary>
    public interface IArTemperatureOptions : IArBaseOptions
    {
        double TemperatureWaitTolerance { get; set; }

        double TemperatureWaitDuration { get; set; }
    }
}
