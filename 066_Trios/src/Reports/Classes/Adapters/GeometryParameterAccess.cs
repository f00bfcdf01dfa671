/*
 * Adapts a results document to IResultsDocParameterAccess for geometry. It holds the document's
 * Results cast to IExperimentGeometryParameters and forwards parameter and title requests to that
 * object.
 */
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using Trios.Properties;
using Trios.Reports.Interfaces;

namespace Trios.Reports.Classes.Adapters
{
    internal class GeometryParameterAccess : IResultsDocParameterAccess
    {
        #region Constructors
        public GeometryParameterAccess(IResultsDoc resultsDoc)
        {
            CheckParameter.ForNull(resultsDoc, "Caller passed bad argument. The results document must not be null");
            ParameterAccess = resultsDoc.Results as IExperimentGeometryParameters;
            // ForAsFailure is handed the cast result with a message naming the required interface.
            // The members below then use ParameterAccess without a null check of their own.
            CheckParameter.ForAsFailure(ParameterAccess, "The results file must support IExperimentGeometryParameters");
        }
        #endregion Constructors

        #region Properties

        private IExperimentGeometryParameters ParameterAccess { get; set; }
        #endregion Properties

        #region Methods

        public IParameterInformationList GetParameters(ParameterInformationExportMode exportModes) => ParameterAccess.GetGeometryParameters(exportModes);
        public string GeometryTitle => ParameterAccess.GeometryTitle;
        #endregion Methods
    }
}
