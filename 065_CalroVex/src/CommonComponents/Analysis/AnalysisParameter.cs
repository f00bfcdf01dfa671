/*
 * Holds one analysis parameter as a definition plus a Scalar value, and turns that value into
 * display text, unit strings and data-export information. FindVariable finds the variable used for
 * formatting by trying the caller's list, then the running app's variable handler, then
 * VariablesManager. GetValueText and GetUnits then pick axes, preferences and how units are
 * combined according to the definition's VariableIdSource. TryGetParameterInformation ties these
 * together for export, computing units lazily and reusing GetValueText for the value. Copying goes
 * through CopyFrom, and persistence goes through Write and Read, which store the definition first
 * and the scalar second under a versioned header.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Immutable2;

using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.General;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.Variables;
using CalroVex.Common.Variables.DataExport;
using CalroVex.Utils;
using CalroVex.Common.DataExportSchema;
using ValueStorageType = CalroVex.CommonComponents.General.ValueStorageType;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Stores information for an individual analysis parameter, such as the name and value of the parameter
    /// </summary>
    public class AnalysisParameter : IAnalysisParameterBase, ICloneable, IDeepCopyableFrom, IWritable, ILegacyFormatReadable
    {
        #region Properties

        /// <summary>
        /// Replaced rather than mutated by CopyFrom and FastReadContent, so a caller holding the
        /// object returned by Scalar keeps the old instance after a copy or a read.
        /// </summary>
        private Scalar _scalar;
        /// <summary>
        /// Scalar
        /// </summary>
        public Scalar Scalar
        {
            get { return _scalar; }
        }

        /// <summary>
        /// Value
        /// </summary>
        public double Value
        {
            // Value and Text both delegate to the single scalar. They need _scalar set by the
            // definition constructor, CopyFrom or Read, because the parameterless constructor
            // leaves it null.
            get { return _scalar.GetDouble(); }
            set { _scalar.SetValue(value); }
        }

        /// <summary>
        /// Text
        /// </summary>
        public string Text
        {
            get { return _scalar.GetString(); }
            set { _scalar.SetValue(value); }
        }

        /// <summary>
        /// IsNumeric
        /// </summary>
        public bool IsNumeric
        {
            get { return _scalar.IsNumeric; }
        }

        /// <summary>
        /// Short name, used as a key when row collections are flattened and then saved.
        /// This is not meant for display as it is constant between different culture settings.
        /// </summary>
        public string ShortName
        {
            get
            {
                // Looks the name up by the definition's ScalarId, not by the scalar's own Id. An
                // unknown id gives an empty string rather than null.
                ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(_definition.ScalarId);
                return scalarDefinition == null ? string.Empty : scalarDefinition.Name;
            }
        }

        /// <summary>
        /// Variable
        /// </summary>
        public IVariableDisplay Variable
        {
            get
            {
                IVariablesApp app = MainApp.App as IVariablesApp;
                if (app != null)
                {
                    // Tries the scalar's Id first and falls back to its VariableId, so a variable
                    // registered under the scalar id wins over the one the scalar points to.
                    // Returns null when the host app is not an IVariablesApp.
                    IVariableDisplay variable = app.VariablesHandler.GetVariable(_scalar.Id) ??
                                               app.VariablesHandler.GetVariable(_scalar.VariableId);
                    return variable;
                }
                return null;
            }
        }

        /// <summary>
        /// Variable from scalar, ignoring the id, that would have a variable different from the scalar when the variable has a converter.
        /// </summary>
        public IVariableDisplay AssociatedVariable
        {
            get
            {
                IVariablesApp app = MainApp.App as IVariablesApp;
                if (app != null)
                {
                    // Uses only VariableId; unlike Variable, a variable registered under the
                    // scalar's own Id is never considered here.
                    IVariableDisplay variable = app.VariablesHandler.GetVariable(_scalar.VariableId);
                    return variable;
                }
                return null;
            }
        }

        /// <summary>
        /// DefaultLabelVisibility
        /// </summary>
        public bool DefaultLabelVisibility
        {
            get { return _definition.DefaultLabelVisibility; }
        }

        /// <summary>
        /// Specified where to get the variable id.
        /// </summary>
        internal AnalysisParameterVariableIdSource VariableSourceId
        {
            // This value drives the branch choice in both GetValueText and GetUnits.
            get { return _definition.VariableIdSource; }
        }

        #endregion

        /// <summary>
        /// Created once and filled through CopyFrom or Read, so this instance never shares the
        /// definition object passed in or the one held by another parameter.
        /// </summary>
        private readonly AnalysisParameterDefinition _definition = new AnalysisParameterDefinition();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="definition">AnalysisParameterDefinition</param>
        public AnalysisParameter(AnalysisParameterDefinition definition)
        {
            // The scalar is keyed by the definition's ScalarId, the same id that ShortName looks
            // up.
            _definition.CopyFrom(definition);
            _scalar = new Scalar(definition.ScalarId);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AnalysisParameter()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">AnalysisParameter</param>
        public AnalysisParameter(AnalysisParameter source)
        {
            // A null source leaves both fields in their initial state, with _scalar still null,
            // because CopyFrom ignores anything that is not an AnalysisParameter.
            CopyFrom(source);
        }

        public AnalysisParameter(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Fills the definition and scalar from the stream. If the header check in Read fails,
            // no content is read and _scalar stays null.
            Read(reader, log, o);
        }

        public string GetNameText(IVariablePreferences variablePreferences)
        {
            // Returns an empty string when no variable resolves. This uses the Variable property,
            // not FindVariable, so no caller list takes part.
            string text = String.Empty;
            IVariableDisplay variable = Variable;
            if (variable != null)
            {
                text = variable.GetCurrentName(variablePreferences, null, null);
            }
            return text;
        }

        /// <summary>
        /// GetSymbolicNameText
        /// </summary>
        /// <param name="variablePreferences">IVariablePreferences</param>
        /// <param name="includeRichTextReset">Include the "\f0\r" string reset at the end (remove only if you want to stack on another rich text "segment".</param>
        /// <param name="unit">unit</param>
        /// <returns>string</returns>
        public string GetSymbolicNameText(IVariablePreferences variablePreferences, bool includeRichTextReset, out string unit)
        {
            string text = String.Empty;
            unit = String.Empty;
            IVariableDisplay variable = Variable;
            if (variable != null)
            {
                // The "{1}" argument goes straight to GetCurrentName, unlike the null used by
                // GetNameText. The reset suffix and the unit are produced only when a variable is
                // found, so both outputs are empty otherwise.
                text = variable.GetCurrentName(variablePreferences, "{1}", null);
                if (includeRichTextReset)
                {
                    text += @"\f0\r";
                }
                unit = variable.GetCurrentUnits(variablePreferences, null);
            }
            return text;
        }

        /// <summary>
        /// GetValueText
        /// </summary>
        /// <param name="model">AnalysisModel</param>
        /// <param name="variablePreferences">Culture Info for Units Formatting</param>
        /// <param name="variables">List of IVariableDisplay</param>
        /// <param name="withUnits">Add the units to the string.</param>
        /// <param name="useInvariantCulture">Use the invariant culture for formatting text</param>
        public string GetValueText(AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables, bool withUnits, bool useInvariantCulture = false)
        {
            double firstDisplayValue;
            string firstDisplayText;
            bool isNumeric;

            // Discards the extra outputs of the full overload; the returned text is the same.
            return GetValueText(model, variablePreferences, variables, withUnits, out firstDisplayValue, out firstDisplayText, out isNumeric, useInvariantCulture);
        }

        /// <summary>
        /// Tries to get the ParameterInformation for this parameter
        /// </summary>
        /// <param name="model"></param>
        /// <param name="variablePreferences"></param>
        /// <param name="variables"></param>
        /// <param name="dataExportFieldByScalarIdByScalarBucketIdContainer"></param>
        /// <param name="parameterInformation"></param>
        /// <returns></returns>
        public bool TryGetParameterInformation(AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer,
                                               out ParameterInformation parameterInformation)
        {
            // The variable comes from FindVariable over the caller's list. Units are wrapped in a
            // lambda so that GetUnits runs only when an export field is actually found.
            return TryGetParameterInformation(model, this, MainApp.App as IVariablesApp,
                FindVariable(variables), variablePreferences, variables, dataExportFieldByScalarIdByScalarBucketIdContainer, () => GetUnits(model, variablePreferences, variables), out parameterInformation);
        }

        /// <summary>
        /// Tries to get the ParameterInformation for this parameter
        /// </summary>
        /// <param name="model"></param>
        /// <param name="analysisParameter"></param>
        /// <param name="variablesApp"></param>
        /// <param name="variable"></param>
        /// <param name="variablePreferences"></param>
        /// <param name="variables"></param>
        /// <param name="dataExportFieldByScalarIdByScalarBucketIdContainer"></param>
        /// <param name="getStronglyTypedUnits">Getter for the strongly typed units of the parameter. This improves performance by only evaluating the string when it's needed.</param>
        /// <param name="parameterInformation"></param>
        /// <returns></returns>
        public static bool TryGetParameterInformation(AnalysisModel model, IAnalysisParameterBase analysisParameter, IVariablesApp variablesApp,
            IVariableDisplay variable,
            IVariablePreferences variablePreferences, List<IVariableDisplay> variables, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer, Func<string> getStronglyTypedUnits,
                                               out ParameterInformation parameterInformation)
        {
            Scalar unscaledScalar = analysisParameter.Scalar;

            // All three conditions are required: a variables app, a resolved variable, and an
            // export field for the scalar Id in the global bucket. Missing any of them yields
            // false with a default ParameterInformation.
            if (variablesApp != null && variable != null &&
                ParameterInformationFromScalarFactory.TryGetDataExportField(ParameterInformationFromScalarFactory.GlobalBucketId, unscaledScalar.Id, dataExportFieldByScalarIdByScalarBucketIdContainer, out IField dataExportField))
            {
                // The units getter is invoked here, exactly once. The final lambda re-runs
                // GetValueText and returns its first display value. When that value is NaN or
                // infinite, it falls back to the value v handed in by the factory. For example, a
                // parameter whose Value is NaN leaves firstDisplayValue at NaN, so v is returned.
                parameterInformation = ParameterInformationFromScalarFactory.CreateFromScalar(unscaledScalar, variable, variablePreferences, null, null, getStronglyTypedUnits.Invoke(), null, dataExportField, AnalysisValue.Value,
                    (v) =>
                    {
                        double parameterValue;
                        string parameterTextValue;
                        bool parameterIsNumeric;
                        // withUnits is true, but only the numeric output is used; the text result
                        // is discarded.
                        analysisParameter.GetValueText(model, variablePreferences, variables, true, out parameterValue, out parameterTextValue, out parameterIsNumeric, false);

                        if (double.IsNaN(parameterValue) || double.IsInfinity(parameterValue))
                            return v;
                        return parameterValue;
                    });

                return true;
            }

            parameterInformation = default(ParameterInformation);

            return false;
        }

        /// <summary>
        /// GetValueText
        /// </summary>
        /// <param name="model">AnalysisModel</param>
        /// <param name="variablePreferences">Culture Info for Units Formatting</param>
        /// <param name="variables">List of IVariableDisplay</param>
        /// <param name="withUnits">Add the units to the string.</param>
        /// <param name="firstDisplayValue">Value in first axis units</param>
        /// <param name="firstDisplayText">Text in first axis units</param>
        /// <param name="isNumeric">IsNumeric</param>
        /// <param name="useInvariantCulture">Use the invariant culture for formatting text</param>
        public string GetValueText(AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables, bool withUnits, out double firstDisplayValue, out string firstDisplayText, out bool isNumeric, bool useInvariantCulture = false)
        {
            // Defaults kept when no app or variable is found or the value is NaN; a text parameter
            // also keeps firstDisplayValue at NaN. isNumeric always reports the scalar's own flag.
            firstDisplayValue = double.NaN;
            firstDisplayText = string.Empty;
            isNumeric = IsNumeric;

            string result = String.Empty;
            IVariablesApp app = MainApp.App as IVariablesApp;
            IVariableDisplay variable = FindVariable(variables);
            // Without a host app or a resolved variable, the result is an empty string whatever
            // withUnits says.
            if (app != null && variable != null)
            {
                if (IsNumeric)
                {
                    // A NaN value is shown as the localized not-found text. The outputs keep their
                    // NaN and empty defaults, so callers can tell this case from a formatted
                    // number.
                    if (double.IsNaN(Value))
                    {
                        result = Resources.AnalysisCalculatedParameter_GetValueText_Not_found;
                    }
                    else
                    {
                        // The global format and precision from AnalysisOptions apply only when the
                        // option is on, the variable has no converter and the value is not stored
                        // as a Bool. Otherwise each Format call uses the variable's own
                        // formatting.
                        bool asOtherPrecision = !variable.HasConverter && AnalysisOptions.Instance.ApplyOtherPrecision && Scalar.StorageType != ValueStorageType.Bool;

                        int precision = AnalysisOptions.Instance.AnalysisVariablePrecision;
                        DoubleFormatter.DoubleFormat format = AnalysisOptions.Instance.AnalysisVariableFormat;

                        // Chooses which preferences, conversion and unit text apply. The None
                        // family uses the caller's preferences, YNoConvert uses the Y axis
                        // preferences without conversion, and every other source uses an axis
                        // selected in the default branch.
                        switch (_definition.VariableIdSource)
                        {
                            case AnalysisParameterVariableIdSource.None:
                            case AnalysisParameterVariableIdSource.NoneWithXYUnitString:
                            case AnalysisParameterVariableIdSource.NoneWithYUnitStringNoLog:
                            case AnalysisParameterVariableIdSource.NoneWithYOverXUnitString:
                                // Only this group passes useInvariantCulture on; the YNoConvert
                                // and default branches always pass false for that argument.
                                result = asOtherPrecision ?
                                    variable.Format(Value, variablePreferences, null, format, precision, false, 0, useInvariantCulture) :
                                    variable.Format(Value, variablePreferences, null, false, 0, useInvariantCulture);
                                // The first display value is the converted value. firstDisplayText
                                // is captured before any space or unit text is appended.
                                firstDisplayValue = variable.ConvertToDisplay(Value, variablePreferences, null);
                                firstDisplayText = result;
                                if (withUnits)
                                {
                                    result += @" ";

                                    // Compound units come from the model's analysed X and Y
                                    // variables, not from this parameter's variable. A log-scaled
                                    // axis wraps its unit, so an X unit s on a log axis becomes
                                    // log(s). XY combines x then y by multiplication, and YOverX
                                    // divides y by x.
                                    if (_definition.VariableIdSource == AnalysisParameterVariableIdSource.NoneWithXYUnitString ||
                                        _definition.VariableIdSource == AnalysisParameterVariableIdSource.NoneWithYOverXUnitString)
                                    {
                                        string yUnitString = string.Empty;
                                        string xUnitString = string.Empty;

                                        // AnalysedAxes index 1 is used as the Y axis and index 0
                                        // as the X axis. The default branch and GetUnits use the
                                        // same convention.
                                        IVariableDisplay yVariableFromModel = app.VariablesHandler.GetVariable(model.AnalysedYVariable);
                                        if (yVariableFromModel != null)
                                        {
                                            string yUnit = yVariableFromModel.GetCurrentUnits(variablePreferences, null);
                                            // Apply the axis log on units logic to y as well
                                            yUnitString = model.AnalysedAxes != null && model.AnalysedAxes[1].LogScale ? string.Format("log({0})", yUnit) : yUnit;
                                        }

                                        IVariableDisplay xVariableFromModel = app.VariablesHandler.GetVariable(model.AnalysedXVariable);
                                        if (xVariableFromModel != null)
                                        {
                                            string xUnit = xVariableFromModel.GetCurrentUnits(variablePreferences, null);
                                            xUnitString = model.AnalysedAxes != null && model.AnalysedAxes[0].LogScale ? string.Format("log({0})", xUnit) : xUnit;
                                        }

                                        result += _definition.VariableIdSource == AnalysisParameterVariableIdSource.NoneWithXYUnitString ?
                                            CompoundUnitsGenerator.CombineUnitsMultiplication(xUnitString, yUnitString) : CompoundUnitsGenerator.CombineUnitsDivision(yUnitString, xUnitString);

                                    }
                                    else if (_definition.VariableIdSource == AnalysisParameterVariableIdSource.NoneWithYUnitStringNoLog)
                                    {
                                        string yUnitString = string.Empty;

                                        IVariableDisplay yVariableFromModel = app.VariablesHandler.GetVariable(model.AnalysedYVariable);
                                        if (yVariableFromModel != null)
                                        {
                                            string yUnit = yVariableFromModel.GetCurrentUnits(variablePreferences, null);
                                            // No log wrapping happens here. A Y unit containing a
                                            // slash is put in parentheses, so m/s becomes (m/s)
                                            // while mm stays mm. If the model's Y variable is not
                                            // found, the result ends with only the space added
                                            // above.
                                            yUnitString = yUnit.Contains('/') ? string.Format("({0})", yUnit) : yUnit;
                                        }

                                        result += yUnitString;
                                    }
                                    else
                                    {
                                        // Plain None uses the resolved variable's own units in the
                                        // caller's preferences.
                                        result += variable.GetCurrentUnits(variablePreferences, null);
                                    }
                                }
                                break;

                            case AnalysisParameterVariableIdSource.YNoConvert:
                                int i = 1; // The third axis is always Tan Delta or Y axis
                                // FormatWithoutConvert leaves Value in its stored units, so
                                // firstDisplayValue is Value unchanged.
                                result = asOtherPrecision ?
                                    variable.FormatWithoutConvert(Value, model.AnalysedAxes[i].Preferences, null, format, precision, false, 0, false) :
                                    variable.FormatWithoutConvert(Value, model.AnalysedAxes[i].Preferences, null, false, 0, false);
                                firstDisplayValue = Value;
                                firstDisplayText = result;
                                if (withUnits)
                                {
                                    result += @" ";
                                    result += variable.GetCurrentUnits(model.AnalysedAxes[i].Preferences, null);
                                }
                                break;

                            default:
                                // X selects axis 0; Y and every other source not handled above
                                // select axis 1.
                                int index = 1;
                                if (_definition.VariableIdSource == AnalysisParameterVariableIdSource.X ||
                                    _definition.VariableIdSource == AnalysisParameterVariableIdSource.Y)
                                {
                                    index = _definition.VariableIdSource == AnalysisParameterVariableIdSource.X ? 0 : 1;
                                }

                                double rawValue = Value;
                                // When the model needs graph values on this axis, the stored value
                                // is an axis value. It is first mapped back to the base value of
                                // the analysed variable at the same index, then formatted.
                                if (model.NeedGraphValues[index])
                                {
                                    // Apply graph conversions
                                    rawValue = model.AnalysedAxes[index].AxisValueToBaseValue(rawValue, model.AnalysedVariables[index]);
                                }
                                result = asOtherPrecision ?
                                    variable.Format(rawValue, model.AnalysedAxes[index].Preferences, null, format, precision, false, 0, false) :
                                    variable.Format(rawValue, model.AnalysedAxes[index].Preferences, null, false, 0, false);
                                // Conversion to display units happens after the graph conversion
                                // and uses the axis preferences, not the caller's.
                                firstDisplayValue = variable.ConvertToDisplay(rawValue, model.AnalysedAxes[index].Preferences, null);
                                firstDisplayText = result;
                                if (withUnits)
                                {
                                    result += @" ";
                                    result += variable.GetCurrentUnits(model.AnalysedAxes[index].Preferences, null);
                                }
                                break;
                        }
                    }
                }
                else
                {
                    // Text parameters skip formatting and units entirely, so withUnits has no
                    // effect and firstDisplayValue stays NaN.
                    result = Text;
                    firstDisplayText = result;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the unit string used for export, following the same VariableIdSource cases as
        /// GetValueText. It mostly takes the first item of
        /// GetCurrentUnitsForStronglyTypedDataExport. Returns an empty string when no app or
        /// variable resolves or the parameter is text, and no branch adds a leading space.
        /// </summary>
        public string GetUnits(AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables)
        {
            string result = String.Empty;
            IVariablesApp app = MainApp.App as IVariablesApp;
            IVariableDisplay variable = FindVariable(variables);
            AnalysisParameterVariableIdSource variableIdSource = _definition.VariableIdSource;

            if (app != null && variable != null)
            {
                if (IsNumeric)
                {
                    // Same compound rule as GetValueText: log-scaled axes wrap their unit in
                    // log(...), XY multiplies x by y, and YOverX divides y by x.
                    if (variableIdSource == AnalysisParameterVariableIdSource.NoneWithXYUnitString ||
                        variableIdSource == AnalysisParameterVariableIdSource.NoneWithYOverXUnitString)
                    {
                        string yUnitString = string.Empty;
                        string xUnitString = string.Empty;

                        IVariableDisplay yVariableFromModel = app.VariablesHandler.GetVariable(model.AnalysedYVariable);
                        if (yVariableFromModel != null)
                        {
                            string yUnit = yVariableFromModel.GetCurrentUnitsForStronglyTypedDataExport(variablePreferences).Item1;
                            // Apply the axis log on units logic to y as well
                            yUnitString = model.AnalysedAxes != null && model.AnalysedAxes[1].LogScale ? string.Format("log({0})", yUnit) : yUnit;
                        }

                        IVariableDisplay xVariableFromModel = app.VariablesHandler.GetVariable(model.AnalysedXVariable);
                        if (xVariableFromModel != null)
                        {
                            string xUnit = xVariableFromModel.GetCurrentUnitsForStronglyTypedDataExport(variablePreferences).Item1;
                            xUnitString = model.AnalysedAxes != null && model.AnalysedAxes[0].LogScale ? string.Format("log({0})", xUnit) : xUnit;
                        }

                        result += variableIdSource == AnalysisParameterVariableIdSource.NoneWithXYUnitString ? CompoundUnitsGenerator.CombineUnitsMultiplication(xUnitString, yUnitString) : CompoundUnitsGenerator.CombineUnitsDivision(yUnitString, xUnitString);

                    }
                    else if (variableIdSource == AnalysisParameterVariableIdSource.None)
                    {
                        // Plain None uses this parameter's variable in the caller's preferences.
                        result += variable.GetCurrentUnitsForStronglyTypedDataExport(variablePreferences).Item1;
                    }
                    else if (variableIdSource == AnalysisParameterVariableIdSource.NoneWithYUnitStringNoLog)
                    {
                        string yUnitString = string.Empty;

                        IVariableDisplay yVariableFromModel = app.VariablesHandler.GetVariable(model.AnalysedYVariable);
                        if (yVariableFromModel != null)
                        {
                            string yUnit = yVariableFromModel.GetCurrentUnitsForStronglyTypedDataExport(variablePreferences).Item1;
                            // Same slash rule as GetValueText, for example m/s becomes (m/s), with
                            // no log wrapping.
                            yUnitString = yUnit.Contains('/') ? string.Format("({0})", yUnit) : yUnit;
                        }

                        result += yUnitString;
                    }
                    else if (variableIdSource == AnalysisParameterVariableIdSource.X ||
                                    variableIdSource == AnalysisParameterVariableIdSource.Y ||
                                    variableIdSource == AnalysisParameterVariableIdSource.YNoConvert)
                    {
                        // When axes exist, the parameter's variable gives its units in that axis's
                        // preferences, falling back to the caller's when the axis entry or its
                        // preferences is null. Without axes, the model's own X or Y variable
                        // supplies display units through GetCurrentUnits instead, and nothing is
                        // added if that variable is not found.
                        if (variableIdSource == AnalysisParameterVariableIdSource.X)
                        {
                            if (model.AnalysedAxes != null)
                            {
                                result += variable.GetCurrentUnitsForStronglyTypedDataExport((model.AnalysedAxes?[0]?.Preferences) ?? variablePreferences).Item1;
                            }
                            else
                            {
                                IVariableDisplay xVariableFromModel = app.VariablesHandler.GetVariable(model.AnalysedXVariable);
                                if (xVariableFromModel != null)
                                {
                                    result += xVariableFromModel.GetCurrentUnits(variablePreferences, null);
                                }
                            }
                        }
                        else
                        {
                            // Y and YNoConvert both read axis 1 here.
                            if (model.AnalysedAxes != null)
                            {
                                result += variable.GetCurrentUnitsForStronglyTypedDataExport((model.AnalysedAxes?[1]?.Preferences) ?? variablePreferences).Item1;
                            }
                            else
                            {
                                IVariableDisplay yVariableFromModel = app.VariablesHandler.GetVariable(model.AnalysedYVariable);
                                if (yVariableFromModel != null)
                                {
                                    result += yVariableFromModel.GetCurrentUnits(variablePreferences, null);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other source uses axis 1, matching the default branch of
                        // GetValueText.
                        int index = 1;
                        result += variable.GetCurrentUnitsForStronglyTypedDataExport((model.AnalysedAxes?[index]?.Preferences) ?? variablePreferences).Item1;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves by the scalar's VariableId in three steps: the first matching entry of the
        /// caller's list (a null list is skipped), then the app's variable handler, then
        /// VariablesManager. Duplicates in the list resolve to the earliest entry.
        /// </summary>
        public IVariableDisplay FindVariable(List<IVariableDisplay> variables)
        {
            IVariableDisplay variable = null;
            if (variables != null)
                variable = variables.FirstOrDefault(listVariable => listVariable.Id == _scalar.VariableId);
            if(variable == null)
            {
                IVariablesApp app = MainApp.App as IVariablesApp;
                if (app != null)
                    variable = app.VariablesHandler.GetVariable(_scalar.VariableId);
            }
            return variable ?? VariablesManager.Instance.FindVariable(_scalar.VariableId);
        }

        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Formats with the invariant culture, so the text does not depend on the current
            // locale.
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Implementing IDeepCopyableFrom
        /// </summary>
        /// <param name="o"></param>
        public void CopyFrom(object o)
        {
            // Anything that is not an AnalysisParameter, including null, is ignored without error
            // and leaves this instance unchanged.
            AnalysisParameter source = o as AnalysisParameter;
            if (source != null)
            {
                _definition.CopyFrom(source._definition);
                // The scalar is rebuilt from the source's scalar, so the two parameters do not
                // hold the same Scalar object.
                _scalar = new Scalar(source._scalar);
            }
        }

        /// <summary>
        /// CopyFromValuesOnly
        /// </summary>
        /// <param name="source"></param>
        public void CopyFromValuesOnly(AnalysisParameter source)
        {
            // Only the numeric value is copied, through the Value setter. The definition and the
            // scalar object of this parameter stay as they are.
            CheckParameter.ForNull(source, null);
            Value = source.Value;
        }

        /// <summary>
        /// ICloneable.Clone method
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Goes through the copy constructor, so Clone copies exactly what CopyFrom copies.
            AnalysisParameter newParameter = new AnalysisParameter(this);
            return newParameter;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The id obtained from entityIdToUse is the one returned, so a parent record can refer
            // to this one.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            // The helper writes the header with ObjectTypeId and Version and calls
            // FastWriteContent for the body. Read checks the same type id and version.
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);

            return entityId;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte clientVersion;
            int streamLength;
            // PreRead checks the header and reports the version found in the stream. If it returns
            // false, no content is read and Read returns false.
            bool read = readHelper.PreRead(out clientVersion, out streamLength);

            if (read)
            {
                FastReadContent(reader, log, o);

                // Streams written before version 2 can hold a ConvRangeType value above 1, which
                // is clamped on load. For example, 3 becomes 1 while 0.5 stays 0.5.
                if (clientVersion < 2)
                {
                    if (Scalar.Id == AnalysisThermalVariableConstants.ConvRangeType)
                    {
                        Value = Math.Min(Value, 1);
                    }
                }

                // PostRead follows the content and the clamp, and runs only when PreRead
                // succeeded.
                readHelper.PostRead();
            }

            return read;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The definition is written before the scalar, and FastReadContent reads them in the
            // same order, so both methods must change together.
            EntityId? dataDefinitionId = _definition.Write(writer, context);
            writer.WriteField(entityId, Fields.AnalysisParameterDefinition, dataDefinitionId);

            EntityId? fieldId = Scalar.Write(writer, context);
            writer.WriteField(entityId, Fields.Scalar, fieldId);
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            _definition.Read(reader, log, o);

            // A fresh Scalar is created before reading, so any scalar held before the read is
            // replaced rather than overwritten in place.
            _scalar = new Scalar();
            _scalar.FastRead(reader, log, o);
        }

        #region IStronglyTypedSerializable

        /// <summary>
        /// GetStronglyTypedUnits
        /// </summary>
        public string GetStronglyTypedUnits(AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables)
        {
            // Returns the same string as GetUnits; the strongly typed path adds nothing.
            return GetUnits(model, variablePreferences, variables);
        }

        #endregion

        #region Constants

        private byte Version
        {
            // Stream version written by Write. Read applies the ConvRangeType clamp to streams
            // whose version is below 2.
            get { return 2; }
        }

        private short ObjectTypeId
        {
            // Passed to both the write and read helpers, which must use the same value for a
            // stored record to load back into this class.
            get { return 12046; }
        }

        #endregion
    }
}
