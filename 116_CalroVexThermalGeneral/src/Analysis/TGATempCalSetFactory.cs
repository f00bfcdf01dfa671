/*
 * Builds a TGA temperature calibration set. Each input results file becomes a temperature
 * calibration built from its saved analysis, and the accepted calibrations feed a new results file
 * that has one calibration zone. Files that lack the required variables are skipped, and if none
 * remain, CalSet is null. The accepted calibrations are sorted before the scalars are written,
 * because the heating rate comes from the first of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral.Analysis
{
    public class TGATempCalSetFactory
    {
        private readonly IResultsFile rfOut;
        private readonly List<itempCalTGA> tempCals;
        private readonly DictionarySr<string, SampleStandardItem> theStandards;
        private const double secPerMin = 60.0;
        /// <summary>
        /// Variables added to the output zone's matrix in fillResults.
        /// </summary>
        private readonly Guid[] resultsIds = {VariableConstants.Temperature, ThermalVariableConstants.TemperatureOffset};

        public TGATempCalSetFactory(List<IResultsFile> results, DictionarySr<string, SampleStandardItem> theStandards, AutoCalAction autoMode)
        {
            this.theStandards = theStandards;
            rfOut = new ResultsFileThermalNG(InstrumentType.TGA2);
            var zoneT = rfOut.AddZone(ProcedureType.TAAutoCal5T, false, false, false, false);
            zoneT.RampType = RampType.Ramp;
            zoneT.Name = CalroVex.ThermalResources.Properties.Resources.TransformationNameTGATempCalSetZoneName;
            tempCals = new List<itempCalTGA>(results.Count);
            foreach (var r in results)
                analyze(r);
            if (tempCals.Count > 0)
            {
                tempCals.Sort(tempCalTGA.sortCompare);
                fillResults(results, autoMode);
            }
            else rfOut = null;
        }

        public IResultsFile CalSet =>  rfOut;
        public List<itempCalTGA> TempCals => tempCals;

        private void analyze(IResultsFile rf)
        {
            // Index of the last entry in the file, passed to the calibration.
            int ind = rf.Count - 1;
            var sample = rf.Sample as SampleThermal;
            string sampName = sample != null ? sample.Name : "";
            var cmh = new CalmethodHelper(rf as ResultsFileThermalNG);
            itempCalTGA previous = new tempCalTGA(rf, ind, sampName, theStandards);
            previous.LoadPreviousAnalysis(rf);
            if (previous.CheckVariablesPresent())
            {
                previous.InitCalc();
                // The first argument of the first Ramp segment is divided by 60, so 10 becomes 10
                // / 60 ≈ 0.167; with no ramp segment the rate is NaN.
                previous.RampRate = cmh.GetDouble(CalmethodHelper.SegType.Ramp) / secPerMin;
                tempCals.Add(previous);
            }
        }

        private void fillResults(List<IResultsFile> results, AutoCalAction analysisMode)
        {
            // Zone 0 is the one added in the constructor.
            var zone = rfOut[0];
            var rm = zone.Matrix;
            foreach (Guid it in resultsIds)
                rm.AddVariable(it);
            // Instrument, pan, gas, cooler and sample values come from the summary over all input
            // files, not only the accepted ones.
            var nfis = new NGDataFileInfoSet(results);
            string panType = nfis.PanType, gasType = nfis.GasType;
            string instrshn = nfis.InstrumentSerialNumber;
            string cooler = nfis.CoolerType;
            var sb = rfOut.ScalarPool.MainBucket;
            sb[ThermalScalarIds.AutoAnalysisMode].SetValue((int)analysisMode);
            sb[ScalarIds.InstrumentSerialNumber].SetValue(instrshn);
            sb[ThermalScalarIds.CoolerTypeId].SetValue(cooler);
            sb[ScalarIds.HeatingRate].SetNumericValue(tempCals[0].RampRate);
            sb[ThermalScalarIds.PanTypeId].SetValue(panType);
            sb[ThermalScalarIds.GasTypeId].SetValue(gasType);
            sb[ScalarIds.ThermalSampleSize].SetNumericValue(getSampleMass(results));

            var procId = nfis.ProcId;
            // A fresh GUID per set, so each calibration set gets its own id.
            string calId = Guid.NewGuid().ToString("D");
            var sampName = nfis.SampleName;
            // When the summary returns the mismatch text, a generic label is stored as the
            // material instead.
            if (sampName == ThermalResources.Properties.Resources.CalibrationStr_Mismatch)
                sampName = ThermalResources.Properties.Resources.TGATempCalSetFactory_fillResults_Various;
            sb[ScalarIds.Material].SetValue(sampName);
            sb[ThermalScalarIds.ExperimentId].SetValue(procId);
            sb[ThermalScalarIds.CalibrationId].SetValue(calId);
        }

        /// <summary>
        /// Averages SampleSize over the inputs that have a thermal sample, so 10 and 12 give 11;
        /// returns 0 when there are none.
        /// </summary>
        private double getSampleMass(List<IResultsFile> results)
        {
            int cnt = 0;
            double total = 0;
            foreach (var r in results)
            {
                var s = r.Sample as SampleThermal;
                if (s != null)
                {
                    total += s.SampleSize;
                    cnt++;
                }
            }
            double avg = cnt > 0 ? total / cnt : 0;
            return avg;
        }
    }
}
