/*
 * Pairs a separators string with variable preferences. In XML the string is read from an element's
 * text and written as a "Separators" element that carries the preferences as attributes. The
 * binary form writes the base content followed by the string as one field marked for both the
 * legacy and the current format. Read checks a versioned header through a helper, then reads the
 * same two parts in the same order.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

using Immutable2;

namespace CalroVex.CommonComponents.Variables
{
    public class UnitSeparators : VariableAttributeObject, IVersionable
    {
        private const int SerializationVersion = 1;
        /// <summary>
        /// Starts empty; the constructors that take a string store it unchanged.
        /// </summary>
        private string _separators = string.Empty;

        public UnitSeparators()
        {}

        public UnitSeparators(string separators)
        {
            _separators = separators;
        }

        public UnitSeparators(IVariablePreferences attributes)
            : base(attributes)
        {}

        public UnitSeparators(IVariablePreferences attributes, string separators)
            : base(attributes)
        {
            _separators = separators;
        }

        public UnitSeparators(UnitSeparators source)
        {
            // The copy gets a clone of the source attributes and the same string reference, which
            // is enough because strings are immutable.
            Attributes = source.Attributes.Clone();
            _separators = source._separators;
        }

        public string Separators
        {
            get { return _separators; }
        }

        public void Load(XPathNavigator navigator)
        {
            // For an element, XPathNavigator.Value is the joined text of all its descendant text
            // nodes. It replaces the whole string and leaves Attributes untouched.
            _separators = navigator.Value;
        }

        public override void Save(XmlWriter writer)
        {
            writer.WriteWhitespace("\t");
            writer.WriteStartElement("Separators");
            // Attributes must be written before the text content, because XmlWriter cannot add
            // attributes once content has started.
            Attributes.Save(writer);
            writer.WriteString(_separators);
            writer.WriteEndElement();
        }

        public virtual UnitSeparators Clone()
        {
            return new UnitSeparators(this);
        }

        #region " Versioning "

        public byte Version { get { return SerializationVersion; } }

        /// <summary>
        /// This id is what the read helper checks against the stored record, so changing it makes
        /// existing binary data unreadable here.
        /// </summary>
        public short ObjectTypeId { get { return 10259; } }

        #endregion

        #region " Fast Serializing Methods "

        protected override void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.FastWriteContent(writer, entityId, context);
            writer.WriteField(entityId, Fields.Separators, _separators, TargetFormatFlags.LegacyFormat | TargetFormatFlags.Current);
        }

        protected override bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            bool result = base.FastReadContent(reader, log, thisVersion, thisByteCount, o);
            // The string must follow the base content, matching the write order in
            // FastWriteContent.
            _separators = reader.ReadString();
            return result;
        }

        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Reads the same way as UnitMultiplier.Read: PreRead checks the header, then content
            // is read and PostRead is called only on success.
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte thisVersion;
            int thisByteCount;
            var result = helper.PreRead(out thisVersion, out thisByteCount);

            if (result)
            {
                result = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                helper.PostRead();
            }

            return result;
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, new WriteContentHandler(FastWriteContent));
        }

        #endregion
    }
}
