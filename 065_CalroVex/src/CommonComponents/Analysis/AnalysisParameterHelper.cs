/*
 * Reads and writes the parameter values of one AnalysisStep by the Guid of each parameter's
 * Scalar, across the step's input, output and calculated lists. Getters return NaN or 0 when the
 * id is not found, and most setters skip a missing id. The visibility methods turn the Guid into a
 * list position and add a label-visibility entry keyed by that position. The three Find methods
 * pass the sought id to their List.Find predicates through one shared field, which is set just
 * before each search.
 */
using System;

using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Summary description for AnalysisParameterHelper.
    /// </summary>
    public class AnalysisParameterHelper
    {
        /// <summary>
        /// Every method reads or changes this step's InputParameters, OutputParameters, Parameters
        /// or LabelVisibility, so any write lands in the step itself.
        /// </summary>
        private readonly AnalysisStep _step;

        public AnalysisParameterHelper(AnalysisStep step)
        {
            _step = step;
        }
        /// <summary>
        /// A missing id yields NaN, not an exception, so callers test the result with double.IsNaN.
        /// </summary>
        public double GetInputDbl(Guid id)
        {
            Scalar scalar = FindInputParameterScalar(id);
            return scalar != null ? scalar.GetNumericValue() : double.NaN;
        }
        /// <summary>
        /// Writes through SetNumericValue with no IsNumeric test, unlike the output and calculated
        /// double setters.
        /// </summary>
        public void SetInput(Guid id, double x)
        {
            Scalar scalar = FindInputParameterScalar(id);
            scalar.SetNumericValue(x);
        }
        public void SetInput(Guid id, int iVal)
        {
            Scalar scalar = FindInputParameterScalar(id);
            scalar.SetValue(iVal);
        }
        /// <summary>
        /// A missing id returns 0, which cannot be told apart from a stored 0.
        /// </summary>
        public int GetInputInt(Guid id)
        {
            Scalar scalar = FindInputParameterScalar(id);
            return scalar != null ? scalar.GetInt() : 0;
        }
        public double GetOutputDbl(Guid id)
        {
            Scalar scalar = FindOutputParameterScalar(id);
            return scalar != null ? scalar.GetNumericValue() : double.NaN;
        }
        public int GetOutputInt(Guid id)
        {
            Scalar scalar = FindOutputParameterScalar(id);
            return scalar != null ? scalar.GetInt() : 0;
        }
        /// <summary>
        /// Does nothing both when the id is not an output and when the scalar is not numeric, so a
        /// text output is left unchanged.
        /// </summary>
        public void SetOutput(Guid id, double x)
        {
            Scalar scalar = FindOutputParameterScalar(id);
            if (scalar != null && scalar.IsNumeric)
                scalar.SetNumericValue(x);
        }
        /// <summary>
        /// Only checks that the id is present; SetValue receives the int whether or not the scalar
        /// is numeric.
        /// </summary>
        public void SetOutput(Guid id, int ix)
        {
            Scalar scalar = FindOutputParameterScalar(id);
            if (scalar != null)
                scalar.SetValue(ix);
        }
        /// <summary>
        /// Version for setting a text output parameter
        /// </summary>
        /// <param name="id">the Id</param>
        /// <param name="valueStr">the text value</param>
        public void SetOutput(Guid id, string valueStr)
        {
            Scalar scalar = FindOutputParameterScalar(id);
            if (scalar != null)
                scalar.SetValue(valueStr);
        }

        /// <summary>
        /// Calculated values come from _step.Parameters, a list of AnalysisCalculatedParameter kept
        /// apart from the input and output lists.
        /// </summary>
        public double GetCalculatedDbl(Guid id)
        {
            Scalar scalar = FindCalculatedParameterScalar(id);
            return scalar != null ? scalar.GetNumericValue() : double.NaN;
        }
        public int GetCalculatedInt(Guid id)
        {
            Scalar scalar = FindCalculatedParameterScalar(id);
            return scalar != null ? scalar.GetInt() : 0;
        }
        public void SetCalculated(Guid id, double x)
        {
            Scalar scalar = FindCalculatedParameterScalar(id);
            if (scalar != null && scalar.IsNumeric)
                scalar.SetNumericValue(x);
        }
        public void SetCalculated(Guid id, int ix)
        {
            Scalar scalar = FindCalculatedParameterScalar(id);
            if (scalar != null)
                scalar.SetValue(ix);
        }
        /// <summary>
        /// Version for setting a text calculated parameter
        /// </summary>
        /// <param name="id">the Id</param>
        /// <param name="valueStr">the text value</param>
        public void SetCalculated(Guid id, string valueStr)
        {
            Scalar scalar = FindCalculatedParameterScalar(id);
            if (scalar != null)
                scalar.SetValue(valueStr);
        }

        /// <summary>
        /// Returns false when the id is not an output. The key is built from the position i, not
        /// the Guid, so it follows the parameter's place in OutputParameters.
        /// </summary>
        public bool SetOutputVisibility(Guid id, bool visible)
        {
            int i = OutputParameterIndex(id);
            if (i != -1)
            {
                // The name text stored with the entry is formatted with the application's current
                // variable preferences, fetched anew on each call.
                IVariablePreferences variablePreferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
                AnalysisParameter ap = _step.OutputParameters[i];
                _step.LabelVisibility.Add(LabelVisibilityKey.OutputParameter(i), ap.GetNameText(variablePreferences), visible);
                return true;
            };
            return false;
        }
        /// <summary>
        /// Same as the overload above, but the flag comes from the parameter's
        /// DefaultLabelVisibility.
        /// </summary>
        public bool SetOutputVisibility(Guid id)
        {
            int i = OutputParameterIndex(id);
            if (i != -1)
            {
                IVariablePreferences variablePreferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
                AnalysisParameter analysisParameter = _step.OutputParameters[i];
                _step.LabelVisibility.Add(LabelVisibilityKey.OutputParameter(i), analysisParameter.GetNameText(variablePreferences), analysisParameter.DefaultLabelVisibility);
                return true;
            };
            return false;
        }
        /// <summary>
        /// Mirrors SetOutputVisibility for inputs, keyed with LabelVisibilityKey.InputParameter(i).
        /// </summary>
        public bool SetInputVisibility(Guid id, bool visible)
        {
            int i = InputParameterIndex(id);

            if (i != -1)
            {
                IVariablePreferences variablePreferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
                AnalysisParameter analysisParameter = _step.InputParameters[i];
                _step.LabelVisibility.Add(LabelVisibilityKey.InputParameter(i), analysisParameter.GetNameText(variablePreferences), visible);
                return true;
            };
            return false;
        }
        public bool SetInputVisibility(Guid id)
        {
            int i = InputParameterIndex(id);

            if (i != -1)
            {
                IVariablePreferences variablePreferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
                AnalysisParameter analysisParameter = _step.InputParameters[i];
                _step.LabelVisibility.Add(LabelVisibilityKey.InputParameter(i), analysisParameter.GetNameText(variablePreferences), analysisParameter.DefaultLabelVisibility);
                return true;
            };
            return false;
        }

        // C# 1.1 does not allow anonymous delegates, 
        // so we will use this "temporary global" to hold the found ID.
        // This makes it no longer reentrant. :-(

        private Guid scalarIdToFind = Guid.Empty;

        /// <summary>
        /// List.Find predicate: it matches a parameter whose scalar Id equals scalarIdToFind, which
        /// the caller sets just before Find.
        /// </summary>
        private bool findAnalysisScalarId(AnalysisParameter ap)
        {
            return ap.Scalar.Id == scalarIdToFind;
        }
        public Scalar FindOutputParameterScalar(Guid scalarId)
        {
            // Must be set before Find because the predicate reads it. It is cleared afterwards.
            scalarIdToFind = scalarId;
            AnalysisParameter analysisParameter = _step.OutputParameters.Find(findAnalysisScalarId);
            scalarIdToFind = Guid.Empty;
            return analysisParameter != null ? analysisParameter.Scalar : null;
        }
        /// <summary>
        /// Returns the scalar of the first input parameter whose scalar Id matches, or null.
        /// </summary>
        public Scalar FindInputParameterScalar(Guid scalarId)
        {
            scalarIdToFind = scalarId;
            AnalysisParameter analysisParameter = _step.InputParameters.Find(findAnalysisScalarId);
            return analysisParameter != null ? analysisParameter.Scalar : null;
        }
        private bool findAnalysisCalculatedScalarId(AnalysisCalculatedParameter ap)
        {
            return ap.Scalar.Id == scalarIdToFind;
        }
        /// <summary>
        /// Searches _step.Parameters with the calculated-parameter predicate, which reads the same
        /// shared field.
        /// </summary>
        public Scalar FindCalculatedParameterScalar(Guid scalarId)
        {
            scalarIdToFind = scalarId;
            AnalysisCalculatedParameter analysisCalculatedParameter = _step.Parameters.Find(findAnalysisCalculatedScalarId);
            return analysisCalculatedParameter != null ? analysisCalculatedParameter.Scalar : null;
        }
        /// <summary>
        /// Linear scan returning the first matching position, or -1. These positions are what the
        /// visibility keys use.
        /// </summary>
        public int InputParameterIndex(Guid id)
        {
            for (int i = 0; i < _step.InputParameters.Count; i++)
            {
                if (_step.InputParameters[i].Scalar.Id == id)
                    return i;
            }
            return -1;
        }
        public int OutputParameterIndex(Guid id)
        {
            for (int i = 0; i < _step.OutputParameters.Count; i++)
            {
                if (_step.OutputParameters[i].Scalar.Id == id)
                    return i;
            }
            return -1;
        }
    }
}
