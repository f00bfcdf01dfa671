/*
 * A one-way converter from a MercuryProcedureType to a tab index. RHA, TgaIso, TGAKinetics,
 * Uncategorized and DMATemperMod give 2, and null or any other procedure type gives 0.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViews.Converters
{
    class TemplateToTabSelection : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index = 0;

            // A null value selects the first tab.
            if (value == null) return index;

            MercuryProcedureType template = (MercuryProcedureType)value;

            // The checks are independent, and each matching type sets the same index, 2.
            if (template == MercuryProcedureType.RHA)
            {
                index = 2;
            }
            if (template == MercuryProcedureType.TgaIso)
            {
                index = 2;
            }
            if (template == MercuryProcedureType.TGAKinetics)
            {
                index = 2;
            }
            if (template == MercuryProcedureType.Uncategorized)
            {
                index = 2;
            }
            if (template == MercuryProcedureType.DMATemperMod)
            {
                index = 2;
            }

            return index;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back always throws, so bindings that use this converter must be one-way.
            throw new NotSupportedException();
        }

        #endregion
    }
}
