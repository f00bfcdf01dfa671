/*
 * Event arguments for a geometry change; they pass 1 to the SingleEventArgs base constructor.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public class GeometryChangedEventArgs : SingleEventArgs
    {
        public GeometryChangedEventArgs() : base(1)
        {
        }
    }

}
