using System.Collections.Generic;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Defines interface that analysable docs support
    /// </summary>
    public interface IAnalysisDoc
    {
        /// <summary>
        /// Number of analysis models currently registered with this document.
        /// </summary>
        int AnalysisModelCount { get;}

        /// <summary>
        /// Retrieves analysis with specific analysis model id.
        /// </summary>
        /// <param name="modelId">Analysis model Id.</param>
        /// <returns>Null if there is no analysis with specified identifier or if analysis with such identifier is "finished" with zero iterations.</returns>
        AnalysisModel GetAnalysis(System.Guid modelId);

        /// <summary>
        /// Returns a list of the ids of the analysis models that apply to a certian zone that these analyzed.
        /// </summary>
        /// <param name="zoneId"></param>
        List<System.Guid> GetAnalysisIdsFromAnalysedZone(System.Guid zoneId);

        /// <summary>
        /// Returns the analysis id that created a zone (either the input zone o the output zone).
        /// </summary>
        /// <param name="zoneId"></param>
        System.Guid GetAnalysisIdFromOutputZone(System.Guid zoneId);

        /// <summary>
        /// List of applicable views that currently have data with applicable analysis model associated. If returns results
        /// shell should issue action request to notify user.
        /// </summary>
        /// <param name="typeId">Analysis model type to test against.</param>
        /// <returns>List of views that use this analysis model, empty of none.</returns>
        List<IAppViewSettings> FindViewsWithAnalysisModelOfSpecificType(System.Guid typeId);

        /// <summary>
        /// Call this when an analysis model might have been reloaded or changed
        /// </summary>
        void EnsureModelsOfSpecificTypeReconsiled(System.Guid typeId);

        /// <summary>
        /// Deletes all the analyses
        /// </summary>
        void RemoveAllAnalyses();
    }
}
