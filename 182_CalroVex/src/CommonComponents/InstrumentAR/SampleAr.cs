using System;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// A class used to store the data from AR experiments
    /// </summary>
    public class SampleAr : RheologySample
    {
        #region IWritable Members

        /// <summary>
        /// read the sample in (FastSerialization framework).
        /// </summary>
        /// <param name="reader">the reader to read from</param>
        /// <param name="log">the error log</param>
        /// <param name="o">peripheral object from the caller for custom purposes</param>
        /// <returns>true if successful</returns>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Read and Write both lock on Key so that reading the sample and writing it cannot
            // interleave.
            lock (Key)
            {
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                byte internalVersion;
                int count;
                // PreRead checks the stored type id and version against ObjectTypeId and Version
                // before any content is consumed.
                var canRead = readHelper.PreRead(out internalVersion, out count);

                // proceed to Read the content...
                if (canRead)
                {
                    // PostRead runs once content reading has been attempted, whether that attempt
                    // succeeded or failed.
                    canRead = FastReadContent(reader, log, o);
                    readHelper.PostRead();
                }
                return canRead;
            }
        }

        /// <summary>
        /// write the sample to the writer (FastSerialization framework).
        /// </summary>
        /// <param name="writer">the writer to write to</param>
        /// <param name="context">context object passed in from the caller - unused here</param>
        /// <param name="entityIdToUse">the element id to use for this sample.  Type and version are obtained from the peripheral.</param>
        /// <param name="elementKeyword">optional custom keyword to override Immutable2.Keyword default.  Null means not overridden.</param>
        /// <returns>the entity id used for the write of the sample</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // The type id and version written here must match what Read expects, or files
                // written now will not load.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        /// <summary>
        /// Read in the contents of this object
        /// </summary>
        /// <param name="reader">the reader to read from</param>
        /// <param name="log">the error log</param>
        /// <param name="o">peripheral object from the caller for custom purposes</param>
        /// <returns>true if successful</returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Only base sample content is stored; this type adds no fields of its own to the
            // stream.
            var ret = base.Read(reader, log, o);

            if (ret)
            {
                // Runs only after a successful base read, so a failed read never reaches
                // completion processing.
                FastReadContentComplete();
            }

            return ret;
        }

        /// <summary>
        /// Write the sample to the writer - called from IWritable Write
        /// </summary>
        /// <param name="writer">the writer to write to</param>
        /// <param name="entityId">entity id to write content to</param>
        /// <param name="context">context passed in from the overall IWritable Write - not used here</param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        /// <summary>
        /// Serialization identifier for sample object type
        /// </summary>
        private short ObjectTypeId => 10753;

        /// <summary>
        /// Used to determine what Content read/write method to use
        /// </summary>
        private byte Version => 1;

        #endregion

        #region class ICloneable Members

        public override object Clone()
        {
            SampleAr clone = new SampleAr();
            clone.CopyFrom(this);
            return clone;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, nameof(o));
            // Throws when o is null or is not a SampleAr; a base RheologySample is not accepted.
            SampleAr source = o as SampleAr;
            CheckParameter.ForAsFailure(source, $"{nameof(o)} does not refer to a (non-null) {nameof(SampleAr)}");

            base.CopyFrom(source);
        }
        #endregion
    }
}
