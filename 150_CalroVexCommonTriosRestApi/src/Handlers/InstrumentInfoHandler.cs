/*
 * Reports the current instrument's identity and capability flags for the REST API, reading the
 * instrument from MainApp.App through IHasInstrument on every request. Both public endpoints first
 * check availability and answer 503 "No instrument available" when there is none. Otherwise they
 * build a response object and serialise it with CreateSuccessResponse, and any exception becomes
 * CreateErrorResponse(context, ex). Nothing is cached between calls, so each response reflects the
 * instrument at that moment.
 */
using System;
using System.Net;
using CalroVex;
using CalroVex.Common.TriosRestApi.Middleware;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Instrument Information endpoint handler.
    /// 
    /// Provides instrument information and capabilities:
    /// - Instrument Information: Returns basic instrument information (type, name, serial number, etc.)
    /// - Instrument Capabilities: Returns instrument capabilities (what operations are supported)
    /// </summary>
    internal class InstrumentInfoHandler : BaseApiHandler
    {
        /// <summary>
        /// Gets the instrument type (safe fallback).
        /// </summary>
        private string GetInstrumentType()
        {
            // Yields the type's name when an instrument is present. It yields "Unknown" when the
            // app is not an IHasInstrument, has no instrument, or the lookup throws.
            try
            {
                var hasInstrument = MainApp.App as IHasInstrument;
                if (hasInstrument?.Instrument != null)
                {
                    var type = hasInstrument.Instrument.InstrumentType;
                    return type.ToString();
                }
            }
            catch
            {
                // Ignore if instrument API fails
            }
            return "Unknown";
        }

        /// <summary>
        /// Checks if an instrument is available (safe fallback).
        /// </summary>
        private bool IsInstrumentAvailable()
        {
            try
            {
                // Any exception while reading MainApp.App or its instrument is treated as no
                // instrument.
                return (MainApp.App as IHasInstrument)?.Instrument != null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets instrument information.
        /// Returns instrument information (type, name, serial number, etc.).
        /// </summary>
        public string GetInstrumentInfo(RequestContext context)
        {
            try
            {
                if (!IsInstrumentAvailable())
                {
                    if (context != null)
                    {
                        // The null check guards only this assignment; CreateErrorResponse below
                        // still receives context as given.
                        context.ResponseStatusCode = (int)HttpStatusCode.ServiceUnavailable;
                    }
                    return CreateErrorResponse(context!, "No instrument available", 503);
                }

                var hasInstrument = MainApp.App as IHasInstrument;
                var instrument = hasInstrument!.Instrument;

                // Blank or whitespace-only names fall back to InstrumentTypeName. A blank serial
                // number becomes an empty string rather than whitespace or null.
                var instrumentName = !string.IsNullOrWhiteSpace(instrument.Name)
                    ? instrument.Name
                    : instrument.InstrumentTypeName;
                var serialNumber = !string.IsNullOrWhiteSpace(instrument.SerialNumber)
                    ? instrument.SerialNumber
                    : string.Empty;
                var firmwareVersion = string.Empty; // Not available in current API

                // IsReady mirrors instrument.CanRun at the moment of the request.
                var response = new InstrumentInfoResponse
                {
                    InstrumentType = instrument.InstrumentType.ToString(),
                    InstrumentName = instrumentName,
                    SerialNumber = serialNumber,
                    FirmwareVersion = firmwareVersion,
                    IsReady = instrument.CanRun
                };

                return CreateSuccessResponse(response);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context!, ex);
            }
        }

        /// <summary>
        /// Gets instrument capabilities.
        /// Returns what operations are supported by the current instrument.
        /// </summary>
        public string GetInstrumentCapabilities(RequestContext context)
        {
            try
            {
                if (!IsInstrumentAvailable())
                {
                    if (context != null)
                    {
                        context.ResponseStatusCode = (int)HttpStatusCode.ServiceUnavailable;
                    }
                    return CreateErrorResponse(context!, "No instrument available", 503);
                }

                var hasInstrument = MainApp.App as IHasInstrument;
                var instrument = hasInstrument!.Instrument;
                var instrumentType = instrument.InstrumentType;
                // Rheology versus thermal comes from the static InstrumentHelper flag, not from
                // this instrument object, and exactly one of isRheology and isThermal is true.
                var isRheology = InstrumentHelper.IsRheology;
                var isThermal = !isRheology;
                // Pause support is inferred only from the instrument implementing
                // IScriptableInstrument.
                var isScriptable = instrument is CalroVex.Utils.IScriptableInstrument;
                var typeStr = instrumentType.ToString();
                // Modulated support is a case-insensitive substring test on the type name, so any
                // type whose name contains "mdsc" or "modulated" in any letter case counts.
                var isModulated = typeStr.IndexOf("MDSC", StringComparison.OrdinalIgnoreCase) >= 0
                    || typeStr.IndexOf("Modulated", StringComparison.OrdinalIgnoreCase) >= 0;

                var response = new InstrumentCapabilitiesResponse
                {
                    InstrumentType = instrumentType.ToString(),
                    SupportsPause = isScriptable,
                    // Thermal: pan is the unit of selection (not sample). Rheology: no pan/thermal hardware.
                    SupportsPanSelection = isThermal,
                    SupportsModulated = isModulated,
                    IsRheology = isRheology,
                    IsThermal = isThermal
                };

                // Add instrument-specific capabilities
                if (isThermal)
                {
                    response.SupportsLidControl = true;
                    response.SupportsFurnaceControl = true;
                    response.SupportsGasControl = true;

                    // Pan tare is added only for thermal types whose name contains TGA or SDT in
                    // any case; other thermal types keep the initial value.
                    if (typeStr.IndexOf("TGA", StringComparison.OrdinalIgnoreCase) >= 0
                        || typeStr.IndexOf("SDT", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        response.SupportsPanTare = true;
                    }
                }
                else
                {
                    // Rheology instrument
                    response.SupportsGeometry = true;
                    // Rheology instruments get geometry and gap control, while the lid, furnace,
                    // gas and pan-tare flags keep their initial values.
                    response.SupportsGapControl = true;
                }

                return CreateSuccessResponse(response);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context!, ex);
            }
        }
    }
}
