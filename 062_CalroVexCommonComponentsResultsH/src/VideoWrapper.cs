/*
 * Holds id and value pairs, one string and one double form, whose ToString gives "id=value".
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class VideoWrapperValueString : VideoWrapperValueBase
    {
        public string Value { get; set; }

        public override string ToString()
        {
            // String concatenation treats a null Value as empty, giving "id=".
            return this.Id.ToString() + "=" + this.Value;
        }
    }
    public class VideoWrapperValueDouble : VideoWrapperValueBase
    {
        public double Value { get; set; }

        public override string ToString()
        {
            // Invariant culture keeps the decimal point a '.', so 1.5 prints as "=1.5" whatever
            // the current culture.
            return this.Id.ToString() + "=" + this.Value.ToString(CultureInfo.InvariantCulture);
        }
    }
    public class VideoWrapperValueBase
    {
        public Guid Id { get; set; }
    }
}
