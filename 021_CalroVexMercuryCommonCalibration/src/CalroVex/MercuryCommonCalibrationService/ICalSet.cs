using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using CalroVex.MercuryCommonCalibrationService.Enums;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonCalibrationService
{
    /// <summary>
    /// A named set of calibrations: for each calibration type, the GUID of the calibration the
    /// set uses.
    /// </summary>
    public interface ICalSet : INotifyPropertyChanged
    {
        string Name { get; set; }

        CalSetType Type { get; }

        Dictionary<CalibrationTypes, Guid> Calibrations { get; }

        void FastWrite(BinaryWriter writer, object o);

        /// <summary>
        /// True when every calibration of the set is the one <paramref name="calibrations"/> gives
        /// for its calibration type.
        /// </summary>
        bool AreCalibrationsEqual(Dictionary<CalibrationTypes, Guid> calibrations);
    }
}
