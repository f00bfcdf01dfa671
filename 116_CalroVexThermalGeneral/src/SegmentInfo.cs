/*
 * Holds one segment's id, type, format string and argument list as a mutable value struct whose
 * constructor just stores its four parameters in the matching fields.
 */
using System.Collections.Generic;

using CalroVex.ThermalGeneral.Analysis;

namespace CalroVex.ThermalGeneral
{
    public struct SegmentInfo
    {
        public string Id;
        [System.ComponentModel.Localizable(false)]
        public string type;
        public string FormatString;
        /// <summary>
        /// Only the list reference is stored, so copies of this struct share and see changes to the
        /// same list.
        /// </summary>
        public List<object> Arguments;
        public SegmentInfo(string id, string type, List<object> arguments, string formatString)
        {
            this.Id = id;
            this.type = type;
            this.Arguments = arguments;
            this.FormatString = formatString;
        }
    }
}
