/*
 * Builds XML export items for a geometry. The results are untyped objects, except for the RheoML
 * deformation type.
 */
using CalroVex.CommonComponents.ResultsHandler.XmlExport;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IGeometryFactoryXml
    {
        /// <summary>
        /// rampType is a plain int, so a ramp-type enum value must be cast to int to pass it.
        /// </summary>
        object GetEquipmentSubItem(IGeometry geometry, string schema, ProcedureType procedureType, int rampType);
        object GetGeometryXmlExportItem(IGeometry geometry, string schema);
	RheoML_DatasetEquipmentDMA_RVMDeformationType GetDeformationType(IGeometry geometry, ProcedureType procedureType, int rampType);
   }
}
