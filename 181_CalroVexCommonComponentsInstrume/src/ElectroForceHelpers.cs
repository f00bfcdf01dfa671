/*
 * Static helpers for ElectroForce results. One picks a numeric oscillation ramp type from the
 * x-axis variable and the data, using VariableVaries to test whether a column really changes
 * across points. The others format single values and averages with the application's variable
 * preferences, and the average string is built from ToDisplay and UnitsString.
 */
using System;
using System.Linq;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.Properties;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Properties;
using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents.InstrumentElectroForce.Properties;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    public class ElectroForceHelpers
    {
        /// <summary>
        /// Checks run in a fixed order and the first match wins: desired temperature, then empty or
        /// oscillation amplitude variables, then frequency, then desired mean force; any other
        /// variable gives 5.
        /// </summary>
        public static int ResolveOscillationRampType(Guid xVariable, ResultsMatrix matrix)
        {
            if (xVariable == ElectroForceVariableConstants.DesiredTemp)
            {
                return 3;
            }

            // If the data series is a constant series, then return Time Sweep
            if (xVariable == Guid.Empty || xVariable == ElectroForceVariableConstants.DesiredOscillationDisplacement ||
                xVariable == RheologyVariableConstants.OscAxialDisp || xVariable == ElectroForceVariableConstants.DesiredOscillationForce)
            {
                return 4;
            }

            if (xVariable == VariableConstants.Frequency)
            {
                return 1;
            }

            // For desired mean force the data decide: a flat mean force with a varying axial or
            // desired oscillation displacement gives 4, otherwise 42. A null matrix, or one with
            // fewer than two points, counts as not varying, so it gives 42.
            if (xVariable == ElectroForceVariableConstants.DesiredMeanForce)
            {
                if (!VariableVaries(matrix, ElectroForceVariableConstants.DesiredMeanForce))
                {
                    if (VariableVaries(matrix, RheologyVariableConstants.OscAxialDisp) ||
                        VariableVaries(matrix, ElectroForceVariableConstants.DesiredOscillationDisplacement))
                    {
                        return 4;
                    }
                }

                return 42;
            }

            return 5;
        }

        /// <summary>
        /// Returns false without scanning when the matrix is null, lacks the variable or has fewer
        /// than two points.
        /// </summary>
        internal static bool VariableVaries(ResultsMatrix matrix, Guid variableId)
        {
            if (matrix == null || !matrix.ContainsVariable(variableId) || matrix.PointCount < 2)
            {
                return false;
            }

            // The first non-NaN value is the reference and NaN points are skipped, so a column
            // that is all NaN or has only one real value counts as not varying.
            double? first = null;
            for (int ptIndex = 0; ptIndex < matrix.PointCount; ptIndex++)
            {
                double value = matrix.GetDouble(variableId, ptIndex);
                if (double.IsNaN(value))
                {
                    continue;
                }

                if (!first.HasValue)
                {
                    first = value;
                }
                else
                {
                    // Relative tolerance with a floor of 1 plus a tiny absolute term. For a first
                    // value of 200 it is 200 × 1e-6 + 1e-9 ≈ 0.000200001, so 200.0003 counts as a
                    // change and 200.0001 does not. For a first value near zero it stays about
                    // 1.001e-6.
                    double tolerance = Math.Max(Math.Abs(first.Value), 1.0) * 1e-6 + 1e-9;
                    if (Math.Abs(value - first.Value) > tolerance)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Formats through the registered variable and the variable preferences when both are
        /// available, otherwise falls back to double.ToString.
        /// </summary>
        internal static string ToDisplay(double value, Guid variableId)
        {
            IVariableDisplay vd = VariablesManager.Instance.FindVariable(variableId);
            if (vd != null && MainApp.App is IVariablesApp)
            {
                IVariablePreferences prefs =
                    (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

                return vd.Format(value, prefs, null, false, 0, false);
            }

            return value.ToString();
        }

        /// <summary>
        /// Returns the current unit text, or an empty string in the same cases where ToDisplay
        /// falls back.
        /// </summary>
        internal static string UnitsString(Guid variableId)
        {
            IVariableDisplay vd = VariablesManager.Instance.FindVariable(variableId);
            if (vd != null && MainApp.App is IVariablesApp)
            {
                IVariablePreferences prefs =
                    (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

                return vd.GetCurrentUnits(prefs, null);
            }

            return string.Empty;
        }

        /// <summary>
        /// Averages the non-NaN values, so 2, NaN and 4 give 3, returned as a space, the formatted
        /// value, a space and the units. A missing variable, no points or all-NaN data give an
        /// empty string.
        /// </summary>
        internal static string AverageValueString(Guid varId, ResultsMatrix rm)
        {
            if (rm.ContainsVariable(varId))
            {
                double[] values = rm.GetDoubles(varId, 0, rm.PointCount, true);
                if (values.Length > 0)
                {
                    double sum = 0.0;
                    int count = 0;
                    foreach (double value in values)
                    {
                        if (!double.IsNaN(value))
                        {
                            sum += value;
                            count++;
                        }
                    }
                    if (count > 0)
                    {
                        double avg = sum / count;
                        return string.Format(" {0} {1}", ToDisplay(avg, varId), UnitsString(varId));
                    }
                }
            }

            return string.Empty;
        }
    }
}
