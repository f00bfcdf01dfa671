/*
 * Validates Discovery-family calibration file sets and supplies DSC reference values for
 * temperature and enthalpy checks. DiscoveryCalValidator fills in the instrument-specific parts of
 * CalValidator: the readiness test and the factories for its DSC and TGA validators.
 * DiscoveryDSCValidateTemperature looks up the sample name in the instrument's standards table, or
 * builds a fixed item for manual-offset names, to produce the reference values.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalCommon.Analysis;

namespace CalroVex.ThermalGeneral.Analysis
{
    public class DiscoveryCalValidator : CalValidator
    {
        /// <summary>
        /// Checks run in this order and the first failure is returned: each file's instrument type,
        /// then calibration data in each file, then a consistent TZero id across the set for
        /// Discovery only, then matching serial numbers. An empty list skips the per-file checks
        /// and goes straight to the set checks.
        /// </summary>
        public override AutoCalResult CanValidateEx(List<IResultsFile> fileList)
        {
            IThermalInstrument inst = (MainApp.App as IHasInstrument).Instrument as IThermalInstrument;
            var instType = inst.InstrumentType;
            foreach (var rf in fileList)
            {
                if (rf.InstrumentType != instType)
                    return AutoCalResult.InstrumentTypeMismatch;
                var ip = new NGDataFileInfoPeeker(rf);
                int count = rf.Count - 1;
                if (TZUtils.hasCalData(ip, count, 100) == false)
                    return AutoCalResult.TZeroMissingCalData;
            }

            if (instType == InstrumentGeneral.InstrumentType.Discovery)
            {
                if (CalFilesetChecker.isValidFilesTZeroId(fileList) == false)
                    return AutoCalResult.TZeroIdNotValid;
            }

            if (CalFilesetChecker.isValidFilesSerialNumber(fileList) == false)
                return AutoCalResult.SerialNumberMismatch;

            return AutoCalResult.Passed;
        }
        /// <summary>
        /// This validator supplies no windows, and any call through the base class throws.
        /// </summary>
        public override void GetEnthalpyAndTempWindow(IResultsFile rf, out double tempWindow, out double enthalpyWindow)
        {
            throw new NotSupportedException();
        }
        public override void GetTempWindow(IResultsFile rf, out double tempWindow)
        {
            throw new NotSupportedException();
        }
        public override string GetTextStandardText(string standardName)
        {
            return iiAccessor.GetInstString(standardName,null);
        }
        protected override ValidateTemperatureEnthalpy GetDerivedDSCValidator(IResultsFile rf)
        {
            return new DiscoveryDSCValidateTemperature(rf);
        }
        protected override ValidateCurie GetDerivedTGAValidator(IResultsFile rf)
        {
            return new DiscoveryTGAValidateTemperature(rf);
        }
    }
    public class DiscoveryDSCValidateTemperature : ValidateTemperatureEnthalpy
    {
        public DiscoveryDSCValidateTemperature(IResultsFile results) : base(results) {}
        /// <summary>
        /// A non-empty NameID on the found item marks success. The enthalpy is scaled by 1000, so a
        /// stored DefalutHf of 28.45 gives enthalpyRef 28450. On failure both values are NaN and
        /// standard is empty.
        /// </summary>
        public override bool FetchRefValues(out double tempRef, out double enthalpyRef, out string standard)
        {
            // A missing sample, or one that is not a SampleThermal, is looked up under an empty
            // name.
            var sample = (rf as IHasSample).Sample as SampleThermal;
            string sampleName = sample != null ? sample.Name : "";
            Dictionary<string, SampleStandardItem> standards = getStandards();
            SampleStandardItem item = Find( sampleName );
            if (!string.IsNullOrEmpty(item.NameID))
            {
                tempRef = item.DefaultTemperature;
                enthalpyRef = item.DefalutHf * 1000.0;
                standard = sampleName;
                return true;
            }

            tempRef = enthalpyRef = Double.NaN;
            standard = "";
            return false;
        }
        /// <summary>
        /// Null when the application has no thermal instrument.
        /// </summary>
        private Dictionary<string, SampleStandardItem> getStandards()
        {
            CalroVex.XmlRpc.BaseInterface.DictionarySr<string, SampleStandardItem> items = null;
            if (MainApp.App is IHasInstrument)
            {
                IThermalInstrument inst = (MainApp.App as IHasInstrument).Instrument as IThermalInstrument;
                if (inst != null)
                    items = inst.StandardsItems;
            }
            return items;
        }
        /// <summary>
        /// Names starting with ManualOffsetName bypass the table and get a new item built from the
        /// name with the fixed values 100 and 0. Other names need an exact, case-sensitive NameID
        /// match, and the first match in the table's enumeration wins. If nothing matches, a
        /// default item is returned.
        /// </summary>
        protected virtual SampleStandardItem Find(string sampleName)
        {
            Dictionary<string, SampleStandardItem> items = getStandards();
            if (sampleName.StartsWith(ManualOffsetName))
            {
                SampleStandardItem itemEx = new SampleStandardItem(sampleName, 100f, 0f);
                return itemEx;
            }
            else
            {
                // An instrument with no standards table skips this loop, and the default item is
                // returned.
                if (items != null)
                foreach (SampleStandardItem item in items.Values)
                {                    
                    string nameId = item.NameID;
                    if (nameId == sampleName)
                        return item;
                }
            }

            return new SampleStandardItem();
        }
        /// <summary>
        /// Static and loaded from resources; Find uses it as a name prefix.
        /// </summary>
        public static string ManualOffsetName = CalroVex.ThermalResources.Properties.Resources.CalFactory_ManualOffset;
    }
}
