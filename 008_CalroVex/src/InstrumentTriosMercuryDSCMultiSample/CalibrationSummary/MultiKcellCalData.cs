/*
 * Builds and keeps a multi-sample cell-constant (Kcell) calibration for sample locations A, B and
 * C. Rows of per-standard measurements are averaged into a
 * DSCCmdGetMultiCellConstantCalibrationResponse, and that response can be turned back into a
 * single display row. The analysis constructor reads the rows from the results file metadata,
 * decides which rows apply, subscribes to their changes and fills the response. After that, every
 * ApplyKCell toggle on a row runs FileOnPropertyChanged, which narrows the applied rows to one
 * standard and recomputes the averages from the HF4Sec measured values. The rows, the selected
 * standard and the response are shared by these steps, and CopyFrom, FastWriteContent and
 * FastReadContent copy or persist the rows and the selected standard together with the base
 * calibration data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonTestService;
using CalroVex.ThermalResources.Properties;
using CalroVex.ThermalCommon;
using MercuryHeatFlowType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationSummary
{
    /// <summary>
    /// Adds the input rows, the selected standard and the applied flag to the base calibration
    /// data. Every constructor, CopyFrom and FastReadContent set IsMultiSample to true.
    /// </summary>
    public class MultiKcellCalData : DscCalData, IMultiKcellCalData
    {
        /// <summary>
        /// used for analysis and creating an instrument response
        /// </summary>
        public MultiKcellCalData(IDSCInstrument instrumentService, ITestService testService, IResultsFile analysisFile)
            : base(instrumentService, testService, analysisFile, CalibrationTypes.Kcell)
        {
            // This is set before anything reads it, so the Dependencies entry built below always
            // resolves to ZerosFullCell rather than ZerosReversing.
            SelectedHeatFlowType = MercuryHeatFlowType.HF4Sec;

            #region Gather The Inputs

            // These are the scalar values of the results file. The only thing read from them is
            // the zero calibration id used when Dependencies is built.
            var analysisData = analysisFile.ScalarPool.MainBucket;
            // The rows come from the TempCalRows entry of the extended metadata, and an entry of
            // another type makes the as cast yield null. The code below needs a non-null list with
            // at least one row, because it counts the rows and reads the first row's Standard.
            KCellInputAnalysis = ((Dictionary<string, object>)analysisFile.MetadataEx)["TempCalRows"] as List<MultiTempCalKCellAnalysis>;

            // A single row keeps its ApplyKCell flag as given. With several rows the choice is
            // narrowed to one standard: Indium wins if any row uses it, otherwise the standard of
            // the first row is used.
            if (KCellInputAnalysis.Count > 1)
            {
                // Only the non-Indium rows are cleared here. Indium rows keep whatever ApplyKCell
                // value they arrived with.
                if (KCellInputAnalysis.Any(x => x.Standard.Standard == DefaultStandardsEnum.Indium))
                {
                    foreach (var inputAnalysis in KCellInputAnalysis)
                    {
                        if (inputAnalysis.Standard.Standard != DefaultStandardsEnum.Indium)
                        {
                            inputAnalysis.ApplyKCell = false;
                        }
                    }
                }
                else
                {
                    foreach (var inputAnalysis in KCellInputAnalysis)
                    {
                        // Rows are matched by UserName, not by the standard enum. Example: rows
                        // named Tin, Zinc, Tin leave the first and third rows applied and clear
                        // the second.
                        inputAnalysis.ApplyKCell = inputAnalysis.Standard.UserName == KCellInputAnalysis.First().Standard.UserName;
                    }
                }
            }

            // The response is created before any averaging runs.
            // FillResponseWithAverageAppliedMulti casts InstrumentResponse to this type and
            // returns null without doing anything if the cast fails.
            InstrumentResponse = new DSCCmdGetMultiCellConstantCalibrationResponse();

            // Averaging is gated on KcellAppliedChecked, so the flag must be raised here, before
            // HookUpPropertyChangeForAnalysis triggers the first fill.
            if (KCellInputAnalysis.Any(x => x.ApplyKCell ))
            {
                KcellAppliedChecked = true;
            }

            // The selected standard starts as the first row's standard, whether or not that row is
            // applied. FileOnPropertyChanged replaces it when a row is checked.
            SelectedStandard = KCellInputAnalysis.FirstOrDefault().Standard;

            // Every row is subscribed to FileOnPropertyChanged, so later ApplyKCell toggles
            // recompute the response.
            HookUpPropertyChangeForAnalysis();

            // fill up the response with the selected standards
            FillResponseWithAverageApplied();

            // Records the zero calibration this result depends on, using the id stored under
            // TZereoCalId. new Guid throws if that text is null or not in a GUID format.
            Dependencies = new Dictionary<CalibrationTypes, Guid>
		{
            {
                SelectedHeatFlowType == MercuryHeatFlowType.HF1Sec
                    ? CalibrationTypes.ZerosReversing
                    : CalibrationTypes.ZerosFullCell,
                new Guid(analysisData[ThermalScalarIds.TZereoCalId].GetString())
            }
            };

            // The response GUID reuses the file's procedureGUID when it parses. A missing key, or
            // text that TryParse rejects, leaves Guid.Empty, and a fresh GUID is generated
            // instead.
            var fileGuid = Guid.Empty;
            if (analysisFile.Metadata.ContainsKey("procedureGUID"))
            {
                Guid.TryParse(analysisFile.Metadata["procedureGUID"], out fileGuid);
            }

            if (InstrumentResponse != null)
            {
                InstrumentResponse.GUID = fileGuid != Guid.Empty
                    ? fileGuid
                    : Guid.NewGuid();
            }

            IsMultiSample = true;
            #endregion
        }

        /// <summary>
        /// Creates the object with only the services and no rows, so KCellInputAnalysis stays null
        /// until a list is assigned, copied or read.
        /// </summary>
        public MultiKcellCalData(IDSCInstrument instrumentService, ITestService testService)
            : base(instrumentService, testService)
        {
            IsMultiSample = true;
        }

        /// <summary>
        /// used for reading in the persisted data and showing the results in teh edit control
        /// </summary>
        /// <param name="triosInstrument"></param>
        /// <param name="instrumentResponse"></param>
        public MultiKcellCalData(TriosMercuryDSCMultiSampleInstrument triosInstrument, IMercuryCalibrationBinaryReadableWritable instrumentResponse) 
            : base((IDSCInstrument)triosInstrument.TheMercuryInstrument, instrumentResponse)
        {
            // Rebuilds one display row from a clone of the persisted response. With no standards
            // list, the row's standard is derived from the stored melt temperatures with an
            // enthalpy of 1.
            KCellInputAnalysis = FillFromInstrumentResponseMulti(instrumentResponse);
            // A placeholder standard named Unknown, with zero temperature and zero enthalpy,
            // because this constructor has no standard to select.
            SelectedStandard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.NoStandard, Resources.Unknown, 0, 0);
            IsMultiSample = true;
        }

        /// <summary>
        /// Used by Clone, which then fills the new instance through CopyFrom.
        /// </summary>
        public MultiKcellCalData()
        {
            IsMultiSample = true;
        }

        private List<MultiTempCalKCellAnalysis> _kCellInputAnalysis;
        /// <summary>
        /// kcell max sets 
        /// </summary>
        public List<MultiTempCalKCellAnalysis> KCellInputAnalysis
        {
            get { return _kCellInputAnalysis; }
            set
            {
                // Replacing the list raises a change notification but does not subscribe the new
                // rows to FileOnPropertyChanged. Only the analysis constructor does that.
                _kCellInputAnalysis = value;
                RaisePropertyChanged(nameof(KCellInputAnalysis));
            }
        }

        private MercuryTemperatureKCellStandard _selectedStandard;

        /// <summary>
        /// FileOnPropertyChanged keeps the applied rows aligned with this standard, and averaging
        /// assigns it to the rebuilt row. The melt temperature written into the response comes from
        /// the first applied row instead.
        /// </summary>
        public MercuryTemperatureKCellStandard SelectedStandard
        {
            get { return _selectedStandard; }
            set
            {
                _selectedStandard = value;
                RaisePropertyChanged(nameof(SelectedStandard));
            }
        }
        
        private bool _kcellAppliedChecked;
        /// <summary>
        /// Gates FillResponseWithAverageApplied. Within this class it is only ever set to true, in
        /// the analysis constructor and when a row gets checked, so clearing every row leaves it
        /// true.
        /// </summary>
        public bool KcellAppliedChecked
        {
            get { return _kcellAppliedChecked; }
            set
            {
                _kcellAppliedChecked = value;
                RaisePropertyChanged(nameof(KcellAppliedChecked));
            }
        }

        /// <summary>
        /// This is the public entry point for recomputing. While KcellAppliedChecked is false it
        /// returns null and leaves the response untouched; otherwise it returns the result of
        /// FillResponseWithAverageAppliedMulti.
        /// </summary>
        public List<MultiTempCalKCellAnalysis> FillResponseWithAverageApplied()
        {
            if (!KcellAppliedChecked)
            {
                return null;
            }
            return FillResponseWithAverageAppliedMulti();
        }

        /// <summary>
        /// Must run after KCellInputAnalysis is set, since it iterates the list. It ends with a
        /// fill, so the response reflects the rows' initial flags.
        /// </summary>
        private void HookUpPropertyChangeForAnalysis()
        {
            foreach (var analysis in KCellInputAnalysis)
            {
                analysis.PropertyChanged += FileOnPropertyChanged;
            }
            FillResponseWithAverageApplied();
        }

        /// <summary>
        /// provides the average values of kcell in one place
        /// </summary>
        /// <returns></returns>
        private List<MultiTempCalKCellAnalysis> FillResponseWithAverageAppliedMulti()
        {
            var analysisResult = new List<MultiTempCalKCellAnalysis>();
            // The method has three distinct empty outcomes. No rows at all gives an empty list,
            // while no applied row, or a response of another type, gives null.
            if (KCellInputAnalysis == null)
            {
                return analysisResult;
            }

            // These are per-location running sums of Kcell values and onset slopes. Each count
            // includes only the measurements actually added, so a location with no usable value is
            // never divided.
            float tempKcellT4PA = 0, tempKcellOnsetT4PA = 0; //add up all temps then depivide by number of temps
            float tempKcellT4PB = 0, tempKcellOnsetT4PB = 0; //add up all temps then depivide by number of temps
            float tempKcellT4PC = 0, tempKcellOnsetT4PC = 0; //add up all temps then depivide by number of temps
            int countA = 0, countB = 0, countC = 0;
            // This is a deferred query, evaluated again by each Count() call and by the foreach
            // below.
            var SelectedKcellAnalys = KCellInputAnalysis.Where(x => x.ApplyKCell);
            if (SelectedKcellAnalys.Count() == 0) return null;
            // The first applied row's standard supplies the known melt temperature for every
            // location.
            var tempStandard = KCellInputAnalysis.FirstOrDefault(x => x.ApplyKCell).Standard;
            var response = InstrumentResponse as DSCCmdGetMultiCellConstantCalibrationResponse;
            var standards = new List<MercuryTemperatureKCellStandard>();

            if (SelectedKcellAnalys != null)
            {
                if (response == null)
                {
                    return null;
                }

                // Each location needs a point at index 0 to receive its average, so a zero point
                // is added wherever the list is empty. A location that ends up with no measurement
                // is cleared below, which also removes any points it held before.
                if (response.LocationAPoints.Count == 0)
                {
                    response.LocationAPoints.Add(new KCellPointX(0, 0, 0, 0, 0, 0, 0, 0, 0));
                }
                if (response.LocationBPoints.Count == 0)
                {
                    response.LocationBPoints.Add(new KCellPointX(0, 0, 0, 0, 0, 0, 0, 0, 0));
                }
                if (response.LocationCPoints.Count == 0)
                {
                    response.LocationCPoints.Add(new KCellPointX(0, 0, 0, 0, 0, 0, 0, 0, 0));
                }
                if (SelectedKcellAnalys.Count() != 0)
                {
                    foreach (var kCellInputAnalysis in SelectedKcellAnalys)
                    {
                        //for this function, we don't want to apply offsets so only use measured values
                        foreach (var kcellMeasured in kCellInputAnalysis.KCellMeasured[MercuryHeatFlowType.HF4Sec])
                        {
                            // NaN and zero measurements are skipped. This avoids a division by
                            // zero and keeps those values out of the count.
                            if (!float.IsNaN(kcellMeasured.Value.Float) && kcellMeasured.Value.Float != 0)
                            {

                                if (kcellMeasured.Key == SampleLocationEnum.A)
                                {
                                    countA++;
                                    // Kcell is the standard's enthalpy divided by the measured
                                    // value, averaged per location. Example: an enthalpy of 28.6
                                    // with measured values 26.0 and 28.6 at A gives 1.1 and 1.0,
                                    // so KcellT4P becomes 1.05.
                                    tempKcellT4PA += kCellInputAnalysis.Standard.UserEnthalpy / kcellMeasured.Value.Float;
                                    // The onset slope is read from the row's HF4Sec slopes for the
                                    // same location, so every applied row must have a slope entry
                                    // for each location where it has a usable measurement.
                                    tempKcellOnsetT4PA += kCellInputAnalysis.OnsetSlope[MercuryHeatFlowType.HF4Sec][kcellMeasured.Key].Float;
                                }

                                if (kcellMeasured.Key == SampleLocationEnum.B)
                                {
                                    countB++;
                                    tempKcellT4PB += kCellInputAnalysis.Standard.UserEnthalpy / kcellMeasured.Value.Float;
                                    tempKcellOnsetT4PB += kCellInputAnalysis.OnsetSlope[MercuryHeatFlowType.HF4Sec][kcellMeasured.Key].Float;
                                }

                                if (kcellMeasured.Key == SampleLocationEnum.C)
                                {
                                    countC++;
                                    tempKcellT4PC += kCellInputAnalysis.Standard.UserEnthalpy / kcellMeasured.Value.Float;
                                    tempKcellOnsetT4PC += kCellInputAnalysis.OnsetSlope[MercuryHeatFlowType.HF4Sec][kcellMeasured.Key].Float;
                                }
                            }
                        }
                    }
                    //assign the averages to instrument response
                    if (countA != 0)
                    {
                        // The sums become averages here. Only the T4P fields and their X copies
                        // are written; the T4 and T1 constants already in the point are left
                        // unchanged.
                        response.LocationAPoints[0].KcellT4P = tempKcellT4PA / countA;
                        response.LocationAPoints[0].OnsetSlopeT4P = tempKcellOnsetT4PA / countA;
                        response.LocationAPoints[0].KnownMeltTemp = tempStandard.UserTemperature;
                        // The X variants get the same values, so the HF2Sec and HF4Sec columns of
                        // the rebuilt row agree.
                        response.LocationAPoints[0].KcellT4PX = response.LocationAPoints[0].KcellT4P;
                        response.LocationAPoints[0].OnsetSlopeT4PX = response.LocationAPoints[0].OnsetSlopeT4P;
                    }
                    else
                    {
                        // With no usable measurement at A the location is emptied, and
                        // FillFromInstrumentResponseMulti later shows it as a NaN placeholder.
                        response.LocationAPoints.Clear();
                    }

                    if (countB != 0)
                    {
                        response.LocationBPoints[0].KcellT4P = tempKcellT4PB / countB;
                        response.LocationBPoints[0].OnsetSlopeT4P = tempKcellOnsetT4PB / countB;
                        response.LocationBPoints[0].KnownMeltTemp = tempStandard.UserTemperature;
                        response.LocationBPoints[0].KcellT4PX = response.LocationBPoints[0].KcellT4P;
                        response.LocationBPoints[0].OnsetSlopeT4PX = response.LocationBPoints[0].OnsetSlopeT4P;
                    }
                    else
                    {
                        response.LocationBPoints.Clear();
                    }
                    if (countC != 0)
                    {                      
                        response.LocationCPoints[0].KcellT4P = tempKcellT4PC / countC;
                        response.LocationCPoints[0].OnsetSlopeT4P = tempKcellOnsetT4PC / countC;
                        response.LocationCPoints[0].KnownMeltTemp = tempStandard.UserTemperature;
                        response.LocationCPoints[0].KcellT4PX = response.LocationCPoints[0].KcellT4P;
                        response.LocationCPoints[0].OnsetSlopeT4PX = response.LocationCPoints[0].OnsetSlopeT4P;
                    }
                    else
                    {
                        response.LocationCPoints.Clear();
                    }
                }
                InstrumentResponse = response;

                standards.Add(tempStandard);

                // The standards list always holds tempStandard at this point, so the rebuilt row's
                // HF4Sec value reads back as that enthalpy over the average, for example 28.6 /
                // 1.05 ≈ 27.24.
                var allKcellAnalyses = FillFromInstrumentResponseMulti(response, standards.Count == 0 ? null : standards);
                // The count is non-zero at this point, so the rebuilt row is always marked as
                // applied.
                allKcellAnalyses.First().ApplyKCell = SelectedKcellAnalys.Count() != 0;
                // The standard is replaced after the measured values were already computed with
                // tempStandard's enthalpy. Those values are not recomputed.
                allKcellAnalyses.First().Standard = SelectedStandard;
                analysisResult.AddRange(allKcellAnalyses);
            }

            return analysisResult;
        }

        private void AddResponseOnsetValue(ref DSCCmdGetMultiCellConstantCalibrationResponse response, MercuryHeatFlowType heatFlow, SampleLocationEnum samplePosition, float value)
        {
            // Adds a value to one location's onset slope at index 0. HF2Sec and HF4Sec share the
            // T4P field, HF16Sec goes to T4 and HF1Sec to T1. Any other heat flow or location
            // leaves the response unchanged, and the target list must already hold a point.
            switch (heatFlow)
            {
                case MercuryHeatFlowType.HF2Sec:
                case MercuryHeatFlowType.HF4Sec:
                    switch (samplePosition)
                    {
                        case SampleLocationEnum.A:
                            response.LocationAPoints[0].OnsetSlopeT4P += value;
                            break;

                        case SampleLocationEnum.B:
                            response.LocationBPoints[0].OnsetSlopeT4P += value;
                            break;

                        case SampleLocationEnum.C:
                            response.LocationCPoints[0].OnsetSlopeT4P += value;
                            break;
                    }
                    break;

                case MercuryHeatFlowType.HF16Sec:
                    switch (samplePosition)
                    {
                        case SampleLocationEnum.A:
                            response.LocationAPoints[0].OnsetSlopeT4 += value;
                            break;

                        case SampleLocationEnum.B:
                            response.LocationBPoints[0].OnsetSlopeT4 += value;
                            break;

                        case SampleLocationEnum.C:
                            response.LocationCPoints[0].OnsetSlopeT4 += value;
                            break;
                    }
                    break;

                case MercuryHeatFlowType.HF1Sec:
                    switch (samplePosition)
                    {
                        case SampleLocationEnum.A:
                            response.LocationAPoints[0].OnsetSlopeT1 += value;
                            break;

                        case SampleLocationEnum.B:
                            response.LocationBPoints[0].OnsetSlopeT1 += value;
                            break;

                        case SampleLocationEnum.C:
                            response.LocationCPoints[0].OnsetSlopeT1 += value;
                            break;
                    }
                    break;
            }
        }

        private void AddResponseValue(ref DSCCmdGetMultiCellConstantCalibrationResponse response, MercuryHeatFlowType heatFlow, SampleLocationEnum samplePosition, MercuryTemperatureKCellStandard standard, float value)
        {
            // Uses the same routing as AddResponseOnsetValue, but for the Kcell fields. NaN values
            // are ignored entirely, and the target location list must already hold a point at
            // index 0.
            if (!float.IsNaN(value))
            {
                switch (heatFlow)
                {
                    case MercuryHeatFlowType.HF2Sec:
                    case MercuryHeatFlowType.HF4Sec:
                        switch (samplePosition)
                        {
                            case SampleLocationEnum.A:
                                response.LocationAPoints[0].KcellT4P += value;
                                break;

                            case SampleLocationEnum.B:
                                response.LocationBPoints[0].KcellT4P += value;
                                break;

                            case SampleLocationEnum.C:
                                response.LocationCPoints[0].KcellT4P += value;
                                break;

                        }
                        break;

                    case MercuryHeatFlowType.HF16Sec:
                        switch (samplePosition)
                        {
                            case SampleLocationEnum.A:
                                response.LocationAPoints[0].KcellT4 += value;
                                break;

                            case SampleLocationEnum.B:
                                response.LocationBPoints[0].KcellT4 += value;
                                break;

                            case SampleLocationEnum.C:
                                response.LocationCPoints[0].KcellT4 += value;
                                break;
                        }
                        break;

                    case MercuryHeatFlowType.HF1Sec:
                        switch (samplePosition)
                        {
                            case SampleLocationEnum.A:
                                response.LocationAPoints[0].KcellT1 += value;
                                break;

                            case SampleLocationEnum.B:
                                response.LocationBPoints[0].KcellT1 += value;
                                break;

                            case SampleLocationEnum.C:
                                response.LocationCPoints[0].KcellT1 += value;
                                break;
                        }
                        break;
                }

                // This runs for any heat flow once the value is not NaN. It overwrites the known
                // melt temperature with the standard's temperature instead of accumulating it.
                switch (samplePosition)
                {
                    case SampleLocationEnum.A:
                        response.LocationAPoints[0].KnownMeltTemp = standard.UserTemperature;
                        break;

                    case SampleLocationEnum.B:
                        response.LocationBPoints[0].KnownMeltTemp = standard.UserTemperature;
                        break;

                    case SampleLocationEnum.C:
                        response.LocationCPoints[0].KnownMeltTemp = standard.UserTemperature;
                        break;
                }
            }
        }

        private void FileOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only ApplyKCell changes on MultiTempCalKCellAnalysis rows matter. The property name
            // is compared as a string, so it must match the row property exactly.
            if (!(sender is MultiTempCalKCellAnalysis temp))
            {
                return;
            }

            if (propertyChangedEventArgs.PropertyName == "ApplyKCell")
            {
                // Checking a row makes its standard the selected one. Unchecking a row leaves
                // SelectedStandard and KcellAppliedChecked as they were, but the rows are still
                // aligned below.
                if (temp.ApplyKCell)
                {
                    SelectedStandard = temp.Standard;
                    KcellAppliedChecked = true;
                }
                // Keeps the applied rows on one standard by clearing rows whose standard enum
                // differs. For Sulfanilamide, rows of that standard at a different UserTemperature
                // are also cleared, so only one temperature stays applied; for any other standard,
                // matching rows are left alone whatever their temperature.
                foreach (var item in KCellInputAnalysis)
                {
                    if (item.Standard.Standard == SelectedStandard.Standard)
                    {
                        if (SelectedStandard.Standard == DefaultStandardsEnum.Sulfanilamide)
                        {
                            foreach (var inputAnalyses in KCellInputAnalysis.Where(x => x.Standard.Standard == item.Standard.Standard).GroupBy(x => x.Standard.UserTemperature).Select(g => g.ToList()).ToList())
                            {
                                foreach (var multiTempCalKCellAnalysis in inputAnalyses)
                                {
                                    if (!multiTempCalKCellAnalysis.Standard.UserTemperature.Equals(SelectedStandard.UserTemperature) && multiTempCalKCellAnalysis.ApplyKCell)
                                    {
                                        multiTempCalKCellAnalysis.ApplyKCell = false;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Only flags that are currently set are written, so rows that are already
                        // cleared are not assigned again.
                        if (item.ApplyKCell)
                        {
                            item.ApplyKCell = false;
                        }
                    }
                }
                // Recomputes once, after all flags have been adjusted. While KcellAppliedChecked
                // is false this does nothing.
                FillResponseWithAverageApplied();
            }
        }

        private List<MultiTempCalKCellAnalysis> FillFromInstrumentResponseMulti(IMercuryCalibration instrumentResponse, List<MercuryTemperatureKCellStandard> standards = null)
        {
            // Works on a clone, so the placeholder points added below never reach the caller's
            // response. The argument must be ICloneable and must clone to a
            // DSCCmdGetMultiCellConstantCalibrationResponse, or the casts throw.
            var kcellResponse = (DSCCmdGetMultiCellConstantCalibrationResponse)((ICloneable)instrumentResponse).Clone();
            var result = new List<MultiTempCalKCellAnalysis>();
            // A non-null clone always yields exactly one row covering all three locations.
            if (kcellResponse != null)
            {
                var analysis = new MultiTempCalKCellAnalysis();

                // Only the first entry of the standards list is used.
                if (standards != null)
                {
                    analysis.Standard = standards[0];
                }
                else
                {
                    analysis.Standard = GetStandardFromResponse(kcellResponse);
                }

                //if there are no points, we need to supply an empty set in order for the grid to show all positions
                if (kcellResponse.LocationAPoints.Count == 0)
                {
                    // The placeholder's Kcell fields are NaN, so the measured values derived for
                    // this location also come out as NaN.
                    kcellResponse.LocationAPoints = new List<KCellPointX>
                    {
                        new KCellPointX(float.NaN, 0, float.NaN, 0, float.NaN, 0, float.NaN, 0, analysis.Standard?.UserTemperature ?? 0)
                    };
                }

                if (kcellResponse.LocationBPoints.Count == 0)
                {
                    // The standard is null only when the response had no points at any location
                    // and no standards list was passed. In that case the location A placeholder
                    // has already been read for its melt temperature, which has to come first. The
                    // placeholder for A itself takes a zero melt temperature in that case.
                    if (analysis.Standard == null)
                    {
                        analysis.Standard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.NoStandard, Resources.Unknown, kcellResponse.LocationAPoints[0].KnownMeltTemp, standards == null ? 1 : standards[0].UserEnthalpy);
                    }

                    kcellResponse.LocationBPoints = new List<KCellPointX>
                    {
                        new KCellPointX(float.NaN, 0, float.NaN, 0, float.NaN, 0, float.NaN, 0, analysis.Standard.UserTemperature)
                    };
                }

                if (kcellResponse.LocationCPoints.Count == 0)
                {
                    if (analysis.Standard == null)
                    {
                        analysis.Standard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.NoStandard, Resources.Unknown, kcellResponse.LocationAPoints[0].KnownMeltTemp, standards == null ? 1 : standards[0].UserEnthalpy);
                    }

                    kcellResponse.LocationCPoints = new List<KCellPointX>
                    {
                        new KCellPointX(float.NaN, 0, float.NaN, 0, float.NaN, 0, float.NaN, 0, analysis.Standard.UserTemperature)
                    };
                }

                // Each entry is the enthalpy divided by a stored constant: HF2Sec uses KcellT4PX,
                // HF4Sec uses KcellT4P, HF16Sec uses KcellT4 and HF1Sec uses KcellT1. With the
                // enthalpy of 1 used for an unknown standard, a constant of 1.25 shows as 0.8. A
                // zero constant gives infinity rather than an exception, because float division
                // does not throw.
                analysis.KCellMeasured = new Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>>
                {
                    {
                        MercuryHeatFlowType.HF2Sec, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>
                        {
                            {SampleLocationEnum.A, new FloatPropertyChangeWrapper{Float = analysis.Standard.UserEnthalpy / kcellResponse.LocationAPoints[0].KcellT4PX } },
                            {SampleLocationEnum.B, new FloatPropertyChangeWrapper{Float = analysis.Standard.UserEnthalpy / kcellResponse.LocationBPoints[0].KcellT4PX } },
                            {SampleLocationEnum.C, new FloatPropertyChangeWrapper{Float = analysis.Standard.UserEnthalpy / kcellResponse.LocationCPoints[0].KcellT4PX } },
                        }
                    },
                    {
                        MercuryHeatFlowType.HF4Sec, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>
                        {
                            {SampleLocationEnum.A, new FloatPropertyChangeWrapper{Float = analysis.Standard.UserEnthalpy / kcellResponse.LocationAPoints[0].KcellT4P } },
                            {SampleLocationEnum.B, new FloatPropertyChangeWrapper{Float = analysis.Standard.UserEnthalpy / kcellResponse.LocationBPoints[0].KcellT4P } },
                            {SampleLocationEnum.C, new FloatPropertyChangeWrapper{Float = analysis.Standard.UserEnthalpy / kcellResponse.LocationCPoints[0].KcellT4P } },
                        }
                    },
                    {
                        MercuryHeatFlowType.HF16Sec, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>
                        {
                            {SampleLocationEnum.A, new FloatPropertyChangeWrapper{Float = analysis.Standard.UserEnthalpy / kcellResponse.LocationAPoints[0].KcellT4 } },
                            {SampleLocationEnum.B, new FloatPropertyChangeWrapper{Float = analysis.Standard.UserEnthalpy / kcellResponse.LocationBPoints[0].KcellT4 } },
                            {SampleLocationEnum.C, new FloatPropertyChangeWrapper{Float = analysis.Standard.UserEnthalpy / kcellResponse.LocationCPoints[0].KcellT4 } },
                        }
                    },
                    {
                        MercuryHeatFlowType.HF1Sec, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>
                        {
                            {SampleLocationEnum.A, new FloatPropertyChangeWrapper{Float = analysis.Standard.UserEnthalpy / kcellResponse.LocationAPoints[0].KcellT1 } },
                            {SampleLocationEnum.B, new FloatPropertyChangeWrapper{Float = analysis.Standard.UserEnthalpy / kcellResponse.LocationBPoints[0].KcellT1 } },
                            {SampleLocationEnum.C, new FloatPropertyChangeWrapper{Float = analysis.Standard.UserEnthalpy / kcellResponse.LocationCPoints[0].KcellT1 } },
                        }
                    },

                };

                result.Add(analysis);
            }

            return result;
        }

        private MercuryTemperatureKCellStandard GetStandardFromResponse(DSCCmdGetMultiCellConstantCalibrationResponse kcellResponse)
        {
            // Takes the known melt temperature from the first location that has points, checked in
            // the order A, B, C. The enthalpy is set to 1, and the method returns null when no
            // location has points.
            if (kcellResponse.LocationAPoints.Count != 0)
            {
                return new MercuryTemperatureKCellStandard(DefaultStandardsEnum.NoStandard, Resources.Unknown, kcellResponse.LocationAPoints[0].KnownMeltTemp, 1);
            }
            
            if (kcellResponse.LocationBPoints.Count != 0)
            {
                return new MercuryTemperatureKCellStandard(DefaultStandardsEnum.NoStandard, Resources.Unknown, kcellResponse.LocationBPoints[0].KnownMeltTemp, 1);
            }
            
            if (kcellResponse.LocationCPoints.Count != 0)
            {
                return new MercuryTemperatureKCellStandard(DefaultStandardsEnum.NoStandard, Resources.Unknown, kcellResponse.LocationCPoints[0].KnownMeltTemp, 1);
            }

            return null;
        }

        public override object Clone()
        {
            // Holds the lock on Key while copying. CopyFrom takes the same lock again, which works
            // because C# locks are re-entrant on the same thread.
            lock (Key)
            {
                var ret = new MultiKcellCalData();
                ret.CopyFrom(this);
                return ret;
            }
        }

        private static Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> CopyMeasured(Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> source)
        {
            // Deep copies the two-level map into new dictionaries and new wrappers that hold the
            // same float, so edits to the copy never reach the source. Null inner maps and null
            // wrappers stay null, but the outer map itself must not be null.
            return source.ToDictionary(
                x => x.Key,
                x => x.Value?.ToDictionary(y => y.Key, y => y.Value == null ? null : new FloatPropertyChangeWrapper { Float = y.Value.Float }));
        }

        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // Copies the base calibration data first; the null and type checks on the argument
                // run afterwards.
                base.CopyFrom(o);

                CheckParameter.ForNull(o, null);
                MultiKcellCalData s = o as MultiKcellCalData;
                CheckParameter.ForAsFailure(s, null);

                var newInputAnalysis = new List<MultiTempCalKCellAnalysis>();
                // The selected standard is cloned, so the two objects never share it. The source
                // must therefore have a selected standard.
                SelectedStandard = (MercuryTemperatureKCellStandard)s.SelectedStandard.Clone();
                // Each row is rebuilt field by field. OnsetSlope may be null, but TempMeasured and
                // KCellMeasured must be set. The new rows are not subscribed to
                // FileOnPropertyChanged, and KcellAppliedChecked is not copied.
                foreach (var multiTempCalKCellAnalysis in s.KCellInputAnalysis)
                {
                    newInputAnalysis.Add(new MultiTempCalKCellAnalysis
                    {
                        Standard = (MercuryTemperatureKCellStandard)multiTempCalKCellAnalysis.Standard.Clone(),
                        TempMeasured = CopyMeasured(multiTempCalKCellAnalysis.TempMeasured),
                        KCellMeasured = CopyMeasured(multiTempCalKCellAnalysis.KCellMeasured),
                        OnsetSlope = multiTempCalKCellAnalysis.OnsetSlope != null ? CopyMeasured(multiTempCalKCellAnalysis.OnsetSlope) : null,
                        ApplyTempOffset = multiTempCalKCellAnalysis.ApplyTempOffset,
                        ApplyKCell = multiTempCalKCellAnalysis.ApplyKCell,
                        ResultFileProcedureGuid = multiTempCalKCellAnalysis.ResultFileProcedureGuid
                    });
                }
                // Assigned through the property, so a single change notification is raised for the
                // whole list.
                KCellInputAnalysis = newInputAnalysis;

                IsMultiSample = true;
            }
        }

        /// <summary>
        /// The same id and version are passed to WriteObject when writing and to
        /// FastSerializationReadHelper2 when reading, so the two sides must stay in step.
        /// </summary>
        short ObjectTypeId { get { return 13579; } }
        byte Version { get { return 1; } }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // Writes the object envelope with this type's id and version, and calls
            // FastWriteContent to write the body.
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);


            byte thisVersion;
            int thisObjectSize;
            // The content is read, and PostRead called, only when PreRead returns true. PreRead's
            // result is returned in either case.
            var retVal = readHelper.PreRead(out thisVersion, out thisObjectSize);
            if (retVal)
            {
                // thisVersion is passed through, but FastReadContent reads the same layout for
                // every version.
                FastReadContent(reader, log, thisVersion, o);
                readHelper.PostRead();
            }
            return retVal;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The base data is written first. FastReadContent expects the base data, a 32-bit row
            // count, the rows and then the standard, in this order.
            base.Write(writer, context, entityId);
            var analyses = KCellInputAnalysis;
            var len = analyses.Count;
            // The row count is written only in the legacy format. The other format records each
            // row's index through PositionInParent instead.
            writer.WriteLegacyFormatOnly(len);
            for (int i = 0; i < len; i++)
            {
                // Each row writes itself and returns its entity id, which is then linked to this
                // object under the MultiTempCalKCellAnalysis field.
                var analysisEntityId = analyses[i].Write(writer, null);

                writer.WriteField(
                       analysisEntityId.Value,
                       Fields.PositionInParent,
                       i,
                       TargetFormatFlags.NonLegacyOnly);

                writer.WriteField<Immutable2.Field<long>>(
                    entityId,
                    Fields.MultiTempCalKCellAnalysis,
                    analysisEntityId);
            }

            // SelectedStandard is written after all the rows and must not be null.
            EntityId? stdEntityId = SelectedStandard.Write(writer, 0);

            writer.WriteField<Immutable2.Field<long>>(entityId, Fields.MercuryTemperatureKCellStandard, stdEntityId);
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            base.Read(reader, log, o);
            var analysisCount = reader.ReadInt32();
            // The backing fields are set directly, so no change notifications are raised and the
            // rows read here are not subscribed to FileOnPropertyChanged.
            _kCellInputAnalysis = new List<MultiTempCalKCellAnalysis>();
            for (int i = 0; i < analysisCount; i++)
            {
                var analysis = new MultiTempCalKCellAnalysis();
                // Rows that fail to read are skipped, so the list can end up shorter than the
                // stored count.
                if (analysis.Read(reader, null, null))
                {
                    _kCellInputAnalysis.Add(analysis);
                }
            }
            var standard = new MercuryTemperatureKCellStandard();
            standard.ReadFromBinary(reader, 0);
            _selectedStandard = standard;
            IsMultiSample = true;
        }

        public override void Dispose()
        {
            // Base disposal runs first. Then each row is unsubscribed and disposed, and the list
            // is cleared in place, so anything holding the same list instance sees it empty.
            base.Dispose();
            if (KCellInputAnalysis != null)
            {
                foreach (var item in KCellInputAnalysis)
                {
                    item.PropertyChanged -= FileOnPropertyChanged;
                    item.Dispose();
                }
                KCellInputAnalysis.Clear();
            }
        }
    }
}
