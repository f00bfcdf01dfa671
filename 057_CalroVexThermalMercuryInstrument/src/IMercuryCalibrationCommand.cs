/*
 * A command filled from a calibration by InitWithCalibration, carrying a GUID and an applied time.
 */
#region using

using System;
using CalroVex.Common.MercuryDeviceSupport;

#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public interface IMercuryCalibrationCommand : ISupportTimeApplied
    {
        void InitWithCalibration(IMercuryCalibration response);

        Guid GUID { get; set; }

    }
}
