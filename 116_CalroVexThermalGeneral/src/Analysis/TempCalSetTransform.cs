/*
 * Decides whether a list of results files can become a temperature and cell-constant calibration
 * set, and builds that set. CanTransformStatic checks in this order: the application's instrument,
 * each file's sample template and calibration data, then the current user's permission. The first
 * failure is reported as an AutoCalResult. CanBeTransformed runs the same template and data checks
 * on file paths. Transform passes the files through CalFilesetChecker and hands them to
 * TempCellConstSetFactory. It then saves the factory's items in the static LastCalSet. The two
 * subclasses call the base Transform and then set UseKCell on every saved item, so they depend on
 * the base call having just refreshed LastCalSet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Win32;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral.Analysis {
    public class TempCalSetTransform : ResultsTransformation {
        /// <summary>
        /// A file qualifies only if its sample template equals one of these two names exactly.
        /// </summary>
        private const string TempCalName = "DSC.CalibrationTypes.Temperature";
        private const string KCellCalName = "DSC.CalibrationTypes.KCell";
        [Localizable(false)]
        public static string TypeName {
            get { return "TempCalSetTransformation"; }
        }

        public override string Type {
            get {
                return TypeName;
            }
        }

        public override string FileNameModifier {
            get { return ThermalResources.Properties.Resources.FileNameModifierTempCalSet; }
        }

        public override string TransformationName {
            get { return ThermalResources.Properties.Resources.TransformationNameTempCalSet; }
        }

        public override bool CanTransform(List<IResultsFile> results) {
            return CanTransformStatic(results);
        }

        public static bool CanTransformStatic(List<IResultsFile> results) {
            AutoCalResult resultType;
            return CanTransformStatic(results, out resultType);
        }

        public static bool CanTransformStatic(List<IResultsFile> results, out AutoCalResult autoCal) {
            // Every failure path overwrites this value; the success path leaves it, so a true
            // result comes back with AutoCal_SidiusTSAScanSize.
            autoCal = AutoCalResult.AutoCal_SidiusTSAScanSize;

            // An empty list is reported as an instrument mismatch, not as missing data.
            if (results.Count == 0) {
                autoCal = AutoCalResult.AutoCal_InstrumentMismatch;
                return false;
            }

            // An application without an instrument, or with a non-thermal one, falls through to
            // NotSupported.
            IThermalInstrument thermalInst = MainApp.App is IHasInstrument ? (MainApp.App as IHasInstrument).Instrument as IThermalInstrument : null;
            if (thermalInst != null) {
                InstrumentType myInstType = thermalInst.InstrumentType;
                // Only Sidius2 instruments can pass; any other type falls through to NotSupported.
                if (myInstType == InstrumentType.Sidius2Instrument) {
                    // The first failing file decides the result. File checks run before the
                    // permission check, so a user without permission still sees template or data
                    // errors first.
                    foreach (IResultsFile rf in results) {
                        NGDataFileInfoPeeker peeker = new NGDataFileInfoPeeker(rf);
                        String sampleTemplate = peeker.SampleTemplate;
                        if (sampleTemplate != TempCalName && sampleTemplate != KCellCalName) {
                            autoCal = AutoCalResult.AutoCal_CellIsNotCellCal;
                            return false;
                        }

                        int count = rf.Count;
                        int iLast = count - 1;
                        // The check uses the last index, count - 1; a file with count 5 is checked
                        // at index 4.
                        if (!TZUtils.hasCalData(peeker, iLast, 100)) {
                            autoCal = AutoCalResult.AutoCal_HasNoCalData;
                            return false;
                        }
                    }

                    // Permission is checked once, after every file has passed.
                    if (!MainApp.App.Guardian.CurrentUser.IsEnabled(Common.PublicInterfaces.Guardian.SettingConstants.CalibrateInstrumentSetting)) {
                        autoCal = AutoCalResult.AutoCal_NotUserPermission;
                        return false;
                    }

                    return true;
                }
            }

            autoCal = AutoCalResult.AutoCal_NotSupported;
            return false;
        }

        /// <summary>
        /// Unlike CanTransformStatic, this path-based check gives no reason and does not check user
        /// permission. It also calls hasCalData without an index.
        /// </summary>
        public static bool CanBeTransformed(List<String> files) {
            if (files.Count == 0)
                return false;

            IThermalInstrument thermalInst = MainApp.App is IHasInstrument ? (MainApp.App as IHasInstrument).Instrument as IThermalInstrument : null;
            if (thermalInst != null && thermalInst.InstrumentType == InstrumentType.Sidius2Instrument) {
                foreach (string fileName in files) {
                    INGDataFileInfoPeeker peeker = new NGDataFileInfoPeeker(new NGDataFileInfo(fileName, true));

                    String sampleTemplate = peeker.SampleTemplate;
                    if (sampleTemplate != TempCalName && sampleTemplate != KCellCalName)
                        return false;

                    if (!TZUtils.hasCalData(peeker))
                        return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Transforming selected steps of a single file is never offered; only the list form
        /// applies.
        /// </summary>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices) {
            return false;
        }

        /// <summary>
        /// This is static, so all instances and both subclasses share it. A Transform that produces
        /// no set leaves it unchanged, so it can still hold items from an earlier run.
        /// </summary>
        public static List<tempCalItem> LastCalSet { get; set; }

        /// <summary>
        /// Returns an empty list when the file check fails or the factory yields no set;
        /// baseFileIndex is always 0.
        /// </summary>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex) {
            List<IResultsFile> theList = new List<IResultsFile>();

            baseFileIndex = 0;

            // CheckFiles takes the list by ref, so the list passed on to the factory may be a
            // different one.
            if (CalFilesetChecker.CheckFiles(CalFilesetChecker.CalCheckType.TZeroId, ref results)) {
                AutoCalAction autoMode = AutoCalThermalFactory.AutoAnalyisFromString(Parameter);

                // This stays null when the application has no thermal instrument, and the factory
                // then receives null standards.
                DictionarySr<string, SampleStandardItem> refMetls = null;
                if (MainApp.App is IHasInstrument hasInstrument && hasInstrument.Instrument is IThermalInstrument thermalInst) {
                    refMetls = thermalInst.StandardsItems;
                }

                TempCellConstSetFactory rfTCalRet = new TempCellConstSetFactory(results, refMetls, autoMode);

                if (rfTCalRet.CalSet != null) {
                    theList.Add(rfTCalRet.CalSet);
                    // The items are saved before the name is set, so the subclasses can edit them
                    // after this method returns.
                    LastCalSet = rfTCalRet.TempCals;

                    DateTime t = DateTime.Now;
                    ScalarBucket sb = rfTCalRet.CalSet.ScalarPool.MainBucket;
                    // The cell serial number read here was written into the set's main bucket by
                    // the factory's fillResults.
                    String cellSN = sb[ThermalScalarIds.CellSerialNumber].GetString();

                    // Builds a local-time stamp in the form yyyyMMdd_HHmm, with zero-padded month,
                    // day, hour and minute.
                    String sT = String.Format("{0}{1}{2}_{3}{4}", t.Year, t.Month.ToString("D2"),
                                t.Day.ToString("D2"), t.Hour.ToString("D2"), t.Minute.ToString("D2"));

                    String calFileName = String.Format(ThermalResources.Properties.Resources.TempKCellCalFileNameTemplate, cellSN, sT);
                    // The set's full file name is the "[override]" prefix followed by the template
                    // name formed from the cell serial number and the stamp.
                    rfTCalRet.CalSet.FullFileName = "[override]" + calFileName;
                }
            }

            return theList;
        }

        public override ResultsDocDefaultViews DefaultViews {
            get {
                // Shows an XY plot by default and adds the temperature calibration set view.
                ResultsDocDefaultViews docViews = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.XyPlot);
                docViews.AdditionalViews.Add(AppViewType.TempCalSetViewType);
                return docViews;
            }
        }

    }

    /// <summary>
    /// Builds the same set as the base class, then turns UseKCell off for every item.
    /// </summary>
    public class TempOnlyCalSetTransform : TempCalSetTransform {
        [Localizable(false)]
        public new static string TypeName {
            get { return "TempOnlyCalSetTransform"; }
        }

        public override string Type {
            get {
                return TypeName;
            }
        }

        public override string FileNameModifier {
            get { return ThermalResources.Properties.Resources.FileNameModifierTempOnlyCalSet; }
        }

        public override string TransformationName {
            get { return ThermalResources.Properties.Resources.TransformationNameTempOnlyCalSet; }
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex) {
            List<IResultsFile> theList = base.Transform(results, out baseFileIndex);

            // LastCalSet was just set by the base call when it produced a set; its items are
            // edited only in that case.
            if (LastCalSet != null && theList.Count > 0) {
                foreach (tempCalItem ct in LastCalSet) {
                    ct.UseKCell = false;
                }
            }

            return theList;
        }
    }

    /// <summary>
    /// Builds the same set as the base class, then turns UseKCell on for every item.
    /// </summary>
    public class TempKCellAllCalSetTransform : TempCalSetTransform {
        [Localizable(false)]
        public new static string TypeName {
            get { return "TempKCellAllCalSetTransform"; }
        }

        public override string Type {
            get {
                return TypeName;
            }
        }

        public override string FileNameModifier {
            get { return ThermalResources.Properties.Resources.FileNameModifierTempKCellAllCalSet; }
        }

        public override string TransformationName {
            get { return ThermalResources.Properties.Resources.TransformationNameTempKCellAllCalSet; }
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex) {
            List<IResultsFile> theList = base.Transform(results, out baseFileIndex);

            // The items are changed only when the base call has just produced a set, as in
            // TempOnlyCalSetTransform.
            if (LastCalSet != null && theList.Count > 0) {
                foreach (tempCalItem ct in LastCalSet) {
                    ct.UseKCell = true;
                }
            }

            return theList;
        }
    }
}
