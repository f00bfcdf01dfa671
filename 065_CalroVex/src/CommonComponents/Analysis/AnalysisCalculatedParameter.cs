using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using ValueStorageType = CalroVex.CommonComponents.General.ValueStorageType;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// An parameter in the analysis model. This is the same as a Flee var
    /// </summary>
    public class AnalysisCalculatedParameter : IAnalysisParameterBase,
        IDeepCopyableFrom,
        IWritable,
        ILegacyFormatReadable
    {
        private readonly AnalysisCalculatedParameterDefinition _definition = new AnalysisCalculatedParameterDefinition();
        private Scalar _scalar;
        private bool _minSet;
        private double _min;
        private bool _maxSet;
        private double _max;
        private AnalysisCalculatedParameterInputStatus _inputStatus;
        /// <summary>
        /// The scalar is a two-element list: index 1 holds the user's input (guess) value and index
        /// 0 holds the fitted output value.
        /// </summary>
        private const int ScalarInputIndex = 1;
        /// <summary>
        /// Swapping these indices would make InputValue and OutputValue read each other's slot,
        /// including values already saved in files.
        /// </summary>
        private const int ScalarOutputIndex = 0;

        /// <summary>
        /// Gets or sets whether minimum is set
        /// </summary>
        public bool MinSet
        {
            get { return _minSet; }
            set { _minSet = value; }
        }

        /// <summary>
        /// Gets or sets the minimum value
        /// </summary>
        public double Min
        {
            get { return _min; }
            set { _min = value; }
        }

        /// <summary>
        /// Gets or sets whether maximum is set
        /// </summary>
        public bool MaxSet
        {
            get { return _maxSet; }
            set { _maxSet = value; }
        }

        /// <summary>
        /// Gets or sets the maximum value
        /// </summary>
        public double Max
        {
            get { return _max; }
            set { _max = value; }
        }

        /// <summary>
        /// Gets or sets the input value
        /// </summary>
        public double InputValue
        {
            // Throws or misreads if the scalar was not given two elements, which the parameterless
            // constructor leaves undone until Read or CopyFrom runs.
            get { return _scalar.GetDouble(ScalarInputIndex); }
            set { _scalar.SetValue(ScalarInputIndex, value); }
        }

        /// <summary>
        /// Gets or sets the input status
        /// </summary>
        public AnalysisCalculatedParameterInputStatus InputStatus
        {
            get { return _inputStatus; }
            set { _inputStatus = value; }
        }

        /// <summary>
        /// Gets whether parameter is locked
        /// </summary>
        public bool IsLocked { get { return InputStatus == AnalysisCalculatedParameterInputStatus.Locked; } }
        
        /// <summary>
        /// Gets whether parameter is free
        /// </summary>
        public bool IsFree { get { return InputStatus == AnalysisCalculatedParameterInputStatus.Free; } }

        /// <summary>
        /// Gets or sets the output value
        /// </summary>
        public double OutputValue
        {
            get { return _scalar.GetDouble(ScalarOutputIndex); }
            set { _scalar.SetValue(ScalarOutputIndex, value); }
        }

        /// <summary>
        /// Gets the scalar
        /// </summary>
        public Scalar Scalar { get { return _scalar; } }

        /// <summary>
        /// Gets the short name
        /// </summary>
        public string ShortName
        {
            get
            {
                var scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(_definition.ScalarId);
                return scalarDefinition == null ? string.Empty : scalarDefinition.Name;
            }
        }

        /// <summary>
        /// Gets whether parameter can be locked
        /// </summary>
        public bool CanLock { get { return !_definition.LockProhibited; } }

        /// <summary>
        /// Gets whether parameter can be unlocked
        /// </summary>
        public bool CanUnlock { get { return !_definition.LockProhibited || !_definition.GuessProhibited; } }

        /// <summary>
        /// Gets whether parameter can be guessed
        /// </summary>
        public bool CanGuess
        {
            get { return !_definition.GuessProhibited; }
        }

        /// <summary>
        /// Gets whether parameter can be max edited
        /// </summary>
        public bool CanEditMax { get { return !_definition.MaxProhibited; } }

        /// <summary>
        /// Gets whether parameter can be min edited
        /// </summary>
        public bool CanEditMin { get { return !_definition.MinProhibited; } }

        /// <summary>
        /// Gets whether the OutputValue is out of range.
        /// </summary>
        public bool OutputValueOutOfRange
        {
            get
            {
                var outputValue = OutputValue;
                // A bound counts only when its flag is set, so Min and Max keep their stored
                // numbers while switched off. NaN compares false both ways and is never out of
                // range.
                return (MinSet && (outputValue < Min)) || (MaxSet && (outputValue > Max));
            }
        }


        /// <summary>
        /// Set the OutputValue back into range
        /// </summary>
        public void EnsureOutputValueInRange()
        {
            var outputValue = OutputValue;

            if (MinSet && outputValue < Min)
            {
                outputValue = Min;
            }
            else if (MaxSet && outputValue > Max)
            {
                outputValue = Max;
            }

            // Written back even when unchanged, so any side effect of SetValue happens on every
            // call.
            OutputValue = outputValue;
        }


        /// <summary>
        /// Gets the definition
        /// </summary>
        public AnalysisCalculatedParameterDefinition Definition { get { return _definition; } }

        /// <summary>
        /// Gets the variable
        /// </summary>
        public IVariableDisplay Variable
        {
            get
            {
                IVariableDisplay result = VariablesManager.Instance.FindVariable(_scalar.Id);

                //Sub variables might have a different Id but common to the original variable so try with that if we have not found yet
                if (result == null)
                    result = VariablesManager.Instance.FindVariable(_scalar.VariableId);

                return result;
            }
        }

        /// <summary>
        /// Gets the default label visibility
        /// </summary>
        public bool DefaultLabelVisibility { get { return _definition.DefaultLabelVisibility; } }


        /// <summary>
        /// Gets the variable, disregarding possible sub-variables.
        /// </summary>
        public IVariableDisplay AssociatedVariable
        {
            get
            {
                //Do not keep looking for sub-variables in the results parent variable because in cases when the analysis custom variable
                //is based of a sub-variable, two inconsistent Unit Preferences would coexist for the same variables ID.
                //Better to limit the search to general Top level variables, as intended for the first local search in this case.
                IVariableDisplay result = VariablesManager.Instance.FindVariable(_scalar.VariableId);
                return result;
            }
        }

        /// <summary>
        /// Create instance
        /// </summary>
        /// <param name="definition">definition</param>
        public AnalysisCalculatedParameter(AnalysisCalculatedParameterDefinition definition)
        {
            // The definition is copied into the readonly field rather than referenced, so later
            // edits to the caller's definition do not reach this parameter.
            _definition.CopyFrom(definition);
            // Count must be 2 before InputValue is set below, because the setter writes element 1.
            _scalar = new Scalar(definition.ScalarId) { IsList = true, Count = 2 };
            MinSet = definition.DefaultMinSet;
            Min = definition.DefaultMin;
            MaxSet = definition.DefaultMaxSet;
            Max = definition.DefaultMax;
            InputStatus = definition.DefaultInputStatus;
            // OutputValue is not initialised here and keeps whatever the new Scalar holds in
            // element 0.
            InputValue = definition.DefaultInputValue;
        }


        /// <summary>
        /// Copy ctor.
        /// </summary>
        /// <param name="source">The source.</param>
        public AnalysisCalculatedParameter(AnalysisCalculatedParameter source)
        {
            // The copy constructor relies on CopyFrom for everything. Because the source's scalar
            // is cloned, the input and output values come across with it.
            CopyFrom(source);
        }

        /// <summary>
        /// Default ctor.
        /// Used for serialization.
        /// </summary>
        public AnalysisCalculatedParameter()
        {
        }

        /// <summary>
        /// Gets the name text
        /// </summary>
        /// <param name="variablePreferences">variable preferences</param>
        /// <returns>name text</returns>
        public string GetNameText(IVariablePreferences variablePreferences)
        {
            var result = string.Empty;

            var variable = Variable;
            if (variable != null)
            {
                result = variable.GetCurrentName(variablePreferences);
            }

            return result;
        }

        /// <summary>
        /// Gets the sybolic name text (which is the variable short name e.g. E* or S' etc.)
        /// Importantly this text is used for equations so do not add any rich text tags unless 
        /// includeRichTextReset is true
        /// </summary>
        /// <param name="variablePreferences">Variable preferences.</param>
        /// <param name="includeRichTextReset">Whether to include rich text reset</param>
        /// <param name="unit">String containing Unit Text for the Symbolic Text</param>
        /// <returns>symbolic name text</returns>
        public string GetSymbolicNameText(IVariablePreferences variablePreferences, bool includeRichTextReset,
            out string unit)
        {
            var result = string.Empty;
            unit = string.Empty;

            var variable = Variable;
            if (variable != null)
            {
                // The format string "{1}" asks only for the symbol part of the name, keeping the
                // text usable inside equations.
                result = variable.GetCurrentName(variablePreferences, "{1}");

                if (includeRichTextReset)
                {
                    // Appended only on request, since equation text must stay free of rich-text
                    // codes.
                    result = result + @"\f0\r";
                }

                unit = variable.GetCurrentUnits(variablePreferences);
            }

            return result;
        }

        /// <summary>
        /// Gets display value in variable's units
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="variablePreferences">Variable preferences.</param>
        /// <param name="variables">variables container</param>
        /// <param name="withUnits">whether to include units</param>
        /// <param name="useInvariantCulture">whether InvariantCulture is used to convert the value to a string</param>
        /// <returns>value text</returns>
        public string GetValueText(AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables, bool withUnits, bool useInvariantCulture = false)
        {
            // Convenience overload that throws away the first display value, first display text
            // and numeric flag.
            return GetValueText(model, variablePreferences, variables, withUnits, out _, out _, out _, useInvariantCulture);
        }

        /// <summary>
        /// Gathers export details by delegating to AnalysisParameter. Units are computed lazily
        /// through GetStronglyTypedUnits, so the lookup runs only if the callee asks for them.
        /// </summary>
        public bool TryGetParameterInformation(AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables, CalroVex.Common.General.DataExport.IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer, out ParameterInformation parameterInformation)
        {
            return AnalysisParameter.TryGetParameterInformation(model: model,
                analysisParameter: this,
                variablesApp: MainApp.App as IVariablesApp,
                variable: FindVariable(variables),
                variablePreferences: variablePreferences,
                variables: variables,
                dataExportFieldByScalarIdByScalarBucketIdContainer: dataExportFieldByScalarIdByScalarBucketIdContainer,
                getStronglyTypedUnits: () => { return GetStronglyTypedUnits(model, variablePreferences, variables); },
                parameterInformation: out parameterInformation);
        }


        /// <summary>
        /// Returns "not found" text for a NaN output, and an empty string when no variable can be
        /// resolved. firstDisplayValue stays NaN in both cases, and isNumeric is always left true.
        /// </summary>
        public string GetValueText(AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables, bool withUnits, out double firstDisplayValue, out string firstDisplayText, out bool isNumeric, bool useInvariantCulture = false)
        {
            firstDisplayValue = double.NaN;
            firstDisplayText = string.Empty;
            isNumeric = true;
            var result = string.Empty;

            IVariableDisplay variable = FindVariable(variables);

            if (variable != null)
            {
                if (double.IsNaN(OutputValue))
                {
                    result = Resources.AnalysisCalculatedParameter_GetValueText_Not_found;
                }
                else
                {
                    // Option-driven precision is skipped for variables with a converter and for
                    // real-list storage; those use the variable's own formatting.
                    var effectiveApplyOtherPrecision = !variable.HasConverter && AnalysisOptions.Instance.ApplyOtherPrecision &&
                                                       Scalar.StorageType != ValueStorageType.DoubleVector;
                    var effectivePrecision = AnalysisOptions.Instance.AnalysisVariablePrecision;
                    var effectiveFormat = AnalysisOptions.Instance.AnalysisVariableFormat;

                    switch (_definition.VariableIdSource)
                    {
                        //VariablesManager is the source for the unit Text
                        case AnalysisParameterVariableIdSource.None:
                        case AnalysisParameterVariableIdSource.NoneWithXYUnitString:
                        case AnalysisParameterVariableIdSource.NoneWithYUnitStringNoLog:
                        case AnalysisParameterVariableIdSource.NoneWithYOverXUnitString:
                            result = effectiveApplyOtherPrecision ?
                                variable.Format(OutputValue, variablePreferences, null, effectiveFormat, effectivePrecision, false, 0, useInvariantCulture) :
                                variable.Format(OutputValue, variablePreferences, null, false, 0, useInvariantCulture);
                            // The display value is converted with the caller's preferences,
                            // matching the formatted text above.
                            firstDisplayValue = variable.ConvertToDisplay(OutputValue, variablePreferences);
                            firstDisplayText = result;

                            if (withUnits)
                            {
                                result += @" ";


                                // The None source takes units from the variable itself; the three
                                // "None with" sources build units from the analysed X and Y axis
                                // variables.
                                switch (_definition.VariableIdSource)
                                {
                                    //Collect Unit Text directly from VariablesManager
                                    case AnalysisParameterVariableIdSource.NoneWithXYUnitString:
                                    case AnalysisParameterVariableIdSource.NoneWithYUnitStringNoLog:
                                    case AnalysisParameterVariableIdSource.NoneWithYOverXUnitString:
                                        var unitTextForY = string.Empty;
                                        var unitTextForX = string.Empty;

                                        //Get the Y Unit Text
                                        Variable variableForTypedUnitUsage = VariablesManager.Instance.FindVariable(model.AnalysedYVariable);

                                        if (variableForTypedUnitUsage != null)
                                        {
                                            var rawUnitForY = variableForTypedUnitUsage.GetCurrentUnits(variablePreferences);
                                            // Only element 1 of AnalysedAxes is indexed here, so
                                            // it is assumed to hold at least the X and Y axes
                                            // whenever it is not null.
                                            unitTextForY = model.AnalysedAxes != null && model.AnalysedAxes[1].LogScale ?
                                            string.Format("log({0})", rawUnitForY) :
                                            rawUnitForY;
                                        }

                                        //Get the X Unit Text
                                        variableForTypedUnitUsage = VariablesManager.Instance.FindVariable(model.AnalysedXVariable);

                                        if (variableForTypedUnitUsage != null)
                                        {
                                            var rawUnitForX = variableForTypedUnitUsage.GetCurrentUnits(variablePreferences);
                                            unitTextForX = model.AnalysedAxes != null && model.AnalysedAxes[0].LogScale ?
                                           string.Format("log({0})", rawUnitForX) :
                                           rawUnitForX;
                                        }


                                        switch (_definition.VariableIdSource)
                                        {
                                            case AnalysisParameterVariableIdSource.NoneWithYUnitStringNoLog:
                                                result += unitTextForY;
                                                break;
                                            case AnalysisParameterVariableIdSource.NoneWithXYUnitString:
                                                // Example: X unit s and Y unit m give a product of
                                                // both; the YOverX case divides Y by X instead, e.g.
                                                // m over s.
                                                result += CompoundUnitsGenerator.CombineUnitsMultiplication(unitTextForX, unitTextForY);
                                                break;
                                            default:
                                                result += CompoundUnitsGenerator.CombineUnitsDivision(unitTextForY, unitTextForX);
                                                break;
                                        }
                                        break;
                                    //Collect Unit Text from the variable itself
                                    default:
                                        result += variable.GetCurrentUnits(variablePreferences);
                                        break;
                                }
                            }
                            break;

                        //Which Value to Format? ValueSequence[i]. 
                        //Use Analysis Y variable and data bucket defined in ParameterDefinition
                        case AnalysisParameterVariableIdSource.YNoConvert:
                        {
                            // Y axis preferences are used and the value is formatted unconverted,
                            // so firstDisplayValue is the raw output.
                            var axisIndex = 1;

                            result = effectiveApplyOtherPrecision ?
                                variable.FormatWithoutConvert(OutputValue, model.AnalysedAxes[axisIndex].Preferences, null, effectiveFormat, effectivePrecision, false, 0, false) :
                                variable.FormatWithoutConvert(OutputValue, model.AnalysedAxes[axisIndex].Preferences, null, false, 0, false);
                            
                            firstDisplayValue = OutputValue;
                            firstDisplayText = result;
                            
                            if (withUnits)
                            {
                                result += @" ";
                                result += variable.GetCurrentUnits(model.AnalysedAxes[axisIndex].Preferences);
                            }

                            break;
                        }
                        //Which Value to Format? ValueSequence[i]. 
                        //Use Analysis Axis variable (X or Y) and data bucket defined in ParameterDefinition
                        default:
                        {
                            // Any source other than X, YNoConvert or the None kinds maps to the Y
                            // axis, index 1.
                            int axisIndex =
                                _definition.VariableIdSource == AnalysisParameterVariableIdSource.X ? 0 : 1;

                            var value = OutputValue;
                            if (model.NeedGraphValues[axisIndex] &&
                                model.AnalysedAxes[axisIndex] != null)
                            {
                                //Convert from axis to base
                                value = model.AnalysedAxes[axisIndex].AxisValueToBaseValue(value,
                                    model.AnalysedVariables[axisIndex]);
                            }

                            result = effectiveApplyOtherPrecision ?
                                variable.Format(value, model.AnalysedAxes[axisIndex].Preferences, null, effectiveFormat, effectivePrecision, false, 0, false) :
                                variable.Format(value, model.AnalysedAxes[axisIndex].Preferences, null, false, 0, false);
                            
                            firstDisplayValue = variable.ConvertToDisplay(value, model.AnalysedAxes[axisIndex].Preferences);
                            firstDisplayText = result;
                            
                            if (withUnits)
                            {
                                result += @" ";
                                result += variable.GetCurrentUnits(model.AnalysedAxes[axisIndex].Preferences);
                            }
                            
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets Actual Raw Unit (Display Text in Write-In style)
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="variablePreferences">Variable preferences.</param>
        /// <param name="variables">variables container</param>
        /// <returns>units text</returns>
        public string GetStronglyTypedUnits(AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables)
        {
            string result = string.Empty;

            IVariableDisplay variable = FindVariable(variables);

            if (variable != null)
            {
                result = GetUnits(model, variablePreferences, variable);
            }
            return result;
        }

        /// <summary>
        /// Mirrors the unit logic in GetValueText, but uses the strongly typed export units (Item1)
        /// and treats NoneWithYUnitStringNoLog separately.
        /// </summary>
        private string GetUnits(AnalysisModel model, IVariablePreferences variablePreferences, IVariableDisplay variable)
        {
            var result = string.Empty;
            
            switch (_definition.VariableIdSource)
            {
                case AnalysisParameterVariableIdSource.NoneWithXYUnitString:
                case AnalysisParameterVariableIdSource.NoneWithYOverXUnitString:
                    var unitTextForY = string.Empty;
                    var unitTextForX = string.Empty;

                    //Get the Y Unit Text
                    Variable variableForTypedUnitUsage = VariablesManager.Instance.FindVariable(model.AnalysedYVariable);

                    if (variableForTypedUnitUsage != null)
                    {
                        var rawUnitForY = variableForTypedUnitUsage.GetCurrentUnitsForStronglyTypedDataExport(variablePreferences).Item1;
                        unitTextForY = model.AnalysedAxes != null && model.AnalysedAxes[1].LogScale ?
                                  string.Format("log({0})", rawUnitForY) :
                                  rawUnitForY;
                    }

                    //Get the X Unit Text
                    variableForTypedUnitUsage = VariablesManager.Instance.FindVariable(model.AnalysedXVariable);

                    if (variableForTypedUnitUsage != null)
                    {
                        var rawUnitForX = variableForTypedUnitUsage.GetCurrentUnitsForStronglyTypedDataExport(variablePreferences).Item1;
                        unitTextForX = model.AnalysedAxes != null && model.AnalysedAxes[0].LogScale ?
                                   string.Format("log({0})", rawUnitForX) :
                                   rawUnitForX;
                    }

                    result += _definition.VariableIdSource == AnalysisParameterVariableIdSource.NoneWithXYUnitString ?
                    CompoundUnitsGenerator.CombineUnitsMultiplication(unitTextForX, unitTextForY) :
                    CompoundUnitsGenerator.CombineUnitsDivision(unitTextForY, unitTextForX);

                    break;

                //Get Unit from Y Unit (Log or not)
                case AnalysisParameterVariableIdSource.NoneWithYUnitStringNoLog:
                    var unitTextForYNoLog = string.Empty;

                    //Get the Y Unit Text
                    variableForTypedUnitUsage = VariablesManager.Instance.FindVariable(model.AnalysedYVariable);

                    if (variableForTypedUnitUsage != null)
                    {
                        var rawUnitForY = variableForTypedUnitUsage.GetCurrentUnitsForStronglyTypedDataExport(variablePreferences).Item1;
                        // Compound units get wrapped in parentheses only on a linear axis; on a
                        // log axis the unit goes inside log(...) instead.
                        var needParanthesis = rawUnitForY.Contains('/');

                        var isLogScale = model.AnalysedAxes != null && model.AnalysedAxes[1].LogScale;

                        if (isLogScale)
                        {
                            unitTextForYNoLog = String.Format("log({0})", rawUnitForY);
                        }
                        else
                        {
                            //put parenthesis around compound units (i.e. mL/mg => (mL/mg))
                            if (needParanthesis)
                                unitTextForYNoLog = String.Format("({0})", rawUnitForY);
                            else
                                unitTextForYNoLog = rawUnitForY;
                        }

                        result += unitTextForYNoLog;
                    }
                    break;

                case AnalysisParameterVariableIdSource.None:
                    result += variable.GetCurrentUnitsForStronglyTypedDataExport(variablePreferences).Item1;
                    break;

                //Which Value to Format? ValueSequence[i]. 
                //Use Analysis Axis variable (X or Y) and data bucket defined in ParameterDefinition
                default:
                    int axisIndex = (_definition.VariableIdSource == AnalysisParameterVariableIdSource.X) ? 0 : 1;
                    result += variable.GetCurrentUnitsForStronglyTypedDataExport(
                        model.AnalysedAxes?[axisIndex]?.Preferences ?? variablePreferences).Item1;
                    break;
            }

            return result;
        }



        /// <summary>
        /// Find variable in list by Id.
        /// </summary>
        /// <param name="variables">The variables.</param>
        /// <returns>variable</returns>
        public IVariableDisplay FindVariable(List<IVariableDisplay> variables)
        {
            IVariableDisplay result = null;
            
            if (variables != null)
            {
                // The caller's list takes priority; the global VariablesManager is consulted only
                // when the list is null or has no match.
                result = variables.FirstOrDefault(listVariable => listVariable.Id == _scalar.VariableId);
            }
            
            return result ?? VariablesManager.Instance.FindVariable(_scalar.VariableId);
        }

        /// <summary>
        /// Copy from another object
        /// </summary>
        /// <param name="o">The o.</param>
        public void CopyFrom(object o)
        {
            var source = o as AnalysisCalculatedParameter;
            if (source != null)
            {
                _definition.CopyFrom(source._definition);
                // The scalar is cloned so the two parameters do not share input and output
                // storage.
                _scalar = (Scalar)source.Scalar.Clone();

                MinSet = source._minSet;
                Min = source._min;
                MaxSet = source._maxSet;
                Max = source._max;
                // Non-parameter objects are ignored silently, leaving this instance unchanged.
                InputStatus = source._inputStatus;
            }
        }

        /// <summary>
        /// Copy certain values from another object 
        /// </summary>
        /// <param name="source">The source.</param>
        /// <remarks>
        /// Each Analysis will copy the parameters from its Guess Analysis. 
        ///     When a Preset of an Analysis is loaded and the user hit Guess, one can expect that parameters with the same Id between 
        ///     this Preset and its Guess Analysis will get their Min/Max/Input values copied to this file
        /// </remarks>
        public void CopyFromValuesOnly(AnalysisCalculatedParameter source)
        {
            // Unlike CopyFrom, the definition and scalar identity stay as they are; only the
            // values, bounds and status are taken over.
            CheckParameter.ForNull(source, null);

            InputValue = source.InputValue;
            // OutputValue is copied as well as InputValue, even though the remarks above mention
            // only Min, Max and input values.
            OutputValue = source.OutputValue;
            MinSet = source.MinSet;
            Min = source.Min;
            MaxSet = source.MaxSet;
            Max = source.Max;
            InputStatus = source.InputStatus;
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="context">The context.</param>
        /// <param name="entityIdToUse">The entity identifier to use.</param>
        /// <param name="elementKeyword">The element keyword.</param>
        /// <returns></returns>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            // ObjectTypeId and Version are stamped on the record so Read can recognise it; both
            // must stay in step with FastReadContent.
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log.</param>
        /// <param name="o">The o.</param>
        /// <returns></returns>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int size;
            // A false result means the helper decided no content should be read, and the fields
            // keep their previous values.
            bool readingNecessary = helper.PreRead(out version, out size);
            if (readingNecessary)
            {
                FastReadContent(reader, log, o);
                helper.PostRead();
            }
            return readingNecessary;
        }

        /// <summary>
        /// Serialization support
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="entityId">The entity id.</param>
        /// <param name="context">The context.</param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            EntityId? definitionId = _definition.Write(writer, context);
            writer.WriteField(entityId, Fields.AnalysisCalculatedParameterDefinition, definitionId);

            EntityId? scalarId = _scalar.Write(writer, context);
            writer.WriteField(entityId, Fields.Scalar, scalarId);

            // The set flags are written for the legacy format only. In the newer format, a bound
            // whose flag is off is written only to legacy and invalid targets, so its presence
            // stands for the flag.
            writer.WriteLegacyFormatOnly(_minSet);
            writer.WriteField(entityId, Fields.MinDouble, _min, _minSet ? TargetFormatFlags.Always : TargetFormatFlags.LegacyAndInvalidOnly);
            writer.WriteLegacyFormatOnly(_maxSet);
            writer.WriteField(entityId, Fields.MaxDouble, _max, _maxSet ? TargetFormatFlags.Always : TargetFormatFlags.LegacyAndInvalidOnly);

            writer.WriteEnumField(entityId, Fields.AnalysisCalculatedParameterInputStatus, typeof(AnalysisCalculatedParameterInputStatus), typeof(CalroVex.Common.LegacyTriFileFormat.AnalysisCalculatedParameterInputStatus), (int)_inputStatus, TargetFormatFlags.Always);
        }

        /// <summary>
        /// Serialization support
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log.</param>
        /// <param name="o">The optional passed parameter.</param>
        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The reads must follow the legacy write order exactly: definition, scalar, minSet,
            // min, maxSet, max, then status as Int32.
            _definition.Read(reader, log, o);
            // A new scalar replaces the existing one, so a scalar from the default constructor or
            // an earlier state is discarded.
            _scalar = new Scalar();
            _scalar.FastRead(reader, log, o);
            _minSet = reader.ReadBoolean();
            _min = reader.ReadDouble();
            _maxSet = reader.ReadBoolean();
            _max = reader.ReadDouble();
            _inputStatus = (AnalysisCalculatedParameterInputStatus)reader.ReadInt32();
        }

        /// <summary>
        /// Gets the units.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="variablePreferences"></param>
        /// <param name="variables"></param>
        /// <returns></returns>
        public string GetUnits(AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables)
        {
            return GetStronglyTypedUnits(model, variablePreferences, variables);
        }


        /// <summary>
        /// Gets the version of the class
        /// </summary>
        private byte Version { get { return 1; } }

        /// <summary>
        /// Gets the object type id.
        /// </summary>
        /// <value>The object type id.</value>
        private short ObjectTypeId { get { return 12044; } }
    }
}
