/*
 * An image block definition that can also be written and read from the legacy format, with integer
 * horizontal and vertical scaling.
 */
using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IImageBlockDefinition<TEnum> : IBlockDefinition<TEnum>
             , IWritable
             , ILegacyFormatReadable
          where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        int HorizontalScaling
        {
            get;
            set;
        }
        int VerticalScaling
        {
            get;
            set;
        }
    }
}
