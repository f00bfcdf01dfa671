/*
 * Reads an ElectroForce text results file into a ResultsFileELF. Before any file is read, the
 * singleton registers ElectroForce scalars and variables from embedded resources. LoadFile reads
 * the parts of the file in this order: a version tag, a file-type line, point and variable counts,
 * variable descriptor lines, metadata name/value line pairs, and then data lines. readNextLine
 * removes '#' comments from every line. Data goes into one zone. If the file-type line names an
 * inner column, data is split into several zones wherever the zone-index column changes.
 * addVariables stores pointDisplayIdIndex, which the data readers then use, so that index always
 * points into the zone added last.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.InstrumentElectroForce.Geometry;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    /// <summary>
    /// Singleton class used to load all scalars and variables associated with ElectroForce.
    /// </summary>
    public sealed class  ElectroForceVariablesLoader
    {
        /// <summary>
        /// Runs once, from the static field initializer. Rheology definitions are ensured first,
        /// then the scalars come from the embedded XML stream, then the variables from the named
        /// resource in this assembly.
        /// </summary>
        private ElectroForceVariablesLoader()
        {
            RheologyDefinitions.Instance.EnsureLoaded();
            System.Reflection.Assembly currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            System.IO.Stream scalarStream = currentAssembly.GetManifestResourceStream("CalroVex.Rheology.ElectroForce.InstrumentElectroForce.ElectroForceScalars.xml");
            ScalarManager2.Instance.LoadFromResources(scalarStream);

            VariablesManager.Instance.LoadVariables
            (
                "ElectroForceVariables.xml",
                "InstrumentElectroForce",
                currentAssembly,
                "CalroVex.Rheology.ElectroForce.InstrumentElectroForce"
            );
        }

        /// <summary>
        /// The static initializer builds the instance when the type is first used, so the resource
        /// loading happens at most once per application domain.
        /// </summary>
        private static readonly ElectroForceVariablesLoader LocalInstance = new ElectroForceVariablesLoader();

        /// <summary>
        /// Returns the instance of this singleton
        /// </summary>
        public static ElectroForceVariablesLoader Instance
        {
            // Touching Instance (including through EnsureLoaded, whose body is empty) is what
            // triggers the one-time loading in the constructor.
            get { return LocalInstance; }
        }

        /// <summary>
        /// Ensures the instance is loaded. Can be called multiple times.
        /// </summary>
        public void EnsureLoaded()
        {
        }
    }

    /// <summary>
    /// Parses text results files into ResultsFileELF objects. Its fields carry state between the
    /// helper methods during a single load, so one instance should not load two files at once.
    /// </summary>
    public class ELFResultsLoader : IELFResultsLoader
    {
        /// <summary>
        /// Matrix column of the hidden point display id in the zone created most recently.
        /// addVariables overwrites it each time a zone is added.
        /// </summary>
        int pointDisplayIdIndex;

        /// <summary>
        /// Replaced by buildMetaData on each load, so after a load it holds that file's metadata.
        /// </summary>
        private ElectroForceMetaHelper metaHelp = new ElectroForceMetaHelper();

        #region IELFResultsLoader Members
        /// <summary>
        /// Data fields are separated by spaces or tabs. Because empty entries are removed, a run of
        /// separators counts as a single separator.
        /// </summary>
        private readonly Char[] splitChars = new Char[] { ' ', '\t' };

        /// <summary>
        /// Load EFD file
        /// </summary>
        public IResultsFile LoadFile(string fileName, Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log)
        {
            // The result is null when the file is rejected, truncated, or has no variables. The
            // trace then reports 0 zones.
            ResultsFileELF rfEfd = LoadEfdFile(fileName, log);

            Trace.WriteLine("LoadFile() return ReadZones: " + (rfEfd?.Count ?? 0));
            return rfEfd;
        }
        #endregion

        #region Private Methods
        private ResultsFileELF LoadEfdFile(string fileName, Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log)
        {
            // The file is decoded as Windows-1252 (code page 1252) text. Disposing the reader
            // closes the file on every return path.
            using (StreamReader sr1 = new StreamReader(fileName, Encoding.GetEncoding(1252)))
            {
                // The results object is created before parsing so that the version-0 rejection can
                // be logged against it.
                ResultsFileELF rvResultsFileElf = new ResultsFileELF((INotifyable2)Utils.MainApp.App);

                try
                {
                    // readIntLine returns 0 for a non-numeric line, so an unreadable tag is also
                    // rejected as version 0.
                    int iLifTag = readIntLine(sr1);

                    // .efd V0 no longer supported
                    if (iLifTag == 0)
                    {
                        Utils.MainAppNotify.NotifyDialog(
                            Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            10000, "Version 0 Electroforce files are no longer supported.", null, false, false);
                        log.Add("Version 0 Electroforce files are no longer supported.", Common.PublicInterfaces.CommonComponents.General.FastSerialization.FastSerializationLogEventType.Error, rvResultsFileElf);
                        return null;
                    }

                    // The first two characters give the 1-based x column and the next two the
                    // 1-based inner column. For example, "0302" gives x=3 and inner=2, so the file
                    // is multi-zone. A failed int.TryParse sets its output to 0, so a non-numeric
                    // x field becomes 0 and fails the range check below. The default of 1 only
                    // survives when the line is shorter than two characters.
                    string sFileType = readNextLine(sr1);
                    int xCol = 1;
                    if (sFileType.Length >= 2) int.TryParse(sFileType.Substring(0, 2), out xCol);
                    int innerCol = 0;
                    if (sFileType.Length >= 4) int.TryParse(sFileType.Substring(2, 2), out innerCol); // 1 based for parsing
                    bool v3MultiZone = (innerCol != 0);

                    rvResultsFileElf.IsMultiZone = v3MultiZone;

                    // If the variable count is zero, negative, or unparseable (which reads as 0),
                    // the whole body is skipped and null is returned.
                    int iPointCnt = readIntLine(sr1);
                    int iVarCnt = readIntLine(sr1);

                    if (iVarCnt > 0)
                    {
                        rvResultsFileElf.ColumnCount = iVarCnt;

                        List<VariableParser> lhVarList = buildVariableList(iVarCnt, sr1);
                        // An inner column of 0 means there is no inner variable. Any other value,
                        // and the x column, must index into the variable list.
                        if (xCol < 1 || xCol > lhVarList.Count || innerCol < 0 || innerCol > lhVarList.Count)
                        {
                            Trace.WriteLine("Column index out of range: x " + xCol + ", inner " + innerCol + ", variables " + lhVarList.Count);
                            return null;
                        }
                        rvResultsFileElf.VariableList = lhVarList;
                        rvResultsFileElf.XVariable = lhVarList[xCol - 1].VarId;
                        if (innerCol != 0)
                        {
                            rvResultsFileElf.InnerVariable = lhVarList[innerCol - 1].VarId;
                        }

                        // The geometry is built from the metadata, so the metadata must be read
                        // before SetGeometry is called.
                        int iMetaValueCnt = readIntLine(sr1);
                        metaHelp = buildMetaData(iMetaValueCnt, sr1);
                        IElectroForceGeometry efGeometry = new ElectroForceClampGeometry(metaHelp);
                        rvResultsFileElf.SetGeometry(efGeometry);

                        string runDateTime;
                        // RunDateTime is set only when the metadata key exists and its value
                        // parses as a date.
                        if (metaHelp.TryGetMetaValue("Time of test initiation", out runDateTime)
                            && DateTime.TryParse(runDateTime, out DateTime runTime))
                        {
                            rvResultsFileElf.RunDateTime = runTime;
                        }

                        rvResultsFileElf.MetadataPairCount = iMetaValueCnt;

                        if (v3MultiZone)
                        {
                            readMultiZone(rvResultsFileElf, sr1, lhVarList, iPointCnt, iVarCnt);
                        }
                        else
                        {
                            readSingleZone(rvResultsFileElf, sr1, lhVarList, iPointCnt, iVarCnt);
                        }

                        // Runs after all data is loaded: calculated variables are added and strain
                        // and stress are hidden before every point of each zone is backed up.
                        foreach (IResultsZone zone in rvResultsFileElf)
                        {
                            zone.Matrix.AddAvailableCalculatedVariables();
                            if (zone.Matrix.ContainsVariable(RheologyVariableConstants.StrainConstant))
                            {
                                zone.Matrix.SetColumnHiddenFromUser(RheologyVariableConstants.StrainConstant, true);
                            }
                            if (zone.Matrix.ContainsVariable(RheologyVariableConstants.StressConstant))
                            {
                                zone.Matrix.SetColumnHiddenFromUser(RheologyVariableConstants.StressConstant, true);
                            }
                            zone.BackupPoints(0, zone.Matrix.PointCount, false);
                        }

                        // A missing or unparseable flag parses as 0, so the file is treated as not
                        // live. Only the exact value 1 marks it live.
                        string sIsLive;
                        metaHelp.TryGetMetaValue("File Live Flag", out sIsLive);
                        int.TryParse(sIsLive, out int iILive);
                        rvResultsFileElf.IsLive = (iILive == 1);

                        // This stores the header's point count, not the number of lines actually
                        // parsed.
                        rvResultsFileElf.FilePointCount = iPointCnt;
                        rvResultsFileElf.SetProcRampType();
                        rvResultsFileElf.SetSample(metaHelp);
                        rvResultsFileElf.SetZoneNames();
                        rvResultsFileElf.BackupObjects();
                        return rvResultsFileElf;
                    }
                }
                catch (System.ArgumentNullException sx)
                {
                    Trace.WriteLine("Unexpected End of file: " + sx.Message);
                }

                return null;
            }
        }

        /// <summary>
        /// Reads each data line and lays those values in a single zone
        /// </summary>
        private void readSingleZone(ResultsFileELF rf, StreamReader sr, List<VariableParser> varList, int iPoints, int iColCnt)
        {
            // Builds one zone. extVarList maps each file column to a matrix column, with -1
            // marking a column that is dropped.
            List<double> scaleFactor = scaleFactors(varList);
            List<int> extVarList = addZone(rf, varList);

            rf.VariableIndexList = extVarList;
            rf.ScaleFactors = scaleFactor;

            if (iPoints > 0)
            {
                ResultsMatrix rm = rf[0].Matrix;
                // A single transaction wraps every point added to the zone.
                using (Transaction.On(rm))
                {
                    int iRCnt = 0;
                    // This buffer is reused for each line. readDataLine resets it to NaN each
                    // time.
                    double[] rv = new double[iColCnt];

                    for (int r = 0; r < iPoints; r++)
                    {
                        // A file shorter than its header count stops early, and the point count is
                        // trimmed below.
                        if (sr.EndOfStream)
                        {
                            break;
                        }

                        // A point is added only when the line parses; lines that fail are
                        // skipped.
                        if (readDataLine(iColCnt, rv, sr))
                        {
                            rm.AddPoint();
                            for (int c = 0; c < iColCnt; c++)
                            {
                                if (extVarList[c] != -1)
                                {
                                    // Each stored value is the raw value times its column's scale
                                    // factor. For example, a raw 0.5 with a factor of 1000 is
                                    // stored as 500.
                                    rm.SetValue(extVarList[c], iRCnt, scaleFactor[c] * rv[c]);
                                }
                            }

                            // The display id is the file row index r. Rows that fail to parse
                            // still advance r, which leaves gaps in the ids.
                            rm.SetValue(pointDisplayIdIndex, iRCnt, r);
                            ++iRCnt;
                        }
                    }

                    // Only parsed lines count, so the point count matches them.
                    if (iRCnt < iPoints)
                    {
                        Trace.WriteLine("Point count mismatch: " + iPoints + " expected " + iRCnt + " read ");
                        // For example, if 100 points are expected and 97 lines parse, PointCount
                        // becomes 97.
                        rm.PointCount = iRCnt;
                    }
                }
            }
        }

        /// <summary>
        /// Read zones 
        /// </summary>
        private void readMultiZone(ResultsFileELF rf, StreamReader sr, List<VariableParser> varList, int iPoints, int iColCnt)
        {
            List<double> scaleFactor = scaleFactors(varList);
            rf.ScaleFactors = scaleFactor;

            // The column map from the first zone is used for every zone created later.
            List<int> extVarList = addZone(rf, varList); // at least one zone created
            rf.VariableIndexList = extVarList;

            ResultsMatrix rm = rf[0].Matrix;
            int prevZoneId = -1;
            // Without a ZoneIndex variable this is -1, every line gets zone id 1, and all points
            // stay in the first zone.
            int zoneIdIndex = seriesIndex(varList);
            rf.ZoneIdIndex = zoneIdIndex;

            double[] rv = new double[iColCnt];
            int zonePointCount = 0;
            for (int r = 0; r < iPoints; ++r)
            {
                if (sr.EndOfStream)
                {
                    break;
                }

                if (readDataLine(iColCnt, rv, sr))
                {
                    int zoneId = zoneIdIndex != -1 ? (int)rv[zoneIdIndex] : 1;
                    // The first parsed line takes its own id, so it always goes into the zone that
                    // already exists.
                    if (prevZoneId == -1)
                    {
                        prevZoneId = zoneId;
                    }
                    // Any change in id starts a new zone; zones are never rejoined. For example,
                    // ids 1,1,2,2,1 produce three zones.
                    if (zoneId != prevZoneId)
                    {
                        prevZoneId = zoneId;
                        // The returned column list is discarded, but addVariables has already
                        // updated pointDisplayIdIndex for the new zone's matrix.
                        addZone(rf, varList);
                        rm = rf[rf.Count - 1].Matrix;
                        zonePointCount = 0;
                    }

                    // A separate transaction is opened for each point here, unlike the single
                    // transaction used for a single zone. A short file is not trimmed in this
                    // path.
                    using (Transaction.On(rm))
                    {
                        rm.AddPoint();

                        for (int c = 0; c < iColCnt; c++)
                        {
                            if (extVarList[c] != -1)
                            {
                                rm.SetValue(extVarList[c], zonePointCount, scaleFactor[c] * rv[c]);
                            }
                        }

                        // sets the point id column so x-axis zooming correctly spaces points in each zone
                        rm.SetValue(this.pointDisplayIdIndex, zonePointCount, r);
                        ++zonePointCount;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a zone to the results file
        /// </summary>
        private List<int> addZone(ResultsFileELF rf, List<VariableParser> varList)
        {
            // Zones are named from the running count with no space before the number. For example,
            // the third zone is "Zone Index3".
            IResultsZone rz = rf.AddZone();
            List<int> extVarList = addVariables(rz, varList);
            rz.Name = "Zone Index" + rf.Count;
            return extVarList;
        }

        /// <summary>
        /// Returns the index of the ZoneIndex series
        /// </summary>
        private int seriesIndex(List<VariableParser> varList)
        {
            // Returns the position of the first variable whose id is ZoneIndex.
            for (int i = 0; i < varList.Count; ++i)
            {
                if(varList[i].VarId == RheologyVariableConstants.ZoneIndex)
                {
                    return i;
                }
            }
            return -1;
        }

        private List<VariableParser> buildVariableList(int iCnt, StreamReader sr)
        {
            List<VariableParser> rvVarList = new List<VariableParser>();
            // Reads one descriptor line per variable. The do-while reads at least one line even
            // when the count is zero or less.
            do
            {
                string sLine = readNextLine(sr);
                rvVarList.Add(new VariableParser(sLine));
            } while (rvVarList.Count < iCnt);
            return rvVarList;
        }

        private ElectroForceMetaHelper buildMetaData(int iMetaCnt, StreamReader sr)
        {
            ElectroForceMetaHelper rvMetaDataPairs = new ElectroForceMetaHelper();

            // Each metadata entry takes two lines, a name line followed by a value line. At least
            // one pair is read even when the count is zero.
            do
            {
                string infoLine = readNextLine(sr);
                string valueLine = readNextLine(sr);
                rvMetaDataPairs.Add(infoLine, valueLine);
            } while (rvMetaDataPairs.Count < iMetaCnt);
            return rvMetaDataPairs;
        }

        private bool readDataLine(int iCnt, double[] rv, StreamReader sr)
        {
            bool rvRead = false;
            string sLine = readNextLine(sr);
            // The values are set to NaN first, so a rejected line leaves no data from the previous
            // line.
            for (int i = 0; i < iCnt; i++)
            {
                rv[i] = Double.NaN;
            }
            if (sLine != null)
            {
                string[] sVals = sLine.Split(this.splitChars, StringSplitOptions.RemoveEmptyEntries);
                // The line is accepted only when its field count matches exactly. A field that
                // does not parse, under the current culture, becomes NaN, but the line still
                // counts. For example, with 3 columns "1.0 abc 2" gives [1.0, NaN, 2] and returns
                // true, while "1.0 2" returns false.
                if (sVals.Length == iCnt)
                {
                    for (int i = 0; i < iCnt; i++)
                    {
                        rv[i] = Double.TryParse(sVals[i], out double v) ? v : Double.NaN;
                    }

                    rvRead = true;
                }
            }
            return rvRead;
        }

        /// <summary>
        /// Returns next non comment line in the data file
        /// </summary>
        private string readNextLine(StreamReader sr)
        {
            // The method returns null at end of file. A line starting with '#' is skipped
            // entirely, while a '#' later in the line only cuts off the text after it. Blank lines
            // are not skipped: "  # note" has '#' at index 2, so it is returned as an empty
            // string.
            CheckParameter.ForNull(sr, null);
            string rvLine;
            bool isCmt = false;
            do
            {
                rvLine = sr.ReadLine();
                if (rvLine != null)
                {
                    int icmt = rvLine.IndexOf('#');
                    isCmt = (icmt == 0);
                    if (icmt != -1)
                    {
                        rvLine = rvLine.Substring(0, icmt);
                    }
                    rvLine = rvLine.Trim();
                }
            } while (rvLine != null && isCmt);
            return rvLine;
        }

        /// <exception cref="System.ArgumentNullException"></exception>
        private int readIntLine(StreamReader sr)
        {
            string sLine = readNextLine(sr);
            // End of file is signalled with ArgumentNullException, which LoadEfdFile catches. Text
            // that is not a number quietly becomes 0.
            if (sLine == null)
            {
                throw new System.ArgumentNullException("readIntLine encountered EOF");
            }
            int.TryParse(sLine, out int rv);
            return rv;
        }

        private List<int> addVariables(IResultsZone rz, List<VariableParser> vp)
        {
            ResultsMatrix rm = rz.Matrix;
            List<int> rvVarIndexList = new List<int>();

            for (int i = 0; i < vp.Count; i++)
            {
                VariableParser v = vp[i];
                // Variables that VariableParser did not find get -1 and are not added to the
                // matrix, so their data columns are dropped.
                int index = (v.Found) ? rm.AddVariable(v.VarId) : -1;
                rvVarIndexList.Add(index);
            }
            // The hidden display id column is added after all file variables. The column it is
            // placed in is recorded for the data readers.
            this.pointDisplayIdIndex = rm.AddVariable(ElectroForceVariableConstants.PointDisplayId, ValueStorageType.Int);
            rm.SetColumnHiddenFromUser(ElectroForceVariableConstants.PointDisplayId, true);

            return rvVarIndexList;
        }

        private List<double> scaleFactors(List<VariableParser> vp)
        {
            List<double> rvScaleFactor = new List<double>();

            for (int i = 0; i < vp.Count; i++)
            {
                VariableParser v = vp[i];
                // There is one scale factor per file column, looked up by variable id, in the same
                // order as the variable list.
                double dScale = ElectroForceOscDictionary.Instance.GetScaleFactor(v.VarId);
                rvScaleFactor.Add(dScale);
            }
            return rvScaleFactor;
        }
        #endregion
    }
}
