/*
 * Builds data-table steps from results zones: for each source zone it picks all-data, linear or
 * cubic-spline resampling over the X range and adds the result as a new zone in that zone's
 * results file. Execute drives the run. It first fixes the X variable and its display units, then
 * fills _allAxesVariableInformation with X followed by every Y variable, and all later calculation
 * and column creation reads that shared list. Steps are added one zone at a time, or else
 * non-empty matrices are averaged into a single step at the last zone. After each step an optional
 * PostDataTableViewsHelper updates the views, and the finished list of step ids is registered with
 * the active document as one data table.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using Trios.DocTabs;
using Trios.Spreadsheet;
using Trios.Properties;
using System.Windows;
using System;

namespace Trios.Graph.DataTableGenerator
{
    /// <summary>
    /// Compose spreadsheet data from matrices and create a spreadsheet.
    /// </summary>
    internal class DataTableHelper
    {
        #region Properties

        /// <summary>
        /// Document used for log records and variable lookup; set once by the constructor.
        /// </summary>
        protected IResultsDoc ResultsDoc { get; set; }

        /// <summary>
        /// X variable resolved by GetXAxisSettings; it formats the start and end points in log
        /// messages, so Execute must set it before CalculateData runs.
        /// </summary>
        private IVariableDisplay _xVariable;

        /// <summary>
        /// Ids in column order, with X first; PostDataTableViewsHelper reads this to add the same
        /// variables to spreadsheet columns.
        /// </summary>
        public List<Guid> AllVariables
        {
            get { return _allAxesVariableInformation.Select(item => item.Id).ToList(); }
        }

        /// <summary>
        /// Optional; when null, new steps are added without any view adjustment.
        /// </summary>
        private PostDataTableViewsHelper ViewsHelper { get; set; }

        /// <summary>
        /// a list of variable information for every axis variable 
        /// to be placed in the final matrix.
        /// </summary>
        private readonly List<DataTableVariable> _allAxesVariableInformation = new List<DataTableVariable>();

        #endregion

        #region Constructor

        /// <summary>
        /// The thermal flag forces linear interpolation in CalculateData even when X is monotonic.
        /// </summary>
        public DataTableHelper(IResultsDoc resultsDoc, bool isThermalResultsFile, 
            PostDataTableViewsHelper viewsHelper = null)
        {
            ResultsDoc = resultsDoc;
            IsThermalResultsFile = isThermalResultsFile;
            ViewsHelper = viewsHelper;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Run the data table.
        /// </summary>
        public List<Guid> Execute(DataTableParameters parameters, IList<ZoneAndFile> zones)
        {
            // Collects the id of every step added; it is returned even when the run stops early.
            var resultsList = new List<Guid>();

            if (parameters != null)
            {
                // Order matters: the X settings and the merged variable list must exist before any
                // zone is calculated, because CalculateData and the interpolators read them.
                GetXAxisSettings(parameters);
                MergeAxesGuids(parameters);
                // Null unless several source zones are to be combined into one averaged step.
                var mergedMatricesForParametersWithSourceZones = InitializeMergeResultsMatrices(parameters);
                var thermal = IsThermalResultsFile;

                try
                {
                    foreach (var zoneAndFile in zones)
                    {
                        var sourceZone = zoneAndFile.Zone;
                        var logMessage = "";
                        var stepCountBefore = resultsList.Count;
                        // The log message is produced with the matrix, so the text matches the
                        // method actually used for this zone.
                        var interPolatedMatrix = CalculateData(parameters, sourceZone, thermal, out logMessage);

                        if (interPolatedMatrix != null)
                        {
                            // Example: with three source zones and OneDataTablePerStep false, no
                            // step is added for the first two; their matrices are kept if they
                            // have points, and at the third zone all kept matrices are averaged
                            // into one step. With one source zone, or per-step mode, each zone
                            // gets its own step.
                            if (parameters.OneDataTablePerStep || parameters.SourceZones.Count == 1)
                                resultsList.Add(AddStepAndFixViews(zoneAndFile, interPolatedMatrix));
                            else
                            {
                                if (mergedMatricesForParametersWithSourceZones != null)
                                {
                                    if (interPolatedMatrix.PointCount > 0)
                                        mergedMatricesForParametersWithSourceZones.Add(interPolatedMatrix);

                                    // The last zone is found by its position in the zones
                                    // argument, so the averaged step is named after and stored in
                                    // the last zone's results file.
                                    if (zones.IndexOf(zoneAndFile) == zones.Count-1)
                                    {
                                        var averagedResultsMatrix = DataTableCalculator.AverageResultsMatrix(mergedMatricesForParametersWithSourceZones,
                                                                                                             _allAxesVariableInformation);
                                        resultsList.Add(AddStepAndFixViews(zoneAndFile, averagedResultsMatrix));
                                    }
                                }
                            }

                            // A log record is written only when this zone added a step, so the
                            // record is attached to that new step.
                            if (resultsList.Count > stepCountBefore)
                                AddResultsLogRecord(logMessage, zoneAndFile.ResultsFile);
                        }
                    }

                    // The data table is registered only once, with every step id, and only if at
                    // least one step exists.
                    if (resultsList.Count > 0)
                        AddDataTableToDoc(parameters, resultsList);
                }
                catch (OutOfMemoryException ex)
                {
                    // A calculation too large for memory ends the loop with a warning instead of a
                    // dialog; steps already added stay in the file and in the returned list.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning,
                        14520,
                        Resources.NumberIsTooLarge,
                        ex);
                }
            }

            return resultsList;
        }

        /// <summary>
        /// Returns a list only in merge mode; Execute uses null to mean each zone is added
        /// separately.
        /// </summary>
        private static List<ResultsMatrix> InitializeMergeResultsMatrices(DataTableParameters parameters)
        {
            List<ResultsMatrix> mergedMatricesForParametersWithSourceZones = null;

            if (parameters.SourceZones.Count > 1 && !parameters.OneDataTablePerStep)
                mergedMatricesForParametersWithSourceZones = new List<ResultsMatrix>();

            return mergedMatricesForParametersWithSourceZones;
        }

        private ResultsMatrix CalculateData(DataTableParameters parameters, IResultsZone currentZone, 
                                            bool isThermal, out string logMessage)
        {
            ResultsMatrix interPolatedMatrix;
            // The start and end are formatted only for the log text; the calculation uses the raw
            // parameter values.
            var start = XVariable.Format(parameters.StartPoint, ApplicationHelper.VariablePreferences, null, true);
            var end = XVariable.Format(parameters.EndPoint, ApplicationHelper.VariablePreferences, null, true);
            // Monotonicity is checked for every zone, but it only matters on the interpolation
            // branches.
            var xGuidMonotonic = IsMonotonicInX(parameters, currentZone);

            // All-data mode keeps the measured points inside the range; otherwise the data is
            // resampled, and cubic spline is used only for non-thermal files whose X data is
            // monotonic.
            if (parameters.AllData)
            {
                interPolatedMatrix = CalculateAllData(parameters, currentZone.Matrix);
                logMessage = string.Format(Resources.GraphDataTableHelper_AllData_logmessage,
                                            start, end, XAxisUnit);
            }
            else
            {
                if (isThermal || !xGuidMonotonic)
                {
                    interPolatedMatrix = CalculateSplineOrLinear(parameters, currentZone.Matrix, false);  // do linear interpolation for the data
                    logMessage = string.Format(Resources.
                                                    GraphDataTableHelper_Interval_Logmessage,
                                                    start, end, parameters.IncrementBy, XAxisUnit);
                }
                else
                {
                    interPolatedMatrix = CalculateSplineOrLinear(parameters, currentZone.Matrix, true); //do cubic spline for the data because the data is monotonic
                    logMessage = string.Format(Resources.
                                                GraphDataTableHelper_Interval_Logmessage,
                                                start, end, parameters.IncrementBy, XAxisUnit);
                }
            }

            return interPolatedMatrix;
        }

        /// <summary>
        /// Wraps the zone's matrix with the X variable as both columns so the monotonic test runs
        /// on X alone.
        /// </summary>
        private bool IsMonotonicInX(DataTableParameters parameters, IResultsZone currentZone)
        {
            Guid xVariable = parameters.XInformation.VariableId;
            var xData = new TAMatrix(currentZone.Matrix, xVariable, xVariable);
            var result = xData.IsMonotonic(0);
            return result;
        }
        #endregion

        /// <summary>
        /// The record is filed under the last entry in the file's zone-name list.
        /// </summary>
        private void AddResultsLogRecord(string logMessage, IResultsFile resultsFile)
        {
            ResultsDoc.AddResultsLogRecord(ResultsLogItemType.General,
                                           14521,
                                           logMessage,
                                           resultsFile.ZoneNames[resultsFile.ZoneNames.Count - 1]);
        }

        /// <summary>
        /// Adds the step, then lets the views helper bring spreadsheet columns and graph views up
        /// to date for it.
        /// </summary>
        private Guid AddStepAndFixViews(ZoneAndFile sourceZone, ResultsMatrix matrix)
        {
            Guid newZoneId = AddStepToDoc(sourceZone.ResultsFile, sourceZone.Zone, matrix);

            if (ViewsHelper != null)
                ViewsHelper.FixDataTableViews(newZoneId, this);

            return newZoneId; //in the interest of speed, add one step at a time instead of doing a
            //bulk edit at the end
        }

        /// <summary>
        /// Add a new step holding the matrix to the results file
        /// </summary>
        /// <param name="sourceZone">Initial zone before processing was done</param>
        /// <param name="interPolatedMatrix">Final matrix to be added</param>
        private Guid AddStepToDoc(IResultsFile resultsFile, IResultsZone sourceZone, ResultsMatrix interPolatedMatrix)
        {
            // The whole zone creation, including its columns and values, happens inside one
            // transaction on the results file.
            using (Transaction.On(resultsFile))
            {
                int pointCount = interPolatedMatrix.PointCount;
                // The new zone copies procedure and ramp type from its source zone, and it can be
                // deleted by the user.
                IResultsZone newZone = resultsFile.AddZone(sourceZone.ProcedureType);
                newZone.RampType = sourceZone.RampType;
                newZone.CanDelete = true;
                // Columns are created in _allAxesVariableInformation order, so every data-table
                // step has the same column layout.
                FixZoneVariables(newZone);
                newZone.Name = GetZoneNameForTab(resultsFile, sourceZone);

                // An empty result still yields a step with columns but no points.
                if (pointCount > 0)
                {
                    newZone.Matrix.AddPoint(pointCount);

                    //now add the values to each column in the matrix
                    for (var variable = 0; variable < newZone.Matrix.VariableCount; variable++)
                    {
                        Guid varGuid = newZone.Matrix.GetVariable(variable);

                        // Columns that the calculated matrix lacks are left without values.
                        if (interPolatedMatrix.ContainsVariable(varGuid))
                        {
                            //add the values
                            var vals = interPolatedMatrix.GetDoubles(varGuid, 0, pointCount, false);
                            newZone.Matrix.SetValues(variable, 0, pointCount, vals, FromExperiment.False);
                        }
                    }
                }

                return newZone.Id;
            }
        }

        /// <summary>
        /// Keeps the source points whose X lies between the start and end points, limited to the
        /// axis variables.
        /// </summary>
        private ResultsMatrix CalculateAllData(DataTableParameters parameters, ResultsMatrix matrix)
        {
            ResultsMatrix interPolatedMatrix = null;
            List<double> values = DataTableCalculator.GetXValues(parameters.StartPoint,
                                                                 parameters.EndPoint,
                                                                 matrix,
                                                                 _allAxesVariableInformation.Select(item => item.Id).ToList());

            if (values.Count > 0)
                interPolatedMatrix = DataTableCalculator.AllDataWithinRange(matrix,
                                                                            _allAxesVariableInformation, 
                                                                            values, 
                                                                            parameters.ValidDataPoints);

            // An empty ResultsMatrix is returned instead of null when no X value falls in the
            // range, so callers can test PointCount.
            return interPolatedMatrix ?? new ResultsMatrix();
        }

        /// <summary>
        /// Calculate linear or spline version of the matrix
        /// </summary>
        private ResultsMatrix CalculateSplineOrLinear(DataTableParameters parameters, ResultsMatrix matrix,
                                                      bool isSpline)
        {
            ResultsMatrix interPolatedMatrix = null;

            // Increment mode spaces X values by a fixed step, and decade mode places a set number
            // per decade; a non-positive setting in either mode falls back to all data in range.
            if (parameters.UseIncrementBy)
            {
                if (parameters.IncrementBy <= 0)
                    interPolatedMatrix = CalculateAllData(parameters, matrix);
                else
                {
                    //get all values in range of interpolation
                    List<double> values = DataTableCalculator.GetXValues(parameters.StartPoint,
                                                                         parameters.EndPoint,
                                                                         parameters.IncrementBy);

                    if (values.Count > 0)
                    {
                        if (isSpline)   //calculate the datatable via cubic spline
                            interPolatedMatrix = DataTableCalculator.CubicSplineInterpolate(matrix,
                                                                                            _allAxesVariableInformation,
                                                                                            values,
                                                                                            parameters.ValidDataPoints);

                        else //calculate the datatable via linear spline
                            interPolatedMatrix = DataTableCalculator.LinearInterpolate(matrix,
                                                                                       _allAxesVariableInformation,
                                                                                       values,
                                                                                       parameters.ValidDataPoints);
                    }
                }
            }
            else
            {
                if (!(parameters.PointsPerDecade > 0))
                    interPolatedMatrix = CalculateAllData(parameters, matrix);
                else
                {
                    //get all x values in the range of interpolation
                    List<double> values = DataTableCalculator.GetXValues(parameters.StartPoint,  
                                                                         parameters.EndPoint,
                                                                         parameters.PointsPerDecade,
                                                                         _allAxesVariableInformation[0].ValueHelper,
                                                                         isSpline);

                    if (values.Count > 0)
                    {
                        if (isSpline)   //calculate the datatable via cubic spline
                            interPolatedMatrix = DataTableCalculator.CubicSplineInterpolate(matrix,
                                                                                            _allAxesVariableInformation,
                                                                                            values,
                                                                                            parameters.ValidDataPoints);

                        else //calculate the datatable via linear spline
                            interPolatedMatrix = DataTableCalculator.LinearInterpolate(matrix,
                                                                                       _allAxesVariableInformation,
                                                                                       values,
                                                                                       parameters.ValidDataPoints);
                    }
                }
            }

            return interPolatedMatrix ?? new ResultsMatrix();
        }

        /// <summary>
        /// Counts up until the name is not yet used in the file. Example: if "&lt;DataTable&gt; 1 -
        /// Cure" already exists, the zone is named "&lt;DataTable&gt; 2 - Cure".
        /// </summary>
        private string GetZoneNameForTab(IResultsFile resultsFile, IResultsZone sourceZone)
        {
            int num = 1;
            bool isUnique = true;
            List<string> zoneNames = resultsFile.ZoneNames;
            string name = string.Empty;

            // The loop stops as soon as a name missing from zoneNames is found.
            while (isUnique)
            {
                name = string.Format("{0} {1} - {2}", Resources.DataTable, num, sourceZone.Name);

                if (!zoneNames.Contains(name))
                    isUnique = false;
                else
                    num++;
            }

            return name;
        }

        /// <summary>
        /// Adds one column per axis variable, in merged order.
        /// </summary>
        private void FixZoneVariables(IResultsZone zone)
        {
            //add variables to zone
            foreach (DataTableVariable axisVar in _allAxesVariableInformation)
                zone.Matrix.AddVariable(axisVar.Id);
        }

        /// <summary>
        /// Sets both _xVariable and XAxisUnit, which the log messages in CalculateData need.
        /// </summary>
        private void GetXAxisSettings(DataTableParameters parameters)
        {
            Guid xVariableId = FixXVariableIfDual(parameters.XInformation.VariableId);
            _xVariable = GetVariable(xVariableId);
            XAxisUnit = GetXAxisUnits(_xVariable, parameters);
        }

        /// <summary>
        /// Applies the user's X1 axis overrides to a one-item display collection, then reads the
        /// units of that overridden variable under the current preferences.
        /// </summary>
        private static string GetXAxisUnits(IVariableDisplay xVariable, DataTableParameters parameters)
        {
            var displayedVariables = new VariableDisplayCollection { xVariable };
            var xAxisOverrides = new AxisVariableOverrides(true) { AxisName = "X1" };
            xAxisOverrides.MakeVariableOverride(displayedVariables,
                ApplicationHelper.VariablePreferences,
                parameters.XAxisOverrides);
            return xAxisOverrides.GetDisplayedVariableWithOverride(0)
                .GetCurrentUnits(ApplicationHelper.VariablePreferences, null);
        }

        /// <summary>
        /// Combined time/temperature axis choices are reduced to a single variable: elapsed seconds
        /// for time-first and temperature for temperature-first. Other ids pass through unchanged.
        /// </summary>
        private static Guid FixXVariableIfDual(Guid variableId)
        {
            if (variableId == VariableConstants.TimeAndTemperature)
                variableId = VariableConstants.ExperimentTimeSeconds;
            else if (variableId == VariableConstants.TemperatureAndTime)
                variableId = VariableConstants.Temperature;
            return variableId;
        }

        /// <summary>
        /// Go through each axis to find out every variable that is used 
        /// to make all the things have an equal column amount/order, etc.
        /// </summary>
        private void MergeAxesGuids(DataTableParameters parameters)
        {
            //make sure the container is empty
            _allAxesVariableInformation.Clear();

            // X goes in first; other code depends on index 0 being the X variable.
            _allAxesVariableInformation.Add(new DataTableVariable(parameters.XInformation));

            foreach (AxisVariableAndScale information in parameters.YInformation)
                _allAxesVariableInformation.Add(new DataTableVariable(information));
        }

        private void AddDataTableToDoc(DataTableParameters parameters, List<Guid> zoneIds)
        {
            // Registers the table on the application's active document rather than on ResultsDoc;
            // if the active document is not a ResultsDoc, nothing is registered.
            ResultsDoc doc = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;
            doc?.AddDataTable(parameters, zoneIds);
        }

        private IVariableDisplay GetVariable(Guid variableId)
        {
            // The document's own handler is preferred, and the global manager is used only when
            // the document has none.
            if (ResultsDoc.VariablesHandler != null)
                return ResultsDoc.VariablesHandler.GetVariable(variableId);

            return VariablesManager.Instance.FindVariable(variableId);
        }

        /// <summary>
        /// Units of the X axis after overrides; used in every log message.
        /// </summary>
        private string XAxisUnit { get; set; }

        public IVariableDisplay XVariable
        {
            get { return _xVariable; }
        }
        private bool IsThermalResultsFile { get; set; }
    }

    /// <summary>
    /// Pairs a source zone with the results file that receives its step and log record.
    /// </summary>
    public class ZoneAndFile
    {
        public IResultsZone Zone { get; set; }
        public ResultsMatrix OriginalResultsMatrix { get; set; }
        public IResultsFile ResultsFile { get; set; }

        /// <summary>
        /// Each of the three properties must be non-null here, because all of them are
        /// dereferenced.
        /// </summary>
        public override string ToString() //for logging purposes only
        {
            return
                "Zone=" + Zone.Id.ToString() +
                ", OriginalResultsMatrix=" + OriginalResultsMatrix.Id.ToString() +
                ", ResultsFile=" + ResultsFile.Id.ToString();
        }
    }

    /// <summary>
    /// Encapsulates value helper related to a graph axis along with the variable guid
    /// </summary>
    public class DataTableVariable
    {
        public Guid Id { get; set; }
        public IAxisValues ValueHelper { get; set; }

        /// <summary>
        /// A new object is built on each access from the current Id and ValueHelper, so changes to
        /// it do not flow back.
        /// </summary>
        public AxisVariableAndScale VariableAndScale =>
                           new AxisVariableAndScale
                           {
                               VariableId = Id,
                               ScaleType = ValueHelper.ScaleType,
                               LogBase = ValueHelper.LogBase
                           };

        /// <summary>
        /// Empty id with default axis values.
        /// </summary>
        public DataTableVariable()
        {
            Id = Guid.Empty;
            ValueHelper = new AxisValues();
        }

        /// <summary>
        /// The scale type and log base carry over into the value helper that the interpolators use
        /// for spacing.
        /// </summary>
        public DataTableVariable(AxisVariableAndScale variableAndScale)
        {
            Id = variableAndScale.VariableId;
            ValueHelper = new AxisValues(variableAndScale.ScaleType, variableAndScale.LogBase);
        }

        public override string ToString()//for logging purposes only
        {
            return "Id = " + Id.ToString() + ", Log=" + ValueHelper.LogScale.ToString()
                                           + ", Abs=" + ValueHelper.AbsoluteScale.ToString();
        }
    }
}
