using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.General
{
    /// <summary>
    /// How a signal relates to the instrument: its node, the calibrations and variables it goes
    /// with, the instrument types that have it and who may see it.
    /// </summary>
    public interface IMercuryVariableAssociations
    {
        int SignalId { get; }

        bool IsModulation { get; set; }

        MercuryNodeRole Node { get; set; }

        bool IsRequired { get; set; }

        List<CalibrationTypes> CalibrationTypes { get; set; }

        List<Guid> AssociatedVariables { get; set; }

        List<InstrumentType> InstrumentTypes { get; }

        bool IsRaw { get; set; }

        bool NormalUserPermitted { get; set; }

        bool IsServiceDiagnostic { get; set; }
    }
}
