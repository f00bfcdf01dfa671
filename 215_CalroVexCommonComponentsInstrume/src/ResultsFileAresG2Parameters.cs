/*
 * Builds the name/value rows shown as the parameters of an ARES-G2 or DMA results file.
 * GetListOfParametersWithId starts with geometry rows. If the document carries options, it then
 * reads the main scalar bucket: instrument scalars for non-DMA types, then saved TOC entries, then
 * the DSP command log in engineering mode. The TOC entries come either from the single TdbSave
 * text log or from the bucket's own scalars. Parsed entries sit in a dictionary keyed by TOC id,
 * and FillFromDict walks it through fixed id ranges and id lists in display order. Each
 * TdbSaveItem's Added flag lets an entry appear only in the first section that claims it, so the
 * catch-all range must run last.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

using CalroVex.Utils;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;

using TdbSaveDef = CalroVex.AresLink.Toc09Def;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Holds the instrument type and the engineering flag, both fixed at construction; together
    /// they decide which sections are emitted.
    /// </summary>
    class ResultsFileAresG2Parameters
    {
        /// <summary>
        /// These ids are listed in instrScalarParameters, so their bucket scalars are reported
        /// together with the gap zero setback.
        /// </summary>
        static Guid gapFastId = new Guid("483f466f-dd7e-4088-82e9-68f8884eb107"); //gap fast gap
        static Guid gapSlowId = new Guid("2c42fab5-d33c-4de5-be4f-e5794e0700a2"); //gap slow gap

        InstrumentType InstrumentType { get; set; }
        bool EngineeringMode { get; set; }

        /// <summary>
        /// Splitting on both CR and LF with RemoveEmptyEntries means CRLF, LF and blank lines all
        /// yield only non-empty entries.
        /// </summary>
        readonly char[] _delimiter = new char[] { '\n', '\r' };
        readonly char[] _space = new char[] { ' ' };

        // Hardcoded lists of id for cal parameters
        // List of temperature related cal params
        private readonly List<TdbSaveDef.TocDef> aresCalTocDef = new List<TdbSaveDef.TocDef> { TdbSaveDef.TocDef.CAL_TOC_TEMP_DTEMPEOFFSET1, TdbSaveDef.TocDef.CAL_TOC_TEMP_DTEMPEOFFSET2, TdbSaveDef.TocDef.CAL_TOC_TEMP_THERMOCOUPLEINTCPT, TdbSaveDef.TocDef.CAL_TOC_TEMP_TEMPOUTTCPPCPT, TdbSaveDef.TocDef.CAL_TOC_TEMP_PLATESLOPE, TdbSaveDef.TocDef.CAL_TOC_TEMP_CUPSLOPE, TdbSaveDef.TocDef.CAL_TOC_TEMP_OFFSET };
        // List of calibration related to dma torque and deflection (offset and gain)
        private readonly List<TdbSaveDef.TocDef> dmaCalTocDef = new List<TdbSaveDef.TocDef> { TdbSaveDef.TocDef.CAL_TOC_TEMP_DTEMPEOFFSET, TdbSaveDef.TocDef.TAU_TOC_SHEAR_TRF2PECEND, TdbSaveDef.TocDef.CAL_TOC_SHEAR_SENSORAOFFSET, TdbSaveDef.TocDef.CAL_TOC_SHEAR_SENSORACALGAIN };

        // locale list sep element + empty space + sep = ", "
        private readonly string listSeparatorString = CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ";

        //These parameters need to be displayed with their current scalar value (not originated at the time of test init)
        Guid[] instrScalarParameters = new Guid[]
        {
            RheologyGeneral.RheologyScalarIds.ControlUserTempLimit,
            TartScalarIds.GapZeroSetback,
            gapFastId,
            gapSlowId
        };

        /// <summary>
        /// EngineeringMode is read once from the application's current user level, so a later level
        /// change does not affect an existing instance.
        /// </summary>
        public ResultsFileAresG2Parameters(InstrumentType instrumentType)
        {
            InstrumentType = instrumentType;
            // True for any level that compares at or below Engineer in the UserLevelMode enum.
            EngineeringMode = MainApp.App.UserLevel <= User.UserLevelMode.Engineer;
        }

        #region Parameters

        /// <summary>
        /// Returns null rather than an empty list when no row was added, so callers must test for
        /// null. A document without IHasOptions yields only geometry rows.
        /// </summary>
        public List<CalroVex.Utils.IParameterInformation> GetListOfParametersWithId(IAppDoc doc, bool standardUser)
        {
            List<IParameterInformation> parameterList = new List<IParameterInformation>();

            // Geometry rows always come first; this call requires doc to implement IHasGeometry.
            AddGeometryParameters(CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources.GeometryParameters, doc, parameterList);

            if (doc is IHasOptions)
            {
                var sb = (doc as IHasOptions).Options.ScalarPool.MainBucket;

                // DMA instruments get no instrument-scalar section.
                if(InstrumentType != InstrumentType.DMA)
                    AddInstrumentParameters("Instrument Parameters", parameterList, sb);
                
                // A stored TdbSave log takes precedence. Otherwise each bucket scalar that
                // TdbSaveItem accepts as valid becomes an entry, which covers option sets saved
                // without the log.
                if (sb.Contains(TartScalarIds.OptionTDBSave))
                {
                    string log = (sb[TartScalarIds.OptionTDBSave] as CommonComponents.General.SuperValue).GetString();
                    FillFromDict(ParseTdbSave(log), parameterList);
                }
                else
                    FillFromDict(ParseOldOptions(sb), parameterList);

                // The command log is shown only to engineering users, after all TOC sections.
                if(sb.Contains(TartScalarIds.OptionDSPCmdLog) && EngineeringMode)
                {
                    string log = (sb[TartScalarIds.OptionDSPCmdLog] as CommonComponents.General.SuperValue).GetString();
                    ParseCmdLog(parameterList, CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources.TdbSave_CmdLog, log);
                }
            }
            return parameterList.Count > 0 ? parameterList : null;
        }

        /// <summary>
        /// Adds a section header, then one row per log line that has a name followed by an
        /// argument. Each line is split at its first run of spaces, so "ABC 1.25 mm" becomes name
        /// "ABC" with value "1.25 mm"; a line with no argument is dropped.
        /// </summary>
        private void ParseCmdLog(List<IParameterInformation> parameterList, string title, string cmdLog)
        {
            parameterList.Add(new ParameterInformation() { Name = title, Value = "", IsSection = true });

            var entries = cmdLog.Split(_delimiter, StringSplitOptions.RemoveEmptyEntries);

            foreach (var entry in entries)
            {
                var parts = entry.Split(_space, 2, StringSplitOptions.RemoveEmptyEntries); // split tocdef string and its argument (if any)
                if (parts.Length == 2) // tocdef with an argument
                {
                    parameterList.Add(new ParameterInformation() { Name = parts[0], Value = parts[1] });
                }
            }
        }

        /// <summary>
        /// Builds the TOC dictionary from the bucket's own scalars, one TdbSaveItem per scalar,
        /// keyed by TOC id and keeping only items marked valid.
        /// </summary>
        private Dictionary<int, TdbSaveItem> ParseOldOptions(CommonComponents.General.ScalarBucket sb)
        {
            Dictionary<int, TdbSaveItem> tdDic = new Dictionary<int, TdbSaveItem>();

            // tad file v.0.24.2 14jun2013
            foreach (CommonComponents.General.Scalar item in sb)
            {
                TdbSaveItem tdi = new TdbSaveItem(item);
                if (tdi.Valid)
                    tdDic.Add(tdi.TocDefId, tdi);
            }
            return tdDic;
        }

        /// <summary>
        /// Each non-empty log line becomes a TdbSaveItem. When the same TOC id appears on several
        /// lines, the first valid one is kept and later ones are ignored.
        /// </summary>
        private Dictionary<int, TdbSaveItem> ParseTdbSave(string log)
        {
            Dictionary<int, TdbSaveItem> tdDic = new Dictionary<int, TdbSaveItem>();

            string[] entries = log.Split(_delimiter, StringSplitOptions.RemoveEmptyEntries);

            // tad file v.0.24.3 20dec2013
            foreach (string entry in entries)
            {
                TdbSaveItem tdi = new TdbSaveItem(entry);
                if (tdi.Valid && !tdDic.ContainsKey(tdi.TocDefId))
                    tdDic.Add(tdi.TocDefId, tdi);
            }
            return tdDic;
        }

        /// <summary>
        /// The call order here is the display order. Because AddTartRange marks items Added, a TOC
        /// id that falls in more than one range or list shows up only in the earliest section. The
        /// final 0..10000 range then catches whatever no earlier section took.
        /// </summary>
        private void FillFromDict(Dictionary<int, TdbSaveItem> tdbDic, List<IParameterInformation> parameterList)
        {
            // tad list for USER and Engineering
            AddTartRange(CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources.TdbSave_Version, "TdbSave_Version", 6500, 6521, tdbDic, parameterList);
            AddTartRange(CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources.TdbSave_CalibrationDate, "TdbSave_CalibrationDate", 6560, 6588, tdbDic, parameterList);

            // DMA and rheometer types use different calibration id lists and different
            // temperature-offset ranges.
            if (InstrumentType == InstrumentType.DMA)
            {
                // DMA calibration
                AddTartRange(CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources.TdbSave_Calibration, "TdbSave_Calibration", tdbDic, parameterList, dmaCalTocDef);
                HandleDMAInfoCal(tdbDic, parameterList);
                
                // Single option entries become scalar rows carrying the entry's integer value, and
                // only when that entry was saved.
                if (tdbDic.ContainsKey((int)TdbSaveDef.TocDef.TEMP_TOC_OPT_DMA_COLLECTWHILEUNSTABLE))
                    parameterList.Add(ParameterHelper.ScalarParameter(TartScalarIds.DMACollectOnlyWhenStable, tdbDic[(int)TdbSaveDef.TocDef.TEMP_TOC_OPT_DMA_COLLECTWHILEUNSTABLE].ToIntValue));

                AddTartRange(CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources.TdbSave_DMATempOffset, "TdbSave_DMATempOffset", 4900, 4936, tdbDic, parameterList);
                if (tdbDic.ContainsKey((int)TdbSaveDef.TocDef.TEMP_TOC_OPT_ISTEMPAUTOSET))
                    parameterList.Add(ParameterHelper.ScalarParameter(TartScalarIds.TempOptParameter, tdbDic[(int)TdbSaveDef.TocDef.TEMP_TOC_OPT_ISTEMPAUTOSET].ToIntValue));

                if (tdbDic.ContainsKey((int)TdbSaveDef.TocDef.TEMP_TOC_OPT_DMA_DEFAULT_TEMPSPLINE))
                {
                    TdbSaveItem item = tdbDic[(int)TdbSaveDef.TocDef.TEMP_TOC_OPT_DMA_DEFAULT_TEMPSPLINE];
                    parameterList.Add(ParameterHelper.ScalarParameter(TartScalarIds.DMATempSplineMode, item.ToIntValue));
                }

                // The DMA test range is shown only to engineering users.
                if (EngineeringMode)
                    AddTartRange(CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources.TdbSave_DMATest, "TdbSave_DMATest", 6635, 6684, tdbDic, parameterList);
            }
            else // ARES-G2 Rheometers
            {
                // ARES-G2 calibration
                AddTartRange(CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources.TdbSave_Calibration, "TdbSave_Calibration", tdbDic, parameterList, aresCalTocDef);
                // Ranges are inclusive at both ends, so 1500..1599 covers 100 ids.
                AddTartRange(CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources.TdbSave_TempOffset, "TdbSave_TempOffset", 1500, 1599, tdbDic, parameterList);

                // Temperature related end of experiment options
                if (tdbDic.ContainsKey((int)TdbSaveDef.TocDef.TEMP_TOC_OPT_ISTEMPAUTOSET))
                    parameterList.Add(ParameterHelper.ScalarParameter(TartScalarIds.TempOptParameter, tdbDic[(int)TdbSaveDef.TocDef.TEMP_TOC_OPT_ISTEMPAUTOSET].ToIntValue));
            }

            // tad list: Full for Engineering
            if (EngineeringMode)
                AddTartRange(CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources.TdbSave_Misc, "TdbSave_Misc", 0, 10000, tdbDic, parameterList);
        }

        /// <summary>
        /// Adds a section header when at least one dictionary key is in tdList, then one row for
        /// each matching item not yet Added. Pipe-separated values go through parseFloatArray, and
        /// single values go through ParameterHelper.DoubleFormat. A row's ResourceId is the section
        /// id, "_" and the TOC id, e.g. "TdbSave_Calibration_123".
        /// </summary>
        private void AddTartRange(string title, string resourceId, Dictionary<int, TdbSaveItem> tdDic, List<IParameterInformation> parameterList, List<TdbSaveDef.TocDef> tdList)
        {
            int count = 0;
            foreach (int key in tdDic.Keys)
                if (tdList.Contains((TdbSaveDef.TocDef)key))
                    count++;

            if (count > 0)
            {
                parameterList.Add(new ParameterInformation() { Name = title, Value = "", ResourceId = resourceId, IsSection = true });

                foreach (int key in tdDic.Keys)
                {
                    if (tdList.Contains((TdbSaveDef.TocDef)key))
                    {
                        TdbSaveItem item = tdDic[key];
                        // Setting Added here is what keeps the later catch-all range from
                        // repeating this row.
                        if (!item.Added && item.Valid)
                        {
                            item.Added = true;
                            string strValue = item.Value;
                            if (strValue.Contains("|"))
                                strValue = parseFloatArray(strValue, true);
                            else
                                strValue = ParameterHelper.DoubleFormat(strValue);
                            parameterList.Add(new ParameterInformation() { Name = item.Name, Value = strValue, ResourceId = resourceId + "_" + key.ToString() });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Formats a pipe-separated list, with each value followed by the culture's list separator
        /// and a space. With bBreakOnZero, output stops at the first zero, so "1.5|2|0|3" yields
        /// only 1.5 and 2. TryParse sets d to 0 on failure, so an unparseable entry also ends the
        /// list and its raw text is not appended.
        /// </summary>
        private string parseFloatArray(string s, bool bBreakOnZero)
        {
            StringBuilder stb = new StringBuilder();
            string[] arrFT = s.Split('|');
            foreach (string rawValue in arrFT)
            {
                double d;
                string formattedValue = rawValue;
                if (Double.TryParse(rawValue, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                    formattedValue = ParameterHelper.DoubleFormat(d);

                if (bBreakOnZero && d == 0.0)
                {
                    break;
                }
                else
                    stb.AppendFormat("{0}{1} ", formattedValue, listSeparatorString);
            }

            // An empty result, e.g. when the first entry is 0, is shown as "---".
            if (string.IsNullOrEmpty(stb.ToString()))
                return "---";

            return stb.ToString();
        }

        /// <summary>
        /// Works like the list-based overload but selects keys with iStart &lt;= key &lt;= iEnd.
        /// Values that parse as invariant-culture doubles are reformatted, and text that does not
        /// parse is shown as stored.
        /// </summary>
        private void AddTartRange(string title, string resourceId, int iStart, int iEnd, Dictionary<int, TdbSaveItem> tdDic, List<IParameterInformation> parameterList)
        {
            // first count the entries in the range
            int count = 0;
            foreach (int key in tdDic.Keys)
                if (key >= iStart && key <= iEnd)
                    count++;
            // if count > 0 add the parameters
            if (count > 0)
            {
                parameterList.Add(new ParameterInformation() { Name = title, Value = "", ResourceId = resourceId, IsSection = true });

                foreach (int key in tdDic.Keys)
                {
                    if (key >= iStart && key <= iEnd)
                    {
                        TdbSaveItem item = tdDic[key];
                        if (!item.Added && item.Valid)
                        {
                            item.Added = true;
                            double dValue = double.NaN;
                            string strValue = item.Value;
                            if (strValue.Contains("|"))
                                strValue = parseFloatArray(strValue, true);
                            else if (Double.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out dValue))
                                strValue = ParameterHelper.DoubleFormat(dValue);

                            parameterList.Add(new ParameterInformation() { Name = item.Name, Value = strValue, ResourceId = resourceId + "_" + key.ToString() });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ParameterHelper is told whether the geometry is a DMA clamp. Only a DMAClampGeometry
        /// gets the five clamp rows after those, with its calibration dates in the current
        /// culture's short date form and the constant-volume flag as resource true/false text.
        /// </summary>
        private void AddGeometryParameters(string resourceId, IAppDoc doc, List<IParameterInformation> parameterList)
        {
            DMAClampGeometry dmaGeometry = ((doc as IHasGeometry).Geometry as DMAClampGeometry);
            bool IsDMA = dmaGeometry != null;

            ParameterHelper.AddGeometryParameters(resourceId, doc, parameterList, IsDMA);

            if (dmaGeometry != null)
            {
                parameterList.Add(ParameterHelper.ScalarParameter(RheologyGeneral.RheologyScalarIds.ClampRefDisplacement, dmaGeometry.ClampRefDisplacement));
                parameterList.Add(ParameterHelper.ScalarParameter(TartScalarIds.GeometryToolMassCalDate, dmaGeometry.GeometryToolMassCalDate.ToShortDateString()));
                parameterList.Add(ParameterHelper.ScalarParameter(TartScalarIds.GeometryDMAComplianceCalDate, dmaGeometry.GeometryDMAComplianceCalDate.ToShortDateString()));
                parameterList.Add(ParameterHelper.ScalarParameter(RheologyGeneral.RheologyScalarIds.ClampConstantVolume, dmaGeometry.UseConstantVolume ? CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources.TdbSave_True : CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources.TdbSave_False));
                parameterList.Add(ParameterHelper.ScalarParameter(RheologyGeneral.RheologyScalarIds.ReferenceVolume, dmaGeometry.ReferenceVolume));
            }
        }

        /// <summary>
        /// The section header is always added. Rows follow the bucket's enumeration order, not the
        /// order of instrScalarParameters, and only ids present in the bucket appear. A
        /// NullReferenceException while building one row skips that scalar and the loop continues
        /// with the rest.
        /// </summary>
        private void AddInstrumentParameters(string resourceId, List<IParameterInformation> parameterList, CommonComponents.General.ScalarBucket sb)
        {
            //Add section heading for Instrument and each entry needed to report operator other issue during test
            parameterList.Add(new ParameterInformation() { Name = "Instrument Parameters", Value = "", ResourceId = resourceId, IsSection = true });

            List<Guid> lstInstrument = new List<Guid>(instrScalarParameters);
            foreach (CalroVex.CommonComponents.General.Scalar item in sb)
            {
                if (lstInstrument.Contains(item.Id))
                {
                    try
                    {
                        parameterList.Add(ParameterHelper.ScalarParameter(item));
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Reads the CAL_INSTRUMENT_ID entry as a pipe-separated array of float calibration
        /// constants, naming index i after FloatConst value i. With 5 saved values and a longer
        /// enum, 5 rows are added. These rows have no section header of their own and follow the
        /// DMA calibration section.
        /// </summary>
        private void HandleDMAInfoCal(Dictionary<int, TdbSaveItem> tdDic, List<IParameterInformation> parameterList)
        {
            // now read the element witch contains the info about the float cal constants
            // create array catFloats with the names of the constants
            if (tdDic.ContainsKey((int)TdbSaveDef.TocDef.CAL_INSTRUMENT_ID))
            {
                TdbSaveItem OT = tdDic[(int)TdbSaveDef.TocDef.CAL_INSTRUMENT_ID];
                string[] savedValues = OT.Value.Split('|');
                // Relies on FloatConst values running 0..n-1; a shorter saved array shows only the
                // constants it holds.
                int count = Math.Min(Enum.GetNames(typeof(DMACommand.FloatConst)).Length, savedValues.Length);
                for (int i = 0; i < count; i++)
                {
                    string opName = DMACalibrationConsts.FloatConstString((FloatConst)i);
                    string opValue = ParameterHelper.DoubleFormat(savedValues[i]);
                    parameterList.Add(new ParameterInformation() { Name = opName, Value = opValue, ResourceId = null });
                }
            }
        }
        #endregion
    }
}
