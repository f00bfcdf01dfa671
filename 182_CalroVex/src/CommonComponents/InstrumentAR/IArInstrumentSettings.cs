using System;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IArInstrumentSettings
    {
        /// <summary>
        /// Check this before using InstrumentInertia or its calibration date.
        /// </summary>
        bool IsInstrumentInertiaCalibrated { get; }
        ScalarPool InstrumentSettingsScalars { get; }
        double InstrumentInertia { get; }
        System.DateTime InstrumentInertiaCalibrationDate { get; }
        /// <summary>
        /// Unlike the inertia date, this one has a setter, so the zero heat flow result is written
        /// back through this interface together with the two gradient values.
        /// </summary>
        System.DateTime UhpZeroHeatFlowCalibrationDate { get; set; }

        /// <summary>
        /// If you change this then CloneScalar in the IArOptions will need to be rebuilt.
        /// </summary>
        double UhpZeroHeatFlowGradientSpan { get; set; }

        /// <summary>
        /// If you change this then CloneScalar in the IArOptions will need to be rebuilt.
        /// </summary>
        double UhpZeroHeatFlowGradientOffset { get; set; }

        DateTime AutoAsphaltCalibrationDate { get; }
    }
}
