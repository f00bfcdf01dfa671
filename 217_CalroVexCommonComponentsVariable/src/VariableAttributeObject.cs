namespace CalroVex.CommonComponents.Variables
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Xml;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.General.FastSerialization;

    /// <summary>
    /// Base class for attributes objects
    /// </summary>
    internal class VariableAttributeObject : IVeryFastSerializable, IVersionable
    {
        #region Private Members
        /// <summary>
        /// Wraps one set of preferences and serializes it. Derived types add their own content by
        /// overriding the virtual members.
        /// </summary>
        private const int ObjectVersion = 1;

        private IVariablePreferences _attributes;
        #endregion // Private Members

        #region Constructor(s)
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableAttributeObject"/> class.
        /// </summary>
        public VariableAttributeObject()
        {
            _attributes = new VariablePreferences();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableAttributeObject"/> class.
        /// </summary>
        /// <param name="attributes">The attributes.</param>
        public VariableAttributeObject(IVariablePreferences attributes)
        {
            // Cloned so later changes to the caller's preferences do not alter this object.
            _attributes = attributes.Clone();
        }
        #endregion // Constructor(s)

        #region Public Properties

        /// <summary>
        /// Gets the attributes.
        /// </summary>
        /// <value>The attributes.</value>
        public IVariablePreferences Attributes
        {
            get
            {
                return _attributes;
            }
            protected set
            {
                // Null is refused here, and the constructors and FastReadContent always assign an
                // object, so Match and ExactMatch always have preferences to call into.
                if (value == null)
                {
                    throw new System.ArgumentNullException("value", string.Format(VariablesResources.VariableFailure, "The attributes cannot be set to null."));
                }
                _attributes = value;
            }
        }
        /// <summary>
        /// Gets the object version.
        /// </summary>
        /// <value>The object version.</value>
        public byte Version
        {
            get { return ObjectVersion; }
        }

        /// <summary>
        /// Gets a unique id for the object type.
        /// Fast Serialization object type needs an ID property that identifies exactly the type of the object
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        public short ObjectTypeId
        {
            get { return 10257; }
        }
        #endregion // Public Properties
        
        #region Public Methods
        /// <summary>
        /// Determines wether the attributes match or not
        /// </summary>
        /// <param name="attributesToMatch">The attributes to match.</param>
        /// <returns>
        /// True if this attribute is a subset of the atttributes you pass, false otherwise
        /// </returns>
        public bool Match(IVariablePreferences attributesToMatch)
        {
            return _attributes.Match(attributesToMatch);
        }

        /// <summary>
        /// Determines whether the internal attributes exactly match the passed attributes.
        /// </summary>
        /// <param name="attributesToMatch">The attributes to test against.</param>
        /// <returns>
        /// 	<c>true</c> if the internal attributes exactly match the passed attributes; otherwise, <c>false</c>.
        /// </returns>
        public bool ExactMatch(IVariablePreferences attributesToMatch)
        {
            return _attributes.ExactMatch(attributesToMatch);
        }

        /// <summary>
        /// Saves the attributes to Xml
        /// </summary>
        /// <param name="writer">The writer to write the content to</param>
        public virtual void Save(XmlWriter writer)
        {
            
        }

        #region IFastSerializable Members
        /// <summary>
        /// Writes the content of the object.
        /// </summary>
        protected virtual void FastWriteContent(BinaryWriter writer, object o)
        {
            //Version 1.
            writer.Write(1);

            // The Int32 marker written just above is read back and skipped by FastReadContent, so
            // keep both sides in step. The preferences must implement IVeryFastSerializable to be
            // written.
            IVeryFastSerializable ser = this._attributes as IVeryFastSerializable;
            CheckParameter.ForNull(ser, "The serializer must not be null");

            if (ser != null)
            {
                ((IVeryFastSerializable)ser).FastWrite(writer, o);
            }
        }

        /// <summary>
        /// Tries to read the passed in sequence and initialize the object.
        /// </summary>
        protected virtual bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            bool success = true;

            // Consumes the Int32 marker written by FastWriteContent so the stream is positioned at
            // the preferences. Its value is not checked.
            int readCount = reader.ReadInt32();

            // A fresh object replaces the old preferences before reading, so nothing from the
            // previous state is merged in. After a failed read it stays partly filled.
            _attributes = new VariablePreferences();

            IVeryFastSerializable ser = this._attributes as IVeryFastSerializable;
            CheckParameter.ForNull(ser, "The serializer must not be null");

            if (ser != null)
            {
                if (!((IVeryFastSerializable)ser).FastRead(reader, log, o))
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Tries to read the passed in sequence and initialize the object.
        /// </summary>
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(this.ObjectTypeId, ObjectVersion, reader, log, this);
            byte readVersion;
            int readLength;
            bool success = helper.PreRead(out readVersion, out readLength);

            if (success)
            {
                // The version and length from the header are handed on for derived overrides; this
                // base ignores them.
                success = this.FastReadContent(reader, log, readVersion, readLength, o);
                helper.PostRead();

            }

            return success;

        }

        /// <summary>
        /// Writes the object to the writer.
        /// </summary>
        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, ObjectVersion, writer);
            // Content must sit between PreWrite and PostWrite, mirroring PreRead and PostRead in
            // FastRead.
            helper.PreWrite();

            //This is where all the work is done.
            FastWriteContent(writer, o);
            
            helper.PostWrite();
        }

        #endregion // IFastSerializable Members
        #endregion // Public Methods
    }
}
