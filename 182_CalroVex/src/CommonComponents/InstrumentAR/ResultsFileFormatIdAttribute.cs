using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Names the results file format, by its id, that a results file loader class reads.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ResultsFileFormatIdAttribute : Attribute
    {
        public ResultsFileFormatIdAttribute(string formatId)
        {
            FormatId = new Guid(formatId);
        }

        /// <summary>The id of the results file format.</summary>
        public Guid FormatId { get; }
    }
}
