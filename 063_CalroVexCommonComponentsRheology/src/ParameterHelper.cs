/*
 * Builds display strings and ParameterInformation rows for rheology parameter lists. The
 * DoubleFormat overloads turn numbers, or numeric text, into display strings. Each scalar method
 * goes from a scalar to its variable, takes the variable's current name, formatted value and
 * units, and hands them to ParameterInformationFromScalarFactory. AddGeometryParameters adds the
 * geometry rows of a results document under two fixed-id section headers. Every method reads the
 * app-wide variable preferences from MainApp.App on each call, so no state is kept between calls
 * except the two section ids.
 */
using System;
using System.Globalization;
using Flee.PublicTypes;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.Variables.DataExport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// Rheology parameter helper
    /// </summary>
    public class ParameterHelper
    {
        /// <summary>
        /// Take a double and formats it to my liking
        /// </summary>
        /// <param name="dVal"></param>
        /// <param name="remTrailingZeros">Remove trailer zeros if true</param>
        /// <returns></returns>
        public static string DoubleFormat(double dVal, bool remTrailingZeros = false)
        {
            // The remTrailingZeros flag goes to the formatter, and when it is true the result is
            // also put through RemoveTrailingZeros with the current culture.
            string dStr = General.DoubleFormatter.Format(dVal, General.DoubleFormatter.DoubleFormat.Standard, 12, 8, remTrailingZeros );
            if (remTrailingZeros == true)
                dStr = General.DoubleFormatter.RemoveTrailingZeros(dStr, CultureInfo.CurrentCulture);
            return dStr;
        }

        /// <summary>
        /// Do double formatting with a string input, rather than a double.  Will return all integer strings 
        /// witout decimal points.
        /// </summary>
        /// <param name="dStr"></param>
        /// <param name="floatingPoint"></param>
        /// <returns></returns>
        public static string DoubleFormat(string dStr, out double floatingPoint)
        {
            int iVal;
            // Text that parses as an Int32 under the current culture is returned as the integer's
            // own ToString, so "42" gives "42" with no decimal point and "007" gives "7"; integers
            // beyond Int32 range take the double path below.
            if (Int32.TryParse(dStr, out iVal))
            {
                floatingPoint = (double)iVal;
                return iVal.ToString();
            }
            double dVal;
            // The TryParse result is ignored: unparseable text leaves dVal at 0, so the method
            // returns the formatted zero and sets floatingPoint to 0.
            Double.TryParse(dStr, out dVal);
            floatingPoint = (double)dVal;
            return General.DoubleFormatter.Format(dVal, General.DoubleFormatter.DoubleFormat.Standard, 12, 8);
        }

        /// <summary>
        /// Convert scalar to parameter information
        /// </summary>
        /// <param name="scalar">a scalars</param>
        /// <param name="dataExportFieldByScalarIdByScalarBucketIdContainer">can be null - used to store special information on a per data export scalar basis</param>
        /// <returns>Returns false if no variable was found for scalar</returns>
        public static bool TryCreateParameterInformationFromScalar(Guid scalarBucketId, Scalar scalar, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer, out ParameterInformation parameterInformation)
        {
            // The preferences are cloned before "style" is set to "text", so the change applies
            // only to this call and not to the app-wide preferences.
            IVariablePreferences preferences = MainApp.App.WrapAsT<IVariablesApp>().Value.VariablesHandler.VariablePreferences;
            preferences = preferences.Clone();
            preferences["style"] = "text";
            var variable = VariablesManager.Instance.FindVariable(scalar.VariableId);
            // With no variable for the scalar, the out value is an empty ParameterInformation and
            // false is returned.
            if (variable == null)
            {
                parameterInformation = new ParameterInformation();
                return false;
            }
            var nameStr = variable.GetCurrentName(preferences);
            var value = scalar.GetDouble();
            var (fullValue, suffix) = variable.GetCurrentUnitsForStronglyTypedDataExport(preferences);
            string valueStr;
            // A non-empty units suffix is appended in brackets, so a value formatted as "1.5" with
            // suffix "Pa" becomes "1.5 [Pa]"; with an empty suffix only the formatted value is
            // used.
            if (!string.IsNullOrEmpty(suffix))
                valueStr = variable.Format(value, preferences, null) + " [" + suffix + "]";
            else
                valueStr = variable.Format(value, preferences, null);

            // The first units element is passed as the full units value, next to the name and the
            // value text built above.
            parameterInformation = ParameterInformationFromScalarFactory.CreateFromScalar(scalarBucketId, scalar, variable, preferences, nameStr, valueStr,
                fullValue, null, dataExportFieldByScalarIdByScalarBucketIdContainer, null);
            return true;
        }

        /// <summary>
        /// Adds a scalars to the parameter information based off the scalarId and a double.
        /// </summary>
        /// <param name="scalarId"></param>
        /// <param name="dVal"></param>
        /// <returns></returns>
        public static ParameterInformation ScalarParameter(Guid scalarBucketId, Guid scalarId, double dVal, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer)
        {
            // This overload uses the shared preferences without cloning, and it finds the variable
            // through the scalar definition's VariableId, not through a scalar object.
            IVariablePreferences preferences = MainApp.App.WrapAsT<IVariablesApp>().Value.VariablesHandler.VariablePreferences;
            var sdef = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            var variableId = sdef.VariableId;
            IVariableDisplay variable = VariablesManager.Instance.FindVariable(variableId);
            var nameStr = variable.GetCurrentName(preferences);
            string valueStr = variable.Format(dVal, preferences, null, true);
            (string fullValue, string dataExportValue) = variable.GetCurrentUnitsForStronglyTypedDataExport(preferences);
            // Unlike TryCreateParameterInformationFromScalar, the second units element is appended
            // after a single space even when it is empty, and it is not bracketed.
            valueStr += " " + dataExportValue;
            // The raw double is wrapped in a ReadOnlyScalar under the given scalar and variable
            // ids, so the factory gets a scalar-shaped input.
            return ParameterInformationFromScalarFactory.CreateFromScalar(scalarBucketId, ReadOnlyScalar.Create(scalarId, variableId, dVal), variable, preferences, nameStr, valueStr, fullValue, null, dataExportFieldByScalarIdByScalarBucketIdContainer, null);
        }

        /// <summary>
        /// Adds a scalars to the parameter information based off the scalarId and a string.
        /// </summary>
        /// <param name="scalarId"></param>
        /// <param name="valueStr"></param>
        /// <returns></returns>
        public static ParameterInformation ScalarParameter(Guid scalarBucketId, Guid scalarId, string valueStr, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer)
        {
            IVariablePreferences preferences = MainApp.App.WrapAsT<IVariablesApp>().Value.VariablesHandler.VariablePreferences;
            var sdef = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            var variableId = sdef.VariableId;
            IVariableDisplay variable = VariablesManager.Instance.FindVariable(variableId);
            var nameStr = variable.GetCurrentName(preferences);
            // The given text serves as both the scalar's stored value and the display value, and
            // no units are passed.
            return ParameterInformationFromScalarFactory.CreateFromScalar(scalarBucketId, ReadOnlyScalar.Create(scalarId, variableId, valueStr), variable, preferences, nameStr, valueStr, null, null, dataExportFieldByScalarIdByScalarBucketIdContainer, null);
        }

        /// <summary>
        /// Adds a scalars to the parameter information based off the scalarId and an integer.
        /// </summary>
        /// <param name="scalarId"></param>
        /// <param name="iVal"></param>
        /// <returns></returns>
        public static ParameterInformation ScalarParameter(Guid scalarBucketId, Guid scalarId, int iVal, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer )
        {
            IVariablePreferences preferences = MainApp.App.WrapAsT<IVariablesApp>().Value.VariablesHandler.VariablePreferences;
            var sdef = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            var variableId = sdef.VariableId;
            IVariableDisplay variable = VariablesManager.Instance.FindVariable(variableId);
            var nameStr = variable.GetCurrentName(preferences);
            var switchTexts = variable.GetSwitchText(preferences, null);
            // The integer picks an entry from the variable's switch texts. Any index at or past
            // the end falls back to entry 0, so with three texts an iVal of 5 shows the first
            // text.
            var switchText = iVal < switchTexts.Length ? switchTexts[iVal] : switchTexts[0];
            // Only the full units value is kept; the second element is discarded.
            var (fullValue, _) = variable.GetCurrentUnitsForStronglyTypedDataExport(preferences);
            return ParameterInformationFromScalarFactory.CreateFromScalar(scalarBucketId, ReadOnlyScalar.Create(scalarId, variableId, iVal), variable, preferences, nameStr, switchText, fullValue, null, dataExportFieldByScalarIdByScalarBucketIdContainer, null);
        }

        /// <summary>
        /// Fixed ids for the standard and extended geometry section headers, so each call creates
        /// the same two sections.
        /// </summary>
        static Guid GeometryParamSectionId = new Guid("16b4c473-931d-42c8-901e-1f5de42d0d98");
        static Guid GeometryExtendedParamSectionId = new Guid("e4071178-5533-420c-9582-1796f1c0484a");

        /// <summary>
        /// Does nothing unless the document's geometry is an IRheologyGeometry. The document is
        /// cast directly to IHasGeometry and IResultsDoc, so a document that lacks either interface
        /// throws InvalidCastException.
        /// </summary>
        public static void AddGeometryParameters(IAppDoc doc, IParameterInformationList parameterList, string standardSectionTitleOverride = null, string extendedSectionTitleOverride = null)
        {
            // The geometry parameters come from the results, filtered by the export modes of the
            // target list.
            if (((IHasGeometry)doc).Geometry is IRheologyGeometry geometry)
            {
                //add the scalars
                var resultsList = ((IResultsDoc)doc).Results.WrapAsT<IExperimentGeometryParameters>().Value.GetGeometryParameters(parameterList.ExportModes);
                // A null override falls back to the resource title; an empty string is used as
                // given.
                var stdSectionTitle = standardSectionTitleOverride ?? Properties.Resources.GeometryParameter_Standard;
                var extSectionTitle = extendedSectionTitleOverride ?? Properties.Resources.GeometryParameter_Calibration;
                var resourceId = Properties.Resources.GeometryParameter_ResourceId;
                // The standard section header and the geometry type row are always added first.
                // The type row is limited to the generic export row mode.
                parameterList.Add(ParameterInformation.CreateSection(stdSectionTitle, GeometryParamSectionId, default(OptionalArgument<string>), resourceId));
                parameterList.Add(ParameterInformation.CreateString(geometry.TypeString, Geometry.Type, Properties.Resources.GeometryParameterName, ScalarIds.GeometryTypeName, null, exportModes: ParameterInformationExportMode.GenericExportRow));

                int count = 0;
                // Non-header items are copied in order. Header items from the results are dropped,
                // except that the second header is replaced by the extended section header. For
                // example [H, a, b, H, c] becomes standard header, type, a, b, extended header, c;
                // a third or later header is dropped as well.
                foreach (var item in resultsList)
                {
                    if (!item.IsSectionHeader)
                    {
                        parameterList.Add(item);
                        continue;
                    }
                    count++;
                    if (count == 2)
                    {
                        parameterList.Add(ParameterInformation.CreateSection(extSectionTitle, GeometryExtendedParamSectionId, default(OptionalArgument<string>), resourceId));
                    }
                }
            }
        }
    }
}
