/*
 * Specializes the experiment field adapter for geometry. After the base constructor runs, it
 * points ParameterAccess at the document's geometry parameters and sets DisplayName to the
 * document's geometry title, so DisplayName ends up as that title whatever displayName argument
 * was given.
 */
using System;
using CalroVex.CommonComponents.General;
using Trios.Properties;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;

namespace Trios.Reports.Classes.Adapters
{
    internal class GeometryFieldAdapter : AbstractExperimentFieldAdapter
    {
        #region Constructors
        public GeometryFieldAdapter(ViewInformation viewInformation, String displayName, Guid additionalId, long valueIndex, Guid valueId) : base(viewInformation, displayName, additionalId, valueIndex, valueId, ElementType.Geometry)
        {
            CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The viewInformation must not be null");
            CheckParameter.ForNull(viewInformation.ResultsDoc, "Caller passed bad argument. The results document must not be null");
            // One access object supplies both the parameters and the title.
            GeometryParameterAccess parameterAccess = new GeometryParameterAccess(viewInformation.ResultsDoc);
            ParameterAccess = parameterAccess; DisplayName = parameterAccess.GeometryTitle;
        }
        #endregion Constructors
    }
}
