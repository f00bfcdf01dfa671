/*
 * Builds a single-zone results file that summarizes temperature and cell-constant calibration from
 * a list of calibration runs. The constructor first loads onset offsets, using defaults that a
 * registry key can override. It then analyzes each run into a tempCalItem and keeps only items
 * whose required variables are present. It sorts the kept items and, if any remain, fills the
 * output; otherwise CalSet is null. fillResults writes one matrix row per item and records run
 * metadata as scalars. TZeroCalibrationTransformation is a separate transformation that delegates
 * all of its work to TZeroCalResultsFactory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using CalroVex;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalGeneral.Analysis;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral.Analysis {
    public class TempCellConstSetFactory {
        private readonly IResultsFile rfOut;
        private readonly List<tempCalItem> tempCals;
        private readonly DictionarySr<String, SampleStandardItem> theStandards;
        /// <summary>
        /// There is one offset slot per TempCalType value, from 0 to 3; the registry names are
        /// built by casting these indices.
        /// </summary>
        private const int hfSize = 4;
        private const double secPerMin = 60.0;
        /// <summary>
        /// These defaults fill both offset arrays before any registry value is read.
        /// </summary>
        private const double tempOnsetLeftDef = 14.0;
        private const double tempOnsetRightDef = 16.0;

        private readonly double[] tempOffsetLeft = new double[hfSize];
        private readonly double[] tempOffsetRight = new double[hfSize];

        /// <summary>
        /// These columns are added to the output matrix in this order, and fillRow writes one value
        /// to each.
        /// </summary>
        private readonly Guid[] resultsIds = { VariableConstants.Temperature, ThermalVariableConstants.TemperatureOffset, ThermalVariableConstants.CellConstant };

        public TempCellConstSetFactory(List<IResultsFile> results, DictionarySr<String, SampleStandardItem> theStandards, AutoCalAction autoMode) {
            this.theStandards = theStandards;
            // The output is always built for a Sidius2 instrument, whatever the inputs are.
            rfOut = new ResultsFileThermalNG(InstrumentType.Sidius2Instrument);
            IResultsZone rz = rfOut.AddZone(ProcedureType.UserDefinedProcedureType, false, false, false, false);
            rz.RampType = 3;
            rz.Name = ThermalResources.Properties.Resources.TempCellConstSetFactory_TempCellConstSetFactory_Temp_Cell_Constant;

            // The capacity is the input count, but only files that pass CheckVariablesPresent add
            // an item.
            tempCals = new List<tempCalItem>(results.Count);
            // This must run before analyze, which reads the offset arrays.
            tweakOnset();
            foreach (IResultsFile rf in results) {
                analyze(rf);
            }

            if (tempCals.Count > 0) {
                // Sorting before fillResults makes row order, and the item used for heating rate,
                // follow sortCompare.
                tempCals.Sort(tempCalItem.sortCompare);

                fillResults(results, autoMode);
            }
            else {
                // A null CalSet means no usable run; TempCalSetTransform checks for it before
                // using the result.
                rfOut = null;
            }
        }

        public IResultsFile CalSet {
            get { return rfOut; }
        }

        public List<tempCalItem> TempCals {
            get { return tempCals; }
        }

        private void tweakOnset() {
            for (int i = 0; i < hfSize; i++) {
                tempOffsetLeft[i] = tempOnsetLeftDef;
                tempOffsetRight[i] = tempOnsetRightDef;
            }

            // If the key is missing under the current user, the defaults stay in place.
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\CalroVex\\Trios\\1.0\\TempCellConstSet");
            if (key != null) {
                for (int i = 0; i < hfSize; i++) {
                    // The value name is "Offset." followed by the enum member name for i, or by
                    // the number if i has no named member.
                    string n = "Offset." + ((TempCalType)i);
                    object v = key.GetValue(n);
                    // The value must be a string with exactly two parts that both parse;
                    // "13.5,16.5" sets left 13.5 and right 16.5. Any other value keeps that slot's
                    // defaults.
                    if (v is string sVal) {
                        string[] ary = sVal.Split(',');
                        if (ary.Length == 2) {
                            if (Double.TryParse(ary[0], out double trash0) &&
                                Double.TryParse(ary[1], out double trash1)) {
                                tempOffsetLeft[i] = trash0;
                                tempOffsetRight[i] = trash1;
                            }
                        }
                    }
                }
                key.Close();
            }


        }

        private void analyze(IResultsFile rf) {
            SampleThermal sample = rf.Sample as SampleThermal;
            // A sample that is not a SampleThermal gives an empty material name.
            string matl = sample != null ? sample.Name : "";
            CalmethodHelper calHlpr = new CalmethodHelper(rf as ResultsFileThermalNG);
            NGDataFileInfoPeeker peeker = new NGDataFileInfoPeeker(rf);
            int iLast = rf.Count - 1;

            tempCalItem ct = new tempCalItem(rf, iLast, matl, theStandards);
            // The earlier analysis is loaded before the variable check, so CheckVariablesPresent
            // runs on the loaded state.
            ct.LoadPreviousAnalysis(rf);

            if (ct.CheckVariablesPresent()) {
                ct.MyHf = peeker.HeatFlowType;

                SegmentInfo si = calHlpr.FindLast(CalmethodHelper.SegType.Equilibrate);
                // StartTemp is set only when the last Equilibrate segment is found; otherwise the
                // item keeps its own value.
                if (CalmethodHelper.IsSegType(si, CalmethodHelper.SegType.Equilibrate))
                    ct.StartTemp = calHlpr.GetDouble(si, 0);

                // The ramp value is divided by 60; a ramp of 10 becomes about 0.167.
                ct.RampRate = calHlpr.GetDouble(CalmethodHelper.SegType.Ramp) / secPerMin;


                // Array entries 1, 2 and 3 feed T1, T4 and T4P, in that order.
                ct.SetOffset(TempCalType.T1, tempOffsetLeft[1], tempOffsetRight[1]);
                ct.SetOffset(TempCalType.T4, tempOffsetLeft[2], tempOffsetRight[2]);
                ct.SetOffset(TempCalType.T4P, tempOffsetLeft[3], tempOffsetRight[3]);

                // InitCalc runs after the offsets, start temperature and ramp rate are set.
                ct.InitCalc();
                tempCals.Add(ct);
            }
        }

        private void fillResults(List<IResultsFile> results, AutoCalAction analysisMode) {
            IResultsZone rz = rfOut[0];
            ResultsMatrix rm = rz.Matrix;
            foreach (Guid varId in resultsIds) {
                rm.AddVariable(varId);
            }

            // PointCount is set before fillRow writes rows 0 to Count - 1.
            rm.PointCount = tempCals.Count;

            for (int i = 0; i < tempCals.Count; i++) {
                fillRow(rm, i);
            }

            // Metadata comes from the combined info of every input file, not just the analyzed
            // ones.
            NGDataFileInfoSet nfis = new NGDataFileInfoSet(results);
            String panType = nfis.PanType;
            String gasType = nfis.GasType;
            String serialNumber = nfis.InstrumentSerialNumber;
            String cellSN = nfis.CellSerialNumber;
            String coolerType = nfis.CoolerType;
            String tZeroId = nfis.TZeroIdStr;

            ScalarBucket sb = rfOut.ScalarPool.MainBucket;
            sb[ThermalScalarIds.AutoAnalysisMode].SetValue((int)analysisMode);
            sb[ThermalScalarIds.CellSerialNumber].SetValue(cellSN);
            sb[ScalarIds.InstrumentSerialNumber].SetValue(serialNumber);
            sb[ThermalScalarIds.CoolerTypeId].SetValue(coolerType);
            // fillResults runs only with at least one item, so index 0 exists; the heating rate
            // comes from the first item after sorting.
            sb[ScalarIds.HeatingRate].SetNumericValue(tempCals[0].RampRate);
            sb[ThermalScalarIds.PanTypeId].SetValue(panType);
            sb[ThermalScalarIds.GasTypeId].SetValue(gasType);
            sb[ScalarIds.ThermalSampleSize].SetNumericValue(getSampleMass(results));

            String procId = nfis.ProcId;
            // Both IDs are new on every build, so two sets built from the same runs get different
            // IDs.
            String calId = Guid.NewGuid().ToString("D");
            String altId = Guid.NewGuid().ToString("D");
            String matl = nfis.SampleName;
            // When SampleName equals the mismatch resource string, the material is stored as the
            // "various" resource string instead.
            if (matl == ThermalResources.Properties.Resources.CalibrationStr_Mismatch)
                matl = ThermalResources.Properties.Resources.TGATempCalSetFactory_fillResults_Various;

            sb[ScalarIds.Material].SetValue(matl);
            sb[ThermalScalarIds.TZereoCalId].SetValue(tZeroId);
            sb[ThermalScalarIds.ExperimentId].SetValue(procId);
            sb[ThermalScalarIds.CalibrationId].SetValue(calId);
            sb[ThermalScalarIds.AltCalibrationId].SetValue(altId);
        }

        /// <summary>
        /// Averages SampleSize over the files whose Sample is a SampleThermal; sizes 5.0 and 7.0
        /// give 6.0, and no such file gives 0.0.
        /// </summary>
        private double getSampleMass(List<IResultsFile> results) {
            int num = 0;
            double sum = 0.0;

            foreach (IResultsFile rf in results) {
                if (rf.Sample is SampleThermal sample) {
                    sum += sample.SampleSize;
                    ++num;
                }
            }

            double ret = ((num > 0) ? (sum / num) : 0.0);

            return ret;
        }

        private void fillRow(ResultsMatrix rm, int irow) {
            tempCalItem ct = tempCals[irow];

            rm.SetValue(VariableConstants.Temperature, irow, ct.TMeltRef);
            rm.SetValue(ThermalVariableConstants.TemperatureOffset, irow, ct.Offset);
            rm.SetValue(ThermalVariableConstants.CellConstant, irow, ct.KCell);
        }
    }

    /// <summary>
    /// Builds a T-zero calibration document by delegating both the check and the build to
    /// TZeroCalResultsFactory.
    /// </summary>
    public class TZeroCalibrationTransformation : ResultsTransformation {
        [Localizable(false)]
        public static string TypeName {
            get { return "TZeroCalibrationTransformation"; }
        }

        public override string Type {
            get {
                return TypeName;
            }
        }

        public override string FileNameModifier {
            get { return ThermalResources.Properties.Resources.FileNameModifierTZeroCalibration; }
        }

        public override string TransformationName {
            get { return ThermalResources.Properties.Resources.TransformationNameTZeroCalibration; }
        }

        public override bool CanTransform(List<IResultsFile> results) {
            // The factory's failure reason is discarded; only the boolean is used.
            return TZeroCalResultsFactory.CanCalibrate(results, out _);
        }

        public override bool CanTransform(IResultsFile results, List<Int32> stepIndices) { return false; }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex) {
            baseFileIndex = 0;
            AutoCalAction autoMode = AutoCalThermalFactory.AutoAnalyisFromString(Parameter);
            List<IResultsFile> theList = new List<IResultsFile>();

            IResultsFile rfOut = TZeroCalResultsFactory.BuildTZeroCalDoc(results, autoMode);
            // Whatever the factory returns is added without a check, unlike TempCalSetTransform,
            // which tests the set before adding it.
            theList.Add(rfOut);

            return theList;
        }

        public override ResultsDocDefaultViews DefaultViews {
            get {
                // Shows the standard view by default and adds the T-zero pan chart view.
                ResultsDocDefaultViews docViews =
                    new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.Standard);
                docViews.AdditionalViews.Add(AppViewType.TZeroPanChartViewType);
                return docViews;
            }
        }
    }
}
