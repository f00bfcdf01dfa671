/*
 * Turns a test, its sample and reference pans, and a procedure's segment list into dictionaries
 * for REST experiment detail, each keyed by case-insensitive strings.
 * BuildProcedureSegmentsForRestApi copies the segments into a list and passes each one, with its
 * index and the whole list, to SerializeSegment. SerializeSegment tests the segment and its
 * instrument payload against known segment classes in a fixed order and returns the first matching
 * bag. Increment segments borrow rate and final temperature from nearby ramps through
 * TryGetNeighborRamp, and abort segments turn a numeric mode into a sensor name through
 * MapAbortHeatFlowSensorMode. No state is shared; every method is static and works only on its
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Builders for REST experiment detail data: file path, sample/reference pan dictionaries and ordered
    /// normalized segment dictionaries from an <see cref="IProcedure"/>.
    /// </summary>
    public static class RestApiThermalExperimentDetailHelper
    {
        /// <summary>
        /// Builds <c>FilePaths</c> block (<c>fileDirectory</c>, <c>tokens</c>) for REST detail.
        /// </summary>
        /// <param name="test">Test hosting file directory and tokens.</param>
        public static Dictionary<string, object> BuildFilePathsDict(ITest test)
        {
            // A null test yields null rather than an empty dictionary, unlike the pan builders,
            // which return a full dictionary for a null pan.
            if (test == null) return null;

            // The OrdinalIgnoreCase comparer lets a lookup of "FileDirectory" find
            // "fileDirectory". Null properties become empty strings, so both keys are present
            // whenever the test is not null.
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["fileDirectory"] = test.FileDirectory ?? string.Empty,
                ["tokens"] = test.Tokens ?? string.Empty,
            };
        }

        /// <summary>
        /// Sample pan dictionary: tray position, sample and pan masses and pan type.
        /// Masses default to 0 and pan type to empty when unknown.
        /// </summary>
        public static Dictionary<string, object> BuildSamplePanDict(IThermalPan pan, int trayPosition)
        {
            // Both masses stay 0 when the pan is null, when a mass object is null, or when reading
            // it throws.
            double sampleMass = 0;
            double panMass = 0;
            if (pan != null)
            {
                // One try covers both reads. If SampleMass throws, PanMass is never read and stays
                // 0. If PanMass throws, the sample mass already read is kept.
                try
                {
                    if (pan.SampleMass != null)
                    {
                        sampleMass = pan.SampleMass.DoubleValue;
                    }

                    if (pan.PanMass != null)
                    {
                        panMass = pan.PanMass.DoubleValue;
                    }
                }
                catch
                {
                    // Defensive: keep the dictionary shape with defaults only.
                }
            }

            string panType = string.Empty;
            if (pan != null)
            {
                // Pan type is read in its own try, so a failure here leaves the masses unchanged
                // and yields an empty string.
                try
                {
                    panType = pan.PanType.ToString();
                }
                catch
                {
                    panType = string.Empty;
                }
            }

            // The same four keys are returned for a null pan and a real one; only the values
            // differ.
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["trayPosition"] = trayPosition,
                ["sampleMass"] = sampleMass,
                ["panMass"] = panMass,
                ["panType"] = panType,
            };
        }

        /// <summary>
        /// Reference pan dictionary. When <paramref name="refPan"/> is null, returns zeros and an empty pan type.
        /// </summary>
        /// <param name="refPan">Reference pan, may be null.</param>
        public static Dictionary<string, object> BuildReferencePanDict(IThermalPan refPan, int trayPosition)
        {
            if (refPan == null)
            {
                // This null branch has the same key set as the non-null path, so consumers see one
                // shape either way.
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["trayPosition"] = trayPosition,
                    ["panType"] = string.Empty,
                    ["referenceMass"] = 0.0,
                    ["panMass"] = 0.0,
                };
            }

            double refMass = 0;
            double panMass = 0;
            try
            {
                // The reference mass comes from the reference pan's SampleMass property and goes
                // out under the key "referenceMass".
                if (refPan.SampleMass != null)
                {
                    refMass = refPan.SampleMass.DoubleValue;
                }

                if (refPan.PanMass != null)
                {
                    panMass = refPan.PanMass.DoubleValue;
                }
            }
            catch
            {
                // Same defensive posture as sample pan.
            }

            // Here the pan type is read outside any try, so an exception from PanType reaches the
            // caller instead of falling back to an empty string.
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["trayPosition"] = trayPosition,
                ["panType"] = refPan.PanType.ToString(),
                ["referenceMass"] = refMass,
                ["panMass"] = panMass,
            };
        }

        /// <summary>
        /// Ordered list of normalized segment dictionaries; segments that serialize to null are skipped.
        /// </summary>
        public static List<Dictionary<string, object>> BuildProcedureSegmentsForRestApi(IProcedure procedure)
        {
            var result = new List<Dictionary<string, object>>();
            // A null procedure or a null Segments collection yields an empty list, never null.
            if (procedure?.Segments == null)
            {
                return result;
            }

            // The segments are copied to a list so that SerializeSegment can reach neighbours by
            // index.
            var all = procedure.Segments.ToList();

            for (int i = 0; i < all.Count; i++)
            {
                // The index is the position in the full list, null entries included. Null segments
                // give null rows and are dropped, so for [Ramp, null, Increment] the output has
                // two rows and the Increment's neighbour search still sees the null at position 1.
                Dictionary<string, object> row = SerializeSegment(all[i], all, i);
                if (row != null)
                {
                    result.Add(row);
                }
            }

            return result;
        }

        /// <summary>
        /// Only On maps to true; every other enum value maps to false.
        /// </summary>
        private static bool OnOffToBool(OnOffEnum v) => v == OnOffEnum.On;

        /// <summary>
        /// Takes the ramp rate from the preceding ramp segment. The final temperature comes from the next ramp
        /// segment, else from the preceding ramp, else it stays 0.0.
        /// </summary>
        private static void TryGetNeighborRamp(
            IReadOnlyList<ISegment> all,
            int index,
            out double rampRateDegCPerMin,
            out double finalTemperatureC)
        {
            // The defaults apply when neither side has a ramp. The rate stays 1.0, and the final
            // temperature stays 0.0.
            rampRateDegCPerMin = 1.0;
            // Worked example for [Ramp 10/min to 100, Increment, Ramp 5/min to 200] at index 1:
            // the preceding ramp sets rate 10 and final 100, then the forward ramp replaces the
            // final with 200. The rate is never taken from a following ramp.
            finalTemperatureC = 0.0;

            if (index > 0)
            {
                // Only the segment directly before is checked, so a ramp two places back is
                // ignored and the rate stays 1.0.
                MercuryRampSegment ramp = all[index - 1]?.InstrumentItemSegment as MercuryRampSegment;
                if (ramp != null)
                {
                    rampRateDegCPerMin = ramp.DegreesPerMinute;
                    finalTemperatureC = ramp.FinalTemperature;
                }
            }

            // The first ramp after this segment wins and overrides the preceding ramp's final
            // temperature.
            for (int i = index + 1; i < all.Count; i++)
            {
                // Null segments and non-ramp segments are passed over, and the search continues to
                // the end of the list.
                MercuryRampSegment fwd = all[i]?.InstrumentItemSegment as MercuryRampSegment;
                if (fwd != null)
                {
                    finalTemperatureC = fwd.FinalTemperature;
                    return;
                }
            }
        }

        private static string MapAbortHeatFlowSensorMode(double modeIndex)
        {
            // The cast truncates, so 2.7 becomes 2 and maps to "A".
            int m = (int)modeIndex;
            switch (m)
            {
                case 2:
                    return "A";
                case 3:
                    return "B";
                case 4:
                    return "C";
                case 8:
                    return "AnyMw";
                case 9:
                    return "AllMw";
                case 10:
                    return "AnyWPerG";
                case 11:
                    return "AllWPerG";
                default:
                    // Any unlisted code falls back to "AnyMw", the same result as 8. This includes
                    // 0, which is what a failed parse leaves.
                    return "AnyMw";
            }
        }

        /// <summary>
        /// Normalizes a single segment to the REST tag/value bag, mostly from its instrument payload; unknown
        /// segments yield only their type.
        /// </summary>
        private static Dictionary<string, object> SerializeSegment(ISegment seg, IReadOnlyList<ISegment> allSegments, int index)
        {
            if (seg == null)
            {
                // The caller drops null rows, so a null segment adds nothing to the output.
                return null;
            }

            // The payload may be null. Every payload type test then fails, and only the checks
            // made on seg itself, or the final fallback, can match.
            IMercurySegment p = seg.InstrumentItemSegment;

            // Order matters: the first match returns. Most tests use the payload p, but the
            // IncrementSegment and AbortSegmentHeatFlow tests look at seg itself.
            MercuryEquilibrateSegment eq = p as MercuryEquilibrateSegment;
            if (eq != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "Equilibrate",
                    ["temperatureC"] = (double)eq.EquilibrateTemperature,
                };
            }

            MercuryRampSegment ramp = p as MercuryRampSegment;
            if (ramp != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "Ramp",
                    ["rampRateDegCPerMin"] = (double)ramp.DegreesPerMinute,
                    ["finalTemperatureC"] = (double)ramp.FinalTemperature,
                };
            }

            MercuryIsothermalSegment iso = p as MercuryIsothermalSegment;
            if (iso != null)
            {
                var isoRow = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "Isothermal",
                    ["isothermTimeMin"] = (double)iso.IsothermTime,
                };
                try
                {
                    // The isothermal temperature comes from the segment's StartTemperature, not
                    // the payload. If reading it throws, the key is left out, so consumers must
                    // handle a missing temperatureC.
                    isoRow["temperatureC"] = (double)seg.StartTemperature;
                }
                catch
                {
                    // Defensive: omit the temperature on failure.
                }

                return isoRow;
            }

            MercuryJumpSegment jump = p as MercuryJumpSegment;
            if (jump != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "Jump",
                    ["temperatureC"] = (double)jump.JumpTemperature,
                };
            }

            MercuryInitialSegment ini = p as MercuryInitialSegment;
            if (ini != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "InitialTemperature",
                    ["temperatureC"] = (double)ini.InitialTemperature,
                };
            }

            MercuryStepSegment step = p as MercuryStepSegment;
            if (step != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "Step",
                    ["incrementC"] = (double)step.StepSize,
                    ["holdTimeMin"] = (double)step.DwellTime,
                    ["finalTemperatureC"] = (double)step.FinalTemperature,
                };
            }

            MercuryIncrementSegment inc = p as MercuryIncrementSegment;
            if (inc != null)
            {
                // If TryGetNeighborRamp finds no ramp, the rate is 1.0. A final temperature of
                // 0.0, whether from no ramp or from a ramp that ends at exactly 0, is replaced by
                // start plus increment. For example, start 50 and increment 10 with no ramps give
                // rate 1.0 and final 60.
                TryGetNeighborRamp(allSegments, index, out double rr, out double finT);
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "Increment",
                    ["rampRateDegCPerMin"] = rr,
                    ["finalTemperatureC"] = finT != 0.0 ? finT : (double)seg.StartTemperature + (double)inc.IncrementAmount,
                };
            }

            // Base-type catch: IncrementSegment when the instrument payload is not a Mercury Increment row.
            IncrementSegment baseInc = seg as IncrementSegment;
            if (baseInc != null && !(p is MercuryIncrementSegment))
            {
                TryGetNeighborRamp(allSegments, index, out double rr2, out double finT2);
                double incAmt = baseInc.ValueAsBaseDouble;
                PropertyInfo ip = p?.GetType().GetProperty("IncrementAmount", BindingFlags.Public | BindingFlags.Instance);
                if (ip?.GetValue(p) != null)
                {
                    incAmt = Convert.ToDouble(ip.GetValue(p));
                }

                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "Increment",
                    ["rampRateDegCPerMin"] = rr2,
                    ["finalTemperatureC"] = finT2 != 0.0 ? finT2 : seg.StartTemperature + incAmt,
                };
            }

            if (p is MercuryHeaterPidSegment)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "HeaterPID",
                    ["temperatureC"] = (double)seg.StartTemperature,
                };
            }

            MercuryModulateTemperatureSegment mod = p as MercuryModulateTemperatureSegment;
            if (mod != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "ModulateTemperature",
                    ["baseTemperatureC"] = (double)seg.StartTemperature,
                    ["amplitudeC"] = (double)mod.ModulationAmplitude,
                    ["periodMin"] = mod.ModulationPeriod / 60.0,
                };
            }

            if (p is MercuryGasSelectSegment)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "SelectGas",
                };
            }

            MercuryGasFlowRateSegment gas = p as MercuryGasFlowRateSegment;
            if (gas != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "MassFlow",
                    ["flowRateMlPerMin"] = (double)gas.FlowRate,
                };
            }

            MercuryBalanceFlowRateSegment bal = p as MercuryBalanceFlowRateSegment;
            if (bal != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "BalanceFlow",
                    ["flowRateMlPerMin"] = (double)bal.FlowRate,
                };
            }

            MercuryAirCoolSegment ac = p as MercuryAirCoolSegment;
            if (ac != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "AirCool",
                    ["airCoolOn"] = OnOffToBool(ac.OnOff),
                };
            }

            MercuryEvent1Segment ev1 = p as MercuryEvent1Segment;
            if (ev1 != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "Event1",
                    ["eventOn"] = OnOffToBool(ev1.OnOff),
                };
            }

            MercuryEvent2Segment ev2 = p as MercuryEvent2Segment;
            if (ev2 != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "Event2",
                    ["eventOn"] = OnOffToBool(ev2.OnOff),
                };
            }

            MercuryRepeatSegment rep = p as MercuryRepeatSegment;
            if (rep != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "Repeat",
                    ["repeatCount"] = (long)rep.Count,
                    ["repeatToSegmentIndex"] = (long)rep.RepeatIndex,
                };
            }

            MercuryRepeatUntilSegment ru = p as MercuryRepeatUntilSegment;
            if (ru != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "RepeatUntil",
                    ["repeatCount"] = 1L,
                    ["repeatToSegmentIndex"] = (long)ru.RepeatIndex,
                    ["repeatUntilFinalTemperatureC"] = (double)ru.ThresholdTemperature,
                };
            }

            // This test runs on seg, not the payload, and comes before the MercuryAbortSegment
            // test, so the segment's string values are used when both would match.
            AbortSegmentHeatFlow abortHf = seg as AbortSegmentHeatFlow;
            if (abortHf != null)
            {
                // Parsing uses the invariant culture, so "1.5" parses in any locale and "1,5" does
                // not. A failed parse leaves 0, which gives the "AnyMw" sensor and a heat flow of
                // 0.
                double.TryParse(abortHf.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double modeIndex);

                double.TryParse(
                    abortHf.Value3,
                    NumberStyles.Float,
                    CultureInfo.InvariantCulture,
                    out double heatFlow);

                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "AbortHeatFlow",
                    ["abortHeatFlowMw"] = heatFlow,
                    ["abortHeatFlowSensor"] = MapAbortHeatFlowSensorMode(modeIndex),
                };
            }

            MercuryAbortSegment abortMer = p as MercuryAbortSegment;
            if (abortMer != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "AbortHeatFlow",
                    ["abortHeatFlowMw"] = (double)abortMer.Threshold,
                    ["abortHeatFlowSensor"] = MapAbortHeatFlowSensorMode(abortMer.SignalToMonitor),
                };
            }

            MercurySampleIntervalSegment samp = p as MercurySampleIntervalSegment;
            if (samp != null)
            {
                // The sample interval is copied from the payload as a double, with no change of
                // unit.
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "SampleInterval",
                    ["sampleIntervalSec"] = (double)samp.Interval,
                };
            }

            MercuryDataOnOffSegment dOn = p as MercuryDataOnOffSegment;
            if (dOn != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "Data",
                    ["dataOn"] = OnOffToBool(dOn.OnOff),
                };
            }

            if (p is MercuryDataMarkSegment)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "MarkEnd",
                    ["markEnd"] = true,
                };
            }

            MercuryAutoSamplerMoveLidSegment lid = p as MercuryAutoSamplerMoveLidSegment;
            if (lid != null)
            {
                return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["type"] = "MoveLid",
                    ["openLid"] = lid.CloseOpen == MoveLidEnum.Open,
                };
            }

            // This fallback covers unmatched payloads, including a null payload, and reports only
            // the name of the segment's Type.
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["type"] = seg.Type.ToString(),
            };
        }
    }
}
