/*
 * Fills request.InfoEx["Signals"] with one Name/Unit/Value dictionary per real-time signal of a
 * Mercury instrument. An empty list is stored under that key before any check, so every early exit
 * (null instrument, offline, no run proxy, container or signal-list failure, empty list) leaves an
 * empty list rather than no key. Signal IDs come from the instrument at the ThermalAnalyst level,
 * the display name and units from ISignalsService, and the value from the instrument's
 * IMercuryInstrRunProxy.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Unity;

namespace CalroVex.Mercury.General
{
    public static class MercuryControlPanelSignalsRest
    {
        public static void Populate(RequestCenter.IRequest request, TriosMercuryCommonInstrument instrument)
        {
            // With no request there is nowhere to write, so nothing is created.
            if (request == null)
            {
                return;
            }

            if (request.InfoEx == null)
            {
                request.InfoEx = new Dictionary<string, object>();
            }

            var signals = new List<Dictionary<string, object>>();
            // Stored before any later return, and filled later through the same reference.
            request.InfoEx["Signals"] = signals;

            IMercuryInstrument mercuryInstrument = instrument?.TheMercuryInstrument;
            // A null instrument is already caught by the ?. above; the explicit check also guards
            // the IsOnline read.
            if (mercuryInstrument == null || instrument == null || !instrument.IsOnline)
            {
                return;
            }

            // Values are read through the run proxy, so an instrument without one yields an empty
            // list.
            if (!(instrument.command_proxy is IMercuryInstrRunProxy runProxy))
            {
                return;
            }

            ISignalsService signalsService;
            try
            {
                var container = CommonServiceLocator.ServiceLocator.Current.GetInstance<Unity.IUnityContainer>();
                signalsService = container.Resolve<ISignalsService>();
            }
            catch
            {
                return;
            }

            List<int> signalIds;
            try
            {
                signalIds = mercuryInstrument.GetRealTimeSignalList(CalroVex.Thermal.Mercury.InstrumentSupport.ApplicationUserLevel.ThermalAnalyst);
            }
            catch
            {
                return;
            }

            if (signalIds == null || signalIds.Count == 0)
            {
                return;
            }

            var instrumentType = mercuryInstrument.GetInstrumentType;
            foreach (var signalId in signalIds)
            {
                var variable = signalsService.Find(instrumentType, signalId);
                // Signals without display metadata are skipped, since the entry needs a name.
                if (variable?.VariableDisplay == null)
                {
                    continue;
                }

                double signalValue;
                try
                {
                    signalValue = runProxy.GetSignalValue(signalId);
                }
                catch
                {
                    // A failed read drops only this signal; the others are still added.
                    continue;
                }

                var name = variable.VariableDisplay.Name ?? string.Empty;
                var unit = variable.Units ?? string.Empty;
                // Keys match case-insensitively, so "value" and "Value" find the same entry.
                signals.Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["Name"] = name,
                    ["Unit"] = unit,
                    ["Value"] = signalValue
                });
            }
        }
    }
}
