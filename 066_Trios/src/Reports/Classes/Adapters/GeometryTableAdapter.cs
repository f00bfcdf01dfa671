/*
 * Specializes the experiment table adapter for geometry, starting from the resource geometry title
 * and the Geometry element type. The constructor then points ParameterAccess at the document's
 * geometry parameters and replaces DisplayName with the results document's own geometry title, so
 * the resource title is only a starting value.
 */
using CalroVex.CommonComponents.General;
using Trios.Properties;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;

namespace Trios.Reports.Classes.Adapters
{
    internal class GeometryTableAdapter : AbstractExperimentTableAdapter
    {
        #region Constructors
        public GeometryTableAdapter(ViewInformation viewInformation) : base(viewInformation, Resources.GeometryTitle, ElementType.Geometry)
        {
            CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The viewInformation must not be null");
            CheckParameter.ForNull(viewInformation.ResultsDoc, "Caller passed bad argument. The results document must not be null");
            GeometryParameterAccess parameterAccess = new GeometryParameterAccess(viewInformation.ResultsDoc);
            ParameterAccess = parameterAccess; DisplayName = parameterAccess.GeometryTitle;
        }
        #endregion Constructors
    }
}
