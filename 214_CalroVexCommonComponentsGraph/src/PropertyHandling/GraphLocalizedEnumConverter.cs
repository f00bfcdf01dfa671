using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Graph.PropertyHandling
{
    /// <summary>
    /// General Graph purpose Localized Enum Converter
    /// </summary>
    /// <remarks>
    /// <para>Converts an enum to a string while also localizing.</para>
    /// </remarks>
    public class GraphLocalizedEnumConverter : GeneralLocalizedEnumConverter
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphLocalizedEnumConverter"/> class
        /// </summary>
        /// <param name="type">type of Enum</param>
        public GraphLocalizedEnumConverter(Type type) : base(type)
        {
        }
        #endregion
    }
}
