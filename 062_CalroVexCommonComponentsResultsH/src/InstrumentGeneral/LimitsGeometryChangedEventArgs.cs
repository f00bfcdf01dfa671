/*
 * Carries the geometry that changed to the event's handlers, and passes the fixed event code 12289
 * to SingleEventArgs.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public class LimitsGeometryChangedEventArgs : SingleEventArgs
    {
        private readonly IGeometry _geometry;
        public LimitsGeometryChangedEventArgs(IGeometry geometry)
            : base((ushort)12289)
        { _geometry = geometry; }
        public IGeometry Geometry { get { return _geometry; } }
    }
    
}
