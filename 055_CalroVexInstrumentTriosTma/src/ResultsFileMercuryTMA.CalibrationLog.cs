/*
 * Turns the calibration records read back from a Mercury TMA instrument into an ordered list of
 * export rows for a results file. GetCalibrationLog searches the supplied record list for six
 * calibration kinds in a fixed order: probe, oscillatory compliance, phase, stage motor, CTE and
 * force. It decodes each record it finds into that kind's response type and appends one section of
 * rows per kind. Each kind runs in its own try block, so a missing, undecodable or failing record
 * only puts a NotApplied or ErrorReading row in that section, and the later sections still run.
 * After the six kinds, GetSpecificCalibrationLog can add more rows, and then the list closes the
 * Calibrations collection opened at its start.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.Common.General;
using CalroVex.Common.RenmeDor;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using static CalroVex.Utils.MainApp;
using CalroVex.InstrumentMercuryTypesTma;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.Common.DataExportSchema;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Utils;
using CalroVex.InstrumentTriosTma.CalibrationSummaryTma;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.OscillatoryComplianceCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.StageMotorCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal;

namespace CalroVex.InstrumentTriosTma
{
    /// <summary>
    /// Defines the <see cref="ResultsFileMercuryTMA" />
    /// </summary>
    public partial class ResultsFileMercuryTMA : ResultsFileMercury
    {
        #region Public Methods

        /// <summary>
        /// The GetCalibrationLog
        /// </summary>
        /// <param name="getBucket">The getBucket<see cref="List{MercuryGetRecord}"/></param>
        /// <param name="exportModes">The exportModes<see cref="ParameterInformationExportMode"/></param>
        /// <returns>The <see cref="IEnumerable{ParameterInformation}"/></returns>
        public override IEnumerable<CalroVex.Utils.ParameterInformation> GetCalibrationLog(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            // The list opens with the probe calibration section header and the start of the
            // Calibrations collection. Every later row is added inside that collection, and the
            // final CreateCollectionEnd closes it, so the opening and closing calls must stay
            // paired. The exportModes value goes to the list and is used nowhere else here.
            var retval = new ParameterInformationList(exportModes, ParameterInformation.CreateSection(CalroVex.ThermalResources.Properties.Resources.ProbeCalibration, optionName: "ProbeCalibration"),
                                                      ParameterInformation.CreateCollectionStart(CalroVex.Common.DataExportSchema.InstrumentConfiguration.Calibrations));
            // Each calibration kind is wrapped in its own try with a bare catch. Any exception in
            // this block ends the section with one ErrorReading row, even one thrown after some
            // rows were added, and those earlier rows stay in the list.
            try
            {
                // The response object starts empty and FromBinary fills it in place below. Its
                // GUID, time and values are read only after the decode reports no error.
                var cmd = new TmaCmdGetProbeCalResponse();
                // Only the first record whose Substatus equals the GetProbeCal command ID is used,
                // and later records with the same ID are ignored. If getBucket itself is null this
                // call throws, and the catch turns that into ErrorReading.
                var recordData = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandID.GetProbeCal);
                if (recordData != null)
                {
                    Exception ex;
                    // The first four entries of the record data are skipped and the rest is
                    // decoded against the instrument protocol version. For example, a record of 20
                    // entries hands entries 4 to 19, 16 in all, to the decoder. With fewer than
                    // four entries GetRange throws, which the catch reports as ErrorReading, while
                    // decode failures come back through ex instead of being thrown.
                    InstrumentItemBase.FromBinary(cmd, recordData.Data.GetRange(4, recordData.Data.Count() - 4), InstrumentProtocolVersion, out ex);
                    // A non-null ex means the payload could not be decoded. That case goes to the
                    // ErrorReading row in the else branch, not to the catch.
                    if (ex == null)
                    {
                        // An empty GUID in a response that decoded without error counts as no
                        // calibration applied. It gives the same NotApplied row as a missing
                        // record.
                        if (cmd.GUID == Guid.Empty)
                        {
                            // The NotApplied row has an empty value, no Calibration schema field
                            // and the localized NotApplied text as its label.
                            retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, optionName: "NotApplied"));
                        }
                        else
                        {
                            // Each applied calibration becomes one collection element. It begins
                            // with a name row exported in NameOnly mode, so the localized
                            // calibration title labels the element.
                            retval.Add(ParameterInformation.CreateCollectionElementStart());
                            retval.Add(ParameterInformation.CreateString(CalroVex.ThermalResources.Properties.Resources.ProbeCalibration, Calibration.Name, optionName: null, mode_p: ParameterInformationExportMode.NameOnly));
                            // The raw DateTime is stored as the value, while the display text is
                            // formatted with the current culture, so the shown date follows the
                            // user's regional settings.
                            retval.Add(ParameterInformation.CreateDateTime(cmd.TimeApplied, Calibration.Timestamp, CalroVex.ThermalResources.Properties.Resources.DateApplied, cmd.TimeApplied.ToString(CultureInfo.CurrentCulture), optionName: "TMAProbeCalibrationTime"));
                            string probeType;
                            // The numeric probe type from the response is cast to ProbeTypeEnum
                            // and mapped to a localized name. Any number outside the listed
                            // members falls to the default and is shown the same as None.
                            switch ((ProbeTypeEnum)cmd.ProbeType)
                            {
                                case ProbeTypeEnum.None: { probeType = CalroVex.ThermalResources.Properties.Resources.None; break; }
                                case ProbeTypeEnum.Expansion: { probeType = CalroVex.ThermalResources.Properties.Resources.Expansion; break; }
                                case ProbeTypeEnum.Penetration: { probeType = CalroVex.ThermalResources.Properties.Resources.Penetration; break; }
                                case ProbeTypeEnum.Macroexpansion: { probeType = CalroVex.ThermalResources.Properties.Resources.Macroexpansion; break; }
                                case ProbeTypeEnum.Hemispherical: { probeType = CalroVex.ThermalResources.Properties.Resources.Hemispherical; break; }
                                case ProbeTypeEnum.Flexural: { probeType = CalroVex.ThermalResources.Properties.Resources.Flexural; break; }
                                case ProbeTypeEnum.Volumetric: { probeType = CalroVex.ThermalResources.Properties.Resources.Volumetric; break; }
                                case ProbeTypeEnum.FilmORFiber: { probeType = CalroVex.ThermalResources.Properties.Resources.FilmORFiber; break; }
                                default: { probeType = CalroVex.ThermalResources.Properties.Resources.None; break; }
                            }

                            retval.Add(ParameterInformation.CreateString(probeType, Calibration.ProbeType, CalroVex.ThermalResources.Properties.Resources.ProbeType, optionName: "ProbeType"));

                            retval.Add(ParameterInformation.CreateDouble(cmd.ProbeCompliance, Calibration.ProbeCompliance, CalroVex.ThermalResources.Properties.Resources.ProbeCompliance, cmd.ProbeCompliance.ToString(CultureInfo.CurrentCulture), optionName: "ProbeCompliance"));

                            // The three regression coefficients use the N3 format, unlike the
                            // other doubles in this method. A value of 1234.5678 shows as
                            // 1,234.568 under an en-US culture, with group separators and three
                            // decimals, while the stored value keeps full precision.
                            retval.Add(ParameterInformation.CreateDouble(cmd.Coeff1, Calibration.RegressionCoefficient1, CalroVex.ThermalResources.Properties.Resources.RegressionCoefficient1, cmd.Coeff1.ToString("N3", CultureInfo.CurrentCulture), optionName: "Coeff1"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.Coeff2, Calibration.RegressionCoefficient2, CalroVex.ThermalResources.Properties.Resources.RegressionCoefficient2, cmd.Coeff2.ToString("N3", CultureInfo.CurrentCulture), optionName: "Coeff2"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.Coeff3, Calibration.RegressionCoefficient3, CalroVex.ThermalResources.Properties.Resources.RegressionCoefficient3, cmd.Coeff3.ToString("N3", CultureInfo.CurrentCulture), optionName: "Coeff3"));
                        }
                    }
                    else
                    {
                        // Reached when FromBinary reported an error through ex. No element is
                        // started, so this section holds only this row.
                        retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, optionName: "ErrorReading"));
                    }
                }
                else
                {
                    // No GetProbeCal record in the bucket means the probe calibration was not read
                    // back, so the section shows NotApplied.
                    retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, optionName: "NotApplied"));
                }
            }
            catch
            {
                // Catches any exception from the lookup, the slicing, the decode or the row
                // creation above.
                retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, optionName: "ErrorReading"));
            }
			
			// A failure in the probe block above does not stop this one, because each section runs
			// in its own try.
			try
            {
                // Unlike the probe block, whose header comes from the list constructor, this block
                // and the four after it add their own section header as the first step inside the
                // try. The title therefore appears even when the section ends as NotApplied or
                // ErrorReading.
                retval.Add(ParameterInformation.CreateSection(CalroVex.ThermalResources.Properties.Resources.OscillatoryComplianceCal, optionName: "OscillatoryComplianceCalibration"));
                var cmd = new TMACmdGetOscillatoryCalResponse();
                // The oscillatory compliance response is looked up by the GetOCalMount command ID
                // and decoded with the same four-entry skip.
                var recordData = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandID.GetOCalMount);
				if (recordData != null)
                {
                    Exception ex;
                    InstrumentItemBase.FromBinary(cmd, recordData.Data.GetRange(4, recordData.Data.Count() - 4), InstrumentProtocolVersion, out ex);
                    if (ex == null)
                    {
                        if (cmd.GUID == Guid.Empty)
                        {
                            retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, optionName: "NotApplied"));
                        }
                        else
                        {
                            // The element holds a name row, the applied date and three
                            // coefficients. Its option names use an OCal prefix, so they don't
                            // clash with the phase calibration rows that follow.
                            retval.Add(ParameterInformation.CreateCollectionElementStart());
                            retval.Add(ParameterInformation.CreateString(CalroVex.ThermalResources.Properties.Resources.OscillatoryComplianceCal, Calibration.Name, optionName: null, mode_p: ParameterInformationExportMode.NameOnly));
                            retval.Add(ParameterInformation.CreateDateTime(cmd.TimeApplied, Calibration.Timestamp, CalroVex.ThermalResources.Properties.Resources.DateApplied, cmd.TimeApplied.ToString(CultureInfo.CurrentCulture), optionName: "TmaOscillatoryComplianceCalTime"));
                            // These coefficients use the current culture's default number format,
                            // not the fixed three decimals used for the probe coefficients.
                            retval.Add(ParameterInformation.CreateDouble(cmd.CalCoeff1, Calibration.Coefficient1, CalroVex.ThermalResources.Properties.Resources.CalibrationCoeff1, cmd.CalCoeff1.ToString(CultureInfo.CurrentCulture), optionName: "OCalCoeff1"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.CalCoeff2, Calibration.Coefficient2, CalroVex.ThermalResources.Properties.Resources.CalibrationCoeff2, cmd.CalCoeff2.ToString(CultureInfo.CurrentCulture), optionName: "OCalCoeff2"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.CalCoeff3, Calibration.Coefficient3, CalroVex.ThermalResources.Properties.Resources.CalibrationCoeff3, cmd.CalCoeff3.ToString(CultureInfo.CurrentCulture), optionName: "OCalCoeff3"));

                        }
                    }
                    else
                    {
                        retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, optionName: "ErrorReading"));
                    }
                }
                else
                {
                    retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, optionName: "NotApplied"));
                }
            }
            catch
            {
                retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, optionName: "ErrorReading"));
            }
			
			// Phase calibration repeats the same lookup, decode and GUID checks, keyed on
			// GetPhaseCal. Its three coefficients get their own PCal option names.
			try
            {
                retval.Add(ParameterInformation.CreateSection(CalroVex.ThermalResources.Properties.Resources.PhaseCalibration, optionName: "PhaseCalibration"));
                var cmd = new TMACmdGetPhaseCalResponse();
                var recordData = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandID.GetPhaseCal);
                if (recordData != null)
                {
                    Exception ex;
                    InstrumentItemBase.FromBinary(cmd, recordData.Data.GetRange(4, recordData.Data.Count() - 4), InstrumentProtocolVersion, out ex);
                    if (ex == null)
                    {
                        if (cmd.GUID == Guid.Empty)
                        {
                            retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, optionName: "NotApplied"));
                        }
                        else
                        {
                            retval.Add(ParameterInformation.CreateCollectionElementStart());
                            retval.Add(ParameterInformation.CreateString(CalroVex.ThermalResources.Properties.Resources.PhaseCalibration, Calibration.Name, optionName: null, mode_p: ParameterInformationExportMode.NameOnly));
                            retval.Add(ParameterInformation.CreateDateTime(cmd.TimeApplied, Calibration.Timestamp, CalroVex.ThermalResources.Properties.Resources.DateApplied, cmd.TimeApplied.ToString(CultureInfo.CurrentCulture), optionName: "TmaPhaseCalTime"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.CalCoeff1, Calibration.Coefficient1, CalroVex.ThermalResources.Properties.Resources.CalibrationCoeff1, cmd.CalCoeff1.ToString(CultureInfo.CurrentCulture), optionName: "PCalCoeff1"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.CalCoeff2, Calibration.Coefficient2, CalroVex.ThermalResources.Properties.Resources.CalibrationCoeff2, cmd.CalCoeff2.ToString(CultureInfo.CurrentCulture), optionName: "PCalCoeff2"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.CalCoeff3, Calibration.Coefficient3, CalroVex.ThermalResources.Properties.Resources.CalibrationCoeff3, cmd.CalCoeff3.ToString(CultureInfo.CurrentCulture), optionName: "PCalCoeff3"));
                        }
                    }
                    else
                    {
                        retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, optionName: "ErrorReading"));
                    }
                }
                else
                {
                    retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, optionName: "NotApplied"));
                }
            }
            catch
            {
                retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, optionName: "ErrorReading"));
            }
			
			// Stage motor calibration follows the same steps, keyed on GetStageMotorCal. Its
			// header uses the ShuttleMotorCalibration option name, while the displayed title comes
			// from the StageMotorCal resource.
			try
            {
                retval.Add(ParameterInformation.CreateSection(CalroVex.ThermalResources.Properties.Resources.StageMotorCal, optionName: "ShuttleMotorCalibration"));
                var cmd = new TmaCmdGetStageMotorCalResponse();
                var recordData = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandID.GetStageMotorCal);
                if (recordData != null)
                {
                    Exception ex;
                    InstrumentItemBase.FromBinary(cmd, recordData.Data.GetRange(4, recordData.Data.Count() - 4), InstrumentProtocolVersion, out ex);
                    if (ex == null)
                    {
                        if (cmd.GUID == Guid.Empty)
                        {
                            retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, optionName: "NotApplied"));
                        }
                        else
                        {
                            retval.Add(ParameterInformation.CreateCollectionElementStart());
                            retval.Add(ParameterInformation.CreateString(CalroVex.ThermalResources.Properties.Resources.StageMotorCal, Calibration.Name, optionName: null, mode_p: ParameterInformationExportMode.NameOnly));
                            retval.Add(ParameterInformation.CreateDateTime(cmd.TimeApplied, Calibration.Timestamp, CalroVex.ThermalResources.Properties.Resources.DateApplied, cmd.TimeApplied.ToString(CultureInfo.CurrentCulture), optionName: "TmaStageMotorCalTime"));
                            // Slope, offset, three lengths and a scale factor are exported in that
                            // order. Each is a raw double with display text formatted in the
                            // current culture.
                            retval.Add(ParameterInformation.CreateDouble(cmd.Slope, Calibration.Slope, CalroVex.ThermalResources.Properties.Resources.Slope, cmd.Slope.ToString(CultureInfo.CurrentCulture), optionName: "StageSlope"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.Offset, Calibration.Offset, CalroVex.ThermalResources.Properties.Resources.Offset, cmd.Offset.ToString(CultureInfo.CurrentCulture), optionName: "StageOffset"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.Length1, Calibration.Length1, CalroVex.ThermalResources.Properties.Resources.Length1, cmd.Length1.ToString(CultureInfo.CurrentCulture), optionName: "StageLength1"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.Length2, Calibration.Length2, CalroVex.ThermalResources.Properties.Resources.Length2, cmd.Length2.ToString(CultureInfo.CurrentCulture), optionName: "StageLength2"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.Length3, Calibration.Length3, CalroVex.ThermalResources.Properties.Resources.Length3, cmd.Length3.ToString(CultureInfo.CurrentCulture), optionName: "StageLength3"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.ScaleFactor, Calibration.ScaleFactor, CalroVex.ThermalResources.Properties.Resources.ScaleFactor, cmd.ScaleFactor.ToString(CultureInfo.CurrentCulture), optionName: "StageScaleFactor"));

                        }
                    }
                    else
                    {
                        retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, optionName: "ErrorReading"));
                    }
                }
                else
                {
                    retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, optionName: "NotApplied"));
                }
            }
            catch
            {
                retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, optionName: "ErrorReading"));
            }
			
			// CTE calibration draws on two sources. One is the decoded instrument response; the
			// other is the CTE entry, if any, among the test object's applied calibrations, which
			// supplies the description, gas type, probe type, source files and a fallback date.
			try
            {
                retval.Add(ParameterInformation.CreateSection(CalroVex.ThermalResources.Properties.Resources.CTECalibration, optionName: "CTECalibration"));
                var cmd = new TmaCmdGetCTECalConstantResponse();
                // Picks the first applied calibration whose instrument response reports the CTE
                // calibration type and casts it to ITmaCalData; calTmp is null when none matches.
                // If an entry's InstrumentResponse is not an IMercuryCalibration, or the match is
                // not an ITmaCalData, the cast throws and the section ends with ErrorReading. This
                // lookup runs even when the bucket holds no CTE record.
                var calTmp = (ITmaCalData)TestObject.AppliedCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CTE);
                // The CTE instrument record is found by the GetCTECalConstants command ID and
                // decoded the same way as the other sections.
                var recordData = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandID.GetCTECalConstants);
                if (recordData != null)
                {
                    Exception ex;
                    InstrumentItemBase.FromBinary(cmd, recordData.Data.GetRange(4, recordData.Data.Count() - 4), InstrumentProtocolVersion, out ex);
                    if (ex == null)
                    {
                        if (cmd.GUID == Guid.Empty)
                        {
                            retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, optionName: "NotApplied"));
                        }
                        else
                        {
                            retval.Add(ParameterInformation.CreateCollectionElementStart());
                            retval.Add(ParameterInformation.CreateString(CalroVex.ThermalResources.Properties.Resources.CTECalibration, Calibration.Name, optionName: null, mode_p: ParameterInformationExportMode.NameOnly));
                            // The instrument's own applied time takes priority, but
                            // DateTime.MinValue counts as unset, and then the date comes from the
                            // applied calibration entry. When the time is unset and no entry was
                            // found, the element has no date row at all.
                            if (cmd.TimeApplied != DateTime.MinValue)
                                retval.Add(ParameterInformation.CreateDateTime(cmd.TimeApplied, Calibration.Timestamp, CalroVex.ThermalResources.Properties.Resources.DateApplied, cmd.TimeApplied.ToString(CultureInfo.CurrentCulture), optionName: "TmaCTECalDate"));
                            else if (calTmp != null)
                                retval.Add(ParameterInformation.CreateDateTime(calTmp.Date, Calibration.Timestamp, CalroVex.ThermalResources.Properties.Resources.DateApplied, calTmp.Date.ToString(CultureInfo.CurrentCulture), optionName: "TmaCTECalDate"));
                            // Description, gas type, probe type and source file rows appear only
                            // when a matching applied calibration entry exists. The probe type
                            // here comes from that entry through GetProbeTypeLocalizedString, not
                            // from the switch in the probe block.
                            if (calTmp != null)
                            {
                                retval.Add(ParameterInformation.CreateString(calTmp.Description, Calibration.Description, CalroVex.ThermalResources.Properties.Resources.Description, optionName: "TmaCTECalDescription"));
                                retval.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(calTmp.GasType), Calibration.GasType, CalroVex.ThermalResources.Properties.Resources.GasType, optionName: "TmaCTECalGasType"));
                                retval.Add(ParameterInformation.CreateString(GetProbeTypeLocalizedString(calTmp.ProbeType), Calibration.ProbeType, CalroVex.ThermalResources.Properties.Resources.ProbeType, optionName: "TmaCTECalProbeType"));
                                // The counter makes each source file row's option name unique.
                                // With two files the rows are keyed TmaCTECalFilePaths1 and
                                // TmaCTECalFilePaths2, and with no files no row is added.
                                int i = 0;
                                foreach (var item in calTmp.SourceFiles) { i++; retval.Add(ParameterInformation.CreateString(item.AbsoluteFilePath, null, CalroVex.ThermalResources.Properties.Resources.SourceFiles, optionName: "TmaCTECalFilePaths" + i.ToString())); }
                            }
                            // The CTE constant row is left out when the procedure's test type is
                            // CTEFEP and shown for every other test type.
                            if (ProcedurePreamble.Test_TestType != MercuryProcedureType.CTEFEP)
                                retval.Add(ParameterInformation.CreateDouble(cmd.CTEConstant, Calibration.CTEConstant, CalroVex.ThermalResources.Properties.Resources.CTEConstant, cmd.CTEConstant.ToString(CultureInfo.CurrentCulture), optionName: "CTEConstant"));
                            // The GUID row depends on the enum order of UserLevels. It is added
                            // for Service and any level with a lower value, and hidden for higher
                            // ones.
                            if (App.UserLevel <= UserLevels.Service)
                                retval.Add(ParameterInformation.CreateString(cmd.GUID.ToString(), null, CalroVex.ThermalResources.Properties.Resources.GUID, optionName: "GUID"));
                        }
                    }
                    else
                    {
                        retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, optionName: "ErrorReading"));
                    }
                }
                else
                {
                    retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, optionName: "NotApplied"));
                }
            }
            catch
            {
                retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, optionName: "ErrorReading"));
            }
			
            // Force calibration is the last fixed section and exports the most values, keyed on
            // GetForceCal with the same lookup, decode and GUID checks.
            try
            {
                retval.Add(ParameterInformation.CreateSection(CalroVex.ThermalResources.Properties.Resources.ForceCalibration, optionName: "ForceCalibration"));

                var cmd = new TMAFEPGetForceCalResponse();
                var recordData = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandID.GetForceCal);
                if (recordData != null)
                {
                    Exception ex;
                    InstrumentItemBase.FromBinary(cmd, recordData.Data.GetRange(4, recordData.Data.Count() - 4), InstrumentProtocolVersion, out ex);
                    if (ex == null)
                    {
                        if (cmd.GUID == Guid.Empty)
                        {
                            retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, optionName: "NotApplied"));
                        }
                        else
                        {
                            retval.Add(ParameterInformation.CreateCollectionElementStart());
                            retval.Add(ParameterInformation.CreateString(CalroVex.ThermalResources.Properties.Resources.ForceCalibration, Calibration.Name, optionName: null, mode_p: ParameterInformationExportMode.NameOnly));

                            retval.Add(ParameterInformation.CreateDateTime(cmd.TimeApplied, Calibration.Timestamp, CalroVex.ThermalResources.Properties.Resources.DateApplied, cmd.TimeApplied.ToString(CultureInfo.CurrentCulture), optionName: "TmaForceCalTime"));

                            // The three weights go through CreateSingle, while all the force
                            // values and coefficients after them go through CreateDouble.
                            retval.Add(ParameterInformation.CreateSingle(cmd.Weight1, Calibration.Weight1, CalroVex.ThermalResources.Properties.Resources.Weight1, cmd.Weight1.ToString(CultureInfo.CurrentCulture), optionName: "ForceWeight1"));
                            retval.Add(ParameterInformation.CreateSingle(cmd.Weight2, Calibration.Weight2, CalroVex.ThermalResources.Properties.Resources.Weight2, cmd.Weight2.ToString(CultureInfo.CurrentCulture), optionName: "ForceWeight2"));
                            retval.Add(ParameterInformation.CreateSingle(cmd.Weight3, Calibration.Weight3, CalroVex.ThermalResources.Properties.Resources.Weight3, cmd.Weight3.ToString(CultureInfo.CurrentCulture), optionName: "ForceWeight3"));

                            retval.Add(ParameterInformation.CreateDouble(cmd.Force1, Calibration.Force1, CalroVex.ThermalResources.Properties.Resources.Force1, cmd.Force1.ToString(CultureInfo.CurrentCulture), optionName: "ForceForce1"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.Force2, Calibration.Force2, CalroVex.ThermalResources.Properties.Resources.Force2, optionName: "ForceForce2"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.Force3, Calibration.Force3, CalroVex.ThermalResources.Properties.Resources.Force3, cmd.Force3.ToString(CultureInfo.CurrentCulture), optionName: "ForceForce3"));

                            // A1 to A3, the low and high slopes, the low and high offsets, and the
                            // auto cell constant follow in that order. Their option names copy the
                            // response member names with a Force prefix, such as ForceoffseteLow
                            // from offseteLow.
                            retval.Add(ParameterInformation.CreateDouble(cmd.A1, Calibration.A1, CalroVex.ThermalResources.Properties.Resources.A1, cmd.A1.ToString(CultureInfo.CurrentCulture), optionName: "ForceA1"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.A2, Calibration.A2, CalroVex.ThermalResources.Properties.Resources.A2, cmd.A2.ToString(CultureInfo.CurrentCulture), optionName: "ForceA2"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.A3, Calibration.A3, CalroVex.ThermalResources.Properties.Resources.A3, cmd.A3.ToString(CultureInfo.CurrentCulture), optionName: "ForceA3"));

                            retval.Add(ParameterInformation.CreateDouble(cmd.slopeLow, Calibration.SlopeLow, CalroVex.ThermalResources.Properties.Resources.SlopeLow, cmd.slopeLow.ToString(CultureInfo.CurrentCulture), optionName: "ForceslopeLow"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.slopeHigh, Calibration.SlopeHigh, CalroVex.ThermalResources.Properties.Resources.SlopeHigh, cmd.slopeHigh.ToString(CultureInfo.CurrentCulture), optionName: "ForceslopeHigh"));

                            retval.Add(ParameterInformation.CreateDouble(cmd.offseteLow, Calibration.OffsetLow, CalroVex.ThermalResources.Properties.Resources.OffsetLow, cmd.offseteLow.ToString(CultureInfo.CurrentCulture), optionName: "ForceoffseteLow"));
                            retval.Add(ParameterInformation.CreateDouble(cmd.offsetHigh, Calibration.OffsetHigh, CalroVex.ThermalResources.Properties.Resources.OffsetHigh, cmd.offsetHigh.ToString(CultureInfo.CurrentCulture), optionName: "ForceoffsetHigh"));

                            retval.Add(ParameterInformation.CreateDouble(cmd.autoCellConstant, Calibration.AutoCellConstant, CalroVex.ThermalResources.Properties.Resources.AutoCellConstant, cmd.autoCellConstant.ToString(CultureInfo.CurrentCulture), optionName: "ForceautoCellConstant"));
                        }
                    }
                    else
                    {
                        retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, optionName: "ErrorReading"));
                    }
                }
                else
                {
                    retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.NotApplied, optionName: "NotApplied"));
                }
            }
            catch
            {
                retval.Add(ParameterInformation.CreateString(string.Empty, null, CalroVex.ThermalResources.Properties.Resources.ErrorReading, optionName: "ErrorReading"));
            }

            // Called outside any try, after all six fixed sections and before the collection is
            // closed, so it can add more rows inside the Calibrations collection. If it throws,
            // this method exits without closing the collection or returning the list.
            GetSpecificCalibrationLog(retval, getBucket);

            // Closes the Calibrations collection opened in the constructor call, so it must stay
            // the last row added.
            retval.Add(ParameterInformation.CreateCollectionEnd(CalroVex.Common.DataExportSchema.InstrumentConfiguration.Calibrations));
            // The list is returned as an IEnumerable of ParameterInformation, with its rows in the
            // order they were added above.
            return retval;
        }

        #endregion
    }
}
