/*
 * Turns the calibration records read back from a multi-sample DSC instrument into an ordered list
 * of ParameterInformation entries used for on-screen display, CSV output and data export.
 * GetCalibrationLog works through a fixed sequence of sections inside one Calibrations collection.
 * Each section picks its record from getBucket by Substatus and decodes the bytes after the first
 * four with the instrument protocol version. It reports NotApplied when there is no record or the
 * GUID is empty, and ErrorReading when decoding returns an exception. Decoded values are combined
 * with the matching entry in TestObject.AppliedCalibrations, and four of the sections also write
 * their calibration GUID into a blank slot of the shared ScalarPool.MainBucket.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Immutable2;
using Prism.Logging;
using CalroVex.Common.General;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.MercuryDeviceSupport;
using static CalroVex.Utils.MainApp;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using DataExportSchema = CalroVex.Common.DataExportSchema;
using ParameterInformation = CalroVex.Utils.ParameterInformation;
using UserLevels = CalroVex.Utils.UserLevels;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample
{
    public partial class ResultsFileMercuryDscMultiSample : ResultsFileMercuryDSC
    {
        /// <summary>
        /// The sections come out in this order: ECAL and Extended ECAL (gated by user level),
        /// TZero, Temperature, Cell Constant, Verification Criteria (only for verification tests),
        /// then RevCp. Records are found with FirstOrDefault, so if getBucket holds two records
        /// with the same Substatus only the first one is read. With an empty getBucket every
        /// instrument-backed section yields a NotApplied entry, while the Verification Criteria
        /// values still come from TestObject. The method changes ScalarPool.MainBucket as a side
        /// effect, so calling it is not read-only.
        /// </summary>
        public override IEnumerable<ParameterInformation> GetCalibrationLog(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            // Every entry added below names its own export mode: section headers are CsvOnly, the
            // calibration Name entries are DataExportOnly, and value rows are WebOnly. The list is
            // built with the caller's requested modes, and this method returns that same list at
            // the end.
            var rc = new ParameterInformationList(exportModes);

            //************************************************************************
            // Dsc Calibration
            //************************************************************************
            // Opens the Calibrations collection for every user level. The matching CollectionEnd
            // is the very last entry, so every section below nests inside it.
            rc.Add(ParameterInformation.CreateCollectionStart(DataExportSchema.InstrumentConfiguration.Calibrations));

            // The ECAL and Extended ECAL sections appear only when App.UserLevel compares lower
            // than UserLevels.Application. At other levels the log starts directly with the TZero
            // section.
            if (App.UserLevel < UserLevels.Application)
            {
                // The ECAL header has CsvOnly mode. The outcome entry that follows it (NotApplied,
                // ErrorReading or the bias values) has WebOnly mode.
                rc.Add(ParameterInformation.CreateSection("ECAL", Guid.Empty, default, "ECAL", false, null, null, ParameterInformationExportMode.CsvOnly));

                // The ECAL and Extended ECAL blocks reuse this exception variable and the rec
                // variable below. FromBinary's out parameter overwrites the exception before each
                // check, so the first block's result cannot carry into the second.
                Exception exception;
                var response = new DSCCmdGetFEPEcalResponse();
                // Records are matched only on their numeric Substatus code. A missing record is
                // treated the same as a calibration that was never applied.
                var rec = getBucket.FirstOrDefault(x => (x.Substatus == 16801795u));
               
                if (rec != null)
                {
                    // The first four bytes of the record data are dropped, and only the remainder
                    // is handed to the response decoder. For a 40-byte record, GetRange(4, 36)
                    // passes bytes 4 through 39. The code expects at least four bytes to be
                    // present.
                    response.FromBinary(rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out exception);
                    // A decode failure comes back through the out parameter and is not thrown.
                    // Execution continues, and the failure is shown as an ErrorReading row instead
                    // of values.
                    if (exception == null)
                    {
                        // An all-empty GUID in a decoded response means no calibration is in
                        // effect. It produces the same NotApplied row as a missing record.
                        if (response.GUID == Guid.Empty)
                        {
                            rc.Add(ParameterInformation.CreateString(string.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied", false, null, null, ParameterInformationExportMode.WebOnly));

                        }
                        else
                        {
                            // Each applied calibration opens its own element inside the
                            // Calibrations collection. The first item in that element is the
                            // DataExportOnly Name, which lets an export tell the calibrations
                            // apart.
                            rc.Add(ParameterInformation.CreateCollectionElementStart());

                            // For ECAL the Name is the literal "ECAL" rather than a localized
                            // resource. The TZero, Temperature, Cell Constant and RevCp sections
                            // use their resource strings instead.
                            rc.Add(ParameterInformation.CreateString("ECAL", DataExportSchema.Calibration.Name, default, Guid.Empty, null, false, null, null, ParameterInformationExportMode.DataExportOnly));
                           
                            // Each CreateSingle call passes the numeric value, its export schema
                            // key, a label, a display string made with the value's default
                            // ToString(), and a row key. ECAL values are listed with no unit
                            // argument, unlike the Extended ECAL rows.
                            rc.Add(ParameterInformation.CreateSingle(response.T0Bias, DataExportSchema.Calibration.T0Bias, "T0Bias", response.T0Bias.ToString(), Guid.Empty, "T0Bias", false, null, null, ParameterInformationExportMode.WebOnly));
                            rc.Add(ParameterInformation.CreateSingle(response.HeaterBias, DataExportSchema.Calibration.HeaterBias, "HeaterBias", response.HeaterBias.ToString(), Guid.Empty, "HeaterBias", false, null, null, ParameterInformationExportMode.WebOnly));
                            rc.Add(ParameterInformation.CreateSingle(response.FlangeBias, DataExportSchema.Calibration.FlangeBias, "FlangeBias", response.FlangeBias.ToString(), Guid.Empty, "FlangeBias", false, null, null, ParameterInformationExportMode.WebOnly));
                            rc.Add(ParameterInformation.CreateSingle(response.DeltaTBias, DataExportSchema.Calibration.DeltaTBias, "DeltaTBias", response.DeltaTBias.ToString(), Guid.Empty, "DeltaTBias", false, null, null, ParameterInformationExportMode.WebOnly));
                            rc.Add(ParameterInformation.CreateSingle(response.DeltaTSlope, DataExportSchema.Calibration.DeltaTSlope, "DeltaTSlope", response.DeltaTSlope.ToString(), Guid.Empty, "DeltaTSlope", false, null, null, ParameterInformationExportMode.WebOnly));
                            rc.Add(ParameterInformation.CreateSingle(response.DeltaT0Bias, DataExportSchema.Calibration.DeltaT0Bias, "DeltaT0Bias", response.DeltaT0Bias.ToString(), Guid.Empty, "DeltaT0Bias", false, null, null, ParameterInformationExportMode.WebOnly));
                            rc.Add(ParameterInformation.CreateSingle(response.DeltaT0Slope, DataExportSchema.Calibration.DeltaT0Slope, "DeltaT0Slope", response.DeltaT0Slope.ToString(), Guid.Empty, "DeltaT0Slope", false, null, null, ParameterInformationExportMode.WebOnly));
                            rc.Add(ParameterInformation.CreateSingle(response.PressureBias, DataExportSchema.Calibration.PressureBias, "PressureBias", response.PressureBias.ToString(), Guid.Empty, "PressureBias", false, null, null, ParameterInformationExportMode.WebOnly));
                       
                        }
                    }
                    else
                    {
                        // An ErrorReading row replaces the whole ECAL block. No partial values are
                        // listed when decoding fails.
                        rc.Add(ParameterInformation.CreateString(string.Empty, null, Resources.ErrorReading, Guid.Empty, "ErrorReading", false, null, null, ParameterInformationExportMode.WebOnly));

                    }
                }
                else
                {
                    // This is the branch taken when getBucket has no ECAL record.
                    rc.Add(ParameterInformation.CreateString(string.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied", false, null, null, ParameterInformationExportMode.WebOnly));

                }

                // Extended ECAL is handled the same way as ECAL: find the record, skip four bytes,
                // decode, then check the exception and the GUID. It uses its own Substatus code
                // and response type.
                rc.Add(ParameterInformation.CreateSection("Extended ECAL", Guid.Empty, default, "ECALExt", false, null, null, ParameterInformationExportMode.CsvOnly));


                var extresponse = new DSCCmdGetFEPExtendedEcalResponse();
                // The rec variable from the ECAL block is reassigned here. After this line, the
                // ECAL record is no longer referenced.
                rec = getBucket.FirstOrDefault(x => (x.Substatus == 16801801u));

                if (rec != null)
                {
                    // The shared exception variable is reset by this decode, so its check below
                    // reflects only the Extended ECAL record.
                    extresponse.FromBinary(rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out exception);
                    if (exception == null)
                    {
                        if (extresponse.GUID == Guid.Empty)
                        {
                            rc.Add(ParameterInformation.CreateString(string.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied", false, null, null, ParameterInformationExportMode.WebOnly));
                        }
                        else
                        {
                            // This opens a second collection element, separate from the ECAL one,
                            // so the two calibrations appear as distinct items in data export.
                            rc.Add(ParameterInformation.CreateCollectionElementStart());

                            rc.Add(ParameterInformation.CreateString("Extended ECAL", DataExportSchema.Calibration.Name, default, Guid.Empty, null, false, null, null, ParameterInformationExportMode.DataExportOnly));
                            // The A, B and C bias values all use the DeltaTBias schema key. The
                            // trailing 0, 1 and 2 arguments are the only thing that distinguishes
                            // them. All four rows pass the uV resource as their unit.
                            rc.Add(ParameterInformation.CreateSingle(extresponse.DeltaTaBias_uV, DataExportSchema.Calibration.DeltaTBias, "DeltaT_A_Bias", extresponse.DeltaTaBias_uV.ToString(), Guid.Empty, "DeltaTABias", false, null, Resources.uV, ParameterInformationExportMode.WebOnly, 0));
                            rc.Add(ParameterInformation.CreateSingle(extresponse.DeltaTbBias_uV, DataExportSchema.Calibration.DeltaTBias, "DeltaT_B_Bias", extresponse.DeltaTbBias_uV.ToString(), Guid.Empty, "DeltaTBBias", false, null, Resources.uV, ParameterInformationExportMode.WebOnly, 1));
                            rc.Add(ParameterInformation.CreateSingle(extresponse.DeltaTcBias_uV, DataExportSchema.Calibration.DeltaTBias, "DeltaT_C_Bias", extresponse.DeltaTcBias_uV.ToString(), Guid.Empty, "DeltaTCBias", false, null, Resources.uV, ParameterInformationExportMode.WebOnly, 2));
                            // The R bias has its own DeltaT0RBias key and passes no trailing
                            // index, unlike the A/B/C rows above it.
                            rc.Add(ParameterInformation.CreateSingle(extresponse.DeltaT0rBias_uV, DataExportSchema.Calibration.DeltaT0RBias, "DeltaT0_R_Bias", extresponse.DeltaT0rBias_uV.ToString(), Guid.Empty, "DeltaT0RBias", false, null, Resources.uV, ParameterInformationExportMode.WebOnly));
                        }
                    }
                    else
                    {
                        // The decoder reported an exception, so none of the Extended ECAL values
                        // are listed.
                        rc.Add(ParameterInformation.CreateString(string.Empty, null, Resources.ErrorReading, Guid.Empty, "ErrorReading", false, null, null, ParameterInformationExportMode.WebOnly));
                    }
                }
                else
                {
                    // This is the branch taken when there is no Extended ECAL record in getBucket.
                    rc.Add(ParameterInformation.CreateString(string.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied", false, null, null, ParameterInformationExportMode.WebOnly));
                }
            }

            //************************************************************************
            // Temperature Zero Calibration
            //************************************************************************
            rc.Add(ParameterInformation.CreateSection(Resources.TZeroCalibration, Guid.Empty, default, "TZeroCalibration", false, null, null, ParameterInformationExportMode.CsvOnly));

            // Standard-curve and standard-curve-enthalpy tests skip the TZero section entirely and
            // show NotApplied. In that case getBucket is not searched and the TZero scalar slot is
            // left untouched.
            if (TestObject != null && (TestObject.TestType == MercuryProcedureType.DscMultiSampleStandardCurve || TestObject.TestType == MercuryProcedureType.DscMultiSampleStandardCurveEnthalpy))
            {
                rc.Add(ParameterInformation.CreateString(string.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied", false, null, null, ParameterInformationExportMode.WebOnly));
            }
            else
            {
                // The instrument response supplies the numeric TZero coefficients. The matching
                // AppliedCalibrations entry supplies the metadata: date fallback, description,
                // gas, pan type and source files.
                var tZer = new DSCCmdGetMultiTZeroResponse();
                // Each AppliedCalibrations entry's InstrumentResponse is cast directly to
                // IMercuryCalibration, so every entry must carry a response implementing that
                // interface. Only the first entry whose CalibrationType is DSCTzero is used.
                var appliedZero = TestObject.AppliedCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.DSCTzero);
                var bucket = getBucket.FirstOrDefault(x => (x.Substatus == 16777239u));
                if (bucket != null)
                {
                        // As in the other sections, the first four bytes are skipped and the rest
                        // is decoded with the current InstrumentProtocolVersion.
                        tZer.FromBinary(bucket.Data.GetRange(4, bucket.Data.Count() - 4),InstrumentProtocolVersion, out var exception);
                    // The scalar-pool update below runs only after a clean decode. A failed decode
                    // therefore never writes a GUID into the pool.
                    if (exception == null)
                    {
                        // Make sure that the scalar id exists in the pool
                        if (!ScalarPool.MainBucket.Contains(ThermalScalarIds.TZereoCalId))
                            ScalarPool.MainBucket.Add(ThermalScalarIds.TZereoCalId);

                        // Tzero calibration item
                        if (ScalarPool.MainBucket[ThermalScalarIds.TZereoCalId].GetString() == "" ||
                            ScalarPool.MainBucket[ThermalScalarIds.TZereoCalId].GetString() == Guid.Empty.ToString())
                            ScalarPool.MainBucket[ThermalScalarIds.TZereoCalId].SetValue(tZer.GUID.ToString());

                    // The pool slot has already been set at this point. If the GUID is empty,
                    // Guid.Empty's string form is what gets stored, and that value still counts as
                    // blank for the next call.
                    if (tZer.GUID == Guid.Empty)
                    {
                        rc.Add(ParameterInformation.CreateString(String.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied", false, null, null, ParameterInformationExportMode.WebOnly));
                        }
                        else
                        {
                            // All TZero rows from here to the GUID row belong to this one
                            // collection element.
                            rc.Add(ParameterInformation.CreateCollectionElementStart());

                            rc.Add(ParameterInformation.CreateString(Resources.TZeroCalibration, DataExportSchema.Calibration.Name, default, Guid.Empty, null, false, null, null, ParameterInformationExportMode.DataExportOnly));
                            // The date prefers the instrument's TimeApplied. If TimeApplied is
                            // DateTime.MinValue, the applied calibration's Date is used instead.
                            // If neither is available, no date row is written.
                            if (tZer.TimeApplied != DateTime.MinValue)
                            {
                                // The display text is TimeApplied.ToString(), which follows the
                                // current culture's date format, while the typed value goes to
                                // export.
                                rc.Add(ParameterInformation.CreateDateTime(tZer.TimeApplied, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, tZer.TimeApplied.ToString(), Guid.Empty, "TzeroCalDate", false, null, null, ParameterInformationExportMode.WebOnly));
                            }
                            else if (appliedZero != null)
                            {
                                rc.Add(ParameterInformation.CreateDateTime(appliedZero.Date, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, appliedZero.Date.ToString(), Guid.Empty, "TzeroCalDate", false, null, null, ParameterInformationExportMode.WebOnly));

                            }
                            // Description, gas type, pan type and source files exist only on the
                            // applied calibration object. When no DSCTzero entry is found, these
                            // rows are omitted but the coefficients are still listed.
                            if (appliedZero != null)
                            {
                                rc.Add(ParameterInformation.CreateString(appliedZero.Description, DataExportSchema.Calibration.Description, Resources.Description, Guid.Empty, "TzeroCalDescription", false, null, null, ParameterInformationExportMode.WebOnly));
                              
                                // The gas type and pan type are converted to display names before
                                // they are stored as strings. The export gets the names, not the
                                // enum values.
                                rc.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(appliedZero.GasType), DataExportSchema.Calibration.GasType, Resources.GasType, Guid.Empty, "TzeroCalGasType", false, null, null, ParameterInformationExportMode.WebOnly));
                                
                                rc.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(appliedZero.PanType), DataExportSchema.Calibration.PanType, Resources.PanType, Guid.Empty, "TzeroCalPanType", false, null, null, ParameterInformationExportMode.WebOnly));
                                // The counter numbers the source files from 1. With two files, the
                                // labels are the SourceFiles resource followed by " 1" and " 2",
                                // and the row keys are DscTzeroFilePaths1 and DscTzeroFilePaths2.
                                // With no files, no rows are written.
                                int counter = 0;
                                
                                foreach (var file in appliedZero.SourceFiles)
                                {
                                    counter++;
                                    rc.Add(ParameterInformation.CreateString(file.AbsoluteFilePath, null, Resources.SourceFiles + " " + counter, Guid.Empty, "DscTzeroFilePaths" + counter, false, null, null, ParameterInformationExportMode.WebOnly));
                                }
                            }

                            // User options only
                            if (App.UserLevel <= UserLevels.Laboratory)
                            {

                                // The DeltaT rows are added only at Laboratory level or below.
                                // They are built as preformatted strings with a null schema key,
                                // so they show on screen but carry no typed export value.
                                rc.Add(ParameterInformation.CreateString(string.Format("{0} {1}", tZer.DeltaTuVA.InitialTemp, Resources.DegreesC), null, Resources.DeltaT + " " + Resources.A + " " + Resources.InitialTemperature, Guid.Empty, "DeltaTAInitialTemp", false, null, null, ParameterInformationExportMode.WebOnly));
                                rc.Add(ParameterInformation.CreateString(string.Format("{0} {1}", tZer.DeltaTuVA.Offset, Resources.uV), null, Resources.DeltaT + " " + Resources.A + " " + Resources.Offset, Guid.Empty, "DeltaTAOffset", false, null, null, ParameterInformationExportMode.WebOnly));
                                // A slope's display unit joins the uV and DegreesC resources with
                                // a slash. For example, a slope of 0.5 is shown as 0.5 followed by
                                // that combined unit.
                                rc.Add(ParameterInformation.CreateString(string.Format("{0} {1}/{2}", tZer.DeltaTuVA.Slope, Resources.uV, Resources.DegreesC), null, Resources.DeltaT + " " + Resources.A + " " + Resources.Slope, Guid.Empty, "DeltaTAOffset", false, null, null, ParameterInformationExportMode.WebOnly));

                                // Location B repeats the A pattern with tZer.DeltaTuVB and the B
                                // resource.
                                rc.Add(ParameterInformation.CreateString(string.Format("{0} {1}", tZer.DeltaTuVB.InitialTemp, Resources.DegreesC), null, Resources.DeltaT + " " + Resources.B + " " + Resources.InitialTemperature, Guid.Empty, "DeltaTBInitialTemp", false, null, null, ParameterInformationExportMode.WebOnly));
                                rc.Add(ParameterInformation.CreateString(string.Format("{0} {1}", tZer.DeltaTuVB.Offset, Resources.uV), null, Resources.DeltaT + " " + Resources.B + " " + Resources.Offset, Guid.Empty, "DeltaTBOffset", false, null, null, ParameterInformationExportMode.WebOnly));
                                rc.Add(ParameterInformation.CreateString(string.Format("{0} {1}/{2}", tZer.DeltaTuVB.Slope, Resources.uV, Resources.DegreesC), null, Resources.DeltaT + " " + Resources.B + " " + Resources.Slope, Guid.Empty, "DeltaTBOffset", false, null, null, ParameterInformationExportMode.WebOnly));

                                // Location C repeats the A pattern with tZer.DeltaTuVC and the C
                                // resource.
                                rc.Add(ParameterInformation.CreateString(string.Format("{0} {1}", tZer.DeltaTuVC.InitialTemp, Resources.DegreesC), null, Resources.DeltaT + " " + Resources.C + " " + Resources.InitialTemperature, Guid.Empty, "DeltaTCInitialTemp", false, null, null, ParameterInformationExportMode.WebOnly));
                                rc.Add(ParameterInformation.CreateString(string.Format("{0} {1}", tZer.DeltaTuVC.Offset, Resources.uV), null, Resources.DeltaT + " " + Resources.C + " " + Resources.Offset, Guid.Empty, "DeltaTCOffset", false, null, null, ParameterInformationExportMode.WebOnly));
                                rc.Add(ParameterInformation.CreateString(string.Format("{0} {1}/{2}", tZer.DeltaTuVC.Slope, Resources.uV, Resources.DegreesC), null, Resources.DeltaT + " " + Resources.C + " " + Resources.Slope, Guid.Empty, "DeltaTCOffset", false, null, null, ParameterInformationExportMode.WebOnly));
                            }

                            // This combined unit is passed as the unit argument of the four
                            // DeltaT0 slope rows. Their display strings build the same text
                            // inline.
                            string mcVunits = Resources.uV + "/" + Resources.DegreesC;

                            // Unlike the DeltaT rows, the DeltaT0 rows are listed at every user
                            // level. They are typed singles with schema keys, so they reach data
                            // export. The trailing 0, 1 and 2 tie the A, B and C rows to their
                            // location.
                            rc.Add(ParameterInformation.CreateSingle(tZer.DeltaT0uVA.InitialTemp, DataExportSchema.Calibration.DeltaT0InitialTemperature, Resources.DeltaT0 + " " + Resources.A + " " + Resources.InitialTemperature, tZer.DeltaT0uVA.InitialTemp + " " + Resources.DegreesC, Guid.Empty, "DeltaT0AInitialTemp", false, null, Resources.DegreesC, ParameterInformationExportMode.WebOnly, 0));
                            rc.Add(ParameterInformation.CreateSingle(tZer.DeltaT0uVA.Offset, DataExportSchema.Calibration.DeltaT0Offset, Resources.DeltaT0 + " " + Resources.A + " " + Resources.Offset, tZer.DeltaT0uVA.Offset + " " + Resources.uV, Guid.Empty, "DeltaT0AOffset", false, null, Resources.uV, ParameterInformationExportMode.WebOnly, 0));
                            rc.Add(ParameterInformation.CreateSingle(tZer.DeltaT0uVA.Slope, DataExportSchema.Calibration.DeltaT0Slope, Resources.DeltaT0 + " " + Resources.A + " " + Resources.Slope, tZer.DeltaT0uVA.Slope + " " + Resources.uV + "/" + Resources.DegreesC, Guid.Empty, "DeltaT0AOffset", false, null, mcVunits, ParameterInformationExportMode.WebOnly, 0));

                            // Location B uses index 1 but the same schema keys as A. The index is
                            // what separates B's initial temperature, offset and slope from A's in
                            // the export.
                            rc.Add(ParameterInformation.CreateSingle(tZer.DeltaT0uVB.InitialTemp, DataExportSchema.Calibration.DeltaT0InitialTemperature, Resources.DeltaT0 + " " + Resources.B + " " + Resources.InitialTemperature, tZer.DeltaT0uVB.InitialTemp + " " + Resources.DegreesC, Guid.Empty, "DeltaT0BInitialTemp", false, null, Resources.DegreesC, ParameterInformationExportMode.WebOnly, 1));
                            rc.Add(ParameterInformation.CreateSingle(tZer.DeltaT0uVB.Offset, DataExportSchema.Calibration.DeltaT0Offset, Resources.DeltaT0 + " " + Resources.B + " " + Resources.Offset, tZer.DeltaT0uVB.Offset + " " + Resources.uV, Guid.Empty, "DeltaT0BOffset", false, null, Resources.uV, ParameterInformationExportMode.WebOnly, 1));
                            rc.Add(ParameterInformation.CreateSingle(tZer.DeltaT0uVB.Slope, DataExportSchema.Calibration.DeltaT0Slope, Resources.DeltaT0 + " " + Resources.B + " " + Resources.Slope, tZer.DeltaT0uVB.Slope + " " + Resources.uV + "/" + Resources.DegreesC, Guid.Empty, "DeltaT0BOffset", false, null, mcVunits, ParameterInformationExportMode.WebOnly, 1));

                            // Location C uses index 2 with the shared schema keys.
                            rc.Add(ParameterInformation.CreateSingle(tZer.DeltaT0uVC.InitialTemp, DataExportSchema.Calibration.DeltaT0InitialTemperature, Resources.DeltaT0 + " " + Resources.C + " " + Resources.InitialTemperature, tZer.DeltaT0uVC.InitialTemp + " " + Resources.DegreesC, Guid.Empty, "DeltaT0CInitialTemp", false, null, Resources.DegreesC, ParameterInformationExportMode.WebOnly, 2));
                            rc.Add(ParameterInformation.CreateSingle(tZer.DeltaT0uVC.Offset, DataExportSchema.Calibration.DeltaT0Offset, Resources.DeltaT0 + " " + Resources.C + " " + Resources.Offset, tZer.DeltaT0uVC.Offset + " " + Resources.uV, Guid.Empty, "DeltaT0COffset", false, null, Resources.uV, ParameterInformationExportMode.WebOnly, 2));
                            rc.Add(ParameterInformation.CreateSingle(tZer.DeltaT0uVC.Slope, DataExportSchema.Calibration.DeltaT0Slope, Resources.DeltaT0 + " " + Resources.C + " " + Resources.Slope, tZer.DeltaT0uVC.Slope + " " + Resources.uV + "/" + Resources.DegreesC, Guid.Empty, "DeltaT0COffset", false, null, mcVunits, ParameterInformationExportMode.WebOnly, 2));

                            // The R rows use their own DeltaT0R* schema keys and carry no location
                            // index.
                            rc.Add(ParameterInformation.CreateSingle(tZer.DeltaT0uVR.InitialTemp, DataExportSchema.Calibration.DeltaT0RInitialTemperature, Resources.DeltaT0 + " " + Resources.R + " " + Resources.InitialTemperature, tZer.DeltaT0uVR.InitialTemp + " " + Resources.DegreesC, Guid.Empty, "DeltaT0RInitialTemp", false, null, Resources.DegreesC, ParameterInformationExportMode.WebOnly));
                            rc.Add(ParameterInformation.CreateSingle(tZer.DeltaT0uVR.Offset, DataExportSchema.Calibration.DeltaT0ROffset, Resources.DeltaT0 + " " + Resources.R + " " + Resources.Offset, tZer.DeltaT0uVR.Offset + " " + Resources.uV, Guid.Empty, "DeltaT0ROffset", false, null, Resources.uV, ParameterInformationExportMode.WebOnly));
                            rc.Add(ParameterInformation.CreateSingle(tZer.DeltaT0uVR.Slope, DataExportSchema.Calibration.DeltaT0RSlope, Resources.DeltaT0 + " " + Resources.R + " " + Resources.Slope, tZer.DeltaT0uVR.Slope + " " + Resources.uV + "/" + Resources.DegreesC, Guid.Empty, "DeltaT0ROffset", false, null, mcVunits, ParameterInformationExportMode.WebOnly));

                            // User options only
                            if (App.UserLevel <= UserLevels.Laboratory)
                            {
                                // The raw calibration GUID is shown only at Laboratory level or
                                // below. It is the same value written into the TZero scalar slot
                                // when that slot was blank.
                                rc.Add(ParameterInformation.CreateString(tZer.GUID.ToString(), null, Resources.GUID, Guid.Empty, "TzeroGUID", false, null, null, ParameterInformationExportMode.WebOnly));
                            }
                        }
                    }
                    else
                    {
                        // The TZero decoder reported an exception. The scalar pool was not
                        // touched, and only this row is listed for the section.
                        rc.Add(ParameterInformation.CreateString(String.Empty, null, Resources.ErrorReading, Guid.Empty, "ErrorReading", false, null, null, ParameterInformationExportMode.WebOnly));
                    }
                }
                else
                {
                    // This is the branch taken when getBucket has no TZero record.
                    rc.Add(ParameterInformation.CreateString(String.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied", false, null, null, ParameterInformationExportMode.WebOnly));
                }
            }

            //************************************************************************
            // Temperature Calibration
            //************************************************************************
            rc.Add(ParameterInformation.CreateSection(Resources.TempCalibration, Guid.Empty, default, "TempCalibration", false, null, null, ParameterInformationExportMode.CsvOnly));

            // The Temperature section runs for every test type, including the standard-curve types
            // that skip TZero. It also reads TestObject.AppliedCalibrations without checking
            // TestObject for null.
            var temp = new DSCCmdGetMultiTemperatureCalibrationResponse();
            var appliedTemp = TestObject.AppliedCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.DSCTemperature);
            // The Temperature record is located by its own Substatus code. The rest of the flow
            // mirrors TZero.
            var tempBucket = getBucket.FirstOrDefault(x => (x.Substatus == 16777240u));
            if (tempBucket != null)
            {
                // The decode skips the first four bytes, and the exception declared here is scoped
                // to this block.
                temp.FromBinary(tempBucket.Data.GetRange(4, tempBucket.Data.Count() - 4),InstrumentProtocolVersion, out var exception);
                // TempCalId is filled only when its current value is an empty string or
                // Guid.Empty's string form. A GUID stored by an earlier call is kept even when
                // this record holds a different one.
                if (exception == null)
                {
                    // Make sure that the scalar id exists in the pool
                    if (!ScalarPool.MainBucket.Contains(ThermalScalarIds.TempCalId))
                        ScalarPool.MainBucket.Add(ThermalScalarIds.TempCalId);

                    // Temperature calibration item
                    if (ScalarPool.MainBucket[ThermalScalarIds.TempCalId].GetString() == "" ||
                        ScalarPool.MainBucket[ThermalScalarIds.TempCalId].GetString() == Guid.Empty.ToString())
                        ScalarPool.MainBucket[ThermalScalarIds.TempCalId].SetValue(temp.GUID.ToString());

                    // The empty-GUID check comes after the pool write, just as in TZero.
                    if (temp.GUID == Guid.Empty)
                    {
                        rc.Add(ParameterInformation.CreateString(String.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied", false, null, null, ParameterInformationExportMode.WebOnly));
                        }
                        else
                        {
                            // All temperature-calibration rows from here to the GUID row belong to
                            // this collection element.
                            rc.Add(ParameterInformation.CreateCollectionElementStart());

                            rc.Add(ParameterInformation.CreateString(Resources.TempCalibration, DataExportSchema.Calibration.Name, default, Guid.Empty, null, false, null, null, ParameterInformationExportMode.DataExportOnly));
                            // The date falls back in the same order as TZero: TimeApplied first,
                            // then appliedTemp.Date, otherwise no date row.
                            if (temp.TimeApplied != DateTime.MinValue)
                            {
                                rc.Add(ParameterInformation.CreateDateTime(temp.TimeApplied, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, temp.TimeApplied.ToString(), Guid.Empty, "DscTempCalDate", false, null, null, ParameterInformationExportMode.WebOnly));
                            }
                            else if (appliedTemp != null)
                            {
                                rc.Add(ParameterInformation.CreateDateTime(appliedTemp.Date, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, appliedTemp.Date.ToString(), Guid.Empty, "DscTempCalDate", false, null, null, ParameterInformationExportMode.WebOnly));

                            }
                            // The metadata rows depend on finding an applied DSCTemperature
                            // calibration. The temperature tables below are written whether or not
                            // one is found.
                            if (appliedTemp != null)
                            {
                                rc.Add(ParameterInformation.CreateString(appliedTemp.Description, DataExportSchema.Calibration.Description, Resources.Description, Guid.Empty, "DscTempCalDescription", false, null, null, ParameterInformationExportMode.WebOnly));
                              
                                rc.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(appliedTemp.GasType), DataExportSchema.Calibration.GasType, Resources.GasType, Guid.Empty, "DscTempCalGasType", false, null, null, ParameterInformationExportMode.WebOnly));
                               
                                rc.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(appliedTemp.PanType), DataExportSchema.Calibration.PanType, Resources.PanType, Guid.Empty, "DscTempCalPanType", false, null, null, ParameterInformationExportMode.WebOnly));

                                // The file rows are numbered from 1 and keyed as
                                // DscTempCalFilePaths plus the number.
                                int counter = 0;
                                foreach (var file in appliedTemp.SourceFiles)
                                {
                                    counter++;
                                    rc.Add(ParameterInformation.CreateString(file.AbsoluteFilePath, null, Resources.SourceFiles + " " + counter, Guid.Empty, "DscTempCalFilePaths" + counter, false, null, null, ParameterInformationExportMode.WebOnly));
                                }
                            }
                            
                            // The T0 table passes null as its location index. Its labels use the
                            // Measured and Known resources followed by the row number, and its
                            // values are formatted as the value plus the DegreesC resource.
                            DSCTemperatureOffsetTable.AddTemperatureTableItems(rc, temp.T0TemperatureTable, DataExportSchema.Calibration.T0TemperatureTable, i => $"{Resources.T0Temperature} {Resources.Measured} {i}", i => $"{Resources.T0Temperature} {Resources.Known} {i}", v => $"{v} {Resources.DegreesC}", Resources.DegreesC, null);
                            // The sample tables for A, B and C share the SampleTemperatureTable
                            // schema key and pass indices 0, 1 and 2. Their labels use the Offset
                            // and Known resources rather than Measured.
                            DSCTemperatureOffsetTable.AddTemperatureTableItems(rc, temp.SampleATemperatureTable, DataExportSchema.Calibration.SampleTemperatureTable, i => $"{Resources.A} {Resources.Offset} {i}", i => $"{Resources.A} {Resources.Known} {i}", v => $"{v} {Resources.DegreesC}", Resources.DegreesC, 0);

                            DSCTemperatureOffsetTable.AddTemperatureTableItems(rc, temp.SampleBTemperatureTable, DataExportSchema.Calibration.SampleTemperatureTable, i => $"{Resources.B} {Resources.Offset} {i}", i => $"{Resources.B} {Resources.Known} {i}", v => $"{v} {Resources.DegreesC}", Resources.DegreesC, 1);

                            DSCTemperatureOffsetTable.AddTemperatureTableItems(rc, temp.SampleCTemperatureTable, DataExportSchema.Calibration.SampleTemperatureTable, i => $"{Resources.C} {Resources.Offset} {i}", i => $"{Resources.C} {Resources.Known} {i}", v => $"{v} {Resources.DegreesC}", Resources.DegreesC, 2);


                            // User options only
                            if (App.UserLevel <= UserLevels.Laboratory)
                            {
                                // As in TZero, the GUID row appears only at Laboratory level or
                                // below.
                                rc.Add(ParameterInformation.CreateString(temp.GUID.ToString(), null, Resources.GUID, Guid.Empty, "tempCalGUID", false, null, null, ParameterInformationExportMode.WebOnly));
                            }
                        }
                    }
                    else
                    {
                        // The temperature decoder reported an exception. The pool was not updated,
                        // and only this row is listed.
                        rc.Add(ParameterInformation.CreateString(String.Empty, null, Resources.ErrorReading, Guid.Empty, "ErrorReading", false, null, null, ParameterInformationExportMode.WebOnly));
                    }
                }
                else
                {
                    // This is the branch taken when getBucket has no temperature-calibration
                    // record.
                    rc.Add(ParameterInformation.CreateString(String.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied", false, null, null, ParameterInformationExportMode.WebOnly));
                }

            //************************************************************************
            // Cell Constant Calibration
            //************************************************************************
            rc.Add(ParameterInformation.CreateSection(Resources.CellConstantCalibration, Guid.Empty, default, "CellConstantCalibration", false, null, null, ParameterInformationExportMode.CsvOnly));

            // The Cell Constant section follows the same decode, pool and metadata steps as
            // Temperature. It uses its own Substatus code, the KCellCalId slot and the DSCKcell
            // calibration type.
            var kCellResponse = new DSCCmdGetMultiCellConstantCalibrationResponse();
            var appliedKCell = TestObject.AppliedCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.DSCKcell);
            var kCellBucket = getBucket.FirstOrDefault(x => (x.Substatus == 16777241u));
            if (kCellBucket != null)
            {
                // The decode skips the four leading bytes, like every other section.
                kCellResponse.FromBinary(kCellBucket.Data.GetRange(4, kCellBucket.Data.Count() - 4),InstrumentProtocolVersion, out var exception);
                if (exception == null)
                {
                    // Make sure that the scalar id exists in the pool
                    if (!ScalarPool.MainBucket.Contains(ThermalScalarIds.KCellCalId))
                        ScalarPool.MainBucket.Add(ThermalScalarIds.KCellCalId);

                    // KCell calibration item
                    if (ScalarPool.MainBucket[ThermalScalarIds.KCellCalId].GetString() == "" ||
                        ScalarPool.MainBucket[ThermalScalarIds.KCellCalId].GetString() == Guid.Empty.ToString())
                        ScalarPool.MainBucket[ThermalScalarIds.KCellCalId].SetValue(kCellResponse.GUID.ToString());

                    // The KCellCalId slot has already been set from this response when it was
                    // blank, even if the GUID turns out to be empty.
                    if (kCellResponse.GUID == Guid.Empty)
                    {
                        rc.Add(ParameterInformation.CreateString(String.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied", false, null, null, ParameterInformationExportMode.WebOnly));
                        }
                        else
                        {
                            rc.Add(ParameterInformation.CreateCollectionElementStart());

                            rc.Add(ParameterInformation.CreateString(Resources.CellConstantCalibration, DataExportSchema.Calibration.Name, default, Guid.Empty, null, false, null, null, ParameterInformationExportMode.DataExportOnly));
                            // The date again prefers the decoded TimeApplied and falls back to the
                            // applied calibration's Date. If neither is available, no date row is
                            // written.
                            if (kCellResponse.TimeApplied != DateTime.MinValue)
                            {
                                rc.Add(ParameterInformation.CreateDateTime(kCellResponse.TimeApplied, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, kCellResponse.TimeApplied.ToString(), Guid.Empty, "DscKCellCalDate", false, null, null, ParameterInformationExportMode.WebOnly));
                            }
                            else if (appliedKCell != null)
                            {
                                rc.Add(ParameterInformation.CreateDateTime(appliedKCell.Date, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, appliedKCell.Date.ToString(), Guid.Empty, "DscKCellCalDate", false, null, null, ParameterInformationExportMode.WebOnly));

                            }
                            // Without an applied DSCKcell entry, the description, gas, pan and
                            // file rows are skipped, but the point tables still follow.
                            if (appliedKCell != null)
                            {
                                rc.Add(ParameterInformation.CreateString(appliedKCell.Description, DataExportSchema.Calibration.Description, Resources.Description, Guid.Empty, "DscKCellCalDescription", false, null, null, ParameterInformationExportMode.WebOnly));
                              
                                rc.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(appliedKCell.GasType), DataExportSchema.Calibration.GasType, Resources.GasType, Guid.Empty, "DscKCellCalGasType", false, null, null, ParameterInformationExportMode.WebOnly));
                               
                                rc.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(appliedKCell.PanType), DataExportSchema.Calibration.PanType, Resources.PanType, Guid.Empty, "DscKCellCalPanType", false, null, null, ParameterInformationExportMode.WebOnly));

                                // The file rows are numbered from 1 and keyed as DscKcellFilePaths
                                // plus the number.
                                int counter = 0;
                                foreach (var file in appliedKCell.SourceFiles)
                                {
                                    counter++;
                                    rc.Add(ParameterInformation.CreateString(file.AbsoluteFilePath, null, Resources.SourceFiles + " " + counter, Guid.Empty, "DscKcellFilePaths" + counter, false, null, null, ParameterInformationExportMode.WebOnly));
                                }
                            }
                            // Each location's point list is passed with its label resource, a
                            // row-key prefix, the shared KCellPointXTable schema key and its
                            // location index: 0 for A, 1 for B, 2 for C.
                            AddKCellPointXItems(rc, kCellResponse.LocationAPoints, Resources.A, "KCellA", DataExportSchema.Calibration.KCellPointXTable, 0);
                            AddKCellPointXItems(rc, kCellResponse.LocationBPoints, Resources.B, "KCellB", DataExportSchema.Calibration.KCellPointXTable, 1);
                            AddKCellPointXItems(rc, kCellResponse.LocationCPoints, Resources.C, "KCellC", DataExportSchema.Calibration.KCellPointXTable, 2);


                            // User options only
                            if (App.UserLevel <= UserLevels.Laboratory)
                            {
                                // The cell-constant GUID row is limited to Laboratory level or
                                // below.
                                rc.Add(ParameterInformation.CreateString(kCellResponse.GUID.ToString(), null, Resources.GUID, Guid.Empty, "KcellGUID", false, null, null, ParameterInformationExportMode.WebOnly));
                            }
                    }
                }
                else
                {
                    // The cell-constant decoder reported an exception. No values are listed and
                    // the pool is unchanged.
                    rc.Add(ParameterInformation.CreateString(String.Empty, null, Resources.ErrorReading, Guid.Empty, "ErrorReading", false, null, null, ParameterInformationExportMode.WebOnly));
            }
            }
            else
            {
                // This is the branch taken when getBucket has no cell-constant record.
                rc.Add(ParameterInformation.CreateString(String.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied", false, null, null, ParameterInformationExportMode.WebOnly));
        }

            // Verification Criteria
            if (TestObject != null)
            {
                // The Verification Criteria section appears only for the two verification test
                // types. Its values come from TestObject, not from getBucket, so no Substatus
                // lookup or decode is involved.
                if (TestObject.TestType == MercuryProcedureType.DscMultiSampleVerification || TestObject.TestType == MercuryProcedureType.DscMultiSampleVerificationEnthalpy)
                {
                //------------------------------------------------------------------------
                // Verification Criteria
                //------------------------------------------------------------------------
                rc.Add(ParameterInformation.CreateSection(Resources.VerificationCriteria, Guid.Empty, default, "VerificationCriteria", false, null, null, ParameterInformationExportMode.CsvOnly));
                // The criteria form their own collection element, with a DataExportOnly Name entry
                // like the calibration elements.
                rc.Add(ParameterInformation.CreateCollectionElementStart());
                rc.Add(ParameterInformation.CreateString(Resources.VerificationCriteria, DataExportSchema.Calibration.Name, default, Guid.Empty, null, false, null, null, ParameterInformationExportMode.DataExportOnly));
                // The temperature criterion is exported as a single with the DegreesC unit. Its
                // display text is the value followed by that unit resource.
                rc.Add(ParameterInformation.CreateSingle(TestObject.VerificationCriteriaTemperature, DataExportSchema.Calibration.VerificationCriteriaTemperature, Resources.Verification_Criteria, string.Format("{0} {1}", TestObject.VerificationCriteriaTemperature.ToString(), Resources.DegreesC), Guid.Empty, "Verification_Criteria", false, null, Resources.DegreesC, ParameterInformationExportMode.WebOnly));
                if (TestObject.TestType == MercuryProcedureType.DscMultiSampleVerificationEnthalpy)
                {
                    // The enthalpy criterion is added only for the enthalpy verification type. It
                    // uses a literal "%" unit; for example, a value of 5 is displayed as "5 %".
                    rc.Add(ParameterInformation.CreateSingle(TestObject.VerificationCriteriaEnthalpy, DataExportSchema.Calibration.VerificationCriteriaEnthalpy, Resources.Verification_CriteriaEnthalpy, string.Format("{0} %", TestObject.VerificationCriteriaEnthalpy.ToString()), Guid.Empty, "Verification_CriteriaEnthalpy", false, null, "%", ParameterInformationExportMode.WebOnly));
                }
            }
            }

            //************************************************************************
            // RevCp Calibration
            //************************************************************************
            rc.Add(ParameterInformation.CreateSection(Resources.RevCpCalibration, Guid.Empty, default, "RevCpCalibration", false, null, null, ParameterInformationExportMode.CsvOnly));

            // RevCp looks up its applied calibration before locating the record. The result is the
            // same as in the other sections, because neither lookup depends on the other.
            var appliedRevCp = TestObject.AppliedCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.DSCRevHeatCapacity);
            var rvCpResponse = new DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse();
            // The RevCp record is matched by its own Substatus code and decoded into the
            // multi-sample heat-capacity response.
            var revcpBucket = getBucket.FirstOrDefault(x => (x.Substatus == 16777243u));
            if (revcpBucket != null)
            {
                // The decode skips the four leading bytes, as in every other section.
                rvCpResponse.FromBinary(revcpBucket.Data.GetRange(4, revcpBucket.Data.Count() - 4),InstrumentProtocolVersion, out var exception);
                // After a clean decode, RevCpCalId is filled only if it is still blank or holds
                // Guid.Empty's string.
                if (exception == null)
                {
                    // Make sure that the scalar id exists in the pool
                    if (!ScalarPool.MainBucket.Contains(ThermalScalarIds.RevCpCalId))
                        ScalarPool.MainBucket.Add(ThermalScalarIds.RevCpCalId);

                    // RevCp calibration item
                    if (ScalarPool.MainBucket[ThermalScalarIds.RevCpCalId].GetString() == "" ||
                        ScalarPool.MainBucket[ThermalScalarIds.RevCpCalId].GetString() == Guid.Empty.ToString())
                        ScalarPool.MainBucket[ThermalScalarIds.RevCpCalId].SetValue(rvCpResponse.GUID.ToString());

                    // An empty GUID produces NotApplied even though the pool write above has
                    // already run.
                    if (rvCpResponse.GUID == Guid.Empty)
                    {
                        rc.Add(ParameterInformation.CreateString(String.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied", false, null, null, ParameterInformationExportMode.WebOnly));
                        }
                        else
                        {
                            rc.Add(ParameterInformation.CreateCollectionElementStart());

                            rc.Add(ParameterInformation.CreateString(Resources.RevCpCalibration, DataExportSchema.Calibration.Name, default, Guid.Empty, null, false, null, null, ParameterInformationExportMode.DataExportOnly));
                            // The date falls back from TimeApplied to appliedRevCp.Date, as in the
                            // other sections.
                            if (rvCpResponse.TimeApplied != DateTime.MinValue)
                            {
                                rc.Add(ParameterInformation.CreateDateTime(rvCpResponse.TimeApplied, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, rvCpResponse.TimeApplied.ToString(), Guid.Empty, "DscRevCpCalDate", false, null, null, ParameterInformationExportMode.WebOnly));
                            }
                            else if (appliedRevCp != null)
                            {
                                rc.Add(ParameterInformation.CreateDateTime(appliedRevCp.Date, DataExportSchema.Calibration.Timestamp, Resources.DateApplied, appliedRevCp.Date.ToString(), Guid.Empty, "DscRevCpCalDate", false, null, null, ParameterInformationExportMode.WebOnly));

                            }
                            // The metadata rows need an applied DSCRevHeatCapacity entry. They are
                            // skipped when none is found.
                            if (appliedRevCp != null)
                            {
                                rc.Add(ParameterInformation.CreateString(appliedRevCp.Description, DataExportSchema.Calibration.Description, Resources.Description, Guid.Empty, "DscRevCpCalDescription", false, null, null, ParameterInformationExportMode.WebOnly));

                                rc.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(appliedRevCp.GasType), DataExportSchema.Calibration.GasType, Resources.GasType, Guid.Empty, "DscRevCpCalGasType", false, null, null, ParameterInformationExportMode.WebOnly));
                                
                                rc.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(appliedRevCp.PanType), DataExportSchema.Calibration.PanType, Resources.PanType, Guid.Empty, "DscRevCpCalPanType", false, null, null, ParameterInformationExportMode.WebOnly));
                                // The file rows are numbered from 1 and keyed as DscRevCpFilePaths
                                // plus the number.
                                int counter = 0;
                                foreach (var file in appliedRevCp.SourceFiles)
                                {
                                    counter++;
                                    rc.Add(ParameterInformation.CreateString(file.AbsoluteFilePath, null, Resources.SourceFiles + " " + counter, Guid.Empty, "DscRevCpFilePaths" + counter, false, null, null, ParameterInformationExportMode.WebOnly));
                                }
                            }

                            // User options only
                            if (App.UserLevel <= UserLevels.Laboratory)
                            {
                            // The heat-capacity table and the RevCp GUID are written only at
                            // Laboratory level or below. At other levels the RevCp element ends
                            // after its metadata rows.
                            rc.Add(ParameterInformation.CreateString("Calibration Factor", null, Resources.Temperature, Guid.Empty, null, false, null, null, ParameterInformationExportMode.WebOnly));
                            // The table is wrapped in its own HeatCapacityTable collection, nested
                            // inside the RevCp element. The start here and the end after the loop
                            // must stay paired.
                            rc.Add(ParameterInformation.CreateCollectionStart(DataExportSchema.Calibration.HeatCapacityTable));
                                // Each table entry becomes a separate collection element. An empty
                                // table leaves a start/end pair with nothing between.
                                foreach (var entry in rvCpResponse.HeatCapacityTable)
                                {
                                    rc.Add(ParameterInformation.CreateCollectionElementStart());
                                    // The display row combines the three locations using the
                                    // current culture. For an entry with Temp 50, CpA 1.5, CpB
                                    // 1.25 and CpC 1.75, the label is 50 followed by the DegreesC
                                    // resource, and the value is "A: 1.5 B: 1.25 C: 1.75" (with
                                    // comma decimals in cultures that use them).
                                    rc.Add(ParameterInformation.CreateString(string.Format("A: {0} B: {1} C: {2}", entry.CpA.ToString(CultureInfo.CurrentCulture), entry.CpB.ToString(CultureInfo.CurrentCulture), entry.CpC.ToString(CultureInfo.CurrentCulture)), null, entry.Temp + " " + Resources.DegreesC, Guid.Empty, "Cp", false, null, null, ParameterInformationExportMode.WebOnly));
                                    // The three typed rows share the HeatCapacity schema key and
                                    // are separated only by indices 0, 1 and 2. They have no label
                                    // or display text, so they serve only the export.
                                    rc.Add(ParameterInformation.CreateSingle(entry.CpA, DataExportSchema.HeatCapacityTableEntry.HeatCapacity, default, default, Guid.Empty, null, false, null, null, ParameterInformationExportMode.WebOnly, 0));
                                    rc.Add(ParameterInformation.CreateSingle(entry.CpB, DataExportSchema.HeatCapacityTableEntry.HeatCapacity, default, default, Guid.Empty, null, false, null, null, ParameterInformationExportMode.WebOnly, 1));
                                    rc.Add(ParameterInformation.CreateSingle(entry.CpC, DataExportSchema.HeatCapacityTableEntry.HeatCapacity, default, default, Guid.Empty, null, false, null, null, ParameterInformationExportMode.WebOnly, 2));
                                }
                            // This closes the table collection before the GUID row, so the GUID
                            // stays outside the table in export.
                            rc.Add(ParameterInformation.CreateCollectionEnd(DataExportSchema.Calibration.HeatCapacityTable));

                            // The RevCp GUID row sits inside the Laboratory-level block, together
                            // with the table.
                            rc.Add(ParameterInformation.CreateString(rvCpResponse.GUID.ToString(), null, Resources.GUID, Guid.Empty, "CpGUID", false, null, null, ParameterInformationExportMode.WebOnly));
                            }
                    }
                }
                else
                {
                // The RevCp decoder reported an exception. No values are listed and RevCpCalId is
                // unchanged.
                rc.Add(ParameterInformation.CreateString(string.Empty, null, Resources.ErrorReading, Guid.Empty, "ErrorReading", false, null, null, ParameterInformationExportMode.WebOnly));
                }
            }
            else
            {
                // This is the branch taken when getBucket has no RevCp record.
                rc.Add(ParameterInformation.CreateString(String.Empty, null, Resources.NotApplied, Guid.Empty, "NotApplied", false, null, null, ParameterInformationExportMode.WebOnly));
            }



            // Closes the Calibrations collection for every user level.
            rc.Add(ParameterInformation.CreateCollectionEnd(DataExportSchema.InstrumentConfiguration.Calibrations));

            // The returned list is the same ParameterInformationList built above. Its entries are
            // in the order they were added, which export relies on to match collection starts with
            // their ends.
            return rc;
        }
    }
}
