/*
 * Specializes the experiment section adapter for geometry. It passes the section index and display
 * name to the base with the Geometry element type, then sets ParameterAccess to a geometry access
 * object built from the results document. Unlike the geometry table and field adapters, it does
 * not replace the display name with the geometry title.
 */
using CalroVex.CommonComponents.General;
using Trios.Properties;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;

namespace Trios.Reports.Classes.Adapters
{
    internal class GeometrySectionAdapter : AbstractExperimentSectionAdapter
    {
        #region Constructors
        public GeometrySectionAdapter(ViewInformation viewInformation, int sectionIndex, string displayName) : base(viewInformation, sectionIndex, displayName, ElementType.Geometry)
        {
            CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The viewInformation must not be null");
            CheckParameter.ForNull(viewInformation.ResultsDoc, "Caller passed bad argument. The results document must not be null");
            ParameterAccess = new GeometryParameterAccess(viewInformation.ResultsDoc);
        }
        #endregion Constructors
    }
}
