/*
 * Declares short object type ids for geometry and view-settings objects, and an instrument
 * activity interface exposing a rheology activity value.
 */
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    public enum RheologyGeneralObjectTypeIds : short
    {
        Geometry = 10497,
        GeometryDoc = 9477,

        GeometryViewSettings = 9479,
        GeometryCalibrationViewSettings = 9480
    }

    // Interface to return objects used to monitor and control instruments
    public interface IRheologyInstrumentActivity : IInstrumentActivity
    {
        /// <summary>
        /// Several RheologyInstrumentActivity names share a value, such as Idle and Normal, so they
        /// compare equal.
        /// </summary>
        RheologyInstrumentActivity Activity { get; }
    }
}
