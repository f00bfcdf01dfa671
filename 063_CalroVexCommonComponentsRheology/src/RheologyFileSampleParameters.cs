/*
 * Builds export parameters for a rheology sample, reading the sample inside a transaction. It adds
 * fixed fields for name, operator, project, notes and file name. An Advanced section adds density
 * and Poisson's ratio when the sample shows them, and a Sample Properties section is built from
 * the sample's user scalar pool. The internal container gives each user scalar a double export
 * field keyed "SampleUserProperties", with the variable's name made unique by a suffix. Subclasses
 * can leave out the advanced or user-property parts by overriding two flags.
 */
using System;
using System.Linq;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General.DataExport;
using Immutable2;
using System.Globalization;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// Maps user scalar ids to export fields, all under the single global bucket id, for use when
    /// scalars from the pool are added.
    /// </summary>
    internal sealed class SampleUserScalarsDataExportFieldByScalarIdByBucketIdContainer : IDataExportFieldByScalarIdByBucketIdContainer
    {
        #region Fields

        /// <summary>
        /// Built once in the constructor and returned as is by GetMapping.
        /// </summary>
        readonly IImmutableDictionary<Guid, IImmutableDictionary<Guid, IField>> m_mapping;

        #endregion

        #region Constructors

        public SampleUserScalarsDataExportFieldByScalarIdByBucketIdContainer(ScalarPool scalarPool)
        {
            // Folds each scalar with its variable name into a field map and a per-name count. The
            // first use of a name keeps it, and later ones add _count: names Temp, Temp, Visc give
            // Temp, Temp_1 and Visc. Transient collections are used while folding, and the
            // finished map is made persistent.
            m_mapping
                = ImmutableDictionary<Guid, IImmutableDictionary<Guid, IField>>
                    .Create(
                        CalroVex.Common.Variables.DataExport.ParameterInformationFromScalarFactory.GlobalBucketId,
                        CreateScalarEnumerable(scalarPool)
                             .Select(scalar => (scalar,
                                                name: VariablesManager.Instance.FindVariable(scalar.VariableId).Name))
                             .Aggregate((dict: ImmutableDictionary<Guid, IField>.Empty
                                                                                .CreateTransientCollection(),
                                         countsByName: ImmutableDictionary<string, int>.Empty
                                                                                       .CreateTransientCollection()),
                                        (dictAndCountByName, scalarAndName) =>
                                        {
                                            var (dict, countByName) = dictAndCountByName;
                                            var (scalar, name) = scalarAndName;

                                            var count = countByName.Get(name, 0);
                                            var fieldName = 
                                                count > 0
                                                    ? $"{name}_{count.ToString(CultureInfo.InvariantCulture)}"
                                                    : name;

                                            return (dict.Associate(scalar.Id, new Field<double>(new Keyword("SampleUserProperties", fieldName))),
                                                    countByName.Associate(name, count + 1));
                                        })
                            .dict
                            .CreatePersistentCollection
                            ());
        }

        #endregion

        #region IDataExportFieldByScalarIdByBucketIdContainer Members

        public IImmutableDictionary<Guid, IImmutableDictionary<Guid, IField>> GetMapping()
        {
            return m_mapping;
        }

        #endregion

        /// <summary>
        /// The main bucket comes first, so its scalars take unsuffixed names before scalars in
        /// other buckets with the same variable name.
        /// </summary>
        static IEnumerable<Scalar> CreateScalarEnumerable(ScalarPool scalarPool)
        {
            foreach (Scalar scalar in scalarPool.MainBucket)
            {
                yield return scalar;
            }

            foreach (ScalarBucket scalarBucket in scalarPool)
            {
                foreach (Scalar scalar in scalarBucket)
                {
                    yield return scalar;
                }
            }
        }
    }

    public class RheologyFileSampleParameters : FileParametersBase
    {
        #region Public Methods

        public IParameterInformationList GetSampleParameters(RheologySample sample, ParameterInformationExportMode exportModes)
        {
            // A null sample returns this list with no entries.
            RheologyParameterInformationList parameterInformationList = new RheologyParameterInformationList(exportModes);

            if (sample != null)
            {
                using (var __ = Transaction.On(sample))
                {
                    parameterInformationList.AppendParameter(Properties.Resources.SampleName, sample.Name, Guid.Empty, CalroVex.Common.DataExportSchema.Sample.Name);
                    parameterInformationList.AppendParameter(Properties.Resources.Operator, sample.Operator, Guid.Empty, CalroVex.Common.DataExportSchema.Operator.Name);
                    parameterInformationList.AppendParameter(Properties.Resources.Project, sample.Project, Guid.Empty, CalroVex.Common.DataExportSchema.Sample.ProjectName);
                    parameterInformationList.AppendParameter(Properties.Resources.Notes, sample.Notes, Guid.Empty, CalroVex.Common.DataExportSchema.Sample.Notes);
                    parameterInformationList.AppendParameter(Properties.Resources.FileName, sample.FileName, Guid.Empty, CalroVex.Common.DataExportSchema.Sample.FileName);

                    if (IncludeAdvanced)
                    {
                        parameterInformationList.AppendSection(Properties.Resources.Advanced);
                        if (sample.ShowSampleDensity)
                        {
                            parameterInformationList.AppendParameter(Properties.Resources.FluidDensity, sample.SampleDensity, VariableConstants.SampleDensity, Guid.Empty, CalroVex.Common.DataExportSchema.Sample.Density);
                        }
                        if (sample.ShowPoissonsRatio)
                        {
                            parameterInformationList.AppendParameter(Properties.Resources.PoissonsRatio, sample.PoissonsRatio, VariableConstants.SamplePoissonsRatio, Guid.Empty, CalroVex.Common.DataExportSchema.Sample.PoissonsRatio);
                        }
                    }

#region SampleUserScalars
                    if (IncludeSampleProperties)
                    {
                        if (sample.UserScalars != null)
                        {
                            // Entries are gathered in a separate list so the Sample Properties
                            // heading is added only when the pool produced at least one entry.
                            RheologyParameterInformationList sampleParameterInformationList = new RheologyParameterInformationList(exportModes);
                            ScalarPool pool = sample.UserScalars;
                            AddScalarsFromPool(pool, sampleParameterInformationList, new SampleUserScalarsDataExportFieldByScalarIdByBucketIdContainer(pool));

                            if (sampleParameterInformationList.List.Count > 0)
                            {
                                parameterInformationList.AppendSection(Properties.Resources.SampleProperties);
                                parameterInformationList.List.AddRange(sampleParameterInformationList.List);
                            }
                        }
                    }
#endregion
                }
            }

            return parameterInformationList.List;
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Both flags default to true; overriding them is the only way shown to drop these
        /// sections.
        /// </summary>
        protected virtual bool IncludeAdvanced => true;
        protected virtual bool IncludeSampleProperties => true;

        #endregion

    }
}
