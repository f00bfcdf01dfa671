/*
 * Adds a value index and value id to the common block definition data and serializes a field block
 * under its own type id and version. Write passes FastWriteContent to the writer, which first
 * writes the base block data onto the same entity and then the two values. Read checks the record
 * header, and FastReadContent reads the base data before the two values, so both sides keep the
 * same order.
 */
using System;
using System.IO;
using Unity;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.Common.ReportViews.Classes.Blocks
{
    public abstract class FieldBlockDefinition<TEnum, TEnumKeyword> : BlockBaseDefinition<TEnum, TEnumKeyword>, 
                                                                      IFieldBlockDefinition<TEnum>
        where TEnum                                               : struct, IComparable, IFormattable, IConvertible
    {
        #region Private Fields

        private const byte Version = 1;

        #endregion Private Fields

        #region Protected Constructors

        protected FieldBlockDefinition(IUnityContainer container) : base(container)
        {
        }

        #endregion Protected Constructors

        #region Public Properties

        public long ValueIndex { get; set; }
        public Guid ValueId { get; set; }

        #endregion Public Properties

        #region Public Methods

        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            IFastSerializationReadHelper2 readHelper = FastSerializationHelperFactory.CreateFastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            if (readHelper == null)
                return false;

            byte formatVersion;
            int contentPosition;
            bool readSuccessful = readHelper.PreRead(out formatVersion, out contentPosition);

            if (readSuccessful)
            {
                readSuccessful = FastReadContent(reader, log, o);
                readHelper.PostRead();
            }

            return readSuccessful;
        }
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }
        #endregion Public Methods

            #region Public Properties

        /// <summary>
        /// 9232 is also the id BlockDefinitions.FactoryMethod maps to the field block registration,
        /// so records written here are recreated through that registration.
        /// </summary>
        public short ObjectTypeId => 9232;

            #endregion Public Properties

        #region Private Methods

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Calling base.Write reaches the base implementation rather than this override, which
            // would recurse; passing entityId puts the base fields on this block's entity.
            base.Write(writer, null, entityId, null);
            writer.WriteField(entityId, Fields.ValueIndex, ValueIndex, TargetFormatFlags.ThreelcFormat);
            writer.WriteField(entityId, Fields.ValueId, ValueId, TargetFormatFlags.ThreelcFormat);
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The two values are read only after the base data succeeds; on failure they keep
            // their previous values.
            bool success = base.Read(reader, log, o);

            if (success)
            {
                ValueIndex  = reader.ReadInt64();
                // ReadBytes returns fewer than 16 bytes at the end of the stream, and the Guid
                // constructor then throws ArgumentException.
                ValueId     = new Guid(reader.ReadBytes(16));
            }
            return success;
        }

        #endregion Private Methods
    }
}
