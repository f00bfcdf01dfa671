/*
 * Maps pre-weigh states to localized status text and back, pairing each of five states with one
 * resource string in both directions, so displayed text converts back to the state it came from
 * when those strings differ.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CalroVex.InstrumentMercuryTypesSdt.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.MercurySdtViews.Converters;

internal class PreWeighEnumStateToLocalizedString : IValueConverter
{
    /// <summary>
    /// Any value that is not one of the five listed states falls through to its ToString text
    /// instead of a resource string.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is PreWeightState state)
        {
            switch (state)
            {
                case PreWeightState.Running:
                    return Resources.Running;
                case PreWeightState.BalanceStabilized:
                    return Resources.Complete;
                case PreWeightState.PreweighFailed:
                    return Resources.Failed;
                case PreWeightState.Unstarted:
                    return Resources.Idle;
                case PreWeightState.BalanceStabilizing:
                    return Resources.BalanceIsStabilizing;
            }
        }

        return value.ToString();
    }

    /// <summary>
    /// Compares the text against each resource string in the same order as Convert; a non-string
    /// value skips every comparison and ends with Unstarted, like unmatched text.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is string temp)
        {
            if (temp == Resources.Running)
            {
                return PreWeightState.Running;
            }

            if (temp == Resources.Complete)
            {
                return PreWeightState.BalanceStabilized;
            }

            if (temp == Resources.Failed)
            {
                return PreWeightState.PreweighFailed;
            }

            if (temp == Resources.Idle)
            {
                return PreWeightState.Unstarted;
            }

            if (temp == Resources.BalanceIsStabilizing)
            {
                return PreWeightState.BalanceStabilizing;
            }
        }

        // Unmatched text returns the Unstarted pre-weigh state.
        return PreWeightState.Unstarted;
    }
}
