/*
 * Adds interpolated temperatures from a time-temperature file to a paired sample file. The
 * list-based CanTransform accepts exactly two non-empty files. The first zone of one file must
 * have a time-temperature procedure type, and the first zone of the other must have a TGA sample
 * type. Transform flattens every zone of the temperature file into one time-sorted two-column
 * matrix. It then clones each other file and fills a Temperature column by linear interpolation on
 * ExperimentTimeSeconds. The zone-based and step-based CanTransform overloads always refuse, so
 * only the multi-file path can run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalResources.Properties;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.ThermalCommon.Transformations
{
    /// <summary>
    /// ResultsTransformation that adds Temperature data from a Time Temp file to a Sample file.
    /// </summary>
    public class AddTGATemperatureTransformation : ResultsTransformation
    {
        #region ResultsTransformation Members

        [Localizable(false)]
        public override string Type
        {
            // Fixed identifier for this transformation, marked non-localizable so it stays the
            // same in every language.
            get { return "AddTGATemperatureTransformation"; }
        }

        public override string FileNameModifier
        {
            get { return "-temp"; }
        }

        public override string TransformationName
        {
            get { return Resources.TransformationNameAddTGATemperature; }
        }

        protected override bool CanTransform(IResultsFile results, int index)
        {
            // Single-zone checks always fail, because the transformation needs two files to work
            // on.
            return false;
        }

        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            // Step selections are refused for the same reason: temperature comes from a separate
            // file.
            return false;
        }

        public override bool CanTransform(List<IResultsFile> results)
        {
            // Starts out as success; any rule broken below sets it, and later files cannot clear
            // it.
            bool fail = false; // Default to success
            bool temperatureFileFound = false;
            // With any count other than two the loop is skipped, temperatureFileFound stays false,
            // and the method returns false; for example, three files are rejected.
            if (results.Count == 2)
            {
                foreach (var result in results)
                {
                    // An empty file fails, and continue avoids reading result[0] from a file with
                    // no zones.
                    if (result.Count == 0)
                    {
                        fail = true;
                        continue;
                    }
                    // Only the first zone's procedure type decides whether the whole file is the
                    // temperature source or the sample.
                    InstrumentGeneral.ProcedureType type = result[0].ProcedureType;
                    switch (type)
                    {
                        //Procedure type for TGA Time Temp
                        case InstrumentGeneral.ProcedureType.TimeTempIso:
                        case InstrumentGeneral.ProcedureType.TimeTempMulti:
                        case InstrumentGeneral.ProcedureType.TimeTempRamp:
                        case InstrumentGeneral.ProcedureType.TimeTempStep:
                        case InstrumentGeneral.ProcedureType.ScanningRamp:
                        case InstrumentGeneral.ProcedureType.ScanningStep:
                        //Procedure Type for TMA Time Temp
                        case InstrumentGeneral.ProcedureType.UniversalTimeTemp:
                            // A second temperature file is a failure, so exactly one source is
                            // allowed; with the default case failing, the other file must be a
                            // sample type.
                            if (temperatureFileFound) fail = true;
                            else temperatureFileFound = true;
                            break;
                        //Procedure type for Sample File
                        case InstrumentGeneral.ProcedureType.TGATemperatureTimeSample:
                        case InstrumentGeneral.ProcedureType.TGATemperatureDiffTimeSample:
                            break;
                        default:
                            fail = true;
                            break;
                    }
                }
            }
            if (!temperatureFileFound)
            {
                fail = true;
            }

            return !fail;
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            int[] indices = null;
            baseFileIndex = -1;
            var output = new List<IResultsFile>();
            // When the check fails, the method returns an empty list and baseFileIndex stays -1.
            if (CanTransform(results))
            {
                //this is the static temperature matrix, converted to TAMatrix, where time is column 0 and temperature is column 1.
                TAMatrix tempMatrix = null;
                // Upper bound for interpolation; it is replaced by the largest temperature-file
                // time once that matrix is built.
                double tempMaxTime = Double.PositiveInfinity;
                int indexToBase = -1;

                // Create the static temperature matrix
                for (int i = 0; i < results.Count; i++)
                {
                    // Indexing zone 0 is only reached after CanTransform has rejected empty files.
                    InstrumentGeneral.ProcedureType type = results[i][0].ProcedureType;
                    switch (type)
                    {
                        //Procedure type for TGA Time Temp
                        case InstrumentGeneral.ProcedureType.TimeTempIso:
                        case InstrumentGeneral.ProcedureType.TimeTempMulti:
                        case InstrumentGeneral.ProcedureType.TimeTempRamp:
                        case InstrumentGeneral.ProcedureType.TimeTempStep:
                        case InstrumentGeneral.ProcedureType.ScanningRamp:
                        case InstrumentGeneral.ProcedureType.ScanningStep:
                        //Procedure Type for TMA Time Temp
                        case InstrumentGeneral.ProcedureType.UniversalTimeTemp:
                            using (Transaction trans = Transaction.On(results[i]))
                            {
                                // Remembers which input supplied temperatures so the merge loop
                                // below skips it.
                                indexToBase = i;
                                int totalNum = 0;
                                for (int j = 0; j < results[i].Count; j++)
                                {
                                    // Counts points across all zones first, so the combined matrix
                                    // is allocated once at its full size.
                                    totalNum += results[i][j].Matrix.PointCount;
                                }
                                tempMatrix = new TAMatrix(totalNum, 2);
                                int num = 0;
                                for (int j = 0; j < results[i].Count; j++)
                                {
                                    var zoneMatrix = results[i][j].Matrix;
                                    int zoneNum = zoneMatrix.PointCount;
                                    var zoneTime = zoneMatrix.GetDoubles(zoneMatrix.GetVariableIndex(VariableConstants.ExperimentTimeSeconds), 0, zoneNum, true);
                                    var zoneTemp = zoneMatrix.GetDoubles(zoneMatrix.GetVariableIndex(VariableConstants.Temperature), 0, zoneNum, true);
                                    for (int k = 0; k < zoneNum; k++)
                                    {
                                        // Zones are copied in order into consecutive rows; num
                                        // runs across zones, not per zone.
                                        tempMatrix[num, 0] = zoneTime[k];
                                        tempMatrix[num++, 1] = zoneTemp[k];
                                    }
                                }
                            }
                            // Sorting by time lets the lookup below find neighbouring rows, even
                            // if zones arrive out of time order.
                            tempMatrix.Sort(0);
                            // After sorting, the last row holds the latest time; sample times
                            // later than this get NaN.
                            tempMaxTime = tempMatrix[tempMatrix.RowCount - 1, 0];
                            break;

                        //Procedure Type for others, skip
                        default:
                            continue;
                    }
                }

                if (tempMatrix != null)
                {
                    //merge temperature into other samples.
                    for (int i = 0; i < results.Count; i++)
                    {
                        //if the file is not the source.
                        if (i != indexToBase)
                        {
                            // Records the sample file's position in the input; with the two-file
                            // rule this is the single non-temperature file.
                            baseFileIndex = i;
                            // Works on a clone so the caller's sample file is left unchanged; only
                            // clones are returned.
                            var clone = results[i].Clone() as IResultsFile;
                            if (clone != null)
                            {
                                output.Add(clone);
                                for (int j = 0; j < clone.Count; j++)
                                {
                                    var zoneMatrix = clone[j].Matrix;
                                    // Creates the Temperature column when missing; any existing
                                    // temperature values are overwritten at the end of this zone.
                                    if (!zoneMatrix.ContainsVariable(VariableConstants.Temperature))
                                    {
                                        zoneMatrix.AddVariable(VariableConstants.Temperature);
                                    }

                                    int zoneNum = zoneMatrix.PointCount;
                                    var zoneTime = zoneMatrix.GetDoubles(zoneMatrix.GetVariableIndex(VariableConstants.ExperimentTimeSeconds), 0, zoneNum, true);
                                    var tempArr = new double[zoneNum];
                                    for (int k = 0; k < zoneNum; k++)
                                    {
                                        // Stays NaN when the sample time is NaN or past the end of
                                        // the temperature data.
                                        double temp = double.NaN;
                                        double t = zoneTime[k];
                                        if (!double.IsNaN(t) && t <= tempMaxTime)
                                        {
                                            // The two returned rows supply (x2, y2) from
                                            // indices[0] and (x1, y1) from indices[1] for the
                                            // interpolation below.
                                            tempMatrix.IndexOf(0, t, true, out indices, -1, -1);
                                            double x2 = tempMatrix[indices[0], 0];
                                            double x1 = tempMatrix[indices[1], 0];
                                            double y2 = tempMatrix[indices[0], 1];
                                            double y1 = tempMatrix[indices[1], 1];
                                            if (indices[0] != indices[1])
                                            {
                                                // Straight-line interpolation between the two rows;
                                                // for example, x2=10, y2=100, x1=20, y1=150 and t=14
                                                // give 50*4/10+100 = 120.
                                                temp = (y1 - y2) * (t - x2) / (x1 - x2) + y2;
                                            }
                                            else
                                            {
                                                //if the timestamp is greater or equal to end timestamp it corresponds to the last temperature in temperature Matrix
                                                //if the time is less or equal to 1st timestamp of temperature then using those temperature values.
                                                temp = y1;
                                            }
                                        }
                                        tempArr[k] = temp;
                                    }
                                    // Writes the whole interpolated column back in one call,
                                    // flagged as experiment data.
                                    zoneMatrix.SetValues(zoneMatrix.GetVariableIndex(VariableConstants.Temperature), 0, zoneNum, tempArr, FromExperiment.Yes);
                                }
                            }
                        }
                    }
                }
            }
            return output;
        }

        public override ResultsDocDefaultViews DefaultViews
        {
            // Returns a fresh settings object on each read, asking for a new document view.
            get { return new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.New); }
        }
        #endregion
    }
}
