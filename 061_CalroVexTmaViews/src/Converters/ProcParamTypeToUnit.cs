using CalroVex.Thermal.Mercury.InstrumentSupport;
using System;
using System.Globalization;
using System.Windows.Data;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.TmaViews.Converters
{

    /// <summary>
    /// Converts a ProcedureParameterTypeEnum to it's unit enum
    /// </summary>
    class ProcParamTypeToUnit : IValueConverter
    {
        /// <summary>
        /// Converts a ProcedureParameterTypeEnum to it's unit enum
        /// </summary>
        /// <param name="value">A ProcedureParameterTypeEnum</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>the unit enum as a string</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a ProcedureParameterTypeEnum, including null or a boxed int,
            // skips the switch and gets an empty unit.
            if( value is ProcedureParameterTypeEnum)
            {
                switch((ProcedureParameterTypeEnum)value)
                {
                    // Force, strain and stress each map to one localized unit; NONE deliberately
                    // shows no unit, the same as an unlisted member.
                    case ProcedureParameterTypeEnum.Force:
                        return Resources.Newton;
                    case ProcedureParameterTypeEnum.None:
                        return "";
                    case ProcedureParameterTypeEnum.Strain:
                        return Resources.Percent;
                    case ProcedureParameterTypeEnum.Stress:
                        return Resources.MPa;
                }
            }
            // Members added to the enum later fall through to here, so their unit label stays
            // blank until a case is added.
            return "";
        }

        /// <summary>
        /// Converts a unit string back to a ProcedureParameterTypeEnum (this is not supported)
        /// </summary>
        /// <param name="value">the unit string</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>the ProcedureParameterTypeEnum</returns>
        /// Not supported
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unit label is display only; returning null means a two-way binding would push
            // null back to the source.
            return null;
        }
    }
}
