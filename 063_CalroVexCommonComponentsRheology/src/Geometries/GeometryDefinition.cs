/*
 * Pairs an AvailableGeometry value with a GeometryCreatorDelegate and a short object type id,
 * holding all three in settable properties and formatting them into a diagnostic string.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public class GeometryDefinition
    {
        public GeometryDefinition(AvailableGeometry availableGeometry, GeometryCreatorDelegate geometryConstructor, short objectTypeId)
        {
            Constructor = geometryConstructor;
            ObjectTypeId = objectTypeId;
            AvailableGeometry = availableGeometry;
        }

        public GeometryCreatorDelegate Constructor { get; set; }
        public short ObjectTypeId { get; set; }
        public AvailableGeometry AvailableGeometry { get; set; }

        public override string ToString()
        {
            // With ObjectTypeId 5, this yields "GeometryDefinition ObjectType 5 " followed by
            // AvailableGeometry's own text, and a null AvailableGeometry formats as empty.
            return String.Format("GeometryDefinition ObjectType {0} {1}", ObjectTypeId, AvailableGeometry);
        }
    }

}
