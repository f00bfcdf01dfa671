/*
 * Defines id-tagged values attached to a video: a base class holding a Guid, and double and string
 * variants whose ToString yields "id=value".
 */
using System;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class VideoWrapperValueBase
    {
        public VideoWrapperValueBase()
        {

        }

        public Guid Id { get; set; }

    }

    public class VideoWrapperValueDouble : VideoWrapperValueBase
    {
        public VideoWrapperValueDouble()
        {

        }

        public Double Value { get; set; }

        public override string ToString()
        {
            // Uses the invariant culture so 1.5 always prints as "1.5", never "1,5", whatever the
            // locale.
            return this.Id.ToString() + "=" + this.Value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class VideoWrapperValueString : VideoWrapperValueBase
    {
        public VideoWrapperValueString()
        {

        }

        public String Value { get;  set; }

        public override string ToString()
        {
            // The string is appended as-is. A null Value yields "id=" because concatenation treats
            // null as empty.
            return this.Id.ToString() + "=" + this.Value;
        }
    }
}
