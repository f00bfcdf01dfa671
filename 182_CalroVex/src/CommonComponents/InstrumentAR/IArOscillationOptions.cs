using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Options;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// The oscillation settings of the AR instrument options; Clone and the scalar accessors come from IArBaseOptions.
    /// </summary>
    public interface IArOscillationOptions : IArBaseOptions
    {
        double VelocityTolerance { get; set; }

        double TorqueTolerance { get; set; }

        double TorqueLimit { get; set; }

        bool ResetAutoStrainAtStartOfStep { get; set; }

        double RawPhaseLimit { get; set; }

        double PhaseLimit { get; set; }

        double DisplacementTolerance { get; set; }

        double DisplacementLimit { get; set; }

        void Set(IArOscillationOptions source);
    }
}
