#region using

using System;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// all calibrations must have a type and creation date
    /// </summary>
    public interface IMercuryCalibration : ICloneable, IDeepCopyableFrom, ISupportTimeApplied
    {
        /// <summary>
        /// Read-only, so the type is fixed once the calibration exists.
        /// </summary>
        CalibrationTypes CalibrationType { get; }
        Guid GUID { get; set; }
         /// <summary>
         /// Code that sends or applies a calibration should check this first.
         /// </summary>
         bool IsValid { get; }
   }
}
