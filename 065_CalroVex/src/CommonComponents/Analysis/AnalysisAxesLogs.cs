using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Log-scale flag per axis, one for X and one for each Y. Only read from older files, where
    /// it was stored next to the axes factors; current files no longer hold it.
    /// </summary>
    public class AnalysisAxesLogs : AnalysisAxesAttributes<bool>, ILegacyFormatReadable
    {
        public AnalysisAxesLogs() : this(AnalysisAxesType.SingleY) { }
        public AnalysisAxesLogs(AnalysisAxesType type) : base(type) { }

        #region ILegacyFormatReadable Members
        public bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 fsReader = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte entityVersion;
            int size;
            var ok = fsReader.PreRead(out entityVersion, out size);

            if (ok)
            {
                FastReadContent(reader);

                fsReader.PostRead();
            }

            return ok;
        }
        #endregion

        /// <summary>
        /// Same layout as AnalysisAxesFactors: axes type, count, then one value per axis.
        /// </summary>
        private void FastReadContent(System.IO.BinaryReader reader)
        {
            Type = (AnalysisAxesType)reader.ReadInt32();

            var count = reader.ReadInt32();

            for (var i = 0; i < count; i++)
            {
                TheItems[i] = reader.ReadBoolean();
            }
        }

        private byte Version
        {
            get
            {
                return 1;
            }
        }

        private System.Int16 ObjectTypeId
        {
            get
            {
                return (short)AnalysisObjectTypeId.AnalysisAxesLogs;
            }
        }
    }
}
