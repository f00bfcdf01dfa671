/*
 * Static helpers for analysis code: finding zones in a results file by procedure and ramp type,
 * finding finished analysis models through the analysis views of a file's document, and merging
 * one model type from several files into a new results file. Other helpers build cubic splines
 * over two matrix columns, format temperature and heating-rate labels from the user's variable
 * preferences, write model parameters to the trace output, copy a TAMatrix into a new zone and
 * compute R² values. Model lookup runs through TryGetModelGivenId, which the HasAnalysisModel
 * overloads and BuildAnalysisResultsFile call. The name-based matrix wrapping uses getVariable to
 * map column names to user-defined variable ids, creating any that are missing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{
    public class analysisHelper
    {
        /// <summary>
        /// Looks through a results file for the given proc ramp type (works for general, mod, and static) and returns the first match. 
        /// </summary>
        /// <param name="rf"></param>
        /// <param name="procType"></param>
        /// <param name="rampType"></param>
        /// <param name="bFailNonUnique">If true, returns no zone if more than one zone of the same sort exists.</param>
        /// <returns>Null if no zone found.</returns>
        public static IResultsZone FindProcRamp(IResultsFile rf, ProcedureType procType, int rampType, bool bFailNonUnique = false)
        {
            // Each match overwrites rz, so without bFailNonUnique the last matching zone is
            // returned. With bFailNonUnique set, a second match returns null at once.
            IResultsZone rz = null;
            foreach (IResultsZone z in rf) {
                if ((z.ProcedureType == procType) && (z.RampType == rampType)) {
                    if ((rz != null) && bFailNonUnique)
                        return null;
                    rz = z;
                }
            }
            return rz;
        }

        public static bool HasProcRamp(IResultsFile rf, ProcedureType procType, int rampType, bool bFailNonUnique=false)
        {
            // Oscillation procedures ignore rampType and the uniqueness flag: any file with at
            // least one zone counts.
            if (procType == ProcedureType.Oscillation) {
                return rf.Count != 0;
            }
            return FindProcRamp(rf, procType, rampType, bFailNonUnique) != null;
        }

        public static bool HasAnalysisModel(List<IResultsFile> results, Guid modelId)
        {
            // A single file without a finished model of this type makes the result false; an empty
            // list yields true.
            foreach (IResultsFile rf in results) {
                AnalysisModel model;
                if (TryGetModelGivenId(rf, modelId, out model) == false)
                    return false;
            }
            return true;
        }

        private static List<Guid> getAllModelIds(IResultsFile rf)
        {
            IResultsDoc rd = rf.Doc;
            // Ids come only from graph views whose settings are analysis view settings, and they
            // are appended without removing repeats.
            List<IAppViewSettings> viewList = rd.GetViewsOfType((int)AppViewType.Graph);
            List<Guid> result = new List<Guid>();
            foreach (IAppViewSettings iv in viewList) {
                if (iv is IAnalysisAppViewSettings) {
                    result.AddRange((iv as IAnalysisAppViewSettings).ModelIds);
                }
            }
            return result;
        }

        public static bool TryGetModelGivenId(IResultsFile rf, Guid modelDesired, out AnalysisModel model, int index = -1)
        {
            // Guid.Empty means no zone filter. An index of -1, or one at or past rf.Count, leaves
            // it empty so any input zone matches; for example, index 3 on a two-zone file behaves
            // like -1.
            Guid zoneId=System.Guid.Empty;
            // if an index is given, only a model whose input zone is the zone at that index qualifies
            if (index != -1 && rf.Count > index)
                zoneId = rf[index].Id;
            model = null;
            IResultsDoc rd = rf.Doc;
            List<Guid> modelIds = (getAllModelIds(rf));
            foreach (var iter in modelIds) {
                // The document is cast to IAnalysisDoc to fetch each model by id. The first model
                // that has the wanted type id and is Finished wins, and when a zone filter is set
                // it must also use that zone as its input.
                AnalysisModel tempModel = ((IAnalysisDoc)rd).GetAnalysis(iter);
                if (tempModel.TypeId == modelDesired && tempModel.State == AnalysisStepState.Finished && (tempModel.InputZoneId == zoneId || zoneId == Guid.Empty)) 
                {
                    model = tempModel;
                    break;
                }
            }
            return model != null;
        }

        public static bool HasAnalysisModel(IResultsFile rf, Guid modelId, int index = -1)
        {
            AnalysisModel model;
            // The found model is discarded; index follows the same rules as in TryGetModelGivenId.
            return TryGetModelGivenId(rf, modelId, out model, index);
        }

        /// <summary>
        /// Given a list of results files with analysis models attached to them, extract the given
        /// analysis, and clone it into a temp results file created from it.
        /// </summary>
        /// <param name="results"></param>
        /// <param name="modelId"></param>
        /// <param name="procType">Proc type to assign to the new created results file</param>
        /// <param name="rampType">Ramp type to assign to the new results file</param>
        /// <param name="zoneName">Name to assign to the new results file zone.</param>
        /// <returns></returns>
        public static IResultsFile BuildAnalysisResultsFile(List<IResultsFile> results, Guid modelId, ProcedureType procType, int rampType, string zoneName)
        {
            // The new file holds one zone of the requested procedure and ramp type, and every
            // matching model from the input files adds its data to this same zone.
            IResultsFile rfFodder = new AnalysisResultsFile(true, true);
            IResultsZone rzFodder = rfFodder.AddZone(procType);
            rzFodder.RampType = rampType;
            
            foreach (IResultsFile rf in results) {
                AnalysisModel model;
                bool bResult = TryGetModelGivenId(rf, modelId, out model);
                if (bResult) {
                    ((rf.Doc) as IAnalysisDoc).EnsureModelsOfSpecificTypeReconsiled(modelId);
                    model.AddToAnalysisZone(rzFodder, true);
                }
            }
            rzFodder.Name = zoneName;
            return rfFodder;
        }

        /// <summary>
        /// Formats a temperature to a display label string sans variable rounding issues.
        /// </summary>
        /// <param name="temperature"></param>
        /// <returns></returns>
        public static string BuildTemperatureLabel(double temperature)
        {
            // If the application does not expose a variables handler, the label is an empty
            // string. Otherwise the temperature variable formats the value with the current
            // preferences, and its current units are appended in brackets as "value [units]".
            IVariablesApp app = MainApp.App as IVariablesApp;
            if (app != null) {
                IVariablePreferences prefs = app.VariablesHandler.VariablePreferences;
                IVariableDisplay temperatureVariable = app.VariablesHandler.GetVariable(VariableConstants.Temperature);
                string temperatureUnits = temperatureVariable.GetCurrentUnits(prefs);
                string temperatureStr = temperatureVariable.Format(temperature, prefs);
                return string.Format("{0} [{1}]", temperatureStr, temperatureUnits);
            }
            return String.Empty;
        }


        /// <summary>
        /// Formats a heating rate to a display label string sans variable rounding issues.
        /// </summary>
        /// <param name="heatRate"></param>
        /// <returns></returns>
        public static string BuildHeatingRateLabel(double heatRate)
        {
            // Same pattern as BuildTemperatureLabel, using the heating-rate variable; returns an
            // empty string when no variables handler is available.
            IVariablesApp app = MainApp.App as IVariablesApp;
            if (app != null) {
                IVariablePreferences prefs = app.VariablesHandler.VariablePreferences;
                IVariableDisplay heatRateVariable = app.VariablesHandler.GetVariable(VariableConstants.HeatingRate);
                string rateStr = heatRateVariable.Format(heatRate, prefs);
                // The units text follows the user's preferred heating-rate units.
                string rateUnits = heatRateVariable.GetCurrentUnits(prefs);
                return string.Format("{0} [{1}]", rateStr, rateUnits);
            }
            return String.Empty;
        }

        /// <summary>
        /// Interpolate using a cubic spline.
        /// </summary>
        /// <param name="rm">Results matrix to be used</param>
        /// <param name="xId">Guid of the X axis (typically Time)</param>
        /// <param name="yId">Guid of the Y axis (value to wish to interpolate)</param>
        /// <param name="x">The X coordinate at which to interpolate.</param>
        /// <returns></returns>
        public static double quickInterpolate(ResultsMatrix rm, Guid xId, Guid yId, double x)
        {
            // Returns NaN when either column is missing. The spline is rebuilt on every call.
            if (rm.ContainsVariable(xId) && rm.ContainsVariable(yId)) {
                TAMatrix m = new TAMatrix(rm, xId, yId);
                m.RemoveNaN();
                double startx = m[0, 0];
                double endx = m[m.RowCount - 1, 0];
                bool increasing = endx > startx;
                // After sorting by x, any row whose x equals the previous row's x gets its y set
                // to NaN. The second RemoveNaN then leaves one row per x value, the first in
                // sorted order, so the spline gets distinct x values.
                m.Sort(0);
                if (increasing) {
                    for (int i = 1; i < m.RowCount; i++) {
                        if (m[i - 1, 0] == m[i, 0])
                            m[i, 1] = Double.NaN;
                    }
                }
                else {
                    for (int i = 1; i < m.RowCount; i++) {
                        if (m[i - 1, 0] == m[i, 0])
                            m[i, 1] = Double.NaN;
                    }
                }
                m.RemoveNaN();
                CubicSpline cs = new CubicSpline(m, 0, 1);
                return cs.Interpolate(x);
            }
            return Double.NaN;
        }

        /// <summary>
        /// We build the cublic spline in a static method for doing interpolations because it is very
        /// slow to construct it repeatedly within a loop.  It's best to build it once outside the loop
        /// and use it within the loop.
        /// </summary>
        /// <param name="rm"></param>
        /// <param name="xId"></param>
        /// <param name="yId"></param>
        /// <param name="cs"></param>
        /// <returns></returns>
        public static bool BuildInterpolateMatrix(ResultsMatrix rm, Guid xId, Guid yId, out CubicSpline cs)
        {
            cs = null;
            // Unlike quickInterpolate this does not sort. The direction comes from the first and
            // last x after NaN removal, and the data is thinned to a run that is strictly monotone
            // in that direction.
            if (rm.ContainsVariable(xId) && rm.ContainsVariable(yId)) {
                TAMatrix m = new TAMatrix(rm, xId, yId);
                m.RemoveNaN();
                double startx = m[0, 0];
                double endx = m[m.RowCount - 1, 0];
                bool increasing = endx > startx;
                if (increasing) {
                    for (int i = 1; i < m.RowCount; i++) {
                        // j steps back past rows already marked NaN to find the last kept row; row
                        // 0 is always kept. For increasing x = [1, 3, 2, 4], row 2 is dropped
                        // because 3 >= 2, and row 3 is compared with row 1 and kept because 3 < 4,
                        // leaving [1, 3, 4].
                        int j = i-1;
                        while (j > 0 && double.IsNaN(m[j,1]))
                            j--;
                        if (m[j,0] >= m[i,0])
                            m[i,1] = double.NaN;
                    }
                }
                else {
                    for (int i = 1; i < m.RowCount; i++) {
                        int j = i-1;
                        while (j > 0 && double.IsNaN(m[j,1]))
                            j--;
                        // Same rule for decreasing data: a row is dropped unless its x is strictly
                        // below the last kept x.
                        if (m[j,0] <= m[i,0])
                            m[i,1] = double.NaN;
                    }
                }
                m.RemoveNaN();
                // cs is assigned before Succeeded is read, so the caller receives the spline
                // object whether or not it succeeded. It stays null only when a column is missing.
                cs = new CubicSpline(m, 0, 1);
                return cs.Succeeded;
            }
            return false;
        }

        #region Model dumping

        /// <summary>
        /// Print out all model parameter to the trace window.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="visOnly"></param>
        public static void DumpModel(AnalysisModel model, bool visOnly=false)
        {
            Trace.WriteLine("analysisHelper.DumpModel: " + model.Name);
            IVariablePreferences prefs = model.VariablePreferences;
            // Sections are written in a fixed order: inputs, outputs, step limits, then calculated
            // parameters. An exception in any section is caught and traced, and the sections after
            // it are not written.
            try {
                DumpInputParameters(model, visOnly);
                DumpOutputParameters(model, visOnly);
                DumpLimitParameters(model, visOnly);
                DumpAnalysisCalculatedParameter(model, visOnly);
            }
            catch (Exception ex) {
                Trace.WriteLine(" Dump model exception: " + ex.Message);
            }
        }

        public static void DumpInputParameters(AnalysisModel model, bool visOnly = false)
        {
            int maxIp = model.InputParameters.Count;
            Trace.WriteLine("InputParameters ============================");
            // With visOnly set, only parameters whose DefaultLabelVisibility is true are listed;
            // otherwise every input parameter is listed with its index.
            for (int i = 0; i < maxIp; i++) {
                AnalysisParameter ap = model.InputParameters[i];
                if (ap.DefaultLabelVisibility || !visOnly)
                    Trace.WriteLine("    InputParameters[" + i.ToString() + "] = " + formatAnalysisParam(model, ap));
            }
        }

        public static void DumpOutputParameters(AnalysisModel  model, bool visOnly=false)
        {
            int maxOp = model.OutputParameters.Count;
            Trace.WriteLine("OutputParameters ===========================");
            for (int i = 0; i < maxOp; i++) {
                AnalysisParameter ap = model.OutputParameters[i];
                if (ap.DefaultLabelVisibility || !visOnly)
                    Trace.WriteLine("    OutputParameters[" + i.ToString() + "] = " + formatAnalysisParam(model, ap));
            }
        }

        public static void DumpLimitParameters(AnalysisModel model, bool visOnly=false)
        {
            Trace.WriteLine("Step.LimitParameters =======================");
            // Limit parameters come from the model's step, not the model itself, and are listed
            // without indices.
            foreach (AnalysisParameter ap in model.Step.LimitParameters) {
                if (ap.DefaultLabelVisibility || !visOnly)
                    Trace.WriteLine("    Step.LimitParameter: " + formatAnalysisParam(model, ap));
            }

        }

        public static void DumpAnalysisCalculatedParameter(AnalysisModel model, bool visOnly = false)
        {
            int maxAp = model.Parameters.Count;
            Trace.WriteLine("AnalysisCalculatedParameters ===============");
            // Every calculated parameter is written whatever visOnly is, showing its scalar, input
            // status and min/max settings.
            for (int i = 0; i < maxAp; i++) {
                AnalysisCalculatedParameter ap = model.Parameters[i];
                Trace.WriteLine("    AnalysisCalculatedParameter[" + i.ToString() + "] = " + ap.Scalar + " Status: " + ap.InputStatus.ToString());
                Trace.WriteLine("maxSet: " + ap.MaxSet + " max: " + ap.Max + " minSet: " + ap.MinSet + " min: " + ap.Min);
            }
        }

        public static double GetOutputParam(AnalysisModel model, int index)
        {
            // Reads from the step's output list, not model.OutputParameters, so index must lie
            // within 0 to Count − 1 of that list.
            return model.Step.OutputParameters[index].Value;
        }


        private static string formatAnalysisParam(AnalysisModel model, AnalysisParameter ap)
        {
            IVariablePreferences prefs = model.VariablePreferences;
            IVariableDisplay var = ap.Variable;
            string res;

            // Numeric scalars show the raw Value, plus the formatted value and current units when
            // the parameter has a variable. Non-numeric scalars show the scalar itself.
            if (ap.Scalar.IsNumeric)
                res = " Name: " + ap.GetNameText(prefs) + " Vis: " + ap.DefaultLabelVisibility + " Value: " + ap.Value;
            else
                res = " Name: " + ap.GetNameText(prefs) + " Vis: " + ap.DefaultLabelVisibility + " Value: " + ap.Scalar;
            if (var != null) {
                if (ap.Scalar.IsNumeric)
                    res += " Formatted: " + var.Format(ap.Value, prefs) + " " + var.GetCurrentUnits(prefs);
                else
                    res += " Nonnumeric scalar ";

            }
            else
                res += " No variable ";

            res += " scalarVis: " + ap.Scalar.Visible;

            return res;
        }


        #endregion

        #region Non-model

        /// <summary>
        /// Wrap a 2D matrix results file zone
        /// </summary>
        /// <param name="rf"></param>
        /// <param name="zoneName"></param>
        /// <param name="m"></param>
        /// <returns></returns>
        public static IResultsZone WrapMatrixToZone(IResultsFile rf, string zoneName, TAMatrix m)
        {
            // Default names are Column0, Column1 and so on, one per matrix column; each name
            // becomes a user-defined variable through getVariable.
            List<String> names = new List<string>();
            for (int i = 0; i < m.ColumnCount; i++)
                names.Add("Column" + i.ToString());
            return analysisHelper.WrapMatrixToZone(rf, zoneName, m, names);
        }


        public static IResultsZone WrapMatrixToZone(IResultsFile rf, string zoneName, TAMatrix m, List<string> varNames)
        {
            IResultsZone zone = rf.AddZone();
            zone.Name = zoneName;
            ResultsMatrix rm = zone.Matrix;
            // The number of names sets how many columns are copied, so m needs at least that many
            // columns; any extra matrix columns are ignored.
            int maxCol = varNames.Count;
            // All variable additions, point additions and value writes take place inside one
            // transaction on the zone's matrix.
            using (Transaction tx = CalroVex.CommonComponents.General.Transaction.On(rm)) {
                foreach (string nameStr in varNames) {
                    Guid id = getVariable(nameStr);
                    rm.AddVariable(id);
                }
                // Rows are added first and then filled. SetValue takes column then row while m is
                // indexed row then column, and each value is marked FromExperiment.Yes.
                rm.AddPoint(m.RowCount);

                for (int i = 0; i < m.RowCount; i++) {
                    for (int j = 0; j < maxCol; j++)
                        rm.SetValue(j, i, m[i, j], FromExperiment.Yes);
                }
            }
            return zone;
        }

        public static IResultsZone WrapMatrixToZone(IResultsFile rf, string zoneName, TAMatrix m, List<Guid> varIds)
        {
            IResultsZone zone = rf.AddZone();
            zone.Name = zoneName;
            ResultsMatrix rm = zone.Matrix;
            // Works like the name-based overload, but the ids are used as given, without looking
            // up or creating variables.
            int maxCol = varIds.Count;
            using (Transaction tx = CalroVex.CommonComponents.General.Transaction.On(rm)) {
                foreach (Guid id in varIds) {
                    rm.AddVariable(id);
                }
                rm.AddPoint(m.RowCount);

                for (int i = 0; i < m.RowCount; i++) {
                    for (int j = 0; j < maxCol; j++)
                        rm.SetValue(j, i, m[i, j], FromExperiment.Yes);
                }
            }
            return zone;
        }

        static public List<Guid> reflectAnalysisThermalVariableConstants()
        {
            List<Guid> guids = new List<Guid>();
            Type type = typeof(AnalysisThermalVariableConstants);
            // GetFields with no flags returns public fields. Only the static Guid fields are kept,
            // and each one is traced and its value collected.
            System.Reflection.FieldInfo[] infos = type.GetFields();
            foreach (System.Reflection.FieldInfo info in infos) {
                if ((info.FieldType == typeof(System.Guid)) && info.IsStatic) {
                    Trace.WriteLine("Guid: " + info);
                    object res = info.GetValue(null);
                    if (res is Guid) {
                        Guid g = (Guid)res;
                        guids.Add(g);
                    }
                }
            }
            return guids;
        }

        /// <summary>
        /// Used to dump all Var accessening the variables manager
        /// </summary>
        /// <param name="rf"></param>
        /// <param name="zoneName"></param>
        /// <returns></returns>
        static public IResultsZone DumpVariables(IResultsFile rf, string zoneName)
        {
            IResultsZone zone = rf.AddZone();
            zone.Name = zoneName;
            ResultsMatrix rm = zone.Matrix;
            // Adds one double column for each Guid constant and sets the matrix to 5 points; no
            // values are written.
            List<Guid> guids = reflectAnalysisThermalVariableConstants();
            int maxCol = guids.Count;
            using (Transaction tx = CalroVex.CommonComponents.General.Transaction.On(rm)) {
                foreach (Guid id in guids)
                    rm.AddVariable(id, ValueStorageType.Double);
                int pointCount = 5;
                rm.PointCount = pointCount;
            }
            return zone;
        }
        #endregion 

        public static double CalculateRSqr(TAVector ymeas, TAVector ycalc)
        {
            // R² = 1 − SSE/Syy over the pairs where both values are numbers, so ycalc needs at
            // least as many entries as ymeas. For ymeas [1, 2, 3] and ycalc [1, 2, 4], the mean is
            // 2, Syy is 2, SSE is 1 and R² is 0.5. When no pair is usable or all measured values
            // are equal, Syy is 0 and NaN is returned.
            int count = ymeas.Count;
            // The mean uses only the entries that the loop keeps, so NaN entries are left out.
            double mean = Enumerable.Range(0, count).Where(n => !double.IsNaN(ymeas[n]) && !double.IsNaN(ycalc[n])).Select(n => ymeas[n]).DefaultIfEmpty(double.NaN).Average();

            //Calculate square of sum to mean
            double SyySum = 0;

            //Calculate square of error sum
            double SSE = 0;
            for (int ndx = 0; ndx < count; ndx++) {
                if (!double.IsNaN(ymeas[ndx]) && !double.IsNaN(ycalc[ndx])) {
                    double diff = ymeas[ndx] - mean;
                    SyySum += diff * diff;

                    double errDiff = ymeas[ndx] - ycalc[ndx];
                    SSE += errDiff * errDiff;
                }
            }

            return (SyySum > 0) ? 1 - (SSE / SyySum) : double.NaN;
        }

        public static double CalculateRSqr(TAMatrix m, int xInd, int yInd, Polynomial p)
        {
            // Indexing m with one index yields a column here. The polynomial is evaluated by
            // Horner's rule with coefficients stored lowest degree first: for [1, 2, 3] and x = 2,
            // r goes 3, 8, 17, which equals 1 + 2·2 + 3·4.
            TAVector xvals = m[xInd];
            TAVector yvals = m[yInd];
            TAVector ycalc = new TAVector(m.RowCount);
            int maxDeg = p.Coefficients.Count - 1;
            TAVector cof = p.Coefficients;
            for (int row = 0; row < ycalc.Count; row++) {
                int i = maxDeg;
                double x = xvals[row];
                double r = cof[i];
                while (i > 0) r = r * x + cof[--i];
                ycalc[row] = r;
            }
            return CalculateRSqr(yvals, ycalc);
        }

        #region Helpers

        private static Guid getVariable(string nameStr)
        {
            // Returns the id of an existing user-defined variable with this short name. Otherwise
            // it creates an engineering-mode-only double variable and registers it with the
            // manager, so later calls with the same name reuse it.
            VariableCollection col = VariablesManager.Instance.GetVariables(VariableType.UserDefined);
            foreach (Variable v in col) {
                if (v.ShortName == nameStr)
                    return v.Id;
            }
            UserDefinedVariable ud = new UserDefinedVariable(nameStr, "", false, ValueStorageType.Double, false);
            ud.ShortName = nameStr;
            ud.EngineeringModeOnly = true;
            VariablesManager.Instance.AddVariable(ud);
            return ud.Id;
        }

        public static string AnalysisThermalRampTypeString(AnalysisThermalRampType rampType)
        {
            // The resource holds names separated by '|' and indexed by the enum value. A value of
            // 0, a negative value or one past the end falls back to the first entry.
            string r = Resources.AnalysisThermalRampType;
            string[] names = r.Split('|');
            int i = (int)rampType;
            if (i > 0 && i < names.Length)
                return names[i];
            return names[0];
        }

        public static bool IsExothermDown(IResultsFile rf)
        {
            if (rf != null) {
                // Returns false for a null file or when the sample's scalar pool has no
                // IsExothermDown scalar; otherwise it returns the stored flag.
                if ((rf as IHasSample).Sample.ScalarPool.ContainsScalar(ScalarIds.IsExothermDown)) {
                    return (((rf as IHasSample).Sample.ScalarPool)[ScalarIds.IsExothermDown]).GetBool();
                }
            }
            return false;
        }

        public static void MakeMonotonic(TAMatrix m, int xInd)
        {
            // The direction comes from the first and last x, and each row must strictly pass the
            // last kept x. For increasing [1, 3, 2, 4], the 2 is set to NaN while prev stays 3,
            // and RemoveNaN then drops the marked entry, leaving [1, 3, 4].
            double startx = m[0, xInd];
            double endx = m[m.RowCount - 1, xInd];
            if (endx > startx) {
                double prev = m[0, xInd];
                for (int i = 1; i < m.RowCount; i++) {
                    double curr = m[i, xInd];
                    if (prev >= curr)
                        m[i, xInd] = double.NaN;
                    else
                        prev = curr;
                }
            }
            else {
                double prev = m[0, xInd];
                for (int i = 1; i < m.RowCount; i++) {
                    double curr = m[i, xInd];
                    if (prev <= curr)
                        m[i, xInd] = double.NaN;
                    else
                        prev = curr;
                }

            }
            m.RemoveNaN();
        }

        #endregion

    }
}
