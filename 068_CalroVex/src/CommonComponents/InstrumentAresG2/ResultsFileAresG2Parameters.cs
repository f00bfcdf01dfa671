/*
 * Builds the parameter list shown and exported for a results file from an ARES G2 or DMA
 * instrument: geometry first, then instrument scalars, then calibration, temperature-offset and
 * test settings, then an optional command log. Settings come either from a newline-separated save
 * log held in one scalar or from the document's individual scalars; both paths produce a
 * dictionary keyed by numeric TocDef id. FillFromDict walks that dictionary through fixed id
 * ranges and id lists, and each entry's Added flag keeps an id from being emitted twice where
 * ranges overlap. The instrument type and the user level, both fixed in the constructor, choose
 * which sections appear.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.AresLink.Toc09Def;
using CalroVex.Common.DataExportSchema.ScalarBasedFields;
using CalroVex.Common.General;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.Variables;
using CalroVex.Common.Variables.DataExport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.DataExportSchema;
using CalroVex.ISLCode.Args;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using Immutable2;
using ScalarBasedFields = CalroVex.Common.DataExportSchema.ScalarBasedFields;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    internal class ResultsFileAresG2Parameters
    {
        /// <summary>
        /// Splitting on both characters turns a CRLF break into an empty entry, which
        /// RemoveEmptyEntries then drops, so logs with either line ending parse the same way.
        /// </summary>
        private readonly char[] _delimiter = new char[] { '\n', '\r' };
        private readonly char[] _space = new char[] { ' ' };
        /// <summary>
        /// Set once in the constructor. DMA selects the DMA calibration list, the DMA temperature
        /// ranges and the calibration-constant breakdown, and it also suppresses the instrument
        /// scalar section.
        /// </summary>
        private InstrumentType InstrumentType { get; set; }
        /// <summary>
        /// Gates the command log, the DMA test range and the catch-all Misc range.
        /// </summary>
        private bool EngineeringMode { get; set; }
        /// <summary>
        /// Ids listed here are emitted in the non-DMA calibration section whatever their numeric
        /// value, since they do not form one contiguous range.
        /// </summary>
        private readonly List<TocDef> aresCalTocDef = new List<TocDef>() { TocDef.CalInstrumentInertia, TocDef.CalInstrumentStiffness, TocDef.CalInstrumentDamping, TocDef.CalToolInertia, TocDef.CalibrationTemperature_220, TocDef.CalibrationTemperature_221, TocDef.CalibrationTemperature_222 };
        /// <summary>
        /// DMA counterpart of the list above; CalToolInertia appears in both lists.
        /// </summary>
        private readonly List<TocDef> dmaCalTocDef = new List<TocDef>() { TocDef.CalToolInertia, TocDef.DMA_OffsetInertia, TocDef.DMA_OffsetStiffness, TocDef.DMA_OffsetDamping };

        private static Guid gapFastId = new Guid("483f466f-dd7e-4088-82e9-68f8884eb107");
        private static Guid gapSlowId = new Guid("2c42fab5-d33c-4de5-be4f-e5794e0700a2");
        /// <summary>
        /// Captured once at construction from the current culture, so array values are joined with,
        /// for example, ", " under an English culture.
        /// </summary>
        private readonly String listSeparatorString = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ";

        /// <summary>
        /// Only scalars whose Id is in this set are copied into the instrument section. Output
        /// order follows the bucket's enumeration, not this array.
        /// </summary>
        Guid[] instrScalarParameters = new Guid[] {
            RheologyScalarIds.ControlUserTempLimit,
            TartScalarIds.GapZeroSetback,
            gapFastId,
            gapSlowId
            };

        //mapping
        private static readonly IReadOnlyDictionary<DMACommand.FloatConst, IField<double>> s_dataExportSchemaFieldByFloatConst = new Dictionary<DMACommand.FloatConst, IField<double>>
        {
            { DMACommand.FloatConst.InertiaPhaseMaxDev, Calibration.InertiaPhaseMaxDev },
            { DMACommand.FloatConst.InertiaPhaseResidual, Calibration.InertiaPhaseResidual },
            { DMACommand.FloatConst.InertiaPhaseRSqr, Calibration.InertiaPhaseRSqr },
            { DMACommand.FloatConst.PhaseCalMaxDev, Calibration.PhaseCalMaxDev },
            { DMACommand.FloatConst.PhaseCalResidual, Calibration.PhaseCalResidual },
            { DMACommand.FloatConst.PhaseCalRSqr, Calibration.PhaseCalRSqr },
            { DMACommand.FloatConst.PhaseCalStiffness, Calibration.PhaseCalStiffness },
            { DMACommand.FloatConst.ToolCompliance, Calibration.ToolCompliance },
            { DMACommand.FloatConst.ToolMass, Calibration.ToolMass }
        };

        /// <summary>
        /// Builds a typed schema field for a scalar that has no registered one. A storage type
        /// missing from this map makes the indexer in CreateFieldFromTocDefAndScalar throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly IReadOnlyDictionary<ValueStorageType, Func<Keyword, IField>> s_createFieldByValueStorageType = new Dictionary<ValueStorageType, Func<Keyword, IField>>
        {
            { ValueStorageType.Bool, kw => new Field<bool>(kw) },
            { ValueStorageType.Byte, kw => new Field<byte>(kw) },
            { ValueStorageType.DateTime, kw => new Field<DateTime>(kw) },
            { ValueStorageType.Double, kw => new Field<double>(kw) },
            { ValueStorageType.Float, kw => new Field<float>(kw) },
            { ValueStorageType.Guid, kw => new Field<Guid>(kw) },
            { ValueStorageType.Int, kw => new Field<int>(kw) },
            { ValueStorageType.Long, kw => new Field<long>(kw) },
            { ValueStorageType.Short, kw => new Field<short>(kw) },
            { ValueStorageType.String, kw => new Field<string>(kw) },
            { ValueStorageType.UInt, kw => new Field<uint>(kw) },
            { ValueStorageType.ULong, kw => new Field<ulong>(kw) },
            { ValueStorageType.UShort, kw => new Field<ushort>(kw) }
        };

        public ResultsFileAresG2Parameters(InstrumentType instrumentType)
        {
            InstrumentType = instrumentType;
            // The user level is read once here, so a level change after construction does not
            // affect this instance.
            EngineeringMode = (App.UserLevel <= UserLevels.Engineering);
        }

        /// <summary>
        /// Returns null rather than an empty list when no entry at all was added, for example for a
        /// document without options whose geometry section was excluded.
        /// </summary>
        public IParameterInformationList GetListOfParametersWithId(IAppDoc doc, ParameterInformationExportMode exportModes, IVariablesManager variablesManager, IVariablePreferences variablePreferences, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer, HashSet<ResultsParameterSection> excludedSections = null)
        {
            IParameterInformationList parameterList = new ParameterInformationList(exportModes);

            // A null excludedSections means nothing is excluded; only the Geometry section is
            // tested against it here.
            if (excludedSections == null || !excludedSections.Contains(ResultsParameterSection.Geometry))
                AddGeometryParameters(doc, parameterList, ParameterInformationFromScalarFactory.GlobalBucketId, dataExportFieldByScalarIdByBucketIdContainer);

            // Documents without options get only the geometry section.
            if (doc is IHasOptions)
            {
                ScalarBucket sb = (doc as IHasOptions).Options.ScalarPool.MainBucket;

                //Instrument configuration
                if (InstrumentType != InstrumentType.DMA) //does not apply to G2 DMA
                {
                    AddInstrumentParameters("Instrument Parameters", parameterList, sb, dataExportFieldByScalarIdByBucketIdContainer);
                }

                //Calibrations and TartParams
                {
                    // The save log is used only when the requested modes lack the Text flag and
                    // the bucket holds the log scalar. A text export, or a bucket without the log,
                    // rebuilds the same kind of dictionary from the individual scalars instead.
                    if ((exportModes & ParameterInformationExportMode.Text) == 0 && sb.Contains(TartScalarIds.OptionTDBSave)) //TdbSave log
                    {
                        String log = ((SuperValue)sb[TartScalarIds.OptionTDBSave]).GetString();
                        // Entries parsed from the log carry no scalar, so they are later exported
                        // as plain strings.
                        FillFromDict(ParseTdbSave(log), parameterList, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);
                    }
                    else //compile from old options
                    {
                        FillFromDict(ParseOldOptions(sb), parameterList, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);
                    }
                }

                //Save Engine Command
                if (sb.Contains(TartScalarIds.OptionDSPCmdLog) && EngineeringMode)
                {
                    // Shown only at engineering level; each log line becomes one text parameter
                    // under its own section.
                    String cmdLog = ((SuperValue)sb[TartScalarIds.OptionDSPCmdLog]).GetString();
                    ParseCmdLog(parameterList, Resources.TdbSave_CmdLog, cmdLog);
                }
            }

            return parameterList.Count > 0 ? parameterList : null;
        }
        private void ParseCmdLog(IParameterInformationList parameterList, String title, String cmdLog)
        {
            // The section header is added even if the log yields no usable lines.
            parameterList.Add(ParameterInformation.CreateSection(title));

            String[] list = cmdLog.Split(_delimiter, StringSplitOptions.RemoveEmptyEntries);
            foreach (var pair in list)
            {
                // Each line is split at its first space only, so "SPEED 1 2 3" gives "SPEED" and
                // "1 2 3". A line with no space gives one part and is skipped.
                String[] kv = pair.Split(_space, 2, StringSplitOptions.RemoveEmptyEntries);
                if (kv.Length == 2)
                {
                    // Flagged for text and data-export-schema output only. The remainder after the
                    // first space is the value argument, and the leading token is passed as a
                    // separate argument.
                    parameterList.Add(ParameterInformation.CreateString(kv[1], null, kv[0], exportMode: ParameterInformationExportMode.Text | ParameterInformationExportMode.DataExportSchema));
                }
            }
        }
        /// <summary>
        /// Wraps every scalar of the bucket in a TdbSaveItem and keeps those it reports valid. Each
        /// is paired with its scalar so export can use the scalar's type, variable and units.
        /// Dictionary.Add throws if two valid scalars share a TocDefId, whereas ParseTdbSave keeps
        /// the first.
        /// </summary>
        private Dictionary<int, (TdbSaveItem Bag, Scalar Scalar)> ParseOldOptions(ScalarBucket sb)
        {
            Dictionary<int, (TdbSaveItem Bag, Scalar Scalar)> Dic = new Dictionary<int, (TdbSaveItem Bag, Scalar Scalar)>();
            foreach (Scalar scalar in sb)
            {
                TdbSaveItem item = new TdbSaveItem(scalar);
                if (item.Valid)
                    Dic.Add(item.TocDefId, (item, scalar));
            }
            return Dic;
        }

        private Dictionary<int, (TdbSaveItem Bag, Scalar Scalar)> ParseTdbSave(String log)
        {
            Dictionary<int, (TdbSaveItem Bag, Scalar Scalar)> tdDic = new Dictionary<int, (TdbSaveItem Bag, Scalar Scalar)>();

            String[] list = log.Split(_delimiter, StringSplitOptions.RemoveEmptyEntries);
            foreach (var pair in list)
            {
                TdbSaveItem item = new TdbSaveItem(pair);
                // A repeated id keeps its first line and later duplicates are ignored. The scalar
                // slot stays null because the log holds only text.
                if (item.Valid && !tdDic.ContainsKey(item.TocDefId))
                    tdDic.Add(item.TocDefId, (item, null));
            }

            return tdDic;
        }
        /// <summary>
        /// Emits sections in a fixed order: version, then a Calibrations collection holding
        /// calibration dates and instrument-specific calibration values, then temperature offsets
        /// and related switches, then engineering-only ranges. Each emitted item is marked Added,
        /// so the final Misc range over 0..10000 picks up only ids that no earlier section claimed.
        /// For example, id 6505 appears under Version and Misc skips it.
        /// </summary>
        private void FillFromDict(
            Dictionary<int, (TdbSaveItem Bag, Scalar Scalar)> tdbDic,
            IParameterInformationList parameterList,
            IVariablesManager variablesManager,
            IVariablePreferences variablePreferences,
            IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer)
        {
            //version
            AddTartRange(Resources.TdbSave_Version, "TdbSave_Version", 6500, 6521, tdbDic, parameterList, ScalarBasedFields.TartScalarFields.VersionDataExportFakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);

            //Calibration date of Inertia, Stiffness and Damping
            parameterList.Add(ParameterInformation.CreateCollectionStart(InstrumentConfiguration.Calibrations));
            // The calibration dates and calibration values below go into this one collection
            // element. Each instrument branch closes the collection separately, after its own
            // calibration values.
            parameterList.Add(ParameterInformation.CreateCollectionElementStart());
            AddTartRange(Resources.TdbSave_CalibrationDate, "TdbSave_CalibrationDate", 6560, 6588, tdbDic, parameterList, ScalarBasedFields.TartScalarFields.CalibrationDataExportFakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);

            // DMA branch: calibration list and expanded calibration constants, then DMA-specific
            // offsets and switches.
            if (InstrumentType == InstrumentType.DMA)
            {
                //Calibration
                AddTartRange(Resources.TdbSave_Calibration, "TdbSave_Calibration", tdbDic, parameterList, dmaCalTocDef, ScalarBasedFields.TartScalarFields.CalibrationDataExportFakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);
                // Expands the packed calibration-constant entry into one double per constant,
                // still inside the Calibrations collection.
                HandleDMAInfoCal(tdbDic, parameterList);
                parameterList.Add(ParameterInformation.CreateCollectionEnd(InstrumentConfiguration.Calibrations));

                //InfoDMA
                if (tdbDic.TryGetValue((int)TocDef.DMA_CollectOnlyWhenStable, out (TdbSaveItem Bag, Scalar Scalar) item))
                {
                    // Single ids are exported under the instrument configuration bucket with fixed
                    // scalar ids and the item's integer value, not through the range helpers.
                    parameterList.Add(ParameterHelper.ScalarParameter(ScalarBasedFields.TartScalarFields.InstrumentConfigurationDataExportFakeScalarBucketId, TartScalarIds.DMACollectOnlyWhenStable, item.Bag.ToIntValue, dataExportFieldByScalarIdByBucketIdContainer));
                }

                //TempOffset
                AddTartRange(Resources.TdbSave_DMATempOffset, "TdbSave_DMATempOffset", 4900, 4936, tdbDic, parameterList, ScalarBasedFields.TartScalarFields.InstrumentConfigurationDataExportFakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);

                if (tdbDic.TryGetValue((int)TocDef.TempOptParameter, out item))
                {
                    parameterList.Add(ParameterHelper.ScalarParameter(ScalarBasedFields.TartScalarFields.InstrumentConfigurationDataExportFakeScalarBucketId, TartScalarIds.TempOptParameter, item.Bag.ToIntValue, dataExportFieldByScalarIdByBucketIdContainer));
                }
                if (tdbDic.TryGetValue((int)TocDef.DMA_TestParameter, out item))
                {
                    // The DMA_TestParameter entry is exported under the DMATempSplineMode scalar
                    // id.
                    parameterList.Add(ParameterHelper.ScalarParameter(ScalarBasedFields.TartScalarFields.InstrumentConfigurationDataExportFakeScalarBucketId, TartScalarIds.DMATempSplineMode, item.Bag.ToIntValue, dataExportFieldByScalarIdByBucketIdContainer));
                }

                // TestParameter
                if (EngineeringMode)
                {
                    // Engineering-only test range. Its ids also fall inside 0..10000, so emitting
                    // them here first places them under the DMATest title instead of Misc.
                    AddTartRange(Resources.TdbSave_DMATest, "TdbSave_DMATest", 6635, 6684, tdbDic, parameterList, ScalarBasedFields.TartScalarFields.InstrumentConfigurationDataExportFakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);
                }
            }
            else
            {
                //Calibration
                AddTartRange(Resources.TdbSave_Calibration, "TdbSave_Calibration", tdbDic, parameterList, aresCalTocDef, ScalarBasedFields.TartScalarFields.CalibrationDataExportFakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);
                parameterList.Add(ParameterInformation.CreateCollectionEnd(InstrumentConfiguration.Calibrations));

                //TempOffset
                AddTartRange(Resources.TdbSave_TempOffset, "TdbSave_TempOffset", 1500, 1599, tdbDic, parameterList, ScalarBasedFields.TartScalarFields.InstrumentConfigurationDataExportFakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);
                // The non-DMA branch exports TempOptParameter the same way as the DMA branch,
                // after its own 1500..1599 offset range.
                if (tdbDic.TryGetValue((int)TocDef.TempOptParameter, out (TdbSaveItem Bag, Scalar Scalar) item))
                {
                    parameterList.Add(ParameterHelper.ScalarParameter(ScalarBasedFields.TartScalarFields.InstrumentConfigurationDataExportFakeScalarBucketId, TartScalarIds.TempOptParameter, item.Bag.ToIntValue, dataExportFieldByScalarIdByBucketIdContainer));
                }
            }

            if (EngineeringMode)
            {
                // Catch-all over 0..10000 for engineering users; every valid id in that span not
                // yet marked Added lands here.
                AddTartRange(Resources.TdbSave_Misc, "TdbSave_Misc", 0, 10000, tdbDic, parameterList, ScalarBasedFields.TartScalarFields.InstrumentConfigurationDataExportFakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer);
            }
        }

        /// <summary>
        /// List-based variant that selects entries whose id is in tdList rather than in a numeric
        /// span. A first pass counts matches so a section header is written only when at least one
        /// listed id is present. That count ignores Added, so the header depends on key membership
        /// alone.
        /// </summary>
        private void AddTartRange(String title, String resourceId, Dictionary<int, (TdbSaveItem Bag, Scalar Scalar)> tdDic, IParameterInformationList parameterList, List<TocDef> tdList, Guid fakeScalarBucketId, IVariablesManager variablesManager, IVariablePreferences variablePreferences, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer)
        {
            int len = 0;
            foreach (int key in tdDic.Keys)
                if (tdList.Contains((TocDef)key))
                    len++;

            if (len > 0)
            {
                parameterList.Add(ParameterInformation.CreateSection(title, resourceId: resourceId));
                // Resolves the schema namespace used for fallback fields created for this bucket.
                string namespaceToUse = ScalarBasedFields.TartScalarFields.NamespaceToUseByFakeScalarBucketId.Get(fakeScalarBucketId);
                foreach (int key in tdDic.Keys)
                {
                    if (tdList.Contains((TocDef)key))
                    {
                        var item = tdDic[key];
                        TdbSaveItem Bag = item.Bag;
                        Scalar scalar = item.Scalar;
                        if (!Bag.Added && Bag.Valid)
                        {
                            // Later ranges, including the catch-all Misc range, check this flag to
                            // skip the item.
                            Bag.Added = true;
                            String str = Bag.Value;
                            // A '|' marks an array, and this variant stops the array at its first
                            // zero entry. A single value goes through the string overload of
                            // DoubleFormat.
                            if (str.Contains("|")) //list case
                                str = parseFloatArray(str, true);
                            else //single value
                                str = ParameterHelper.DoubleFormat(str, out double val);
                            // The resource id joins the section id and the numeric key, e.g.
                            // "TdbSave_Calibration_" followed by the id.
                            parameterList.Add(CreateParameterInformationFromTartDbSaveItem(namespaceToUse, (TocDef)Bag.TocDefId, fakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer, Bag.Name, str, resourceId + "_" + key.ToString(), scalar));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one exported parameter from a saved item. Without a usable scalar (the save-log
        /// path, or a date that does not convert) the formatted text is exported as a plain string.
        /// With a scalar, the schema field registered for the bucket and scalar id is preferred.
        /// Otherwise a field typed by the scalar's storage type and named after the TocDef is used.
        /// The scalar's variable, if found, supplies units and the display conversion used for text
        /// export.
        /// </summary>
        private static ParameterInformation CreateParameterInformationFromTartDbSaveItem(
            string namespaceToUse,
            TocDef tocDef,
            Guid scalarBucketId,
            IVariablesManager variablesManager,
            IVariablePreferences variablePreferences,
            IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer,
            String name, String value,
            String resourceId, IReadOnlyScalar scalar)
        {
            scalar = NormalizeScalarForExport(scalar, tocDef);
            if (scalar == null)
            {
                return ParameterInformation.CreateString(value, name: name, resourceId: resourceId);
            }
            else
            {
                if (!ParameterInformationFromScalarFactory.TryGetDataExportField(scalarBucketId, scalar?.Id ?? Guid.Empty, dataExportFieldByScalarIdByBucketIdContainer, out IField fieldName))
                {
                    fieldName = CreateFieldFromTocDefAndScalar(scalar.StorageType, namespaceToUse, tocDef);
                }

                var variable = variablesManager.TryGetVariableById(scalar.VariableId, out Variable variableInstance) ? variableInstance : null;

                // When no variable is found, the units are null and the text-export conversion
                // returns the value unchanged.
                return ParameterInformationFromScalarFactory.CreateFromScalar(scalar, variable, variablePreferences, name, value, variable?.GetCurrentUnitsForStronglyTypedDataExport(variablePreferences).Item1, resourceId,
                    fieldName,
                    convertValueForTextExport: (v) => variable?.ConvertToDisplay(v, variablePreferences) ?? v);
            }
        }

        /// <summary>
        /// Date entries are stored as a long and are rebuilt as a DateTime scalar with the same id
        /// and variable id. A value that does not convert, or converts to DateTime.MinValue, yields
        /// null, and the caller then falls back to a string parameter. Other TocDefs pass through
        /// unchanged.
        /// </summary>
        private static IReadOnlyScalar NormalizeScalarForExport(IReadOnlyScalar scalar, TocDef tocDef)
        {
            if (scalar == null)
            {
                return null;
            }

            if (TdbSaveItem.IsInfoDate(tocDef))
            {
                DateTime? temp = TdbSaveItem.TryConvertToDateTime(scalar.GetLong());
                if (!(temp is DateTime dt) || dt == DateTime.MinValue)
                {
                    return null;
                }
                return ReadOnlyScalar.Create(scalar.Id, scalar.VariableId, dt);
            }

            return scalar;
        }

        /// <summary>
        /// Parses each '|'-separated item with the invariant culture, formats it, and joins the
        /// results with the captured list separator. Items that fail to parse are left out. Returns
        /// "---" when nothing parsed, e.g. for "|". With bBreakOnZero true, "1.5|2|0|7" yields the
        /// formatted 1.5, 2 and 0, and 7 is dropped.
        /// </summary>
        private string parseFloatArray(string s, bool bBreakOnZero)
        {
            StringBuilder sb = new StringBuilder();
            String[] arr = s.Split('|');
            double val;
            bool bFirst = true;
            foreach (String item in arr)
            {
                String str = item;
                // TryParse sets val to 0 on failure, so with bBreakOnZero an unparsable item also
                // ends the loop.
                if (Double.TryParse(item, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out val))
                {
                    str = ParameterHelper.DoubleFormat(val, true);
                    if (bFirst)
                    {
                        bFirst = false;
                        sb.Append(str);
                    }
                    else
                        sb.AppendFormat("{0}{1}", listSeparatorString, str);
                }
                // The zero itself has already been appended before this check.
                if (bBreakOnZero && val == 0)
                {
                    break; ;
                }
            }

            if (String.IsNullOrEmpty(sb.ToString()))
                return ("---");
            else
                return (sb.ToString());
        }
        /// <summary>
        /// Range variant that selects entries with iStart &lt;= id &lt;= iEnd, both ends inclusive.
        /// Like the list variant, it counts matches first to decide on the section header, then
        /// emits only items not yet Added. Arrays here keep every entry, including zeros.
        /// </summary>
        private void AddTartRange(String title, String resourceId, int iStart, int iEnd, Dictionary<int, (TdbSaveItem Bag, Scalar Scalar)> tdDic, IParameterInformationList parameterList, Guid fakeScalarBucketId, IVariablesManager variablesManager, IVariablePreferences variablePreferences, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer)
        {
            int len = 0;
            foreach (int key in tdDic.Keys)
                if (key >= iStart && key <= iEnd)
                    len++;

            if (len > 0)
            {
                string namespaceToUse = ScalarBasedFields.TartScalarFields.NamespaceToUseByFakeScalarBucketId.Get(fakeScalarBucketId);
                parameterList.Add(ParameterInformation.CreateSection(title, resourceId: resourceId));
                foreach (int key in tdDic.Keys)
                {
                    if (key >= iStart && key <= iEnd)
                    {
                        var item = tdDic[key];
                        TdbSaveItem Bag = item.Bag;
                        Scalar scalar = item.Scalar;
                        if (!Bag.Added && Bag.Valid)
                        {
                            Bag.Added = true;
                            String str = Bag.Value;
                            if (str.Contains("|")) //list case
                                str = parseFloatArray(str, false);
                            else
                            {//single value
                                double val;
                                // Unlike the list variant, a non-numeric single value passes
                                // through as its original text.
                                if (Double.TryParse(str, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out val))
                                    str = ParameterHelper.DoubleFormat(val);
                            }

                            // Resource ids take the form resourceId_key, e.g.
                            // "TdbSave_Version_6500" for id 6500.
                            parameterList.Add(CreateParameterInformationFromTartDbSaveItem(namespaceToUse, (TocDef)Bag.TocDefId, fakeScalarBucketId, variablesManager, variablePreferences, dataExportFieldByScalarIdByBucketIdContainer, Bag.Name, str, resourceId + "_" + key.ToString(), scalar));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clamp-style DMA geometries get DMA-specific section titles and five extra fields; other
        /// geometries pass null titles to the shared helper.
        /// </summary>
        private void AddGeometryParameters(IAppDoc doc, IParameterInformationList parameterList, Guid scalarBucketId, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer)
        {
            //Geometry properties
            DMAClampGeometry dmaGeometry = (doc as IHasGeometry).Geometry as DMAClampGeometry;
            bool isDmaGeometry = dmaGeometry != null;

            ParameterHelper.AddGeometryParameters(
                doc,
                parameterList,
                isDmaGeometry ? Resources.GeometryParameters_SectionTitleForDMAParameterViewAndTextExport : null,
                isDmaGeometry ? Resources.GeometryParameters_ExtendedSectionTitleForDMAParameterViewAndTextExport : null
            );

            if (dmaGeometry != null)
            {
                parameterList.Add(ParameterHelper.ScalarParameter(scalarBucketId, RheologyScalarIds.ClampRefDisplacement, dmaGeometry.ClampRefDisplacement, dataExportFieldByScalarIdByBucketIdContainer));
                // Calibration dates are exported as short date strings in the current culture, and
                // the constant-volume flag as the localized True or False text.
                parameterList.Add(ParameterHelper.ScalarParameter(scalarBucketId, TartScalarIds.GeometryToolMassCalDate, dmaGeometry.GeometryToolMassCalDate.ToShortDateString(), dataExportFieldByScalarIdByBucketIdContainer));
                parameterList.Add(ParameterHelper.ScalarParameter(scalarBucketId, TartScalarIds.GeometryDMAComplianceCalDate, dmaGeometry.GeometryDMAComplianceCalDate.ToShortDateString(), dataExportFieldByScalarIdByBucketIdContainer));
                parameterList.Add(ParameterHelper.ScalarParameter(scalarBucketId,  RheologyScalarIds.ClampConstantVolume, dmaGeometry.UseConstantVolume ? Resources.TdbSave_True : Resources.TdbSave_False, dataExportFieldByScalarIdByBucketIdContainer));
                parameterList.Add(ParameterHelper.ScalarParameter(scalarBucketId,  RheologyScalarIds.ReferenceVolume, dmaGeometry.ReferenceVolume, dataExportFieldByScalarIdByBucketIdContainer));
            }
        }

        /// <summary>
        /// Exports the bucket's scalars whose id is in instrScalarParameters, each through the
        /// shared scalar helper. Scalars the helper cannot convert are skipped. The section title
        /// is the literal text, while resourceId comes from the caller.
        /// </summary>
        private void AddInstrumentParameters(String resourceId, IParameterInformationList parameterList, ScalarBucket scalarBucket, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer)
        {
            parameterList.Add(ParameterInformation.CreateSection("Instrument Parameters", resourceId: resourceId));
            List<Guid> parameterIds = new List<Guid>(instrScalarParameters);
            Guid scalarBucketId = ScalarBasedFields.TartScalarFields.InstrumentConfigurationDataExportFakeScalarBucketId;

            ParameterInformation parameterInformation = default;
            foreach (Scalar item in scalarBucket)
            {
                if (!parameterIds.Contains(item.Id))
                    continue;
                if (ParameterHelper.TryCreateParameterInformationFromScalar(scalarBucketId, item, dataExportFieldByScalarIdByBucketIdContainer, out parameterInformation))
                {
                    parameterList.Add(parameterInformation);
                }
            }
        }

        /// <summary>
        /// Expands the packed CalDMA_Consts value. Each position i is read as the enum constant
        /// with value i, named through FloatConstString and formatted through DoubleFormat.
        /// Constants with an entry in s_dataExportSchemaFieldByFloatConst get that field, and the
        /// rest are exported with a null field. Nothing is added when the entry is absent.
        /// </summary>
        private void HandleDMAInfoCal(Dictionary<int, (TdbSaveItem Bag, Scalar Scalar)> tdDic, IParameterInformationList parameterList)
        {
            if (tdDic.ContainsKey((int)TocDef.CalDMA_Consts))
            {
                TdbSaveItem Bag = tdDic[(int)TocDef.CalDMA_Consts].Bag;
                String[] arr = Bag.Value.Split('|');

                // This loop assumes the FloatConst values run 0..N-1 in declaration order, one
                // '|'-separated entry per constant at the same position; a shorter stored value
                // shows only the constants it holds.
                int max = Math.Min(Enum.GetNames(typeof(DMACommand.FloatConst)).Length, arr.Length);
                for (int i = 0; i < max; i++)
                {
                    DMACommand.FloatConst fc = (DMACommand.FloatConst)i;
                    String pName = DMACommand.DMACalibrationConsts.FloatConstString(fc);
                    double val = 0;
                    String str = ParameterHelper.DoubleFormat(arr[i], out val);
                    parameterList.Add(ParameterInformation.CreateDouble(val, s_dataExportSchemaFieldByFloatConst.TryGetValue(fc, out IField<double> f) ? f : null, name: pName, value: str));
                }
            }
        }

        /// <summary>
        /// Uses the TocDefName member with the same numeric value as the TocDef as the keyword
        /// name. If no member has that value, ToString yields the number itself.
        /// </summary>
        private static IField CreateFieldFromTocDefAndScalar(ValueStorageType valueStorageType, string namespaceToUse, TocDef tocDef)
        {
            TocDefName tocDefName = (TocDefName)tocDef;
            return s_createFieldByValueStorageType[valueStorageType](new Keyword(namespaceToUse, tocDefName.ToString()));
        }
    }
}
