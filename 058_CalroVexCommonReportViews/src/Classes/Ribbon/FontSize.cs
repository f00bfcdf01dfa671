/*
 * Exposes the font size of the shared text's input format as a nullable int. Reads go through the
 * converter's ConvertBack and writes go through Convert. Writes below a minimum of 8 are raised to
 * that minimum.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;

namespace CalroVex.Common.ReportViews.Classes.Ribbon
{
    internal class FontSize : IIncrementable<int?>
    {
        /// <summary>
        /// Lower bound used by the Value setter. A null or smaller request is replaced by this
        /// value before conversion.
        /// </summary>
        private const int MinimumSize = 8;
        private ICommonText CommonText { get; }
        private IConverter<int, int> Converter { get; }

        public FontSize(ICommonText commonText, IConverter<int, int> converter)
        {
            CommonText = commonText ?? throw new System.ArgumentNullException();
            Converter = converter ?? throw new System.ArgumentNullException();
        }

        public int? Value
        {
            get 
            {
                // A null stored size stays null and is not passed to the converter.
                return (CommonText.InputFormat.FontSize.HasValue) 
                    ? Converter.ConvertBack(CommonText.InputFormat.FontSize.Value) 
                    : (int?)null; 
            }
                
            set
            { 
                // For example, setting 12 stores Convert(12), while setting 5 or null stores
                // Convert(8). The setter therefore never leaves the size null.
                CommonText.InputFormat.FontSize = ((value.HasValue) && (value.Value >= MinimumSize))
                    ? Converter.Convert(value.Value)
                    : Converter.Convert(MinimumSize);
            }
        }

        public void Dec()
        {
            CommonText.InputFormat.FontSize = CommonText.InputFormat.FontSize + Converter.Convert(1);
        }

        public void Inc()
        {
            CommonText.InputFormat.FontSize = CommonText.InputFormat.FontSize - Converter.Convert(1);
        }
    }
}
