/*
 * WPF multi-bindings use these two converters to show calibration cell-constant values for one
 * sample location as text with three decimals. The first reads a value from an instrument
 * calibration response. It picks a field by heat-flow type and a point list by location. The
 * second reads and writes an editable value in a nested dictionary keyed first by heat-flow type
 * and then by location. In both, the location comes from the converter parameter, and a missing
 * value is shown as empty text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using Immutable2;
using System.Globalization;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using DSCCmdGetMultiCellConstantCalibrationResponse = CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetMultiCellConstantCalibrationResponse;


namespace CalroVex.Mercury.DSCMultiSampleUI.CalibrationDocuments.Temperature_KCell
{
    /// <summary>
    /// One-way converter: the calibration response comes first and a MercuryHeatFlowType second,
    /// and any further values are ignored. ConvertBack hands nothing back.
    /// </summary>
    public class HeatFlowSampleKCellResponseConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null && values.Length >= 2)
            {
                DSCCmdGetMultiCellConstantCalibrationResponse dKCellCalResp = values[0] as DSCCmdGetMultiCellConstantCalibrationResponse;
                // The heat-flow type and the location parameter are unboxed directly, so both must
                // be supplied as their enum types, even when the response is null.
                MercuryHeatFlowType heatFlowType = (MercuryHeatFlowType)values[1];
                SampleLocationEnum location = (SampleLocationEnum)parameter;
                // NaN marks "no value": any heat-flow type or location not matched below keeps it
                // and ends up as empty text.
                float heatFlow = Single.NaN;
                if (dKCellCalResp != null)
                {
                    // The heat-flow type picks which field of a point is read, and the location
                    // picks the list: Left reads LocationAPoints, Middle LocationBPoints, Right
                    // LocationCPoints. Only the first point of a list is used.
                    switch (heatFlowType)
                    {
                        // HeatFlow125 and HeatFlow500 share the KcellT4P field.
                        case MercuryHeatFlowType.HeatFlow125:
                        case MercuryHeatFlowType.HeatFlow500:
                            switch (location)
                            {
                                case SampleLocationEnum.Left:
                                    // An empty point list yields NaN instead of an out-of-range
                                    // index.
                                    if (dKCellCalResp.LocationAPoints.Count > 0)
                                        heatFlow = dKCellCalResp.LocationAPoints[0].KcellT4P;
                                    else
                                        heatFlow = Single.NaN;
                                    break;
                                case SampleLocationEnum.Middle:
                                    if (dKCellCalResp.LocationBPoints.Count > 0)
                                        heatFlow = dKCellCalResp.LocationBPoints[0].KcellT4P;
                                    else
                                        heatFlow = Single.NaN;
                                    break;
                                case SampleLocationEnum.Right:
                                    if (dKCellCalResp.LocationCPoints.Count > 0)
                                        heatFlow = dKCellCalResp.LocationCPoints[0].KcellT4P;
                                    else
                                        heatFlow = Single.NaN;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // HeatFlow250 reads KcellT4 instead.
                        case MercuryHeatFlowType.HeatFlow250:
                            switch (location)
                            {
                                case SampleLocationEnum.Left:
                                    if (dKCellCalResp.LocationAPoints.Count > 0)
                                        heatFlow = dKCellCalResp.LocationAPoints[0].KcellT4;
                                    else
                                        heatFlow = Single.NaN;
                                    break;
                                case SampleLocationEnum.Middle:
                                    if (dKCellCalResp.LocationBPoints.Count > 0)
                                        heatFlow = dKCellCalResp.LocationBPoints[0].KcellT4;
                                    else
                                        heatFlow = Single.NaN;
                                    break;
                                case SampleLocationEnum.Right:
                                    if (dKCellCalResp.LocationCPoints.Count > 0)
                                        heatFlow = dKCellCalResp.LocationCPoints[0].KcellT4;
                                    else
                                        heatFlow = Single.NaN;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        // HeatFlow1000 reads KcellT1.
                        case MercuryHeatFlowType.HeatFlow1000:
                            {
                                switch (location)
                                {
                                    case SampleLocationEnum.Left:
                                        if (dKCellCalResp.LocationAPoints.Count > 0)
                                            heatFlow = dKCellCalResp.LocationAPoints[0].KcellT1;
                                        else
                                            heatFlow = Single.NaN;
                                        break;
                                    case SampleLocationEnum.Middle:
                                        if (dKCellCalResp.LocationBPoints.Count > 0)
                                            heatFlow = dKCellCalResp.LocationBPoints[0].KcellT1;
                                        else
                                            heatFlow = Single.NaN;
                                        break;
                                    case SampleLocationEnum.Right:
                                        if (dKCellCalResp.LocationCPoints.Count > 0)
                                            heatFlow = dKCellCalResp.LocationCPoints[0].KcellT1;
                                        else
                                            heatFlow = Single.NaN;
                                        break;
                                    default:
                                        break;
                                }
                            } break;
                        default:
                            break;
                    }

                    // NaN and the exact value 1.01E+37F are both shown blank. Other values are
                    // formatted by N3 with the current thread culture, not the culture argument;
                    // for example 0.98765 becomes "0.988", and 1234.5 becomes "1,234.500" under an
                    // English culture.
                    if (heatFlow == 1.01E+37F || Single.IsNaN(heatFlow))
                        return ("");
                    else
                        return (heatFlow.ToString("N3"));
                }
            }
            // Reached when fewer than two values arrive or the response is null, so the target
            // keeps its current text.
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return (null);
        }
    }

    /// <summary>
    /// Two-way converter over an editable table. Convert remembers the dictionary and heat-flow
    /// type it last received, and ConvertBack writes the parsed text into the entry for that
    /// remembered table, type and the parameter's location. A Convert call must therefore come
    /// before any ConvertBack. If one instance serves several bindings, the most recent Convert
    /// decides where an edit lands.
    /// </summary>
    public class HeatFlowDictionaryConverter : IMultiValueConverter
    {
        private Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> lastDictionary;
        private MercuryHeatFlowType lastHeatFlowType;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null && values.Length >= 2)
            {
                Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> dict = values[0] as Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>>;
                this.lastDictionary = dict;
                MercuryHeatFlowType hfType = (MercuryHeatFlowType)values[1];
                this.lastHeatFlowType = hfType;
                SampleLocationEnum loc = (SampleLocationEnum)parameter;
                if (dict != null)
                {
                    // Indexing requires the dictionary to hold the heat-flow type and, under it,
                    // the location; a missing key throws KeyNotFoundException. NaN shows as empty
                    // text, and other values show with three decimals in the current culture.
                    if (Single.IsNaN(dict[hfType][loc].Float))
                        return ("");
                    else
                        return (dict[hfType][loc].Float.ToString("N3"));
                }
            }
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] obj = new object[2];
            Single floatValue = Single.NaN;
            // Empty text clears the value: TryParse fails and NaN is stored. Other unparsable text
            // also stores NaN. Parsing uses the current culture, not the culture argument.
            if (!Single.TryParse((String)value, out floatValue))
            {
                this.lastDictionary[lastHeatFlowType][(SampleLocationEnum)parameter].Float = Single.NaN;
            }
            else
            {
                // The value is stored on the wrapper object held in the dictionary, so the
                // dictionary itself is changed in place.
                this.lastDictionary[this.lastHeatFlowType][(SampleLocationEnum)parameter].Float = floatValue;
            }
            // The returned pair mirrors the Convert inputs: the same dictionary instance, now
            // holding the edit, and the remembered heat-flow type.
            obj[0] = lastDictionary;
            obj[1] = lastHeatFlowType;

            return (obj);
        }
    }
}
