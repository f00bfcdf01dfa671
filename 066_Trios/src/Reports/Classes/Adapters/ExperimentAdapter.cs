/*
 * Builds the list of parameter tables a report shows for an experiment, choosing them by the
 * interfaces that the results document's Results object implements. Legacy or simple-run results
 * yield at most one combined parameter table, while results exposing sample parameters yield
 * separate sample, geometry and procedure tables. A table is added only when its parameter query,
 * always made with the export-all mode, returns a non-empty list, and the clicked element type can
 * narrow the set to a single table. All tables are built in the constructor, and UpdateContents
 * reports no later additions or removals.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using Trios.Properties;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;
using Trios.Reports.View.Classes.Converters;

namespace Trios.Reports.Classes.Adapters
{
    internal class ExperimentAdapter : List<ITableAdapter<ElementType>>, ITableCollectionAdapter<ElementType>
    {
        #region Constructors
        /// <summary>
        /// Every parameter query made while deciding which tables to add uses this mode.
        /// </summary>
        const ParameterInformationExportMode ExportMode = ParameterInformationExportMode.ExportAllToReport;
        public ExperimentAdapter(ViewInformation viewInformation, ElementType clickedElementType)
        {
            CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The viewInformation must not be null");
            CheckParameter.ForNull(viewInformation.ResultsDoc, "Caller passed bad argument. The results document must not be null");
            ResultsDoc = viewInformation.ResultsDoc;
            // The legacy check comes first, so results implementing either legacy interface get
            // the single combined table even if they also expose the sample, geometry or procedure
            // interfaces.
            if ((viewInformation.ResultsDoc.Results is ISimpleRunTabParameters) || (viewInformation.ResultsDoc.Results is ILegacyExperimentParameters))
            {
                AddLegacyTables(viewInformation, ExportMode);
            }
            else
            {
                IExperimentSampleParameters tabParams = viewInformation.ResultsDoc.Results as IExperimentSampleParameters;
                IExperimentGeometryParameters geometryParameters = viewInformation.ResultsDoc.Results as IExperimentGeometryParameters;
                IExperimentProcedureParameters procedureParameters = viewInformation.ResultsDoc.Results as IExperimentProcedureParameters;
                // Geometry or procedure support alone adds nothing: without the sample interface
                // no table is built.
                if (tabParams != null)
                {
                    AddStandardTables(viewInformation, tabParams, geometryParameters, procedureParameters, clickedElementType, ExportMode);
                }
            }
        }
        #endregion Constructors

        #region Methods
        private void AddStandardTables(ViewInformation viewInformation, IExperimentSampleParameters tabParams, IExperimentGeometryParameters geometryParameters, IExperimentProcedureParameters procedureParameters, ElementType clickedElementType, ParameterInformationExportMode exportModes)
        {
            // Clicking anything other than sample, geometry or procedure shows all three tables.
            // For example, a Geometry click leaves addAll false, so only the geometry block below
            // runs, and it adds nothing when the results lack geometry parameters.
            bool addAll = !(clickedElementType.Equals(ElementType.Sample) ||
                            clickedElementType.Equals(ElementType.Geometry) ||
                            clickedElementType.Equals(ElementType.Procedure));

            if (addAll || (clickedElementType == ElementType.Sample))
            {
                // The fetched list is only tested for emptiness here; the adapter is given
                // viewInformation, not this list.
                AddSampleTableIfNotEmpty(viewInformation, tabParams.GetSampleParameters(exportModes));
            }
            if ((geometryParameters != null) &&
                (addAll || (clickedElementType == ElementType.Geometry)))
            {
                AddGeometryTableIfNotEmpty(viewInformation, geometryParameters.GetGeometryParameters(exportModes));
            }
            if ((procedureParameters != null) &&
                (addAll || (clickedElementType == ElementType.Procedure)))
            {
                AddProcedureTableIfNotEmpty(viewInformation, procedureParameters.GetProcedureParameters(exportModes));
            }
        }

        private void AddSampleTableIfNotEmpty(ViewInformation viewInformation, IReadOnlyList<ParameterInformation> parameters)
        {
            if ((parameters != null) && (parameters.Count > 0))
            {
                Add(new SampleTableAdapter(viewInformation));
            }
        }

        private void AddGeometryTableIfNotEmpty(ViewInformation viewInformation, IReadOnlyList<ParameterInformation> parameters)
        {
            if ((parameters != null) && (parameters.Count > 0))
            {
                Add(new GeometryTableAdapter(viewInformation));
            }
        }

        private void AddProcedureTableIfNotEmpty(ViewInformation viewInformation, IReadOnlyList<ParameterInformation> parameters)
        {
            if ((parameters != null) && (parameters.Count > 0))
            {
                Add(new ProcedureTableAdapter(viewInformation));
            }
        }

        private void AddLegacyTables(ViewInformation viewInformation, ParameterInformationExportMode exportModes)
        {
            // The legacy path asks the Results object for its whole parameter list, passing the
            // document itself, and shows it under the generic parameters title.
            IParameterInformationList parameterList = viewInformation.ResultsDoc.Results.GetListOfParametersWithId(viewInformation.ResultsDoc, exportModes);

            if ((parameterList != null) && (parameterList.Count > 0))
            {
                Add(new ParameterListTableAdapter(viewInformation, Resources.ParametersTitle, ElementType.Experiment, parameterList));
            }
        }
        #endregion Methods

        #region Properties
        /// <summary>
        /// Always the empty Guid, because no single view is associated with this collection.
        /// </summary>
        public Guid ViewId => Guid.Empty;

        public IResultsDoc ResultsDoc { get; private set; }

        public ElementType ElementType => ElementType.Experiment;

        public string Name => "Experiment";

        public int CountTables => Count;
        #endregion Properties

        public void AddTable(ITableAdapter<ElementType> adapter) => Add(adapter);

        /// <summary>
        /// Tables never change after construction, so both out lists are always new and empty.
        /// </summary>
        public void UpdateContents(out IList<ITableAdapter<ElementType>> tablesToAdd, out IList<ITableAdapter<ElementType>> tablesToRemove)
        {
            tablesToAdd = new List<ITableAdapter<ElementType>>();
            tablesToRemove = new List<ITableAdapter<ElementType>>();
        }
    }
}
