using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// Geometry contract that can also be read from and written to a float array and refreshed from
    /// a connected instrument.
    /// </summary>
    internal interface ITartGeometry : IRheologyGeometry
    {
        /// <summary>
        /// Trios legacy function updates float array meanings
        /// </summary>
        /// <param name="fg"></param>
        void FromArray(float[] fg);
        /// <summary>
        /// Trios legacy function updates float array meanings
        /// </summary>
        /// <param name="fg"></param>
        void ToArray(float[] fg);

        /// <summary>
        /// The bool result is the caller's only sign of whether the update succeeded.
        /// </summary>
        bool UpdateFromInstrument(ITartInstrument instr);

        void SetInstrument(InstrumentType instrType);

        /// <summary>
        /// Selects which gap the plate starts at; see GapStartModeDef.
        /// </summary>
        GapStartModeDef GapStartMode { get; set; }
    }

    internal interface IGeometryConstantsShowAresG3 : IGeometryConstantsShow
    {
        bool ShowOrientationAngle { get; }
    }
}
