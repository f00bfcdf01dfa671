/*
 * Keeps a current and a default set of axis variables, each created empty on first access, plus a
 * flag that allows an axis to have no variable. FastWrite and FastRead wrap the content in a
 * versioned header from the serialization helpers. The content is written as a presence flag and
 * GUID list for the current set, then the same for the default set, then the flag. FastReadContent
 * must read these in exactly this order.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// This class knows the current and default sets of variables associated with an axis.
    /// </summary>
    internal class AxisAvailableVariables : IAxisAvailableVariables, IVeryFastSerializable, IVersionable
    {
        #region Fields

        /// <summary>
        /// Stays null until Variables is first read, and FastWriteContent writes such a null set as
        /// absent.
        /// </summary>
        private AxisVariables _variables;
        private AxisVariables _defaultVariables;
        private bool _allowNoVariable;
        /// <summary>
        /// Checked for null in the constructor and handed to every AxisVariables this class
        /// creates.
        /// </summary>
        private readonly AxisDefinition _axis;

        #endregion

        #region Constructors

        public AxisAvailableVariables(bool allowNoVariable, AxisDefinition axis)
        {
            CheckParameter.ForNull(axis, "The axis must not be null.");

            _allowNoVariable = allowNoVariable;
            _axis = axis;
        }

        #endregion

        #region Public properties

        public IAxisVariables Variables
        {
            get
            {
                // Creates an empty set on the first call and returns that same instance after
                // that.
                return _variables ?? (_variables = new AxisVariables(_axis));
            }
        }

        public IAxisVariables DefaultVariables
        {
            get
            {
                return _defaultVariables ?? (_defaultVariables = new AxisVariables(_axis));
            }
        }

        public bool AllowNoVariable
        {
            get { return _allowNoVariable; }
        }

        #endregion

        #region Methods

        public override String ToString()
        {
            return "Axis variables";
        }

        #endregion

        #region IVeryFastSerializable implementation

        const Int32 SerializationVersion = 1;

        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            Byte objectVersion;
            Int32 objectLength;
            // PreRead checks the header against ObjectTypeId and Version. If it fails, no content
            // is read and PostRead is skipped.
            Boolean result = readHelper.PreRead(out objectVersion, out objectLength);

            if (result)
            {
                result = FastReadContent(reader, log, o);
                // Runs even when content reading returned false.
                readHelper.PostRead();
            }
            return result;
        }

        public virtual void FastWrite(BinaryWriter writer, Object o)
        {
            FastSerializationWriteHelper2 writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);

            writeHelper.PreWrite();

            FastWriteContent(writer, o);

            writeHelper.PostWrite();
        }

        public byte Version
        {
            get { return SerializationVersion; }
        }

        public short ObjectTypeId
        {
            get { return 8739; }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            bool result = true;
            // The same list instance is filled for the current set and again for the default set.
            SuperList<TAGuid> guidList = new SuperList<TAGuid>();
            var present = reader.ReadBoolean();

            if (present)
            {
                result = guidList.FastRead(reader, log, o);
                if (result)
                {
                    // Reading through the property creates _variables if needed. If the set is
                    // marked absent, any existing current set is kept.
                    Variables.Set(guidList);
                }
            }

            if (result)
            {
                // Cleared first so that an absent default set stays null and is recreated empty on
                // its next access.
                _defaultVariables = null;
                present = reader.ReadBoolean();
                if (present)
                {
                    result = guidList.FastRead(reader, log, o);
                    if (result)
                    {
                        DefaultVariables.Set(guidList);
                    }
                }
            }

            if (result)
            {
                // Read only if both lists were read, otherwise the flag keeps its constructor
                // value.
                _allowNoVariable = reader.ReadBoolean();
            }

            return result;
        }

        private void FastWriteContent(BinaryWriter writer, Object o)
        {
            // Tests the backing fields, not the properties, so that writing does not create empty
            // sets.
            var present = _variables != null;
            writer.Write(present);
            if (present)
            {
                _variables.Ids.FastWrite(writer, o);
            }

            present = _defaultVariables != null;
            writer.Write(present);
            if (present)
            {
                _defaultVariables.Ids.FastWrite(writer, o);
            }

            writer.Write(_allowNoVariable);
        }

        #endregion
    }
}
