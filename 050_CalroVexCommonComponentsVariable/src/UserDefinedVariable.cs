/*
 * Represents a user-defined variable whose value comes from an equation over other variables.
 * SetEquation turns display text into an internal form by replacing listed names with Guid strings
 * from UserDefinedVariableCompiled.MakeGuidString, folding a preceding First, Last, Min, Max or
 * Mean keyword into that string. It then compiles the result and stores it only when compilation
 * succeeds, refusing an equation that references this variable. ConvertEquationToDisplay goes the
 * other way by looking each Guid up in VariablesManager. Names live in the "en" VariableText
 * entry, while units, precision and output style live in the first entries of the variable's
 * UnitType. Binary Read and Write handle the same values in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Flee.PublicTypes;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;
using ValueStorageType = CalroVex.CommonComponents.General.ValueStorageType;

namespace CalroVex.CommonComponents.Variables
{

    public class UserDefinedVariable : Variable, IVersionable
    {
        /// <summary>
        /// Characters that bound a token; DelimitersWithBrackets adds '(' and ')' to them for
        /// ReplaceFirst's whole-word test.
        /// </summary>
        public static readonly char[] Delimiters = new[] { ' ', '+', '-', '*', '/', '^', ':', '[', ']', ',' };
        public static readonly char[] ForbiddenNameChars = new[] { '+', '-', '*', '/', '^', '(', ')', ':', '[', ']', '#', ',' };
        /// <summary>
        /// Static initializers run in textual order, so Delimiters is already set when
        /// CreateDelimitersWithBrackets copies it; moving this line above Delimiters would copy a
        /// null array.
        /// </summary>
        public static readonly char[] DelimitersWithBrackets = CreateDelimitersWithBrackets();
        private string _equation = string.Empty;
        /// <summary>
        /// Holds the last display text in which every referenced Guid resolved.
        /// ConvertEquationToDisplay falls back to it when a lookup fails, and it starts out empty.
        /// </summary>
        private string _lastDisplayEquation = string.Empty;
        /// <summary>
        /// Only half of IsCalculated; the getter also requires a storage type other than DateTime.
        /// </summary>
        private bool _isCalculated = true;
        private ValueStorageType  _storageType = ValueStorageType.Float;
        private bool _isGlobal = true;
        /// <summary>
        /// _compiled and _compilationErrorMessage describe the latest SetEquation call and are
        /// surfaced by Compiled and FailureReason.
        /// </summary>
        private bool _compiled;
        private string _compilationErrorMessage;

        /// <summary>
        /// Version 3 streams carry LastDisplayEquation, and version 1 streams trigger the
        /// EngineeringModeOnly rule in FastReadContent.
        /// </summary>
        private const int SerializationVersion = 3;

#region Constructors

        public UserDefinedVariable() : base(VariableType.UserDefined)
        {
            // Every constructor ends by creating and registering a fresh default unit type for
            // this variable.
            AddDefaultUnitType();
        }

        public UserDefinedVariable(string name, string equation, bool isCalculated, ValueStorageType storageType, bool isGlobal, List<string> names = null , List<Guid> ids = null) : base(VariableType.UserDefined)
        {
            SetUserVariableName(name);
            _isCalculated = isCalculated;
            _storageType = storageType;
            _isGlobal = isGlobal;
            // The result of SetEquation is ignored here. If compilation fails, _equation keeps its
            // initial empty value and FailureReason holds the message.
            SetEquation(equation, names, ids);
            AddDefaultUnitType();
        }

        public UserDefinedVariable(string name, string equation, bool isCalculated, ValueStorageType storageType, bool isGlobal, Guid variableId) : base(VariableType.UserDefined, variableId)
        {
            SetUserVariableName(name);
            _isCalculated = isCalculated;
            _storageType = storageType;
            _isGlobal = isGlobal;
            // Null lists mean no name-to-Guid replacement is done, so the text is compiled exactly
            // as given.
            SetEquation(equation, null, null);
            AddDefaultUnitType();
        }

        #endregion


        /// <summary>
        /// Registers the new unit type with VariablesManager before adding its single English unit
        /// with empty text, then attaches it as this variable's UnitType. The Units, Precision and
        /// OutputStyle properties read index 0 of the collections it fills.
        /// </summary>
        private void AddDefaultUnitType()
        {
            // Create default unit type of NoUnits
            UnitType unitType = new UnitType();

            // Add the unit to the VariablesManager
            VariablesManager.Instance.AddUnitType(unitType);

            // Add no units.
            unitType.AddUnits(new Unit("en", string.Empty, null));

            this.UnitType = unitType;
        }

        private static char[] CreateDelimitersWithBrackets()
        {
            var listDelimiters = new List<char>();
            listDelimiters.AddRange(Delimiters);
            listDelimiters.Add('(');
            listDelimiters.Add(')');
            return listDelimiters.ToArray();
        }

        #region Properties

        public override string Name
        {
            get
            { 
                // Reads the collection-level Name, while the setter writes only the "en" entry
                // through SetUserVariableName.
                return VariableText.Name;
            }
            set
            {
                SetUserVariableName(value);
            }
        }
        public override string SymbolicName
        {
            get
            {
                return VariableText.SymbolicName;
            }
            set 
            {
                if (SymbolicName != value)
                {
                    // IsModified is raised only when the value really changes; the text below is
                    // written either way.
                    IsModified = true;
                }

                // Updates the "en" entry, or creates one with an empty name when none exists.
                var variableText = VariableText["en"];
                if (variableText == null)
                {
                    VariableText.Add("en", new VariableText(string.Empty, value)); 
                }
                else
                {
                    variableText.SymbolicName = value;
                }
            }
        }
        public override string ShortName
        {
            get
            {
                return VariableText.ShortName;
            }
            set 
            {
                if (ShortName != value)
                {
                    IsModified = true;
                }

                var variableText = VariableText["en"];
                if (variableText == null)
                {
                    // A new "en" entry gets an empty name and symbolic name, with only ShortName
                    // filled in.
                    VariableText.Add("en", new VariableText(string.Empty, string.Empty) { ShortName = value }); 
                }
                else
                {
                    variableText.ShortName = value;
                }
            }
        }

        public string Units
        {
            get
            {
                if (UnitType != null)
                {
                    if (UnitType.Units.Count > 0)
                    {
                        // Only the "en" text of the first unit is read or written. With no unit
                        // type or no units, the getter returns an empty string and the setter
                        // stores nothing.
                        return UnitType.Units[0].UnitsCollection["en"];
                    }
                }
                return string.Empty;
            }
            set
            {
                bool wasModified = Units != value;
                if (UnitType != null)
                {
                    if (UnitType.Units.Count > 0)
                    {
                        UnitType.Units[0].UnitsCollection["en"] = value;
                    }
                }
                if (wasModified)
                {
                    IsModified = true;
                }
            }
        }

        public int Precision
        {
            get
            {
                if (UnitType != null)
                {
                    if (UnitType.DisplaySettingsCollection.Count > 0)
                    {
                        return UnitType.DisplaySettingsCollection[0].Precision;
                    }
                }
                // Precision 6 is reported when there is no unit type or it has no display settings
                // yet.
                return 6;
            }
            set
            {
                if (UnitType != null)
                {
                    if (UnitType.DisplaySettingsCollection.Count == 0)
                    {
                        // The setter first creates a DisplaySettings entry so there is an index 0
                        // to write to; with no unit type at all, the value is dropped.
                        UnitType.DisplaySettingsCollection.Add(new DisplaySettings());
                    }

                    bool wasModified = UnitType.DisplaySettingsCollection[0].Precision != value;
                    UnitType.DisplaySettingsCollection[0].Precision = value;
                    if (wasModified)
                    {
                        IsModified = true;
                    }
                }
            }
        }

        public DoubleFormatter.DoubleFormat OutputStyle
        {
            get
            {
                if (UnitType != null)
                {
                    if (UnitType.DisplaySettingsCollection.Count > 0)
                    {
                        return UnitType.DisplaySettingsCollection[0].OutputStyle;
                    }
                }
                // As with Precision, a missing entry reads as DoubleFormat.None and the setter
                // creates the entry on demand.
                return DoubleFormatter.DoubleFormat.None;
            }
            set
            {
                if (UnitType != null)
                {
                    if (UnitType.DisplaySettingsCollection.Count == 0)
                    {
                        UnitType.DisplaySettingsCollection.Add(new DisplaySettings());
                    }

                    bool wasModified = UnitType.DisplaySettingsCollection[0].OutputStyle != value;
                    UnitType.DisplaySettingsCollection[0].OutputStyle = value;
                    if (wasModified)
                    {
                        IsModified = true;
                    }
                }
            }
        }

        public ValueStorageType StorageType
        {
            get { return _storageType; }
            set 
            {
                if (StorageType != value)
                {
                    IsModified = true;
                }
                _storageType = value;
            }
        }
        
        public string Equation 
        { 
            get
            {
                return _equation;
            }
        }

        public override bool IsCalculated 
        { 
            get
            {
                 // DateTime storage always reports false, whatever _isCalculated holds. Example:
                 // with DateTime storage, setting false compares false against false, so nothing
                 // is flagged, yet _isCalculated still becomes false.
                 return _isCalculated && _storageType  != ValueStorageType.DateTime;
            }
            set
           {
                 if (IsCalculated != value)
                {
                    IsModified = true;
                }
                _isCalculated = value;
            }
        }

        public override bool IsGlobal
        {
            get { return _isGlobal; }
            set 
            {
                bool isModified = _isGlobal != value;
                _isGlobal = value;

                if (isModified)
                {
                    // A change of scope is announced as a Definition change through
                    // VariablesManager's events, with this Id as both old and new id, instead of
                    // setting IsModified.
                    VariablesManager.Instance.Events.Changed(new VariableModifiedEventArgs(Id,
                                                             Id,
                                                             VariableModifiedParts.Definition));
                }
            }
        }

        public string FailureReason 
        { 
            get
            {
                return _compilationErrorMessage;
            }
        }

        public bool Compiled 
        { 
            get
            {
                return _compiled;
            }
        }

        public List<UserDefinedVariableItem> RequiredItems
        {
            get
            {
                var requiredItems = new List<UserDefinedVariableItem>();

                // Recomputed on every read. Each piece containing GuidIdentifier is decoded into
                // an Id plus aggregate flags, and a pair is kept once only when both Id and flags
                // match. So X and Max(X) give two items with the same Id.
                String[] substrings = UserDefinedVariableCompiled.SplitEquation(_equation);
                foreach (var substring in substrings)
                {
                    if (substring.Contains(CalroVex.CommonComponents.Variables.UserDefinedVariableCompiled.GuidIdentifier))
                    {
                        bool isFirst, isLast, isMin, isMax, isMean;
                        var id = UserDefinedVariableCompiled.ExtractGuidFromString(substring, out isFirst, out isLast, out isMin, out isMax, out isMean);
                        bool alreadyAdded = false;
                        foreach (var item in requiredItems)
                        {
                            if ((id == item.Id) && (isFirst == item.IsFirst) && (isLast == item.IsLast) && (isMin == item.IsMin) && (isMax == item.IsMax) && (isMean == item.IsMean))
                            {
                                alreadyAdded = true;
                            }
                        }
                        if (!alreadyAdded)
                        {
                            requiredItems.Add(new UserDefinedVariableItem(id, isFirst, isLast, isMin, isMax, isMean));
                        }
                    }
                }
                return requiredItems;
            }
        }

        public List<Guid> RequiredItemIds
        {
            get
            {
                // The same Id can appear more than once when it is referenced with different
                // aggregate flags.
                var requiredItems = new List<Guid>();
                foreach (var item in RequiredItems)
                {
                    requiredItems.Add(item.Id);
                }

                return requiredItems;
            }
        }
        public string LastDisplayEquation
        {
            get
            {
                return _lastDisplayEquation;
            }
        }
        public string GetEquationToDisplay()
        {
            return ConvertEquationToDisplay(_equation);
        }

#endregion

#region Public Methods

        public override VariableModifiedParts Compare(Variable variable, IVariablePreferences preferences)
        {
            // Returns no flags when the argument is not a UserDefinedVariable. A ShortName
            // difference sets both Text and Id, and unit differences are judged through the
            // supplied preferences.
            VariableModifiedParts modifiedBits = 0;
            UserDefinedVariable v = variable as UserDefinedVariable;
            if (v != null)
            {
                if ((v._equation != _equation) ||
                    (v.IsCalculated != IsCalculated) ||
                    (v.StorageType != StorageType) ||
                    (v.IsGlobal != IsGlobal))
                {
                    modifiedBits |= VariableModifiedParts.Definition;
                }
                if ((v.Name != Name) ||
                    (v.ShortName != ShortName) ||
                    (v.Description != Description) ||
                    (v.SymbolicName != SymbolicName))
                {
                    modifiedBits |= VariableModifiedParts.Text;
                }
                if (v.ShortName != ShortName)
                {
                    modifiedBits |= VariableModifiedParts.Id;
                }
                if ((v.GetCurrentUnits(preferences) != GetCurrentUnits(preferences)) 
                    || (v.GetPrecision(preferences) != GetPrecision(preferences)) 
                    || (v.GetOutputStyle(preferences) != GetOutputStyle(preferences)))
                {
                    modifiedBits |= VariableModifiedParts.UnitType;
                }
            }
            return modifiedBits;
        }

        public void ReplaceVariable(Guid oldVariableId, Guid newVariableId)
        {
            // Only the plain reference, with all aggregate flags false, is matched. String.Replace
            // then swaps every occurrence of it, while First, Last, Min, Max and Mean references
            // to the old Id stay as they are.
            var oldVariableString = UserDefinedVariableCompiled.MakeGuidString(oldVariableId, false, false, false, false, false);
            if (_equation.Contains(oldVariableString))
            {
                var newVariableString = UserDefinedVariableCompiled.MakeGuidString(newVariableId, false, false, false, false, false);
                _equation = _equation.Replace(oldVariableString, newVariableString);
                IsModified = true;
            }
        }

        public bool SetEquation(string equationToSet, List<string> names = null , List<Guid> ids = null)
        {
            // First look for user variable and convert to internal format.

            var expressionContext = UserDefinedVariableCompiled.CreateExpressionContext();

            // names and ids are parallel lists: the name at index i stands for ids[i].
            if ((names != null) && (ids != null))
            {
                // Set false up front so a failed compile leaves it false; the path without lists
                // is reset just before compiling.
                _compiled = false;
                var substrings = UserDefinedVariableCompiled.SplitEquation(equationToSet);

                var isFirst = false;
                var isLast = false;
                var isMin = false;
                var isMax = false;
                var isMean = false;

                // A keyword token is cut from the text and sets its flag, and the next listed name
                // takes the flag into its Guid string before the flags reset. Example: if
                // "Max(Speed) * 2" splits into Max, Speed and 2, then "Max" is removed, leaving
                // "(Speed) * 2", and "(Speed)" is replaced with Speed's Guid string marked isMax.
                foreach (var substring in substrings)
                {
                    if (substring.Length > 0)
                    {
                        // Listed names are tested before the keywords, so a variable named Max is
                        // treated as a reference. Names match case-sensitively, while keywords
                        // match case-insensitively through ToLower.
                        if (names.Contains(substring))
                        {
                            // Found parameter, replace with internal name.
                            var index = names.IndexOf(substring);
                            // IndexOf returns the first match, so a name listed twice always maps
                            // to the first of its ids.
                            var id = ids[index];
                            var isFirstLastMinMaxMean = isFirst || isLast || isMin || isMax || isMean;
                            var internalName = UserDefinedVariableCompiled.MakeGuidString(id, isFirst, isLast, isMin, isMax, isMean);
                            isFirst = false;
                            isLast = false;
                            isMin = false;
                            isMax = false;
                            isMean = false;

                            // Each internal name is defined once as a Double in the expression
                            // context, so the compile step can resolve it.
                            if (!expressionContext.Variables.ContainsKey(internalName))
                            {
                                expressionContext.Variables.DefineVariable(internalName, typeof(Double));
                            }

                            // With an aggregate flag pending, the bracketed form "(name)" left
                            // behind by the keyword removal is what gets replaced.
                            string replaceString = isFirstLastMinMaxMean ? string.Format("({0})", substring) : substring;

                            // Only one whole-word occurrence is replaced for each token visited,
                            // so a name used twice is handled once per appearance in the split.
                            equationToSet = ReplaceFirst(equationToSet, replaceString, internalName);
                        }
                        else if (substring.ToLower() == "First".ToLower())
                        {
                            isFirst = true;
                            equationToSet = ReplaceFirst(equationToSet, substring, string.Empty);
                        }
                        else if (substring.ToLower() == "Last".ToLower())
                        {
                            isLast = true;
                            equationToSet = ReplaceFirst(equationToSet, substring, string.Empty);
                        }
                        else if (substring.ToLower() == "Min".ToLower())
                        {
                            isMin = true;
                            equationToSet = ReplaceFirst(equationToSet, substring, string.Empty);
                        }
                        else if (substring.ToLower() == "Max".ToLower())
                        {
                            isMax = true;
                            equationToSet = ReplaceFirst(equationToSet, substring, string.Empty);
                        }
                        else if (substring.ToLower() == "Mean".ToLower())
                        {
                            isMean = true;
                            equationToSet = ReplaceFirst(equationToSet, substring, string.Empty);
                        }
                    }
                }
            }     

            _compilationErrorMessage = null;
            _compiled = false;
            if (!string.IsNullOrEmpty(equationToSet))
            {
                try
                {
                    // The compiled expression is discarded; the call only decides whether the text
                    // is valid. An empty or null equation skips this step and counts as compiled.
                    ArbitraryWaveEquationCulture.CreateGenericDouble(equationToSet, expressionContext);
                    _compiled = true;
                }
                catch(Exception e)
                {
                    // Parser errors are sorted by their message text. "unexpected end of file"
                    // becomes the mismatched-parentheses message when '(' and ')' counts differ,
                    // and the unexpected-EOF message when they are equal.
                    if (e.Message.Contains("unexpected end of file"))
                    {
                        var countOpen = equationToSet.Count(x => x == '(');
                        var countClosed = equationToSet.Count(x => x == ')');
                        if (countOpen != countClosed)
                        {
                            _compilationErrorMessage = VariablesResources.UserDefinedVariable_SetEquation_MismatchedParens;
                        }
                        else
                        {
                            _compilationErrorMessage = VariablesResources.UserDefinedVariable_SetEquation_UnexpectedEOF;
                        }
                    }
                    else if (e.Message.Contains("expected <EOF>"))
                    {
                        _compilationErrorMessage = "Uncategorized Syntax Error.";
                    }
                    else
                    {
                        var token = "unexpected token";
                        if (e.Message.Contains(token))
                        {
                            // The text between "unexpected token" and ", expected one" is appended
                            // to the resource message, including its leading space, only when it
                            // is longer than one character. Otherwise, or when that marker is
                            // missing, the bare resource message is used.
                            var startUnexpectedToken = e.Message.IndexOf(token) + token.Length;
                            var endUnexpectedToken = e.Message.IndexOf(", expected one");

                            if (endUnexpectedToken > 0)
                            {
                                var unexpectedToken = e.Message.Substring(startUnexpectedToken, endUnexpectedToken - startUnexpectedToken);
                                if (unexpectedToken.Length > 1)
                                    _compilationErrorMessage = VariablesResources.UserDefinedVariable_UnexpectedToken + unexpectedToken;
                            }

                            if (string.IsNullOrEmpty(_compilationErrorMessage))
                            {
                                _compilationErrorMessage = VariablesResources.UserDefinedVariable_UnexpectedToken;
                            }
                        }
                        else
                        {
                            _compilationErrorMessage = e.Message;
                        }
                    }
                }
            }
            else
            {
                _compiled = true;
            }

            if (_compiled)
            {
                // The equation is stored only after a successful compile, so a failed call leaves
                // the previous equation in place.
                if (_equation != equationToSet)
                {
                    IsModified = true;
                }
                _equation = equationToSet;

                // Runs after _equation is assigned, so a self-referencing equation stays stored
                // while Compiled becomes false and the method returns false.
                if (RequiredItemIds.Contains(Id))
                {
                    _compilationErrorMessage = VariablesResources.UserDefinedVariable_SetEquation_The_equation_cannot_reference_itself;
                    _compiled = false;
                }
            }
            return _compiled;
        }

        /// <summary>
        /// Finds the first occurrence with a delimiter, bracket or string edge on both sides, and
        /// returns the text unchanged if there is none. Example: replacing "a" with "X" in "ab+a"
        /// skips position 0 because 'b' follows it, then matches at position 3, giving "ab+X".
        /// </summary>
        public string ReplaceFirst(string text, string search, string replace)
        {
            var found = false;
            int pos = -1;

            do
            {
                pos = text.IndexOf(search, pos + 1);
                if (pos < 0)
                {
                    return text;
                }

                found = (pos == 0 || DelimitersWithBrackets.Contains(text[pos - 1])) && (pos == text.Length - search.Length || DelimitersWithBrackets.Contains(text[pos + search.Length]));

            }
            while (!found);
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }

        /// <summary>
        /// Example: "Flow (l/s)" becomes "Flow_{l|s}". Here '*' becomes "Star", while '+', '^',
        /// ':', '[', ']' and ',' pass through unchanged.
        /// </summary>
        public static string ReplaceSpacesAndBrackets(string text)
        {
            text = text.Replace("*", "Star");
            text = text.Replace(" ", "_");
            text = text.Replace("(", "{");
            text = text.Replace("/", "|");
            text = text.Replace("-", "_");
            return text.Replace(")", "}");

        }

        // Conversion from the internal format for the variable id to the human-readable format.
        private string ConvertEquationToDisplay(string equationToConvert)
        {
            bool foundInvalid = false;
            string newEquation = equationToConvert;
            String[] substrings = UserDefinedVariableCompiled.SplitEquation(equationToConvert);

            foreach (var substring in substrings)
            {
                if (substring.Length > 0)
                {
                    bool isFirst, isLast, isMin, isMax, isMean;
                    // Tokens that carry no Guid come back as Guid.Empty and are left as written.
                    var innerId = UserDefinedVariableCompiled.ExtractGuidFromString(substring, out isFirst, out isLast, out isMin,out isMax, out isMean);

                    if (innerId != Guid.Empty)
                    {
                        Variable innerVariable = VariablesManager.Instance.FindVariable(innerId);
                        if (innerVariable != null)
                        {
                            string varName = ReplaceSpacesAndBrackets(innerVariable.Name);
                            string prefix = string.Empty;
                            // Only one prefix is applied, tested in the order First, Last, Min,
                            // Max, Mean.
                            if (isFirst)
                            {
                                prefix = "First";
                            }
                            else if (isLast)
                            {
                                prefix = "Last";
                            }
                            else if (isMin)
                            {
                                prefix = "Min";
                            }
                            else if (isMax)
                            {
                                prefix = "Max";
                            }
                            else if (isMean)
                            {
                                prefix = "Mean";
                            }

                            if (!String.IsNullOrEmpty(prefix))
                            {
                                varName = string.Format("{0}({1})", prefix, varName);
                            }
                            newEquation = ReplaceFirst(newEquation, substring, varName);
                        }
                        else
                        {
                            // A Guid that no longer resolves makes the whole result fall back to
                            // _lastDisplayEquation, which is empty until a conversion has
                            // succeeded.
                            foundInvalid = true;
                        }
                    }
                }
            }
            if (foundInvalid)
            {
                newEquation = _lastDisplayEquation;
            }
            else
            {
                _lastDisplayEquation = newEquation;
            }
            return newEquation;
        }
#endregion
#region Private Methods

        private void SetUserVariableName(string newName)
        {
            // Compares against the collection-level Name before writing, so IsModified is raised
            // only when the name really changes.
            if (Name != newName)
            {
                IsModified = true;
            }
                        
            var variableText = VariableText["en"];
            if (variableText == null)
            {
                VariableText.Add("en", new VariableText(newName));
            }
            else
            {
                variableText.Name = newName;
            }
        }
#endregion
#region ICloneable

        public override object Clone()
        {
            // The parameterless constructor registers a new default unit type with
            // VariablesManager before CopyFrom runs.
            UserDefinedVariable cloned = new UserDefinedVariable();
            cloned.CopyFrom(this);
            return cloned;
        }

        public override Variable Clone(CloneId doCloneId, CloneUnitType doCloneUnitType)
        {
            UserDefinedVariable cloned = new UserDefinedVariable();
            cloned.CopyFrom(this, doCloneId, doCloneUnitType);
            return cloned;
        }

        public override void CopyFrom(object o, CloneId doCloneId, CloneUnitType doCloneUnitType)
        {
            UserDefinedVariable v = o as UserDefinedVariable;
            CheckParameter.ForAsFailure(v);

            if (v != null)
            {
                // The compiled state and error message are copied as they are rather than
                // recomputed by compiling the equation again.
                _equation = v._equation;

                _isCalculated = v._isCalculated;
                _storageType = v._storageType;
                _isGlobal = v._isGlobal;
                _compiled = v._compiled;
                _compilationErrorMessage = v._compilationErrorMessage;
                _lastDisplayEquation = v._lastDisplayEquation;
            
                // The base part is copied last, passing on the choices of whether to clone the id
                // and the unit type.
                base.CopyFrom(o, doCloneId, doCloneUnitType);
            }
        }

        public byte Version
        {
            get { return SerializationVersion; }
        }

        /// <summary>
        /// Object type id  of UserDefinedVariable
        /// </summary>
        public override short ObjectTypeId
        { 
            get { return 10264; }
        }

        
        private void FastWriteContent(IWriter writer, 
                                      EntityId entityId, 
                                      object context)
        {
            // FastReadContent reads these values back in this exact order: equation, calculated
            // flag, storage type, global flag, base data, then the last display equation.
            writer.WriteField(entityId, Fields.Equation, _equation);
            writer.WriteField(entityId, Fields.IsCalculated, _isCalculated);
            // The storage type is written through its mapping onto the legacy format's
            // ValueStorageType enum.
            writer.WriteEnumField(entityId, Fields.ValueStorageType, typeof(ValueStorageType), typeof(CalroVex.Common.LegacyTriFileFormat.ValueStorageType), (int)_storageType);
            writer.WriteField(entityId, Fields.IsGlobal, _isGlobal);
            base.Write(writer, context, entityId);
            writer.WriteField(entityId, Fields.LastDisplayEquation, _lastDisplayEquation);
        }
        private bool FastReadContent(BinaryReader reader, 
                                    IFastSerializationLog log,
                                  byte thisVersion,
                                  Object o)
        {
            _equation = reader.ReadString();

            _isCalculated = reader.ReadBoolean();

            // The storage type is stored as its Int32 value and cast back directly.
            _storageType = (ValueStorageType)reader.ReadInt32();

            _isGlobal = reader.ReadBoolean();

            // In version 1 streams, a variable that is not global is marked EngineeringModeOnly.
            if ((thisVersion == 1) && !_isGlobal)
            {
                this.EngineeringModeOnly = true;
            }

            var success = base.Read(reader, log, o);

            // LastDisplayEquation exists only from version 3; older streams leave the field at its
            // value before the read.
            if (thisVersion >= 3)
            {
                _lastDisplayEquation = reader.ReadString();
            }
                
            return success;
            
        }

        public override bool Read(BinaryReader reader, 
                                  IFastSerializationLog log, 
                                  Object o)
        {
            var helper = new FastSerializationReadHelper2(
                ObjectTypeId, 
                Version, 
                reader, 
                log, 
                this);

            byte thisObjectVersion;
            int objectStreamLength;
            // PreRead reports the stream's object version, which FastReadContent needs to know
            // which fields are present.
            bool succeeded = helper.PreRead(out thisObjectVersion, out objectStreamLength);
            if (succeeded)
            {
                succeeded = FastReadContent(reader, log, thisObjectVersion, o);
                helper.PostRead();
            }
            return succeeded;
        }

        /// <summary>
        /// Writes the user defined variable to the specified entity
        /// </summary>
        /// <param name="writer">Reference to an object which supports the
        /// IWriter interface.</param>
        /// <param name="context">Serialization context passed on to the
        /// content writer.</param>
        public override EntityId? Write(IWriter writer, 
                                     object context, 
                                     EntityId? entityIdToUse = default(EntityId?), 
                                     Immutable2.Keyword elementKeyword = null)
        {
            // FastWriteContent is passed as the callback that writes the body after the object
            // header.
            return Functions.WriteObject(
                writer, 
                context, 
                entityIdToUse,
                ObjectTypeId, 
                Version, 
                FastWriteContent);
        }
        #endregion

    }
}
