/*
 * Holds an ordered list of name/value string pairs and serializes it through the
 * fast-serialization helpers. Add and Clear keep two parallel lists at equal length, and the index
 * accessors read both lists at the same position. Write passes FastWriteContent to the write
 * helper, which writes one key/value child entity per pair. Read checks the header through PreRead
 * and, only if that succeeds, reads a count followed by alternating name and value strings.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisSendToScalarDetails : IWritable, ILegacyFormatReadable
    {
        #region Data Members

        /// <summary>
        /// _names and _values are parallel, so entry i of each forms one pair; any change must
        /// touch both lists together, as Add and Clear do.
        /// </summary>
        private readonly List<string> _names = new List<string>();
        private readonly List<string> _values = new List<string>();

        #endregion Data Members
        public AnalysisSendToScalarDetails()
        {
        }

        /// <summary>
        /// Count looks only at _names, which relies on both lists always having the same length.
        /// </summary>
        public int Count
        {
            get { return _names.Count; }
        }

        /// <summary>
        /// Add a new name and value
        /// </summary>
        public void Add(string name, string value)
        {
            _names.Add(name);
            _values.Add(value);
        }

        /// <summary>
        /// Clears the name and value pairs stored
        /// </summary>
        public void Clear()
        {
            _names.Clear();
            _values.Clear();
        }

        /// <summary>
        /// The index is checked against the range 0 to Count - 1 before lookup; for an empty list
        /// that upper bound is -1.
        /// </summary>
        public string GetName(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, Count - 1);
            return _names[index];
        }

        public string GetValue(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, Count - 1);
            return _values[index];
        }

        #region IWritable

        /// <summary>
        /// The id from GetNextEntityId is both the parent that each pair entity is linked to and
        /// the value returned to the caller.
        /// </summary>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            // This implementation doesn't utilize the passed in elementKeyword here. If a subclass would like
            // to write out the element somewhere within a different parent element then they need to overload.
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);

            return entityId;
        }

        public virtual bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            var reader2 = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte thisVersion;
            int objectType;
            // PreRead yields the stored version and object type; content is read and PostRead
            // called only when it reports a read, and that flag is returned.
            bool readPerformed = reader2.PreRead(out thisVersion, out objectType);

            if (readPerformed)
            {
                FastReadContent(reader, log, thisVersion, o);
                reader2.PostRead();
            }

            return readPerformed;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Write Name Value Pairs
            int nameValuePairCount = Count;
            // The count is written for the legacy format only; FastReadContent reads an Int32
            // there as the number of pairs that follow.
            writer.WriteLegacyFormatOnly(nameValuePairCount);
            for (int i = 0; i < nameValuePairCount; i++)
            {
                // Each pair gets its own entity holding key, value and position, which is then
                // linked to this object's entity through a StringKeyValuePair field.
                EntityId kvEntityId = writer.GetNextEntityId();
                writer.WriteField(kvEntityId, Fields.StringKey, GetName(i), TargetFormatFlags.LegacyAndFast);
                writer.WriteField(kvEntityId, Fields.StringValue, GetValue(i), TargetFormatFlags.LegacyAndFast);
                // Position is written only for the entity/attribute/value format, where order has to be kept
                // explicitly.
                writer.WriteField(kvEntityId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.StringKeyValuePair, kvEntityId);
            }
        }

        private void FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // Both lists are cleared before filling, so reading replaces existing pairs rather
            // than appending; a count of zero or below leaves them empty.
            var number = reader.ReadInt32();
            _names.Clear();
            _values.Clear();
            for (int i = 0; i < number; i++)
            {
                _names.Add(reader.ReadString());
                _values.Add(reader.ReadString());
            }
        }

        /// <summary>
        /// Version 1 and type id 12080 go to both the write helper and the read helper, so they tag
        /// this object's records on both paths.
        /// </summary>
        private byte Version
        {
            get { return 1; }
        }

        private short ObjectTypeId
        {
            get { return 12080; }
        }

        #endregion IWritable
    }
}
