/*
 * Abstract base for one item of analysis input data. It stores the item's input data type and a
 * Set flag, leaves SatisfiesRequirements to subclasses, and saves both fields with the fast
 * serialization helpers. Write and Read frame the content with the same ObjectTypeId and Version,
 * and the fields are written and read in the same order.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis
{
    public abstract class AnalysisInputData : IWritable, ILegacyFormatReadable
    {
        private AnalysisInputDataType _type;

        public abstract bool SatisfiesRequirements(AnalysisInputDefinition definition, AnalysisModel model);

        public AnalysisInputDataType Type
        {
            get { return _type; }
        }

        private bool _set;

        public bool Set
        {
            get { return _set; }
            set { _set = value; }
        }

       
        protected AnalysisInputData(AnalysisInputDataType type)
        {
            _type = type;
        }


        /// <summary>
        /// Note elementKeyword is not used here and has the side effect of negating the resulting file being legacy format compatible within Analysis step
        /// </summary>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // GetNextEntityId receives entityIdToUse, and FastWriteContent is passed to the helper
            // as the callback that writes the fields under the returned id.
            EntityId localId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer, localId, ObjectTypeId, Version, FastWriteContent, context);

            return localId;
        }

        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int legacyVersion;

            // The fields are read only when PreRead accepts the header; otherwise false is
            // returned.
            bool read = readHelper.PreRead(out version, out legacyVersion);
            if (read)
            {
                FastReadContent(reader);
                readHelper.PostRead();
            }

            return read;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The type is written as an enum field mapped to its legacy-format enum type.
            writer.WriteEnumField(entityId, Fields.AnalysisInputDataType, typeof(AnalysisInputDataType), typeof(CalroVex.Common.LegacyTriFileFormat.AnalysisInputDataType), (int)_type);

            writer.WriteField(entityId, Fields.Set, _set);
        }

        private void FastReadContent(BinaryReader reader)
        {
            // The read order must match the stored layout: the type as a 32-bit integer, then the
            // Set flag as a boolean.
            _type = (AnalysisInputDataType)reader.ReadInt32();
            _set = reader.ReadBoolean();
        }

        byte Version { get { return 1; } }
        Int16 ObjectTypeId { get { return 12054; } }
    }
}
