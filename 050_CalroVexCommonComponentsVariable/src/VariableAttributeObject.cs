using System;
using System.IO;
using System.Xml;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using Keyword = Immutable2.Keyword;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Holds one attribute set (IVariablePreferences) for matching. The base Save writes nothing to
    /// XML, and the fast format stores only a legacy version int plus the attributes entity.
    /// </summary>
    public class VariableAttributeObject : IWritable, ILegacyFormatReadable, IVersionable
    {
        public const int ObjectVersion = 1;
        private IVariablePreferences _attributes;

        #region Constructors
        public VariableAttributeObject()
        {
            // The parameterless constructor exists for the new() constraint of
            // VariableAttributeObjectList, which creates blank instances before reading into them.
            _attributes = new VariablePreferences();
        }

        public VariableAttributeObject(IVariablePreferences attributes)
        {
            // For legacy support, this class must clone attributes rather than containing
            // a reference to the caller's attributes instance.  This is because
            // Summit variables require settings to be unique for each variable.
            _attributes = attributes.Clone();
        }
        #endregion

        #region Public Properties
        public IVariablePreferences Attributes
        {
            get
            {
                return _attributes;
            }

            // Only derived types can replace the attributes, and null is rejected so Match and
            // ExactMatch never dereference null.
            protected set
            {
                if (value == null)
                {
                    string msg = string.Format(VariablesResources.VariableFailure, "The attributes cannot be set to null.");
                    throw new ArgumentNullException("value", msg);
                }

                _attributes = value;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Using the attribute associated with this object, will match the attributes given in the 
        /// paramter: the only difference to ExactMatch is that this supports wildcard matches against keys
        /// that are not present in this attribute.
        /// </summary>
        public bool Match(IVariablePreferences attributesToMatch)
        {
            return _attributes.Match(attributesToMatch);
        }

        /// <summary>
        /// Using the attribute associated with this object, will match the attributes given in the 
        /// paramter: it will ensure that all keys and values are an exact match.
        /// </summary>
        public bool ExactMatch(IVariablePreferences attributesToMatch)
        {
            return _attributes.ExactMatch(attributesToMatch);
        }

        #endregion

        #region IVersionable Members

        public byte Version
        {
            get { return ObjectVersion; }
        }

        #endregion

        #region IWritable Members
        /// <summary>
        /// Uniquely identifies the object for
        /// serialization and deserialization purposes.
        /// </summary>
        public short ObjectTypeId
        {
            get { return 10257; }
        }

        #endregion

        #region ISerializable Members

        public virtual void Save (XmlWriter writer)
        {

        }

        /// <summary>
        /// Fast Format Serialization
        /// </summary>
        protected virtual void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Writes the version int only for the legacy format. FastReadContent consumes and
            // discards it with ReadInt32, so the write and the read must stay paired.
            writer.WriteLegacyFormatOnly(ObjectVersion);
            var refEntityId = _attributes.Write(writer, context);
            writer.WriteField(entityId, Fields.Attributes, refEntityId);
        }

        /// <summary>
        /// Read the fast format from the writer.
        /// </summary>
        protected virtual bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            bool success = true;
            reader.ReadInt32();

            // A fresh instance is read into, so a failed read leaves partially read attributes in
            // place and does not restore the previous ones.
            _attributes = new VariablePreferences();
            if (!_attributes.Read(reader, log, o))
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Needed by the common components Fast serialization objects.
        /// </summary>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            // The version and byte count from PreRead are passed to FastReadContent so that
            // overrides in derived types can branch on them.
            bool success = helper.PreRead(out byte thisVersion, out int thisByteCount);

            // If not successful, it's because this object has grown more for later version
            // of the serialized format than we are reading in for. Go ahead and read all
            // the bytes just to make sure we are at the right offset for the next object
            // to be serialized in behind this one.
            if (success)
            {
                success = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                helper.PostRead();
            }

            // Return if this object (and thus its object graph to its parent) is completely read in.
            return success;
        }

        /// <summary>
        /// Write to underlying fast format.
        /// </summary>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        #endregion
    }
}
