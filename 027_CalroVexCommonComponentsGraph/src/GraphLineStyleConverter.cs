using System;
using System.Drawing.Drawing2D;
using CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>Class to convert between the Graph assembly's dash enums and the 
    /// <see cref="DashStyle"/> enum.
    /// </summary>
    /// <remarks>
    /// This class is provided to allow you to not have to include
    /// the System.Drawing.Drawing2D namespace when using the graph assembly.
    /// </remarks>
    public abstract class GraphLineStyleConverter
    {
        /// <summary>
        /// Converts the static <see cref="GraphLineStyle"/> values to their equivalent
        /// <see cref="DashStyle"/> values.
        /// </summary>
        /// <param name="lineStyle">The line style to convert. Unchecked!
        /// </param>
        /// <returns>
        /// Equivalent <see cref="DashStyle"/> enum value.
        /// </returns>
        public static DashStyle ToDashStyle(GraphLineStyle lineStyle)
        {
            // The cast relies on the non-None GraphLineStyle values matching the DashStyle
            // numbers; None, which draws no line, maps to Solid.
            if(lineStyle != GraphLineStyle.None)
                return (DashStyle)lineStyle;
            else
                return DashStyle.Solid;
        }

        /// <summary>
        /// Returns the <see cref="GraphLineStyle"/> that corresponds to a
        /// given <see cref="DashStyle"/>.
        /// </summary>
        /// <param name="dashStyle">Dash style to convert.
        /// </param>
        /// <returns>Converted <see cref="GraphLineStyle"/> value.
        /// </returns>
        public static GraphLineStyle ToLineStyle(DashStyle dashStyle)
        {
            // Only the five basic styles map back; Custom and any other value throw instead of
            // producing an undefined line style.
            switch(dashStyle)
            {
                case DashStyle.Solid:
                case DashStyle.Dash:
                case DashStyle.Dot:
                case DashStyle.DashDot:
                case DashStyle.DashDotDot:
                    return (GraphLineStyle)dashStyle;

                default:
                    throw new ArgumentOutOfRangeException(nameof(dashStyle), dashStyle, string.Format(Resources.GraphFailure, "Unsupported dash style."));
            }
        }

        #region UTILITY_METHODS

        /// <summary>Indicates whether a line should be drawn for the specified <see cref="GraphLineStyle"/>.
        /// </summary>
        /// <param name="lineStyle">Line style given.
        /// </param>
        /// <returns>
        /// <b>True</b> for all styles except <see cref="GraphLineStyle.None"/>.
        /// </returns>
        public static bool DoDrawLine(GraphLineStyle lineStyle)
        {
            return lineStyle != GraphLineStyle.None;
        }

        /// <summary>indicates whether the given value is a valid graph line style.
        /// </summary>
        /// <param name="lineStyle">GraphLineStyle to test.
        /// </param>
        /// <param name="allowNone">True to indicate that GraphLineStyle.None is allowed. False otherwise.
        /// </param>
        /// <returns>
        /// True if lineStyle is valid according to the allowNone behaviour.
        /// </returns>
        public static bool IsValidLineStyle(GraphLineStyle lineStyle, AllowNoneLineStyle allowNone)
        {
            switch(lineStyle)
            {
                case GraphLineStyle.Solid:
                case GraphLineStyle.Dash:
                case GraphLineStyle.Dot:
                case GraphLineStyle.DashDot:
                case GraphLineStyle.DashDotDot:
                    return true;

                default:
                    // None is accepted only when the caller allows it; any other value outside the
                    // five styles is always invalid.
                    return lineStyle == GraphLineStyle.None && allowNone == AllowNoneLineStyle.Yes;
            }
        }
        #endregion
    }
}
