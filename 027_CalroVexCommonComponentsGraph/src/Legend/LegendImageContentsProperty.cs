using System;
using CalroVex.CommonComponents.Graph.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.Legend
{
    /// <summary>
    /// Specifies which components should be included when generating legend items.
    /// </summary>
    [System.FlagsAttribute]
    [System.ComponentModel.Editor(typeof(GraphFlagsEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [System.ComponentModel.TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum LegendImageContentsProperty
    {
        /// <summary>
        /// Indicates that the contents should include the line.
        /// </summary>
        Line       = 1,

        /// <summary>
        /// Indicates that the contents should include the line style.
        /// </summary>
        LineStyle  = 2,

        /// <summary>
        /// Indicates that the contents should include the symbol.
        /// </summary>
        Symbol     = 4,

        /// <summary>
        /// Indicates that the contents should include the extra symbol.
        /// </summary>
        ExtraSymbol = 8,

        /// <summary>
        /// Indicates that the contents should include units.
        /// </summary>
        Units = 16,
    }
}
