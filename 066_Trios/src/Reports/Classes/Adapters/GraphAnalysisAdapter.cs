using System;
using System.Collections.Generic;
using Trios.DocTabs;
using Trios.Properties;
using Trios.Reports.Classes.Helpers;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Classes.Wrappers;
using Trios.Reports.Enums;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace Trios.Reports.Classes.Adapters
{
    /// <summary>
    /// Table adapter to extract analysis parameters from the viewInformation.ViewSettings
    /// </summary>
    internal class GraphAnalysisAdapter : AbstractTableAdapterBase
    {
        #region Private members

        private const ParameterInformationExportMode ExportMode = ParameterInformationExportMode.Json;

        /// <summary>
        /// Holds converted calcd parameter values defined by key.
        /// </summary>
        private IAnalyseVariables AnalyseVariables { get; set; }

        /// <summary>
        /// Header information for table
        /// </summary>
        private List<NameAndKey> Columns { get; set; }

        /// <summary>
        /// List of parameters
        /// </summary>
        private List<IParameterInformationList> Parameters { get; set; }

        /// <summary>
        /// true - Parameters need to be updated; My be non zero when iteration = 0 so we need to know it needs to be updated
        /// </summary>
        private bool ParametersRequireUpdate { get; set; }

        /// <summary>
        /// Helps analysis reports
        /// </summary>
        private ReportGraphAnalysisHelper AnalysisHelper { get; set; }

        /// <summary>
        /// Model whose StateChanged event this adapter is subscribed to
        /// </summary>
        private AnalysisModel SubscribedModel { get; set; }
        #endregion

        #region Ctor
        public GraphAnalysisAdapter(ViewInformation viewInformation, Guid modelId) : base(viewInformation)
        {
            CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The viewInformation must not be null");

            // The results document has to be an IResultsAnalysisDoc, because the model is looked
            // up by id in its AnalysisModels collection.
            IResultsAnalysisDoc doc = viewInformation.ResultsDoc as IResultsAnalysisDoc;
            CheckParameter.ForNull(doc, "Caller passed bad argument. The results document must not be null");

            AnalysisModel model = doc.AnalysisModels.GetAnalysis(modelId);
            // If the id matches no model in the document, the error is reported to the
            // notification area without a dialog and then thrown, so the adapter is never built
            // without a model.
            if (model == null)
            {
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            (ushort)TADiagCodes.InvalidArgument_ReportData, string.Format(Resources.NotifyReportAnalysisModelMissing, modelId));

                throw new Exception(Resources.NotifyReportAnalysisModelMissing);
            }

            Initialize(viewInformation.View, model);
        }

        public GraphAnalysisAdapter(ViewInformation viewInformation, AnalysisModel model) : base(viewInformation)
        {
            // This overload takes the model directly and skips the lookup, so model may be null
            // here; Initialize and GetColumns handle a null model.
            Initialize(viewInformation.View, model);
        }
        #endregion

        #region Properties

        /// <summary>
        /// the number of models in this statistis helper
        /// </summary>
        public int ModelCount
        {
            get
            {
                return AnalysisHelper.ModelCount;
            }
        }

        /// <summary>
        /// Additional Id we use to correlate analysis report items.
        /// </summary>
        public override Guid AdditionalId
        {
            get
            {
                return AnalysisHelper.ModelId;
            }
        }

        /// <summary>
        /// the Element Type this adapter deals with.
        /// </summary>
        public override ElementType ElementType
        {
            get { return ElementType.Analysis; }
        }

        /// <summary>
        /// title for the report - used when creating the analysis report
        /// </summary>
        public override string Name
        {
            get
            {
                // An adapter with no models has an empty title, because Model is only read while
                // ModelCount is above zero.
                string name = AnalysisHelper.ModelCount > 0 ? AnalysisHelper.Model.Name : string.Empty;
                return name;
            }
        }

        /// <summary>
        /// number of rows in the table - first row will be assumed to be the 'header', so if results
        /// contains only 1 row, then the returned value should be 2. 
        /// If a result size of 0 or 1 row is returned, then the table will NOT
        /// be added to the report ( used primarily for images )
        /// </summary>
        public override int NumRows
        {
            get
            {
                // There is one row per model held by the helper, so this count changes as soon as
                // RemoveModel runs, even before Parameters is rebuilt.
                return AnalysisHelper.ModelCount;
            }
        }

        /// <summary>
        /// Column count for table.
        /// </summary>
        public override int NumColumns
        {
            get
            {
                return Columns.Count;
            }
        }

        /// <summary>
        /// Enumerate the column names
        /// </summary>
        public override IList<string> ColumnNames 
        {
            get
            {
                List<string> columns = new List<string>();
                foreach (NameAndKey column in Columns)
                {
                    columns.Add(column.Name);
                }

                return columns;
            }
        }
       #endregion

        #region Public Method

        /// <summary>
        /// Get contents of cell at each location
        /// </summary>
        /// <param name="row">specified row</param>
        /// <param name="column">specified column</param>
        /// <returns>text for this cell</returns>
        public override string Cell(int row, int column) 
        {
            string retVal = string.Empty;
            // Out-of-range cells return an empty string. The row is checked against the helper's
            // live count, not against Parameters, which can lag behind after a removal.
            if (row < AnalysisHelper.ModelCount && column < Columns.Count)
            {
                //it is possible that this method will be called when the row count is already updated
                //( i.e. removeModel has been called but still updating ) so need to update parameterlist
                if (ParametersRequireUpdate)
                {
                    // Rebuilding here, before indexing, keeps Parameters[row] in step with the
                    // helper's model order once a removal or a preference change has marked the
                    // list as stale.
                    AssignParameterList(ExportMode);
                }

                // Every parameter is checked against the column key. If several share a key, the
                // last match wins; if none match, the cell stays empty.
                foreach(ParameterInformation parameter in Parameters[row])
                {
                    if (Columns[column].Key == parameter.Key)
                    {
                        retVal = parameter.Value;
                        retVal = GraphAnalysisWrapper.GetValueFromNameAndValue(retVal);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// true when a header row should be added for this iadapter
        /// </summary>
        public override bool IncludeTableHeader
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// true when a table title should be added for this iadapter
        /// </summary>
        public override bool IncludeTitle
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Add Analysis Model to the Statistics Helper
        /// </summary>
        /// <param name="model">Statistics Model to add</param>
        public void AddModel(AnalysisModel model)
        {
            // The helper, the Parameters list and the columns are updated in that order. The new
            // parameter list is appended last, so its index matches the model's new row, assuming
            // the helper also appends at the end.
            AnalysisHelper.AddModel(model);

            // The full parameter set (allAvailable = true) is stored for the cells, while the
            // columns come from the reduced set in ExtendColumns.
            Parameters.Add(GetParameters(model, true, ExportMode));
            ExtendColumns(model);

            RaisePropertyChanged("Content");
        }

        /// <summary>
        /// Removes the model given
        /// </summary>
        /// <param name="model">model to remove</param>
        public void RemoveModel(AnalysisModel model)
        {
            AnalysisHelper.RemoveModel(model);
            // Parameters is not rebuilt here. It is flagged so that the next Cell call rebuilds it
            // from the remaining models, because row indexes shift after a removal.
            ParametersRequireUpdate = true;

            RaisePropertyChanged("Content");
        }

        /// <summary>
        /// Removes the model given
        /// </summary>
        /// <param name="modelId">model id to remove</param>
        public void RemoveModel(Guid modelId)
        {
            AnalysisHelper.RemoveModel(modelId);
            ParametersRequireUpdate = true;

            RaisePropertyChanged("Content");
        }

        /// <summary>
        /// returns true if the list contains the model
        /// </summary>
        /// <param name="model">model to check</param>
        public bool ContainsModel(AnalysisModel model)
        {
            return AnalysisHelper.ContainsModel(model);
        }

        /// <summary>
        /// returns true if the list contains the model
        /// </summary>
        /// <param name="modelId">model id to check</param>
        public bool ContainsModel(Guid modelId)
        {
            return AnalysisHelper.ContainsModel(modelId);
        }

        /// <summary>
        /// Determines if the passed in model matches any of the models in this adapter.
        /// </summary>
        /// <param name="model">the model to check</param>
        public bool ModelMatches(AnalysisModel model)
        {
            // Models match by OriginalTypeId, the type of analysis, and not by id. This is what
            // groups all models of one analysis type into a single table.
            return AnalysisHelper.ModelCount > 0 && model.OriginalTypeId == AnalysisHelper.Model.OriginalTypeId;
        }

       /// <summary>
       /// Gets the ids of the models in this adapter
       /// </summary>
       public IEnumerable<Guid> GetModelIds()
       {
           return AnalysisHelper.GetModelIds();
       }
       #endregion

       #region Private Methods

        /// <summary>
        /// Initialize ctor
        /// </summary>
        private void Initialize(IAppViewSettings view, AnalysisModel model)
        {
            // The helper must exist before AssignParameterList and GetColumns run, because both
            // read the helper's models.
            AnalysisHelper = new ReportGraphAnalysisHelper(view, model);

            AnalyseVariables = view.PhysicalView as IAnalyseVariables;
            // Parameter values are converted through the physical view. Without one, no parameters
            // can be produced, so construction fails.
            if (AnalyseVariables == null) throw new InvalidCastException("Cannot cast PhysicalView to IAnalyseVariables");

            AssignParameterList(ExportMode);

            if (model != null)
            {
                // Only the first model's StateChanged is subscribed. The model is kept so that
                // Dispose unsubscribes from the same object.
                model.StateChanged += ModelStateChanged;
                SubscribedModel = model;
            }

            // This is a static, application-wide event, so the handler keeps the adapter alive
            // until Dispose removes it.
            ApplicationHelper.VariablesHandler.VariablePreferences.PreferenceChanged += VariablePreferences_PreferenceChanged;

            // must be after ctor and model initialized..
            GetColumns(model);
        }

        protected override void OnViewPropertyChanged(string propertyName)
        {
            // View notifications about other models are dropped. Only a change to this adapter's
            // models marks the parameters as stale and is passed on.
            if (AnalysisHelper.IsPropertyForModel(propertyName))
            {
                ParametersRequireUpdate = true;
                base.OnViewPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Gets the column names for this report
        /// </summary>
        /// <param name="model">the model to use for generating columns for parameters</param>
        private void GetColumns(AnalysisModel model)
        {
            if (model != null)
            {
                IParameterInformationList parameters = GetParameters(model, false, ExportMode);
                if (parameters.Count > 0)
                {
                    // Column names and keys come from the model's reduced parameter set
                    // (allAvailable = false). Cells are then matched to them by key from the full
                    // set.
                    Columns = GetColumns(parameters);
                }
                else
                {
                    Columns = new List<NameAndKey>();
                    // A completed analysis with no parameters still gets one placeholder column.
                    // With an empty key, only parameters whose key is also empty can fill it.
                    Columns.Add(new NameAndKey { Name = "Analysis", Key = string.Empty }); // default
                }
            }
            else
            {
                // With no model there are no columns, so NumColumns is 0 and every Cell call
                // returns an empty string.
                Columns = new List<NameAndKey>();
            }
        }

        /// <summary>
        /// Extends the columns for this adapter with the columns from the model given
        /// </summary>
        /// <param name="model">the model to use for extending columns</param>
        private void ExtendColumns(AnalysisModel model)
        {
            IParameterInformationList parameters = GetParameters(model, false, ExportMode);
            List<NameAndKey> columns = GetColumns(parameters);

            foreach (NameAndKey column in columns)
            {

            }
        }

        /// <summary>
        /// Gets the columns for the report.
        /// </summary>
        /// <param name="parameters">the parameters to use for generating columns</param>
        private List<NameAndKey> GetColumns(IEnumerable<ParameterInformation> parameters)
        {
            List<NameAndKey> retVal = new List<NameAndKey>();

            // this code is a bit funky but we really need to have a listed kept of the names and keys together so that we have
            // the correct column count and we keep the keys in step with their column
            foreach (ParameterInformation parameter in parameters)
            {
                retVal.Add(new NameAndKey { Name = parameter.Name, Key = parameter.Key });
            }
            return retVal;
        }

        /// <summary>
        /// Combine text and units
        /// </summary>
        /// <param name="text">text to display</param>
        /// <param name="units">units to display</param>
        private string CombineTextAndUnits(string text, string units)
        {
            // Units go on a second line of the same header cell. For example, "Onset" and "°C"
            // become "Onset\n°C"; with null or empty units, only the text is returned.
            if (!String.IsNullOrEmpty(units))
            {
                return text + "\n" + units;
            }
            return text;
        }

        /// <summary>
        /// Gets the list of parameters for the report.
        /// </summary>
        /// <param name="model">the model to use for generating columns for parameters</param>
        /// <param name="allAvailable">true if all paramters are to be returned</param>
        /// <param name="exportModes">the required export mode fro the parameter names</param>
        private IParameterInformationList GetParameters(AnalysisModel model, bool allAvailable, ParameterInformationExportMode exportModes)
        {
            if (model != null)
            {
                var wrapper = new GraphAnalysisWrapper(AnalyseVariables, model);
                return wrapper.GetParameters(allAvailable, exportModes);
            }
            // A null model gives an empty list in the requested export mode, not null, so callers
            // can read Count without a check.
            return new ParameterInformationList(exportModes);
        }

        /// <summary>
        /// Updates the parameter list, this calls into the models updating the parameter lists
        /// so only do this, if needed ( like when a model is removed )
        /// </summary>
        /// <param name="exportModes">Requested parameter name view type.</param>
        private void AssignParameterList(ParameterInformationExportMode exportModes)
        {
            // The list is built from scratch so that its indexes line up with the helper's
            // indexer. Null entries from the helper are skipped.
            Parameters = new List<IParameterInformationList>();

            for (int i = 0; i < AnalysisHelper.ModelCount; i++)
            {
                AnalysisModel model = AnalysisHelper[i];
                if (model != null)
                {
                    Parameters.Add(GetParameters(model, true, exportModes));
                }
            }
            // The flag is cleared only after the list is fully rebuilt.
            ParametersRequireUpdate = false;
        }

        /// <summary>
        /// Updates the columns when the analyse'd state has been reached. This causes the models
        /// to generate new columns, etc..
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event args</param>
        private void ModelStateChanged(object sender, AnalysisModelStateChangedEventArgs e)
        {
            // Columns are rebuilt from the first model only when an analysis step completes,
            // because parameters may not exist before then.
            if (e.NewState == AnalysisStepState.Finished)
            {
                GetColumns(AnalysisHelper.Model);

                RaisePropertyChanged("NumColumns");
            }
        }

        /// <summary>
        /// Used to update if a preference has changed.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void VariablePreferences_PreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            ParametersRequireUpdate = true;
        }

        public override void Dispose()
        {
            if (SubscribedModel != null)
            {
                SubscribedModel.StateChanged -= ModelStateChanged;
                SubscribedModel = null;
            }
            ApplicationHelper.VariablesHandler.VariablePreferences.PreferenceChanged -= VariablePreferences_PreferenceChanged;

            base.Dispose();
        }
        #endregion
    }
}
