/*
 * Reads values and variable metadata out of the scalar and results-matrix models. GetScalarValue
 * unboxes a scalar according to its storage type, and BuildMatrixDictionary maps cleaned-up
 * display names of numeric, user-visible results-matrix columns to their variable ids. The two
 * ConvertFromDisplay overloads turn a value in display units back into internal units. The
 * name-based overload resolves a scalar id through ScalarManager2 and delegates to the id-based
 * one, which finds the display variable through the scalar definition's VariableId; both return
 * the input unchanged when a lookup fails.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.RenmeDor;
using ResultsMatrix = CalroVex.CommonComponents.ResultsHandler;

using Utils = global::CalroVex.Utils;

namespace CalroVex.CommonComponents.PyThunk.Data
{
    /// <summary>
    /// Routines to get data from Models
    /// </summary>
	public static class DataUtils
    {
        /// <summary>
        /// Returns a boxed int, DateTime, numeric value or string according to the scalar's storage
        /// type, or null for a null scalar. The Int and DateTime checks run before IsNumeric, so
        /// those scalars keep their own CLR type instead of falling into the numeric branch.
        /// </summary>
        internal static object GetScalarValue(Scalar s)
        {
            if (s == null)
            {
                return null;
            }

            if (s.StorageType == ValueStorageType.Int)
            {
                return (s as Scalar).GetInt();
            }
            else if (s.StorageType == ValueStorageType.DateTime)
            {
                return (s as Scalar).GetDateTime();
            }
            else if (s.IsNumeric)
            {
                return (s as Scalar).GetNumericValue();
            }
            else
            {
                // return the string as is - no xlate
                return s.GetString();
            }
        }

        /// <summary>
        /// Standard variables are listed before extended ones, so when two variables reduce to the
        /// same key after spaces and brackets are replaced, the first one seen is kept and later
        /// duplicates are skipped rather than throwing from Dictionary.Add. Engineering-only
        /// variables pass only when the user level is at or below Engineering in the UserLevels
        /// ordering.
        /// </summary>
        internal static Dictionary<string,Guid> BuildMatrixDictionary(ResultsMatrix.ResultsMatrix rm){
            Dictionary<string,Guid> ret = new Dictionary<string,Guid>();
            bool engineeringModeOnly = Utils.MainApp.App.UserLevel <= Utils.UserLevels.Engineering;
            List<Guid> variables = getStandardVisibleVariables(rm);
            variables.AddRange(getExtendedVisibleVariables(rm));
            foreach (Guid guid in variables)
            {                
                IVariable v = (IVariable)VariablesManager.Instance.FindVariable(guid);
                // A variable is kept only if it has a display form, passes the engineering-mode
                // gate and has a numeric column in this matrix.
                if ((v is IVariableDisplay) && ((!v.EngineeringModeOnly) || (engineeringModeOnly)) && rm.IsColumnNumeric(guid))                {
                    string key = UserDefinedVariable.ReplaceSpacesAndBrackets((v as IVariableDisplay).Name);
                    if (!ret.ContainsKey(key))
                    {
                        ret.Add(key, guid);
                    }
                }
            }
            return ret;            
        }

        /// <summary>
        /// When the name has no registered scalar, Lookup gives Guid.Empty and displayValue is
        /// returned as given.
        /// </summary>
        internal static double ConvertFromDisplay(string scalarName, double displayValue)
        {
            Guid scalarId = ScalarManager2.Instance.Lookup(scalarName);
            if (scalarId != Guid.Empty)
            {
                return ConvertFromDisplay(scalarId, displayValue);
            }
            else
            {
                return displayValue;
            }
        }

        /// <summary>
        /// Conversion uses the application's current variable preferences and passes no override;
        /// with no display variable found, the value comes back unconverted.
        /// </summary>
        internal static double ConvertFromDisplay(Guid scalarId, double displayValue)
        {
            IVariableDisplay v = getVariable(scalarId);
            if (v != null)
            {
                return v.ConvertFromDisplay(displayValue, ApplicationHelper.VariablePreferences, null);
            }
            else
            {
                return displayValue;
            }
        }

        /// <summary>
        /// Both queries request stored and unstored user-visible columns; they differ only in the
        /// Standard versus Extended flag.
        /// </summary>
        private static List<Guid> getStandardVisibleVariables(ResultsMatrix.ResultsMatrix rm)
        {
            return rm.GetVariables((Int32)(ResultsMatrix.ResultsMatrix.GetVariablesFlags.Standard | ResultsMatrix.ResultsMatrix.GetVariablesFlags.VisibleToUser
                | ResultsMatrix.ResultsMatrix.GetVariablesFlags.Stored | ResultsMatrix.ResultsMatrix.GetVariablesFlags.Unstored), false);
        }

        private static List<Guid> getExtendedVisibleVariables(ResultsMatrix.ResultsMatrix rm)
        {
            return rm.GetVariables((Int32)(ResultsMatrix.ResultsMatrix.GetVariablesFlags.Extended | ResultsMatrix.ResultsMatrix.GetVariablesFlags.VisibleToUser
                | ResultsMatrix.ResultsMatrix.GetVariablesFlags.Stored | ResultsMatrix.ResultsMatrix.GetVariablesFlags.Unstored), false);
        }

        /// <summary>
        /// Walks scalar id to ScalarDefinition, then to its VariableId, then to the handler's
        /// display variable; a scalar with no definition gives null.
        /// </summary>
        private static IVariableDisplay getVariable(Guid scalarId)
        {
            IVariablesHandler handler = (Utils.MainApp.App as IVariablesApp).VariablesHandler;
            IVariableDisplay v = null;
            ScalarDefinition def = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            if (def != null)
            {
                v = handler.GetVariable(def.VariableId);
            }
            return v;
        }
	}
}
