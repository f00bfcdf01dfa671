using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Models
{
    /// <summary>
    /// A simple class to encapsulate the Linear Transform instances for the X and Y axes.
    /// </summary>
    public class LinearTransformParameters
    {
        /// <summary>
        /// This is the default value for subtraction (0).
        /// </summary>
        public const double DefaultSubtractValue = 0;
        /// <summary>
        /// This is the default value for multiplification or division (1).
        /// </summary>
        public const double DefaultMultiplierOrDivisor = 1;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LinearTransformParameters()
        {

        }

        /// <summary>
        /// The first subtract value.
        /// </summary>
        public double SubtractValue1 { get; set; }
        /// <summary>
        /// The second subtract value.
        /// </summary>
        public double SubtractValue2 { get; set; }
        /// <summary>
        /// The multiplier.
        /// </summary>
        public double Multiplier { get; set; }
        /// <summary>
        /// The divisor.
        /// </summary>
        public double Divisor { get; set; }
        /// <summary>
        /// Determines whether this is for the X axis (as opposed to the Y axis).
        /// </summary>
        public bool IsXAxis { get; set; }

        /// <summary>
        /// Determines whether all values (subtract multipliers and divisors) are valid.
        /// </summary>
        public bool AllValid
        {
            get
            {
                // Zero divisors are rejected through DoubleRange.IsValueZero, so values close
                // enough to zero for that test count as invalid as well.
                return !double.IsNaN(SubtractValue1) && !double.IsNaN(SubtractValue2) && !double.IsNaN(Multiplier) && !double.IsNaN(Divisor) &&
                       !DoubleRange.IsValueZero(Divisor);
            }
        }

        /// <summary>
        /// Converts the LinearTransformParameters to a List of doubles.  This is used to store the parameters in Analysis Param files.
        /// </summary>
        /// <returns></returns>
        public List<double> GetValues()
        {
            // The order here, subtract 1, subtract 2, multiplier, divisor, is the stored file
            // order and must match SetValues and GetDefaultValues.
            return new List<double>() { SubtractValue1, SubtractValue2, Multiplier, Divisor };
        }

        /// <summary>
        /// Converts a List of doubles to LinearTransformParameters.  This is used to recall settings from an Analysis Param file.
        /// </summary>
        /// <param name="values"></param>
        public void SetValues(List<double> values)
        {
            if (values != null)
            {
                // A null or short list leaves every current value unchanged rather than filling
                // part of them.
                if (values.Count >= 4)
                {
                    SubtractValue1 = values[0];
                    SubtractValue2 = values[1];
                    Multiplier = values[2];
                    Divisor = values[3];
                }
            }
        }

        /// <summary>
        /// Returns a List of doubles with default values.
        /// </summary>
        /// <returns></returns>
        public static List<double> GetDefaultValues()
        {
            // Defaults make the transform the identity: (x − 0) × 1 / 1 − 0 = x.
            return new List<double>() { DefaultSubtractValue, DefaultSubtractValue, DefaultMultiplierOrDivisor, DefaultMultiplierOrDivisor };
        }

        /// <summary>
        /// This function is the crux of the Linear Transform calculation.  It calculates y = (raw-k1)*m/(d) - k2.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public double Calculate(double value)
        {
            if (!DoubleRange.IsValueZero(Divisor))
            {
                // Worked example: with value 10, SubtractValue1 2, Multiplier 3, Divisor 4 and
                // SubtractValue2 1, the result is (10 − 2) × 3 / 4 − 1 = 5.
                return (value - SubtractValue1) * Multiplier / Divisor - SubtractValue2;
            }

            // A zero divisor gives NaN for every point instead of an infinity or an exception.
            return double.NaN;
        }
    }

    /// <summary>
    /// A simple class to encapsulate the Baseline Subtraction settings.
    /// </summary>
    public class BaselineSubtractionParameters
    {
        /// <summary>
        /// Built once on the first CreateBaselineMatrices call with a baseline file present, then
        /// returned as is on later calls, whatever variables are passed.
        /// </summary>
        private List<AnalysisMatrix> _baselineMatrices;
        private List<DoubleRange> _baselineRanges;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BaselineSubtractionParameters()
        {
            BaseVariableType = BaselineSubtractionBaseVariableType.Temperature;
            DoAdd = false;
            DoMatchNameAndUnits = true;
            DoLimitToReferenceRange = false;
            SelectedBaselineVariableIds = new List<Guid>();
            SelectedActiveVariableIds = new List<Guid>();
            EquivalentVariableIds = new List<Guid>();
        }

        /// <summary>
        /// The Baseline results file.
        /// </summary>
        public IResultsFile BaseLine { get; set; }

        /// <summary>
        /// The selected baseline variable IDs.
        /// </summary>
        public List<Guid> SelectedBaselineVariableIds { get; set; }

        /// <summary>
        /// The active variables IDs (used to determine whether the variable IDs are valid for a specific file).
        /// </summary>
        public List<Guid> SelectedActiveVariableIds { get; set; }

        /// <summary>
        /// Equivalent variable IDs (used if the match name/units checkbox is deselected).
        /// </summary>
        public List<Guid> EquivalentVariableIds { get; set; }

        /// <summary>
        /// The selected base variable type (temperature or time).
        /// </summary>
        public BaselineSubtractionBaseVariableType BaseVariableType { get; set; }

        /// <summary>
        /// The base variable ID.
        /// </summary>
        public Guid BaseVariable { get; set; }

        /// <summary>
        /// A read-only property that gets the actual base variable (as opposed to the type).
        /// </summary>
        public Guid ActualBaseVariable
        {
            get
            {
                if (BaseVariableType == BaselineSubtractionBaseVariableType.Time)
                {
                    return VariableConstants.ExperimentTimeSeconds;
                }

                return VariableConstants.Temperature;
            }
        }

        /// <summary>
        /// Whether Baseline and Active data should be added (so they cancel).
        /// </summary>
        public bool DoAdd { get; set; }

        /// <summary>
        /// Whether the names and units should be matched.
        /// </summary>
        public bool DoMatchNameAndUnits { get; set; }

        /// <summary>
        /// Whether the range should be limited to reference range.
        /// </summary>
        public bool DoLimitToReferenceRange { get; set; }

        /// <summary>
        /// Gets the variables to process in the active matrix/file.
        /// </summary>
        /// <param name="availableVariables"></param>
        /// <param name="preferences"></param>
        public void GetVariablesToProcess(List<IVariableDisplay> availableVariables, IVariablePreferences preferences)
        {
            List<Guid> activeIds = new List<Guid>();
            List<Guid> equivIds = new List<Guid>();

            List<IVariableDisplay> baselineVariables = new List<IVariableDisplay>();

            // Get the baseline variables
            IVariablesApp app = MainApp.App as IVariablesApp;

            // When names and units must match, ids are compared directly and no baseline variable
            // lookup is needed.
            if ((app != null) && (!DoMatchNameAndUnits))
            {
                foreach (Guid baseVarId in SelectedBaselineVariableIds)
                {
                    IVariableDisplay baseVar = app.VariablesHandler.GetVariable(baseVarId);

                    if (baseVar != null)
                    {
                        baselineVariables.Add(baseVar);
                    }
                }
            }

            // Go amongst the selected variables in the active window
            foreach (IVariableDisplay variable in availableVariables)
            {
                // activeIds and equivIds are filled in step, so position i of one pairs with
                // position i of the other.
                if ((DoMatchNameAndUnits) && (SelectedBaselineVariableIds.Contains(variable.Id)))
                {
                    // In the simplest case, we can just match IDs
                    activeIds.Add(variable.Id);
                    equivIds.Add(variable.Id);
                }
                else
                {
                    // Find an equivalent baseline variable
                    Guid equivId = Guid.Empty;
                    bool matched = false;
                    foreach (IVariableDisplay baseVar in baselineVariables)
                    {
                        // Match units
                        if (variable.GetCurrentUnits(preferences) == baseVar.GetCurrentUnits(preferences))
                        {
                            // The first baseline variable with the same current units wins; active
                            // variables with no such match are left out of both lists.
                            equivId = baseVar.Id;
                            matched = true;
                            break;
                        }
                    }

                    if (matched)
                    {
                        activeIds.Add(variable.Id);
                        equivIds.Add(equivId);
                    }
                }
            }

            SelectedActiveVariableIds = activeIds;
            EquivalentVariableIds = equivIds;
        }

        /// <summary>
        /// This calculates each of the Baseline matrices.
        /// </summary>
        /// <param name="baselineMatrixVariables"></param>
        /// <param name="baselineRanges"></param>
        /// <returns></returns>
        public List<AnalysisMatrix> CreateBaselineMatrices(List<Guid> baselineMatrixVariables, out List<DoubleRange> baselineRanges)
        {
            if ((_baselineMatrices == null) && (BaseLine != null))
            {
                _baselineMatrices = new List<AnalysisMatrix>();
                _baselineRanges = new List<DoubleRange>();

                // The transaction is held while every zone of the baseline file is read.
                using (Transaction.On(BaseLine))
                {
                    foreach (Guid zoneId in BaseLine.ZoneIds)
                    {
                        IResultsZone zone = BaseLine.GetZone(zoneId);
                        DoubleRange thisRange;
                        AnalysisMatrix theseMatrices = CreateBaselineMatrix(zone.Matrix, baselineMatrixVariables, out thisRange);
                        _baselineMatrices.Add(theseMatrices);
                        _baselineRanges.Add(thisRange);
                    }
                }
            }

            baselineRanges = _baselineRanges;

            return _baselineMatrices;
        }       

        /// <summary>
        /// Creates a single baseline matrix.
        /// </summary>
        /// <param name="resultsMatrix"></param>
        /// <param name="baselineMatrixVariables"></param>
        /// <param name="baselineRange"></param>
        /// <returns></returns>
        private AnalysisMatrix CreateBaselineMatrix(ResultsMatrix resultsMatrix, List<Guid> baselineMatrixVariables, out DoubleRange baselineRange)
        {
            AnalysisMatrix matrix = new AnalysisMatrix(resultsMatrix.PointCount, baselineMatrixVariables.Count);
            baselineRange = DoubleRange.Undefined;

            // Points are read in blocks of 1000 to limit how much is buffered at once.
            BufferedResultsAccess access = new BufferedResultsAccess(resultsMatrix, baselineMatrixVariables, 0, 1000);

            int pointCount = resultsMatrix.PointCount;
            int colCount = baselineMatrixVariables.Count;
            int row = 0;

            while (!access.AllPointsProcessed)
            {
                access.LoadPointFlags();
                access.LoadValuesAndFlags();

                for (int pointNumber = 0; pointNumber < access.BufferedPointCount; pointNumber++)
                {
                    if (!access.GetPointFlag(pointNumber).Invalid)
                    {
                        bool valid = true;
                        for (int col = 0; col < colCount; col++)
                        {
                            // A hidden or NaN value in any column drops the whole point; the row
                            // is only advanced for valid points, so its values are overwritten by
                            // the next one.
                            if (access.GetValueHidden(col, pointNumber))
                            {                                    
                                valid = false;
                            }
                            else
                            {
                                double raw = access.GetValue(col, pointNumber);
                                if (double.IsNaN(raw))
                                {
                                    valid = false;
                                }
                                else
                                {
                                    matrix[row, col] = raw;
                                }
                                if (col == 0)
                                {
                                    // Column 0 feeds the range even when the point is later
                                    // dropped for another column; only hidden values are kept out.
                                    baselineRange.Update(raw);
                                }
                            }
                        }
                        if (valid)
                        {
                            row++;
                        }
                    }
                }

                access.NextBlock();
            }

            if (row < pointCount)
            {
                // Trims the matrix to the points kept; for example 1200 points with 50 dropped
                // leave 1150 rows.
                matrix.RowCount = row;
            }

            return matrix;
        }

        /// <summary>
        /// Gets all variables used in Baseline matrices (should be all variables present in all results files).
        /// </summary>
        /// <returns></returns>
        public List<Guid> GetBaselineMatrixVariables()
        {
            List<Guid> overallVariables = new List<Guid>();

            if (BaseLine != null)
            {
                // The base variable always comes first, so it is column 0 in each baseline matrix
                // and drives the range in CreateBaselineMatrix.
                overallVariables.Add(ActualBaseVariable);

                foreach (IResultsZone zone in BaseLine)
                {
                    ResultsMatrix zoneMatrix = zone.Matrix;
                    
                    foreach (Guid matchId in EquivalentVariableIds)
                    {
                        if (zoneMatrix.ContainsVariable(matchId))
                        {
                            if (!overallVariables.Contains(matchId))
                            {
                                overallVariables.Add(matchId);
                            }
                        }
                    }
                }
            }

            return overallVariables;
        }
    }

}
