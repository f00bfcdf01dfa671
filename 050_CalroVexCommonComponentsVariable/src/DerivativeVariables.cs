using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.Variables.Properties;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.Variables.Data;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Handles subtilities of derivative variables ids and derivative variables creation and addition.
    /// </summary>
    public class DerivativeVariables
    {

        /// <summary>
        /// Gets or sets the reference to the variables collection for the curve ids property.
        /// </summary>
        /// <value>The variables collection.</value>
        internal VariableCollection Variables { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public DerivativeVariables()
	    {
            // Maps unit fragments that the generic "(y) / (x)" formatting produces for a y unit
            // ending in "/(g.°C))" onto a merged form. For example, y "J/(g.°C)" against x "°C"
            // gives "(J/(g.°C)) / (°C)", which becomes "J/(g.°C²)" after the override and the
            // outer parenthesis removal.
            _overriddenDerivativeUnitPieces = new Dictionary<string, string>();
            // Keys are matched verbatim, including spaces and parentheses, so they must follow the
            // exact output of the unit formats in GetDerivativeName.
            _overriddenDerivativeUnitPieces.Add(@"/(g.°C)) / (°C)", @"/(g.°C²))");
            _overriddenDerivativeUnitPieces.Add(@"/(g.°C)) / ((°C).(°C))", @"/(g.°C³))");
            _overriddenDerivativeUnitPieces.Add(@"/(g.°C)) / (s)", @"/(g.°C.s))");
            _overriddenDerivativeUnitPieces.Add(@"/(g.°C)) / (min)", @"/(g.°C.min))");
            _overriddenDerivativeUnitPieces.Add(@"/(g.°C)) / ((s).(s))", @"/(g.°C.s²))");
            _overriddenDerivativeUnitPieces.Add(@"/(g.°C)) / ((min).(min))", @"/(g.°C.min²))");
	    }

        /// <summary>
        /// Get the derivative name and description for the given derivative arguments. The description is also known
        /// as the symbolic name.
        /// </summary>
        public ValueTuple<string, string> GetDerivativeNameAndSymbolicName(DerivativeType type, string yName, string ySymbolicName,
            string xName, string xSymbolicName, bool yLog = false, bool xLog = false)
        {
            // Names are normalised before any "log(...)" wrapping, so the wrapper is added outside
            // the fixed text.
            xName = VariablesRichTextHelper.FixFontAndCharacterPosition(xName);
            yName = VariablesRichTextHelper.FixFontAndCharacterPosition(yName);
            xSymbolicName = VariablesRichTextHelper.FixFontAndCharacterPosition(xSymbolicName);
            ySymbolicName = VariablesRichTextHelper.FixFontAndCharacterPosition(ySymbolicName);
            if (yLog)
            {
                yName = String.Format("log({0})", yName);
                ySymbolicName = String.Format("log({0})", ySymbolicName);
            }
            if (xLog)
            {
                xName = String.Format("log({0})", xName);
                xSymbolicName = String.Format("log({0})", xSymbolicName);
            }

            // Any type other than Derivative, SecondDerivative and Integral is named as a
            // sensitivity.
            switch (type)
            {
                case DerivativeType.Derivative :
                    return new ValueTuple<string, string>(String.Format(Properties.Resources.DerivativeVariableName, yName),
                        String.Format(@"d({0} ) / d({1} )", ySymbolicName, xSymbolicName));
                case DerivativeType.SecondDerivative :
                    return new ValueTuple<string, string>(String.Format(Properties.Resources.SecondDerivativeVariableName, yName),
                        String.Format(@"d\u 2\r ({0} ) / d({1} )\u 2\r ", ySymbolicName, xSymbolicName));
                case DerivativeType.Integral :
                    return new ValueTuple<string, string>(string.Format(@"Int {0} d{1} ", yName, xName),
                        String.Format(@"Int {0} d{1} ", ySymbolicName, xSymbolicName));
                default :
                    return new ValueTuple<string, string>(String.Format("{0} {1} sensitivity", yName, xName),
                        String.Format("{0} {1} sens.", ySymbolicName, xSymbolicName));
            }
        }

        /// <summary>
        /// Get the derivative name, description and units name for the given derivative arguments.
        /// </summary>
        public string GetDerivativeName(DerivativeType type, string yName, string ySymbolicName, string yUnits, bool yLog,
            string xName, string xSymbolicName, string xUnits, bool xLog,
            out string newSymbolicName, out string newUnitsName, Guid xVariableId, Guid yVariableId)
        {
            // Same name and symbol rules as GetDerivativeNameAndSymbolicName, repeated here so the
            // units can be built alongside them.
            xName = VariablesRichTextHelper.FixFontAndCharacterPosition(xName);
            yName = VariablesRichTextHelper.FixFontAndCharacterPosition(yName);
            xSymbolicName = VariablesRichTextHelper.FixFontAndCharacterPosition(xSymbolicName);
            ySymbolicName = VariablesRichTextHelper.FixFontAndCharacterPosition(ySymbolicName);
            if (yLog)
            {
                yName = String.Format("log({0})", yName);
            }
            if (xLog)
            {
                xName = String.Format("log({0})", xName);
            }
            if (yLog)
            {
                ySymbolicName = String.Format("log({0})", ySymbolicName);
            }
            if (xLog)
            {
                xSymbolicName = String.Format("log({0})", xSymbolicName);
            }            
            string newName;
            string xNiceUnits = VariablesRichTextHelper.FixFontAndCharacterPosition(xUnits);
            string yNiceUnits = VariablesRichTextHelper.FixFontAndCharacterPosition(yUnits);
            
            // These flags are read from the raw units, while the output is built from the
            // formatted units.
            bool yHasMultiply = yUnits.Contains(".");
            bool yHasDivide = yUnits.Contains("/");
            bool xHasMultiply = xUnits.Contains(".");
            bool xHasDivide = xUnits.Contains("/");

            if (type == DerivativeType.Derivative)
            {
               newName = String.Format(Resources.DerivativeVariableName, yName);
               newSymbolicName = String.Format(@"d({0} ) / d({1} )", ySymbolicName, xSymbolicName);
               // Logarithmic
               if (yLog & xLog)
               {
                   newUnitsName = String.Empty;
               }
               else if (yLog)
               {
                   // inverse of x
                   newUnitsName = String.Format(@"1 / ({0})", xNiceUnits);
               }
               else if (xLog)
               {
                   // It's actually the y units but there's no change done to it
                   newUnitsName = String.Format(@"{0}", yNiceUnits);
               }
               else
               {
                    // Both units are simple, for example "mg" and "s", which gives "mg / s".
                    if (!(yHasDivide) && !(yHasMultiply) &&
                        !(xHasDivide) && !(xHasMultiply))
                    {
                        newUnitsName = String.Format(@"{0} / {1}", yNiceUnits, xNiceUnits);
                    }
                    else if (yHasDivide && !(yHasMultiply) &&
                        !(xHasDivide) && !(xHasMultiply))
                    {
                        // The index comes from the raw y units but cuts the formatted string, so
                        // both strings must keep '/' at the same position. For example, "mg/s"
                        // against x "s" gives "mg / s²", and against x "min" gives "mg / (s.min)".
                        int divideIndex = yUnits.IndexOf('/');
                        string num = yNiceUnits.Substring(0, divideIndex);
                        string den = yNiceUnits.Substring(divideIndex + 1);
                        if (den == xNiceUnits)
                        {
                            newUnitsName = String.Format(@"{0} / {1}²", num, den);
                        }
                        else
                        {
                            newUnitsName = String.Format(@"{0} / ({1}.{2})", num, den, xNiceUnits);
                        }
                    }
                    else
                    {
                        // Compound units on either side are wrapped in parentheses. Some of these
                        // results are rewritten later by the override table.
                        newUnitsName = String.Format(@"({0}) / ({1})", yNiceUnits, xNiceUnits);
                    }
               }
            }
            else if (type == DerivativeType.SecondDerivative)
            {
                newName = String.Format(Resources.SecondDerivativeVariableName, yName);
                newSymbolicName = String.Format(@"d\u 2\r ({0} ) / d({1} )\u 2\r ", ySymbolicName, xSymbolicName);
                // Logarithmic
                if (yLog & xLog)
                {
                    newUnitsName = String.Empty;
                }
                else if (yLog)
                {
                    // inverse
                    newUnitsName = String.Format(@"1 / (({0}).({0}))", xNiceUnits);
                }
                else if (xLog)
                {
                    // It's actually the y units but there's no change done to it
                    newUnitsName = String.Format(@"{0}", yNiceUnits);
                }
                else
                {
                    if (!(yHasDivide) && !(yHasMultiply) &&
                        !(xHasDivide) && !(xHasMultiply))
                    {
                        // For example, "mg" against "s" gives "mg / s²".
                        newUnitsName = String.Format(@"{0} / {1}²", yNiceUnits, xNiceUnits);
                    }
                    else if (yHasDivide && !(yHasMultiply) &&
                        !(xHasDivide) && !(xHasMultiply))
                    {
                        int divideIndex = yUnits.IndexOf('/');
                        string num = yNiceUnits.Substring(0, divideIndex);
                        string den = yNiceUnits.Substring(divideIndex + 1);
                        if (den == xNiceUnits)
                        {
                            // For example, "mg/s" against x "s" gives "mg / s³".
                            newUnitsName = String.Format(@"{0} / {1}³", num, den);
                        }
                        else
                        {
                            newUnitsName = String.Format(@"{0} / ({1}.{2}²)", num, den, xNiceUnits);
                        }
                    }
                    else
                    {
                        newUnitsName = String.Format(@"({0}) / (({1}).({1}))", yNiceUnits, xNiceUnits);
                    }
                }
            }
            else if (type == DerivativeType.Integral)
            {
                newName = string.Format(@"Int {0} d{1} ", yName, xName);
                newSymbolicName = string.Format(@"Int {0} d{1} ", ySymbolicName, xSymbolicName);
                // Logarithmic
                if (yLog & xLog)
                {
                    newUnitsName = String.Empty;
                }
                else if (yLog)
                {
                    // log(y) has no units, so the integral takes the x units
                    newUnitsName = String.Format(@"{0}", xNiceUnits);
                }
                else if (xLog)
                {
                    // It's actually the y units but there's no change done to it
                    newUnitsName = String.Format(@"{0}", yNiceUnits);
                }
                else
                {
                    // The outer parentheses are removed below.
                    newUnitsName = String.Format(@"(({0}).({1}))", yNiceUnits, xNiceUnits);
                }
            }
            else
            {
                newName = String.Format("{0} {1} sensitivity", yName, xName);
                newSymbolicName = String.Format("{0} {1} sens.", ySymbolicName, xSymbolicName);
                // A sensitivity keeps the y units unchanged.
                newUnitsName = yNiceUnits;
            }

            // Do the overriding..
            foreach (string overriddenDerUnit in _overriddenDerivativeUnitPieces.Keys)
            {
                if (newUnitsName.Contains(overriddenDerUnit))
                {
                    newUnitsName = newUnitsName.Replace(overriddenDerUnit, _overriddenDerivativeUnitPieces[overriddenDerUnit]);
                }
            }
            // If the new unit is enclosed in parenthesis, remove the parenthesis...
            if (IsEnclosedInParentheses(newUnitsName))
            {
                newUnitsName = newUnitsName.Substring(1, newUnitsName.Length - 2);
            }

            return newName;
        }

        /// <summary>
        /// True only when the first opening parenthesis is closed by the last character, so
        /// "(a) / (b)" is not taken as enclosed.
        /// </summary>
        private static bool IsEnclosedInParentheses(string text)
        {
            if (!text.StartsWith("(") || !text.EndsWith(")"))
            {
                return false;
            }
            int depth = 0;
            for (int i = 0; i < text.Length - 1; i++)
            {
                if (text[i] == '(')
                {
                    depth++;
                }
                else if (text[i] == ')')
                {
                    depth--;
                }
                if (depth == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gets the derivative type id without the guid or the data quality.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="yTypeId">The y type id.</param>
        /// <param name="yLog">if set to <c>true</c> [y log].</param>
        /// <param name="xTypeId">The x type id.</param>
        /// <param name="xLog">if set to <c>true</c> [x log].</param>
        /// <returns></returns>
        [Localizable(false)]
        public string GetDerivativeTypeId(DerivativeType type, string yTypeId, bool yLog,
            string xTypeId, bool xLog)
        {
            // Produces ids like "Derivative.T.log.t" for y type id "T" with a log y axis and x
            // type id "t".
            string yPostfix = yLog ? ".log" : string.Empty;
            string xPostfix = xLog ? ".log" : string.Empty;

            string operationPrefix;
            if (type == DerivativeType.Derivative)
            {
                operationPrefix = "Derivative";
            }
            else if (type == DerivativeType.SecondDerivative)
            {
                operationPrefix = "SecondDerivative";
            }
            else if (type == DerivativeType.Integral)
            {
                operationPrefix = "Integral";
            }
            else
            {
                operationPrefix = "Sensitivity";
            }
            string derivativeTypeId = String.Format("{0}.{1}{2}.{3}{4}",
                operationPrefix, yTypeId, yPostfix, xTypeId, xPostfix);
            return derivativeTypeId;
        }

        /// <summary>
        /// Gets the specific derivative id and the generic guid for the given Y and X id arguments.
        /// </summary>
        public Guid GetSpecificDerivativeId(Guid yVariableId, Guid xVariableId, DerivativeType type, string yUnits, string xUnits,
            double yFactor, double xFactor, bool yLog, bool xLog, out Guid newGenericGuid)
        {
            // Guid.ToString() yields the 36-character "D" form 8-4-4-4-12 with hyphens at indices
            // 8, 13, 18 and 23. All of the substrings below rely on that layout.
            string tempYid = yVariableId.ToString();
            string tempXid = xVariableId.ToString();
            string tempXFactor = xFactor.ToString(CultureInfo.InvariantCulture);
            string tempYFactor = yFactor.ToString(CultureInfo.InvariantCulture);
            DerivativeAxes axes = GetDerivativeAxes(yLog, xLog);
            // The string concatenation uses the enum name of the axes. Any change to a factor,
            // either unit or the log flags changes the hash and therefore indices 14-17 and 19-22
            // of the id.
            int tempHash = (tempYFactor + tempXFactor + yUnits + xUnits + axes).GetHashCode();
            string hexHash = tempHash.ToString("X8");
            // The layout is y[0..13] + hash[0..3] + "-" + hash[4..7] + "-" + x[24..34] + type
            // digit, which is 36 characters. Only a single-digit type value keeps that length.
            string derivativeId = string.Format("{0}{1}-{2}-{3}{4}",
                tempYid.Substring(0, 14), hexHash.Substring(0, 4),
                hexHash.Substring(4, 4), tempXid.Substring(24, 11), ((int)type).ToString(CultureInfo.InvariantCulture));
            // The generic id is y's first three groups plus x's last two groups (x[18..35] starts
            // with the hyphen). It does not depend on the type, units, factors or axes.
            newGenericGuid = new Guid(string.Format("{0}{1}",
                tempYid.Substring(0, 18), tempXid.Substring(18, 18)));
            Guid newGuid = new Guid(derivativeId);
            return newGuid;
        }

        /// <summary>
        /// Gets the derivative axes from y and x log.
        /// </summary>
        /// <param name="yLog">if set to <c>true</c> [y log].</param>
        /// <param name="xLog">if set to <c>true</c> [x log].</param>
        /// <returns></returns>
        public DerivativeAxes GetDerivativeAxes(bool yLog, bool xLog)
        {
            // Mapping: neither log gives LinearLinear, y only gives LogLinear, x only gives
            // LinearLog, and both give LogLog.
            DerivativeAxes result = DerivativeAxes.LinearLinear;
            if (yLog && !xLog)
            {
                result = DerivativeAxes.LogLinear;
            }
            else if (!yLog && xLog)
            {
                result = DerivativeAxes.LinearLog;
            }
            else if (yLog && xLog)
            {
                result = DerivativeAxes.LogLog;
            }
            return result;
        }

        /// <summary>
        /// Adds a new derivative variable to the variables manager.
        /// </summary>
        /// <returns>Returns the newly created derivative variable or <c>null</c> if the derivative variable should be ignored</returns>
        public Variable AddDerivativeVariable(Guid newGuid, Guid newGenericGuid, string newName, string newSymbolicName,
            string newUnitsName, string newTypeId)
        {
            Variable variable = null;
            // The variable is created and registered only when the id is not yet in the manager.
            // Otherwise the method returns null, but the id is still cached below.
            if (VariablesManager.Instance.FindVariable(newGuid) == null)
            {
                // Create the variable instance
                variable = new Variable(VariableType.Temporary)
                {
                    Id = newGuid,
                    Name = newName,
                    SymbolicName = newSymbolicName,
                    Description = string.Format("{0}{1}",newGenericGuid.ToString(),DerivativeMarker),
                    TypeId = newTypeId
                };

                UnitType unitType = new UnitType();
                // The unit is registered under the single culture "en".
                unitType.AddUnits(new Unit("en", newUnitsName, null));
                variable.UnitType = unitType;

                VariablesManager.Instance.AddVariable(variable);
            }

            // This guard keeps the cache free of duplicates when the same derivative is added
            // again.
            if (!_derivativeVariablesIds.ContainsKey(newGuid))
            {
                _derivativeVariablesIds.Add(newGuid, newGenericGuid);
            }
            return variable;
        }

        /// <summary>
        /// Adds a derivative variable from a specific variable.
        /// </summary>
        public IVariable AddDerivativeVariable(Variable variable)
        {
            Variable newVariable = null;
            if (IsDerivativeVariable(variable))
            {
                // Reads back the generic id that AddDerivativeVariable wrote at the start of the
                // description.
                var newGenericGuid = new Guid(variable.Description.Substring(0, MaximumGuidLengthInString));
                var newName = variable.Name;
                var newSymbolicName = variable.SymbolicName;
                // Assumes the variable has a unit type with at least one unit.
                var newUnitsName = variable.UnitType.Units[0].ToString();               

                newVariable = AddDerivativeVariable(variable.Id, newGenericGuid, newName, newSymbolicName, newUnitsName, variable.TypeId);
            }
            return newVariable;
        }

        /// <summary>
        /// Determines whether the specified variable id is a derivative variable.
        /// </summary>
        /// <param name="variableId">The variable id.</param>
        /// <returns>
        ///   <c>true</c> if the specified variable id is a derivative variable; otherwise, <c>false</c>.
        /// </returns>
        public bool IsDerivativeVariable(Guid variableId)
        {
            // This only reports ids that went through AddDerivativeVariable in this instance,
            // unlike the description-based overload.
            return _derivativeVariablesIds.ContainsKey(variableId);
        }

        /// <summary>
        /// Determines whether the specified variable is a derivative variable.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <returns>
        ///   <c>true</c> if the specified variable is a derivative variable; otherwise, <c>false</c>.
        /// </returns>
        public bool IsDerivativeVariable(Variable variable)
        {
            // A null variable yields false. Otherwise the description marker alone decides the
            // result.
            return ((variable != null) && (variable.Description.Contains(DerivativeMarker)));
        }

        /// <summary>
        /// Determines whether the specified variable is a derivative of yVariableId and xVariableId.
        /// </summary>
        /// <param name="variableId">The variable id.</param>
        /// <param name="yVariableId">The y variable id.</param>
        /// <param name="xVariableId">The x variable id.</param>
        /// <returns>
        ///   <c>true</c> if the specified variable is a specific derivative; otherwise, <c>false</c>.
        /// </returns>
        public bool IsDerivativeVariableId(Guid variableId, Guid yVariableId, Guid xVariableId)
        {
            string compound = variableId.ToString();
            Guid generic;
            // Dummy units, factors and type are enough here, because the compared positions come
            // only from y and x.
            string derivativeGuid = GetSpecificDerivativeId(
                yVariableId, xVariableId, DerivativeType.Derivative, "x", "y", 1, 1, false, false, out generic).ToString();
            // Compares y's first two groups (indices 0-13) and the first 11 characters of x's last
            // group (indices 24-34). The hash part and the type digit are ignored.
            return ((compound.Substring(0, 14) == derivativeGuid.Substring(0, 14)) && (compound.Substring(24, 11) == derivativeGuid.Substring(24, 11)));
        }

        /// <summary>
        /// Determines whether the specified variable is a derivative of yVariableId and xVariableId.
        /// </summary>
        /// <param name="variableId">The variable id.</param>
        /// <param name="yVariableId">The y variable id.</param>
        /// <param name="xVariableIds">The x variable ids.</param>
        /// <returns>
        ///   <c>true</c> if the specified variable is a specific derivative; otherwise, <c>false</c>.
        /// </returns>
        public bool IsDerivativeVariableId(Guid variableId, Guid yVariableId, List<Guid> xVariableIds)
        {
            bool found = false;
            // Returns true on the first matching x id. An empty list gives false.
            foreach (Guid xVariableId in xVariableIds)
            {
                if (IsDerivativeVariableId(variableId, yVariableId, xVariableId))
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Finds the variables ids from derivative variable id.
        /// </summary>
        /// <param name="variableId">The variable id.</param>
        /// <param name="yVariableId">The y variable id.</param>
        /// <param name="xVariableId">The x variable id.</param>
        /// <param name="type">The derivative type.</param>
        /// <returns>Whether the method succeeds or not.</returns>
        public bool FindVariableIdsFromDerivativeVariableId(Guid variableId, out Guid yVariableId, out Guid xVariableId, out DerivativeType type)
        {
            xVariableId = Guid.Empty;
            yVariableId = Guid.Empty;
            // These defaults are returned when nothing matches. The type stays Derivative if the
            // last character is not a digit.
            type = DerivativeType.Derivative;

            var testId = variableId.ToString().ToLower();
            var yGuidPart = testId.Substring(0, 14);
            var xGuidPart = testId.Substring(24, 11);
            // The last character of the id is the derivative type digit written by
            // GetSpecificDerivativeId.
            var typeGuidPart = testId.Substring(35, 1);
            int intType;
            if (int.TryParse(typeGuidPart, out intType))
            {
                type = (DerivativeType)intType;
            }

            bool xFoundVar = false;
            bool yFoundVar = false;
            var variablesIds = this.Variables.VariableIds;
            // Matching is by substring containment in the Variables collection. The derivative id
            // itself is skipped, and the loop stops once both parts are found. Before that, a
            // later match overwrites an earlier one.
            for (int i = 0; i < variablesIds.Count && !(xFoundVar && yFoundVar); i++)
            {
                var variableToCompare = variablesIds[i].ToString().ToLower();
                if (variableToCompare != testId)
                {
                    if (variableToCompare.Contains(yGuidPart))
                    {
                        yFoundVar = true;
                        yVariableId = variablesIds[i];
                    }
                    if (variableToCompare.Contains(xGuidPart))
                    {
                        xFoundVar = true;
                        xVariableId = variablesIds[i];
                    }
                }
            }

            // Succeeds only when both y and x were found.
            return yFoundVar & xFoundVar;
        }

        #region Private members

        private const string DerivativeMarker = "DERIVATIVE";

        /// <summary>
        /// Length of a Guid in the "D" string form.
        /// </summary>
        private const int MaximumGuidLengthInString = 36;

        /// <summary>
        /// Cache of the derivative variable ids, mapped to their generic ids.
        /// This cache is small and doesnt contain duplicates.
        /// </summary>
        private readonly Dictionary<Guid, Guid> _derivativeVariablesIds = new Dictionary<Guid, Guid>();

        private readonly Dictionary<string, string> _overriddenDerivativeUnitPieces;

        #endregion
      
    }
}
