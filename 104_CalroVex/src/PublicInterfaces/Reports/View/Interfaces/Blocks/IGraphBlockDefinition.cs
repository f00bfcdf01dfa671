/*
 * Stores a graph block's current and initial image sizes as float sizes, its initial source size
 * as an integer size, its DPI, and object positions as bytes. GetSourceSize maps an image size and
 * required DPI to a source size.
 */
using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.PublicInterfaces.Reports.Model.Enums;
using CalroVex.PublicInterfaces.Reports.Model.Interfaces.Adapters;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces.Blocks
{
    public interface IGraphBlockDefinition<TEnum> : IBlockBaseDefinition<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        ISize<float> ImageSize { get; set; }
        ISize<float> InitialImageSize { get; set; }

        ISize<int> InitialSourceImageSize { get; set; }

        ISize<int> GetSourceSize(ISize<float> imageSize, float requiredDpiX, float requiredDpiY);

        float DpiX { get; set; }
        float DpiY { get; set; }
        byte[] ObjectPositions { get; set; }
       
    }
}
