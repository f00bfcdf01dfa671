/*
 * Gathers the x variable and the y variables for a data table from graph view settings. The
 * constructor requires settings, casts their data procedure settings, and resolves the x variable,
 * its value helper and its displayed unit at once. The y variables are filled only when
 * InitializeVariableIds runs, which then writes the x and y information into the
 * DataTableParameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace Trios.Graph.DataTableGenerator
{
    internal class DataTableVariablesHelper
    {
        #region Data Members

        private IVariableDisplay xVariable;
        /// <summary>
        /// Replaced in GetXAxisSettings during construction.
        /// </summary>
        private DataTableVariable xAxisVariableInformation = new DataTableVariable();
        /// <summary>
        /// Cleared and refilled on each InitializeVariableIds call, so repeated calls do not
        /// accumulate entries.
        /// </summary>
        private readonly List<DataTableVariable> yAxesVariableInformation = new List<DataTableVariable>();

        #endregion Data Members

        #region Properties

        protected IResultsDoc ResultsDoc { get; set; }

        protected GraphViewSettings GraphSettings { get; private set; }
        protected Trios.Graph.GraphDataProcedureSettings DataProcedureSettings { get; set; }

        /// <summary>
        /// Builds a new list of ids on every get, in insertion order.
        /// </summary>
        public List<Guid> YAxesVariables
        {
            get { return yAxesVariableInformation.Select(item => item.Id).ToList(); }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// resultsDoc is not checked, but construction reads ResultsDoc.VariablesHandler through
        /// GetVariable, so it must not be null.
        /// </summary>
        public DataTableVariablesHelper(IResultsDoc resultsDoc, GraphViewSettings graphSettings)
        {
            CalroVex.CommonComponents.General.CheckParameter.ForNull(graphSettings, "The graphSettings must be specified");
            ResultsDoc = resultsDoc;

            InitializeGraphSettings(graphSettings);
        }

        private void InitializeGraphSettings(GraphViewSettings graphSettings)
        {
            GraphSettings = graphSettings;
            DataProcedureSettings = GraphSettings.DataProcedureSettings as Trios.Graph.GraphDataProcedureSettings;
            CalroVex.CommonComponents.General.CheckParameter.ForAsFailure(DataProcedureSettings, "The settings do not contains GraphDataProcedureSettings");

            GetXAxisSettings();
        }

        #endregion Constructor

        #region Variable Information

        public string XAxisUnit { get; set; }

        public IVariableDisplay XVariable
        {
            get { return xVariable; }
        }

        /// <summary>
        /// The y list is filled before parameters are set. Its duplicate check against the x id
        /// relies on the x variable resolved in the constructor.
        /// </summary>
        public void InitializeVariableIds(CalroVex.CommonComponents.ApplicationSupport.Results.DataTableParameters parameters, IList<ZoneAndFile> zones)
        {
            FillYAxesVariables(parameters.IncludeTimeAndTemp, zones);
            parameters.XInformation = xAxisVariableInformation.VariableAndScale;
            parameters.XAxisOverrides = DataProcedureSettings.AxisSettings[0].Overrides;
            parameters.YInformation = yAxesVariableInformation.Select(entry => entry.VariableAndScale).ToList();
        }

        private void GetXAxisSettings()
        {
            List<IAxisValues> axisValueHelper;
            List<Guid> axesGuids = DataProcedureSettings.GetDisplayedXVariables(out axisValueHelper);
            // Only the first displayed x variable is used, and a combined time/temperature id is
            // reduced to a single variable.
            Guid variableId = FixXVariableIfDual(axesGuids[0]);
            xAxisVariableInformation = new DataTableVariable
            {
                Id = variableId,
                ValueHelper = axisValueHelper[0]
            };
            xVariable = GetVariable(xAxisVariableInformation.Id);
            XAxisUnit = GetXAxisUnits(xVariable, GraphSettings);
        }

        private static string GetXAxisUnits(IVariableDisplay xVariable, GraphViewSettings viewSettings)
        {
            VariableDisplayCollection variables = new VariableDisplayCollection { xVariable };
            AxisVariableOverrides xAxSettings = new AxisVariableOverrides(true) { AxisName = "X1" };
            // The unit comes from the variable after the first axis's overrides are applied.
            xAxSettings.MakeVariableOverride(variables, ApplicationHelper.VariablePreferences, viewSettings.AxisSettings[0]);
            return xAxSettings.GetDisplayedVariableWithOverride(0).GetCurrentUnits(ApplicationHelper.VariablePreferences, null);
        }

        private static Guid FixXVariableIfDual(Guid variableId)
        {
            if (variableId == VariableConstants.TimeAndTemperature)
            {
                variableId = VariableConstants.ExperimentTimeSeconds;
            }
            else if (variableId == VariableConstants.TemperatureAndTime)
            {
                variableId = VariableConstants.Temperature;
            }

            return variableId;
        }

        private void FillYAxesVariables(bool addTimeAndTemp, IList<ZoneAndFile> zones)
        {
            GetYAxesVariables(addTimeAndTemp);
            // Only the first zone's original matrix is consulted.
            if (zones.Count > 0) // In case of zone selection we have to remove the variables not contained in the results matrix (e.g. When exporting the Specific graph view - Viscosity and Step results)
            {
                var nonExistedVariables = yAxesVariableInformation.Where(rv => !zones[0].OriginalResultsMatrix.ContainsVariable(rv.Id));
                // Materialized before removing, because removing from the list while the lazy
                // query still enumerates it would throw.
                List<DataTableVariable> tmpList = nonExistedVariables.ToList();
                foreach (var v in tmpList)
                {
                    yAxesVariableInformation.Remove(v);
                }
            }
        }

        private void GetYAxesVariables(bool addTimeAndTemp)
        {
            yAxesVariableInformation.Clear();
            List<IAxisValues> axisValueHelper;
            List<Guid> axesGuids = DataProcedureSettings.GetDisplayedYVariables(out axisValueHelper);

            for (int i = 0; i < axesGuids.Count; i++)
            {
                AddYAxisVariableToList(axesGuids[i], axisValueHelper[i]);
            }

            if (addTimeAndTemp)
            {
                // Time and temperature get default AxisValues and are skipped when already listed
                // or used as x.
                AddYAxisVariableToList(VariableConstants.ExperimentTimeSeconds, new AxisValues());
                AddYAxisVariableToList(VariableConstants.Temperature, new AxisValues());
            }
        }

        private void AddYAxisVariableToList(Guid guidToAdd, IAxisValues valueHelper)
        {
            // Rejects duplicates and the x variable, so the x column never repeats as a y column.
            if (!YVariablesContains(guidToAdd) && xAxisVariableInformation.Id != guidToAdd)
            {
                yAxesVariableInformation.Add(new DataTableVariable { Id = guidToAdd, ValueHelper = valueHelper });
            }
        }

        private bool YVariablesContains(Guid guid)
        {
            return yAxesVariableInformation.Any(item => item.Id == guid);
        }

        #endregion Variable Information

        #region Helper Functions

        /// <summary>
        /// Falls back to the global VariablesManager when the document has no variables handler.
        /// </summary>
        private IVariableDisplay GetVariable(Guid variableId)
        {
            if (ResultsDoc.VariablesHandler != null)
            {
                return ResultsDoc.VariablesHandler.GetVariable(variableId);
            }

            return VariablesManager.Instance.FindVariable(variableId);
        }

        #endregion Helper Functions
    }
}
