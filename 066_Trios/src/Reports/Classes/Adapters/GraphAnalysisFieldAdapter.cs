using System;

using Trios.DocTabs;
using Trios.Graph;
using Trios.Properties;
using Trios.Reports.Classes.Helpers;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Classes.Wrappers;
using Trios.Reports.Enums;

using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace Trios.Reports.Classes.Adapters
{
    /// <summary>
    /// Adapter to extract the stats from the current analysis
    /// </summary>
    internal class GraphAnalysisFieldAdapter : FieldAdapter
    {
        #region Private members
        private const ParameterInformationExportMode ExportMode = ParameterInformationExportMode.Json;

        private ReportGraphAnalysisHelper AnalysisHelper { get; set; }
        #endregion

        #region Ctor
        public GraphAnalysisFieldAdapter(ViewInformation viewInformation, AnalysisModel model, long valueIndex, Guid valueId) : base(viewInformation, string.Empty, model.Id, valueIndex, valueId, ElementType.Analysis)
        {
            CheckParameter.ForNull(viewInformation.View, "Caller passed bad argument. The view must not be null");

            AnalysisHelper = new ReportGraphAnalysisHelper(viewInformation.View, model);

            ApplicationHelper.VariablesHandler.VariablePreferences.PreferenceChanged += VariablePreferences_PreferenceChanged;

            // must be defined after CTOR is complete
            AssignParameters(ExportMode);
        }
        #endregion

        #region Overrides using FieldAdapter
        /// <summary>
        /// Get parameter value - just returns the value at [row, column] if row/column are in range
        /// indexes are 0 based
        /// </summary>
        /// <param name="row">specified row</param>
        /// <param name="column">specified column</param>
        /// <returns>text for this cell</returns>
        public override string Cell(int row, int column)
        {
            string retVal;

            // A field has two columns: 0 is the parameter name and 1 is its value. Any other
            // column gives an empty string.
            if (column < 0 || column >= 2)
            {
                retVal = string.Empty;
            }
            else if (ValueIndex < 0 && ValueId == Guid.Empty)
            {
                retVal = Resources.DataMissing;
            }
            else if (ValueIndex >= 0 && ValueIndex < Parameters.Count)
            {
                // ValueIndex is a long checked against Count before it is cast, so the int cast
                // cannot go out of range here.
                if (column == 0)
                {
                    retVal = Parameters[(int)ValueIndex].Name;
                }
                else
                {
                    retVal = GraphAnalysisWrapper.GetValueFromNameAndValue(Parameters[(int)ValueIndex].Value);
                }
            }
            else
            {
                retVal = string.Empty;
            }
            return retVal;

        }

        protected override void OnViewPropertyChanged(string propertyName)
        {
            if (AnalysisHelper.IsPropertyForModel(propertyName))
            {
                // Unlike the table adapter, this rebuilds its parameters at once instead of
                // marking them stale, so the field is current before listeners are told.
                AssignParameters(ExportMode);
                base.OnViewPropertyChanged(propertyName);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Used to update if a preference has changed.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void VariablePreferences_PreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            // A unit preference change rebuilds the parameters straight away, so the displayed
            // values pick up the new units.
            AssignParameters(ExportMode);
        }

        /// <summary>
        /// Gets the list of parameters for the report.
        /// </summary>
        /// <param name="exportModes">Enum flags for simple, extended, and JSON keys.</param>
        protected void AssignParameters(ParameterInformationExportMode exportModes)
        {
            // This is called from the constructor, so it must not depend on state that is set
            // after the base constructor has run.
            var wrapper = new GraphAnalysisWrapper((IAppViewSettings)AnalysisHelper.GraphSettings, AnalysisHelper.Model);
            Parameters = wrapper.GetParameters(true, exportModes);
        }

        public override void Dispose()
        {
            ApplicationHelper.VariablesHandler.VariablePreferences.PreferenceChanged -= VariablePreferences_PreferenceChanged;
            base.Dispose();
        }
        #endregion
    }
}
