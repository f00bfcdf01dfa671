using Immutable2;
using System;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.Variables.DataExport;

namespace CalroVex.Common.Analysis
{
    /// <summary>
    /// Base export mapping with extra fields merged into the global bucket. The merge is computed
    /// once in the constructor, and every GetMapping call returns that one stored mapping.
    /// </summary>
    internal sealed class AnalysisDataExportFieldByScalarIdByBucketIdContainer : IDataExportFieldByScalarIdByBucketIdContainer
    {
        #region Member Variables
        
        /// <summary>
        /// Stores the mapping info set through the constructor.
        /// </summary>
        private readonly IImmutableDictionary<Guid, IImmutableDictionary<Guid, IField>> m_mapping;

        #endregion // Member Variables

        /// <summary>
        /// Creates a new instance of the @AnalysisDataExportFieldByScalarIdByBucketIdContainer
        /// </summary>
        /// <param name="baseContainer">Specifies the container from which to obtain the base set of mapping information.  Must not be null.</param>
        /// <param name="additionalFieldByScalarIds">Specifies the additional set of field keyed by the scalar id to be associating with the global bucket.  Must not be null.</param>
        public AnalysisDataExportFieldByScalarIdByBucketIdContainer(
            IDataExportFieldByScalarIdByBucketIdContainer baseContainer,
            IImmutableDictionary<Guid, IField> additionalFieldByScalarIds)
        {
            // Obtain the base mapping information.
            IImmutableDictionary<Guid, IImmutableDictionary<Guid, IField>> baseMapping = baseContainer.GetMapping();

            // Any additional fields must be merged with the field by ID map for the global scalar.  If no such map exists, we'll create one.

            // Get the id of the global bucket id.
            Guid globalDataBucketId = ParameterInformationFromScalarFactory.GlobalBucketId;

            IImmutableDictionary<Guid, IField> fieldByScalarIds;
            // When the global bucket already has a field map, the additional fields are combined
            // into it. Otherwise they become that bucket's map.
            if (baseMapping.TryGet(globalDataBucketId, out fieldByScalarIds))
            {
                fieldByScalarIds = fieldByScalarIds.Associate(additionalFieldByScalarIds);
            }
            else
            {
                fieldByScalarIds = additionalFieldByScalarIds;
            }

            // Assign the map.
            m_mapping = baseMapping.Associate(globalDataBucketId, fieldByScalarIds);
        }

        #region IDataExportFieldByScalarIdByBucketIdContainer Members

        /// <summary>
        /// Returns the data export information.
        /// </summary>
        public IImmutableDictionary<Guid, IImmutableDictionary<Guid, IField>> GetMapping()
        {
            // Simply return the stored data.
            return m_mapping;
        }

        #endregion
    }
}
