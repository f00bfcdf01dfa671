using System.Collections.Generic;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Acts as a serial port like device to downloand and update the calibration tables for the GDM on some cell base plates.
    /// A GDM cell base does not have 3 tables - it has only one (and always sends an index of 0 in this call). All other bases will
    /// have 3 tables and index values will matter (0 -2)
    /// </summary>
    public interface IBaseMercuryGDM : IMercuryNode
    {
        /// <summary>
        /// Each value maps one float to another for the given sensor and gas. Per the interface
        /// remarks, a GDM cell base always uses sensor index 0.
        /// </summary>
        Dictionary<float, float> GetCalibrationTable(uint sensorNumber, CalibrationGasType gas);
        /// <summary>
        /// Returns whether the table was accepted.
        /// </summary>
        bool SetCalibrationTable(uint sensorNumber, CalibrationGasType gas, Dictionary<float, float> values);
    }
}
