/*
 * Turns instrument text logs and saved scalar buckets into report and data-export parameter
 * entries. ParseTdbSave and ParseOldOptions both produce dictionaries keyed by TocDef id, which
 * PruneTdbList can then trim. CreateParameterInformationFromTartDbSaveItem turns each remaining
 * item into a ParameterInformation. It normalises date entries first, then picks a registered
 * export field or builds one from the value storage type via s_createFieldByValueStorageType.
 * ParseCmdLog and ParseFloatArray handle free-text command logs and pipe-separated number lists.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using CalroVex.Common.General;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Variables;
using CalroVex.Common.Variables.DataExport;
using CalroVex.ISLCode.Args;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;
using static CalroVex.Rheology.ARES.TartDBWrapperG3.AresG3ID;

namespace CalroVex.Rheology.ARES.InstrumentAresG3
{
    internal class AresG3ParameterHelper
    {
        /// <summary>
        /// Splitting on both characters with RemoveEmptyEntries lets CR, LF and CRLF line ends all
        /// work without producing blank lines.
        /// </summary>
        private static char[] _delimiter = new char[] {
            '\n', '\r',
        };

        private static char[] _space = new char[] { ' ' };

        /// <summary>
        /// Adds a section headed by title, then one string entry per line. The first
        /// space-separated word becomes the name and the rest the value, so "SPEED 10 rad/s" gives
        /// name "SPEED" and value "10 rad/s". Lines with a single word are skipped.
        /// </summary>
        internal static void ParseCmdLog(IParameterInformationList parameterList, string title, string cmdLog)
        {
            parameterList.Add(ParameterInformation.CreateSection(title));
            string[] lines = cmdLog.Split(_delimiter, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                string[] nameValue = line.Split(_space, 2, StringSplitOptions.RemoveEmptyEntries);
                if (nameValue.Length == 2)
                {
                    parameterList.Add(ParameterInformation.CreateString(
                        nameValue[1], //value
                        null,
                        nameValue[0], //name
                        Guid.Empty,
                        null,
                        false,
                        null,
                        null,
                        ParameterInformationExportMode.DataExportAndShowTitleInReport
                        ));
                }
            }
        }

        /// <summary>
        /// Keeps only scalars that make a valid TdbSaveItem. Dictionary.Add throws if two scalars
        /// map to the same TocDef id.
        /// </summary>
        internal static Dictionary<int, (TdbSaveItem, Scalar)> ParseOldOptions(ScalarBucket sb)
        {
            Dictionary<int, (TdbSaveItem, Scalar)> dic = new Dictionary<int, (TdbSaveItem, Scalar)>();
            foreach (Scalar s in sb)
            {
                TdbSaveItem item = new TdbSaveItem(s);
                if (item.Valid)
                    dic.Add(item.TocDefId, (item, s));
            }
            return dic;
        }

        /// <summary>
        /// Unlike ParseOldOptions, a repeated TocDef id keeps its first line and ignores later
        /// ones. The scalar half of each pair is null.
        /// </summary>
        internal static Dictionary<int, (TdbSaveItem, Scalar)> ParseTdbSave(string log)
        {
            Dictionary<int, (TdbSaveItem, Scalar)> dic = new Dictionary<int, (TdbSaveItem, Scalar)>();
            string[] lines = log.Split(_delimiter, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                TdbSaveItem item = new TdbSaveItem(line);
                if (item.Valid && !dic.ContainsKey(item.TocDefId))
                    dic.Add(item.TocDefId, (item, (Scalar)null));
            }
            return dic;
        }

        /// <summary>
        /// Formats a "|"-separated list as numbers joined by the current culture's list separator
        /// plus a space; entries that do not parse are dropped.
        /// </summary>
        internal static string ParseFloatArray(string s, bool bBreakOnZero)
        {
            string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ";
            StringBuilder sb = new StringBuilder();
            // Split the input string by |
            string[] values = s.Split(new char[] { '|' });
            bool bFirst = true;
            for (int i = 0; i < values.Length; i++)
            {
                string formattedValue = values[i];
                double d;
                if (double.TryParse(values[i], NumberStyles.Any,
                    CultureInfo.InvariantCulture, out d))
                {
                    formattedValue = ParameterHelper.DoubleFormat(d, true);
                    if (bFirst)
                    {
                        bFirst = false;
                        sb.Append(formattedValue);
                    }
                    else
                        sb.AppendFormat("{0}{1}", separator, formattedValue);
                }

                // A failed TryParse leaves d at 0, so an unparseable entry also stops the loop. A
                // real zero is appended before stopping: "1|2|0|3" yields the formatted 1, 2 and
                // 0.
                if (bBreakOnZero && d == 0)
                {
                    break;
                }
            }
            // An empty input or one with no parseable entry gives "---".
            if (string.IsNullOrEmpty(sb.ToString()))
                return "---";
            return sb.ToString();
        }

        /// <summary>
        /// A scalar that is null, or that becomes null during date normalisation, falls back to a
        /// plain string entry using the given value. Otherwise the entry is built from the scalar
        /// with its variable's units and display conversion.
        /// </summary>
        internal static ParameterInformation CreateParameterInformationFromTartDbSaveItem(
            string namespaceToUse,
            TocDef tocDef,
            Guid scalarBucketId,
            IVariablesManager variablesManager,
            IVariablePreferences variablePreferences,
            IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer,
            string name, string value, string resourceId, IReadOnlyScalar scalar
            )
        {
            scalar = NormalizeScalarForExport(scalar, tocDef);
            if (scalar == null)
            {
                return ParameterInformation.CreateString(value, null, name, Guid.Empty, resourceId,
                    false, null, null, ParameterInformationExportMode.DataExportAndShowTitleInReport);
            }

            if (!ParameterInformationFromScalarFactory.TryGetDataExportField(
                    scalarBucketId,
                    scalar != null ? scalar.Id : Guid.Empty,
                    dataExportFieldByScalarIdByBucketIdContainer,
                    out IField field))
            {
                // Used when no export field is registered for this bucket and scalar id. The
                // field's keyword is the TocDefName text under namespaceToUse.
                field = CreateFieldFromTocDefAndScalar(scalar.StorageType, namespaceToUse, tocDef);
            }

            Variable variable;
            // If the scalar's variable is not found, units are null and values pass through the
            // converter unchanged.
            return ParameterInformationFromScalarFactory.CreateFromScalar(
                scalar,
                variablesManager.TryGetVariableById(scalar.VariableId, out variable) ? variable : null,
                variablePreferences,
                name,
                value,
                variable?.GetCurrentUnitsForStronglyTypedDataExport(variablePreferences).Item1,
                resourceId,
                field,
                null,
                v => variable?.ConvertToDisplay(v, variablePreferences) ?? v);

        }

        /// <summary>
        /// The indexer throws for any storage type missing from these 13 entries, so
        /// CreateFieldFromTocDefAndScalar fails for such a scalar.
        /// </summary>
        private static readonly IReadOnlyDictionary<
            ValueStorageType, Func<Keyword, IField>>
            s_createFieldByValueStorageType =
            new Dictionary<ValueStorageType, Func<Keyword, IField>>
            {
                [ValueStorageType.Bool] = kw => new Field<bool>(kw),
                [ValueStorageType.Byte] = kw => new Field<byte>(kw),
                [ValueStorageType.DateTime] = kw => new Field<DateTime>(kw),
                [ValueStorageType.Double] = kw => new Field<double>(kw),
                [ValueStorageType.Float] = kw => new Field<float>(kw),
                [ValueStorageType.Guid] = kw => new Field<Guid>(kw),
                [ValueStorageType.Int] = kw => new Field<int>(kw),
                [ValueStorageType.Long] = kw => new Field<long>(kw),
                [ValueStorageType.Short] = kw => new Field<short>(kw),
                [ValueStorageType.String] = kw => new Field<string>(kw),
                [ValueStorageType.UInt] = kw => new Field<uint>(kw),
                [ValueStorageType.ULong] = kw => new Field<ulong>(kw),
                [ValueStorageType.UShort] = kw => new Field<ushort>(kw)
            };


        /// <summary>
        /// Info-date entries stored as a long become DateTime scalars. A failed conversion or
        /// DateTime.MinValue returns null, which the caller reports as plain text. Every other
        /// scalar is returned unchanged.
        /// </summary>
        internal static IReadOnlyScalar NormalizeScalarForExport(IReadOnlyScalar scalar, TocDef tocDef)
        {
            if (scalar == null)
            {
                return null;
            }
            if (TdbSaveItem.IsInfoDate(tocDef))
            {
                DateTime? dt = TdbSaveItem.TryConvertToDateTime(scalar.GetLong());
                if (dt.HasValue)
                {
                    if (dt == DateTime.MinValue)
                        return null;
                    return ReadOnlyScalar.Create(scalar.Id, scalar.VariableId, dt.Value);
                }
                return null;
            }
            return scalar;
        }


        internal static IField CreateFieldFromTocDefAndScalar(ValueStorageType valueStorageType, string namespaceToUse, TocDef tocDef)
        {
            return s_createFieldByValueStorageType[valueStorageType](new Keyword(namespaceToUse, ((TocDefName)tocDef).ToString()));
        }

        /// <summary>
        /// Removes every entry whose TocDef is in pruneList. Keys are collected first so the
        /// dictionary is not changed while it is enumerated.
        /// </summary>
        internal static void PruneTdbList(Dictionary<int, (TdbSaveItem, Scalar)> tdbDic, List<TocDef> pruneList)
        {
            Dictionary<int, (TdbSaveItem, Scalar)> removeList = new Dictionary<int, (TdbSaveItem, Scalar)>();
            foreach (var keyPair in tdbDic)
            {
                (TdbSaveItem, Scalar) item = keyPair.Value;
                if (pruneList.Contains((TocDef)item.Item1.TocDefId))
                    removeList.Add(keyPair.Key, keyPair.Value);
            }
            foreach (var keyPair in removeList)
                tdbDic.Remove(keyPair.Key);
        }
    }
}
