/*
 * Keeps the calibration service's stored calibration summaries in order when a new summary
 * arrives. UpdateCalSummaries looks at the incoming calibration's type and handles the older
 * entries of that kind in one of three ways. Some types are replaced outright. Others are capped
 * near 10, with the oldest by Date discarded. For TempVsAUX, and for StrainGainFactor outside DMA,
 * entries tied to the same Gemini and KCell dependencies are removed. It then drops some same-day
 * entries, appends the new summary, marks each entry's applied state from the Cortex GUIDs, and
 * writes the list back to AllCalibrations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Mercury;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.General
{
    public abstract partial class TriosMercuryCommonInstrument :
        CalroVex.AppCommonContainer.AppCommonInstrument,
        CalroVex.Utils.INavigationProvider,
        CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentDocumentSupport,
        CalroVex.MercuryCommonExecutionService.IExecutionServiceErrorDelegate,
        CalroVex.MercuryCommonExecutionService.IExecutionServiceInstrumentDelegate,
        CalroVex.MercuryCommonTestService.ITestServiceTriosPluginDelegate,
        CalroVex.MercuryCommonApplicationService.IApplicationServiceTriosPluginDelegate,
        CalroVex.Common.PublicInterfaces.PrismUtility.IService,
        System.ComponentModel.INotifyPropertyChanged,
        IDisposable,
        CalroVex.Utils.ICmdConsumer,
        ICalibrationSummaryManagement,
        CommonComponents.General.FastSerialization.IVeryFastSerializableObjectFactory,
        ISupportsInstrumentCalibration,
        CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentDataSupport,
        CommonComponents.ResultsHandler.InstrumentGeneral.IFileTokens,
        CalroVex.MercuryCommonCalibrationService.ICalibrationServiceTriosPluginDelegate,
        CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentActivity,
        CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentAutomation,
        CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrControlProxy,
        CommonComponents.ResultsHandler.InstrumentGeneral.ISupportEndOfResultFileAction,
        CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentInitialization,
        CalroVex.Utils.IImageProvider
    {
        // Every InstrumentResponse, for the incoming summary and for stored ones, is cast to
        // IMercuryCalibration to read its CalibrationType and GUID. The trimming below changes
        // TheCalibrationService.AllCalibrations in place; only the final assignment replaces the
        // collection.
        public void UpdateCalSummaries(MercuryCommonCalibrationService.ICalibrationSummaryBase calibration)
        {
            // These snapshots of the stored StrainGainFactor and TempVsAUX entries are taken
            // before any removal. The Gemini, KCell, TempVsAUX and non-DMA StrainGainFactor
            // branches iterate these lists rather than the live collection.
            var filteredCals = new List<MercuryCommonCalibrationService.ICalibrationSummaryBase>(TheCalibrationService.AllCalibrations.Where(_ => ((IMercuryCalibration)_.InstrumentResponse).CalibrationType == CalibrationTypes.StrainGainFactor));
            var filteredKCellCals = new List<MercuryCommonCalibrationService.ICalibrationSummaryBase>(TheCalibrationService.AllCalibrations.Where(_ => ((IMercuryCalibration)_.InstrumentResponse).CalibrationType == CalibrationTypes.TempVsAUX));
            switch (((IMercuryCalibration)calibration.InstrumentResponse).CalibrationType)
            {
                case CalibrationTypes.TemperatureVsOvenRTD:
                case CalibrationTypes.Temperature:
                    // Each temperature kind keeps no older entry: every stored entry of the
                    // incoming type is removed. The query is copied into a list first, so the loop
                    // walks a separate list while AllCalibrations changes.
                    foreach (var x in new List<MercuryCommonCalibrationService.ICalibrationSummaryBase>(TheCalibrationService.AllCalibrations.Where(
                        _ => ((IMercuryCalibration)_.InstrumentResponse).CalibrationType == ((IMercuryCalibration)calibration.InstrumentResponse).CalibrationType)))
                    {
                        TheCalibrationService.AllCalibrations.Remove(x);
                    }
                    break;
                case CalibrationTypes.TempVsDeviceGemini:
                    // GeminiCals is a deferred query, so each Count() and First() re-runs it
                    // against the current AllCalibrations and sees the previous removal. With 12
                    // stored Gemini entries, the loop removes the three oldest and stops at 9.
                    var GeminiCals = TheCalibrationService.AllCalibrations.Where(_ => ((IMercuryCalibration)_.InstrumentResponse).CalibrationType == CalibrationTypes.TempVsDeviceGemini).OrderBy(_ => _.Date);
                    while (GeminiCals.Count() >= 10)
                    {
                        TheCalibrationService.AllCalibrations.Remove(GeminiCals.First());
                        // On a DSC, each pass also clears TempVsAUX and StrainGainFactor entries
                        // dated before the oldest Gemini entry still stored. This works because
                        // First() in the filters below is evaluated after the removal above.
                        if (TheMercuryInstrument.GetInstrumentType == CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.DSC)
                        {
                            foreach (var x in filteredKCellCals.Where(_ => _.Date < GeminiCals.First().Date))
                            {
                                TheCalibrationService.AllCalibrations.Remove(x);
                            }
                            foreach (var x in filteredCals.Where(_ => _.Date < GeminiCals.First().Date))
                            {
                                TheCalibrationService.AllCalibrations.Remove(x);
                            }
                        }
                    }
                    break;
                case CalibrationTypes.TempVsDeviceKCell:
                    // This applies the same cap as the Gemini branch to KCell entries. On a DSC,
                    // the cutoff for clearing TempVsAUX and StrainGainFactor entries is the oldest
                    // remaining KCell date.
                    var kCellCals = TheCalibrationService.AllCalibrations.Where(_ => ((IMercuryCalibration)_.InstrumentResponse).CalibrationType == CalibrationTypes.TempVsDeviceKCell).OrderBy(_ => _.Date);
                    while (kCellCals.Count() >= 10)
                    {
                        TheCalibrationService.AllCalibrations.Remove(kCellCals.First());
                        if (TheMercuryInstrument.GetInstrumentType == CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.DSC)
                        {
                            foreach (var x in filteredKCellCals.Where(_ => _.Date < kCellCals.First().Date))
                            {
                                TheCalibrationService.AllCalibrations.Remove(x);
                            }
                            foreach (var x in filteredCals.Where(_ => _.Date < kCellCals.First().Date))
                            {
                                TheCalibrationService.AllCalibrations.Remove(x);
                            }
                        }
                    }
                    break;
                case CalibrationTypes.TempVsAUX:
                    // A stored TempVsAUX entry is removed only when three things hold: it has
                    // dependencies, its Gemini dependency equals the new one's under ==, and its
                    // KCell dependency has the same ToString text. An entry with an empty
                    // Dependencies collection is kept.
                    foreach (var x in filteredKCellCals)
                    {
                        if (x.Dependencies.Count != 0 && x.Dependencies[CalibrationTypes.TempVsDeviceGemini] == calibration.Dependencies[CalibrationTypes.TempVsDeviceGemini])
                        {
                            if (x.Dependencies[CalibrationTypes.TempVsDeviceKCell].ToString() == calibration.Dependencies[CalibrationTypes.TempVsDeviceKCell].ToString())
                            {
                                TheCalibrationService.AllCalibrations.Remove(x);
                            }
                        }
                    }
                    break;
                case CalibrationTypes.StrainGainFactor:
                    // DMA instruments keep a capped history of StrainGainFactor entries, handled
                    // like the actuator kinds below. Other instruments instead replace any entry
                    // built on the same Gemini and KCell dependencies, as in the TempVsAUX branch.
                    if (TheMercuryInstrument.GetInstrumentType == CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.DMA)
                    {
                        // This is the initial count of stored StrainGainFactor entries; the
                        // ordering has no effect on it.
                        var tempCals = new List<MercuryCommonCalibrationService.ICalibrationSummaryBase>(TheCalibrationService.AllCalibrations.Where(_ => ((IMercuryCalibration)_.InstrumentResponse).CalibrationType == CalibrationTypes.StrainGainFactor).OrderBy(_ => _.Date)).Count;
                        // The count is refreshed from AllCalibrations on each pass, and then the
                        // oldest entry by Date is removed.
                        while (tempCals >= 10)
                        {
                            var tCals = TheCalibrationService.AllCalibrations.Where(_ => ((IMercuryCalibration)_.InstrumentResponse).CalibrationType == CalibrationTypes.StrainGainFactor);
                            var toCals = new List<MercuryCommonCalibrationService.ICalibrationSummaryBase>(tCals.OrderBy(_ => _.Date));
                            // tempCals becomes the count after the removal below. With 11 stored,
                            // the loop runs twice and leaves 9.
                            tempCals = toCals.Count - 1;
                            TheCalibrationService.AllCalibrations.Remove(toCals.First());
                        }
                    }
                    else
                    {
                        foreach (var x in filteredCals)
                        {
                            if (x.Dependencies.Count != 0 && x.Dependencies[CalibrationTypes.TempVsDeviceGemini] == calibration.Dependencies[CalibrationTypes.TempVsDeviceGemini])
                            {
                                if (x.Dependencies[CalibrationTypes.TempVsDeviceKCell].ToString() == calibration.Dependencies[CalibrationTypes.TempVsDeviceKCell].ToString())
                                {
                                    TheCalibrationService.AllCalibrations.Remove(x);
                                }
                            }
                        }
                    }
                    break;
                case CalibrationTypes.RheologyMultiPoint:
                    // Both rheology kinds keep no history: every stored entry of the type is
                    // removed, and the new summary is added back near the end. OrderBy only fixes
                    // the removal order.
                    foreach (var x in new List<MercuryCommonCalibrationService.ICalibrationSummaryBase>(TheCalibrationService.AllCalibrations.Where(_ => ((IMercuryCalibration)_.InstrumentResponse).CalibrationType == CalibrationTypes.RheologyMultiPoint).OrderBy(_ => _.Date)))
                    {
                        TheCalibrationService.AllCalibrations.Remove(x);
                    }
                    break;
                case CalibrationTypes.RheologySinglePoint:
                    foreach (var x in new List<MercuryCommonCalibrationService.ICalibrationSummaryBase>(TheCalibrationService.AllCalibrations.Where(_ => ((IMercuryCalibration)_.InstrumentResponse).CalibrationType == CalibrationTypes.RheologySinglePoint).OrderBy(_ => _.Date)))
                    {
                        TheCalibrationService.AllCalibrations.Remove(x);
                    }
                    break;
                // These kinds share one rule: keep a bounded history, discarding the oldest by
                // Date while the stored count is 10 or more.
                case CalibrationTypes.ActuatorConstantLabView:
                case CalibrationTypes.ActuatorConstant:
                case CalibrationTypes.ActuatorLessConstant:
                case CalibrationTypes.LoadFrameCompliance:
                case CalibrationTypes.MicroRheologyOffBalance:
                case CalibrationTypes.CalculatedStiffnessConstant:
                case CalibrationTypes.LoadCellCalibration:
                case CalibrationTypes.ForceCalculatedStiffness:
                    // This is the stored count for the incoming calibration's own type; the list
                    // and ordering are built only to count it.
                    var actuatorCals = new List<MercuryCommonCalibrationService.ICalibrationSummaryBase>(TheCalibrationService.AllCalibrations.Where(_ => ((IMercuryCalibration)_.InstrumentResponse).CalibrationType == ((IMercuryCalibration)calibration.InstrumentResponse).CalibrationType).OrderBy(_ => _.Date)).Count;
                    while (actuatorCals >= 10)
                    {
                        var filtered = TheCalibrationService.AllCalibrations.Where(_ => ((IMercuryCalibration)_.InstrumentResponse).CalibrationType == ((IMercuryCalibration)calibration.InstrumentResponse).CalibrationType);
                        var toRemove = new List<MercuryCommonCalibrationService.ICalibrationSummaryBase>(filtered.OrderBy(_ => _.Date));
                        // This is the count after this pass's removal. With 10 stored, one pass
                        // runs and leaves 9.
                        actuatorCals = toRemove.Count - 1;
                        TheCalibrationService.AllCalibrations.Remove(toRemove.First());
                    }
                    break;
                // Any other type leaves the stored entries untouched before the steps below.
                default:
                    break;
            }

            // From here on the method works on a copy, so AllCalibrations changes only through the
            // assignment at the end.
            var AllCals = new List<MercuryCommonCalibrationService.ICalibrationSummaryBase>(TheCalibrationService.AllCalibrations);
            // This step runs only when some stored entry falls on a later calendar day than the
            // new calibration. It then drops entries dated before today that share the new
            // calibration's calendar day. For example, if today is day 10, the new calibration is
            // from day 3 and a stored one is from day 5, then stored day-3 entries are removed. A
            // new calibration from today removes nothing here.
            if (AllCals.Any(_ => _.Date.Date > calibration.Date.Date))
            {
                var olderThanToday = AllCals.Where(_ => _.Date.Date < DateTime.Now.Date).ToList();
                olderThanToday.RemoveAll(_ => _.Date.Date != calibration.Date.Date);
                AllCals.RemoveAll(olderThanToday.Contains);

            }
            // The new summary is appended after all trimming and filtering, so none of the removal
            // steps above can drop it.
            AllCals.Add(calibration);

            foreach (var cal in AllCals)
            {
                // An entry is marked applied only when Cortex holds a calibration for its type and
                // that calibration's GUID equals the entry's own GUID. Entries whose type is
                // absent from Cortex are marked not applied. Every entry is recomputed, so an
                // earlier applied flag is cleared once Cortex holds a different GUID.
                if (TheMercuryInstrument.Cortex.Calibrations.ContainsKey(((IMercuryCalibration)cal.InstrumentResponse).CalibrationType))
                {
                    cal.IsApplied = ((IMercuryCalibration)TheMercuryInstrument.Cortex.Calibrations[((IMercuryCalibration)cal.InstrumentResponse).CalibrationType]).GUID == ((IMercuryCalibration)cal.InstrumentResponse).GUID;
                }
                else
                {
                    cal.IsApplied = false;
                }
            }

            // This replaces the service's collection with the trimmed copy that includes the new
            // summary and the refreshed applied flags.
            TheCalibrationService.AllCalibrations = AllCals;
        }
    }
}
