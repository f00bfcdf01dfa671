using System;
using CalroVex.CommonComponents.InstrumentAR.Options;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// The flow settings of the AR instrument options; Clone and the scalar accessors come from IArBaseOptions.
    /// </summary>
    public interface IArFlowOptions : IArBaseOptions
    {
        bool CollectAllPoints { get; set; }

        bool ZeroStrainAtStartofStep { get; set; }

        double VelocityTolerance { get; set; }

        double VelocityLimit { get; set; }

        double TorqueLimit { get; set; }

        double MinimumVelocity { get; set; }

        bool InertiaCorrection { get; set; }

        bool CollectNegativeShearRateData { get; set; }

        void Set(IArFlowOptions source);
    }
}
