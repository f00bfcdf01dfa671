using System;

using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    /// <summary>
    /// Collects every geometry facet into one datastore contract, so an implementer must satisfy
    /// all the listed interfaces, including IDisposable.
    /// </summary>
    internal interface ITartGeometry:      // Geometry Datastore Interface
        IRheologyGeometry,                    // Rheology RheologyGeneral
        IGeometry,            // PopUp page
        IFormattable,         // format method string s, IFormatProvider provider
        IGeometryScalars,     // Scalars (get and SET!
        IGeometryTransaction, // clone, copy, etc...
        IDisposable,          // release resources...
        IGeometryWizard,      // wizard support
        IGeometryChangeAfterRun // support immediate change after run (but not abort) option
    {
        /// <summary>
        /// Loads and saves the geometry as a flat float array; both directions must use the same
        /// element layout.
        /// </summary>
        void FromArray( float[] fg );
        void ToArray( float[] fg );

        bool UpdateFromInstrument( ITartInstrument instr );

        void SetInstrument(InstrumentType instrType );

        GapStartModeDef GapStartMode  // runtime flag to gap computation
        {
            get;
            set;
        }       
    }
    /// <summary>
    /// Adds the orientation-angle visibility flag to the base display contract.
    /// </summary>
    internal interface IGeometryConstantsShowAresG2 : IGeometryConstantsShow
    {
        bool ShowOrientationAngle { get; }
    }
}
