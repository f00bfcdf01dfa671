/*
 * Holds where a report block sits in the text and which view it belongs to, and serializes those
 * values. Write passes FastWriteContent as a callback to Functions.WriteObject. Read wraps
 * FastReadContent in a helper's PreRead/PostRead pair. FastReadContent reads a fixed binary
 * sequence, so the field order in the two content methods has to match. View settings are
 * optional. On read, the container's IViewSettingsProvider picks their concrete object from the
 * object type id found in the stream.
 */
namespace CalroVex.Common.ReportViews.Classes.Blocks {
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using CalroVex.Common.General.EAVDataFormat;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.General.FastSerialization;
    using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces;
    using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
    using Unity;

    using Core = Common.PublicInterfaces.Core.Interfaces;
    using General = Common.PublicInterfaces.CommonComponents.General;
    using LegacyTriFileFormat = Common.LegacyTriFileFormat;
    using PublicCommon = Common.PublicInterfaces;

    public abstract class BlockDefinition<TEnum, TEnumKeyword> : IBlockDefinition<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible {
        /// <summary>
        /// ObjectTypeId and Version are passed to both the read helper and WriteObject, so together
        /// they identify this record format on both paths.
        /// </summary>
        private const Int16 ObjectTypeId = 9229; // same as BlockDataSet
        private const Byte Version = 1;

        protected IFastSerializationHelperFactory FastSerializationHelperFactory { get; }
        protected IUnityContainer Container { get; }

        /// <summary>
        /// A null container throws ArgumentNullException. The serialization helper factory is
        /// resolved once here, so the container must be able to supply it before any block is
        /// built.
        /// </summary>
        protected BlockDefinition(IUnityContainer container) {
            Container = container ?? throw new ArgumentNullException();
            FastSerializationHelperFactory = Container.Resolve<IFastSerializationHelperFactory>();
        }

        #region IBlockDefinition<TEnum> Members

        public int TextPartIndex {
            get;
            set;
        }

        public Guid ViewId {
            get;
            set;
        }

        public Guid AdditionalId {
            get;
            set;
        }

        public Int32 OptionalIndex {
            get;
            set;
        }

        public TEnum ElementType {
            get;
            set;
        }

        public TEnum ParentElementType {
            get;
            set;
        }

        public int SubTextStart {
            get;
            set;
        }

        public int SubTextLength {
            get;
            set;
        }

        public int Id {
            get;
            set;
        }

        public object ViewSettings {
            get;
            set;
        }

        #endregion

        /// <exclude/>
        #region IWritable Members

        Int16 IBlockDefinition<TEnum>.ObjectTypeId => throw new NotSupportedException();

        /// <summary>
        /// Read this object from a BinaryReader.
        /// </summary>
        /// <param name="reader">BinaryReader to read from.</param>
        /// <param name="log">IFastSerializationLog instance to log any read statistics.</param>
        /// <param name="o"></param>
        /// <returns>True if the read was successful; False if the read failed.</returns>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o) {
            // A factory that returns no helper makes the read fail before any bytes are consumed.
            var helper = FastSerializationHelperFactory.CreateFastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            if (null == helper) {
                return false;
            }

            Byte version;
            Int32 dataSize;

            // The version and dataSize that PreRead reports are not used here. PostRead runs only
            // when PreRead succeeded, and it runs even when FastReadContent returns false.
            bool ret = helper.PreRead(out version, out dataSize);
            if (ret) {
                ret = FastReadContent(reader, log, o);
                helper.PostRead();
            }
            return ret;
        }

        /// <summary>
        /// Write this object and its contents using a Writer.
        /// </summary>
        /// <param name="writer">Writer instance.</param>
        /// <param name="context">An optional context object used for writing.</param>
        /// <param name="entityIdToUse">An optional EntityID to write to.</param>
        /// <param name="elementKeyword">The keyword/enumeration of the element type.</param>
        /// <returns>EntityId of object written.</returns>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null) {
            // The EntityId returned is whatever WriteObject produces after calling
            // FastWriteContent with the entity it allocated or the one passed in.
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        /// <summary>
        /// Enums are written as their Int32 value, taken with the invariant culture, together with
        /// both enum types, so the writer can relate the number to TEnumKeyword. FastReadContent
        /// reads the enum back as that bare Int32.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context) {
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.TextPartIndex, TextPartIndex, TargetFormatFlags.TargetFormatAll);
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.ViewId, ViewId, TargetFormatFlags.TargetFormatAll);
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.AdditionalId, AdditionalId, TargetFormatFlags.TargetFormatAll);
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.OptionalIndex, OptionalIndex, TargetFormatFlags.TargetFormatAll);
            writer.WriteEnumField(entityId, LegacyTriFileFormat.Fields.ElementType, typeof(TEnum), typeof(TEnumKeyword), ElementType.ToInt32(CultureInfo.InvariantCulture), TargetFormatFlags.TargetFormatAll);
            writer.WriteEnumField(entityId, LegacyTriFileFormat.Fields.ParentElementType, typeof(TEnum), typeof(TEnumKeyword), ParentElementType.ToInt32(CultureInfo.InvariantCulture), TargetFormatFlags.TargetFormatAll);
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.SubTextStart, SubTextStart, TargetFormatFlags.TargetFormatAll);
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.SubTextLength, SubTextLength, TargetFormatFlags.TargetFormatAll);
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.BlockId, Id, TargetFormatFlags.TargetFormatAll);
            IWritable iw = ViewSettings as IWritable;
            bool viewSettingsAvail = null != iw;
            // This flag matches the ReadBoolean that FastReadContent expects before any view
            // settings. A ViewSettings object that is not IWritable is written as absent, so it is
            // dropped.
            writer.WriteLegacyFormatOnly(viewSettingsAvail);
            if (viewSettingsAvail) {
                // The view settings are written as a separate entity with no context and are then
                // linked to this block through the ViewSettings field.
                EntityId? vsEntity = iw.Write(writer, null);
                writer.WriteField(entityId, LegacyTriFileFormat.Fields.ViewSettings, vsEntity);
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o) {
            bool result = true;

            // Fixed layout before the view settings: TextPartIndex 4 bytes, two Guids of 16 bytes
            // each, then six Int32 values (OptionalIndex, two enum values, SubTextStart,
            // SubTextLength, Id), then a 1-byte flag. That adds up to 4+16+16+24+1 = 61 bytes.
            TextPartIndex = reader.ReadInt32();
            ViewId = new Guid(reader.ReadBytes(16));
            AdditionalId = new Guid(reader.ReadBytes(16));
            OptionalIndex = reader.ReadInt32();

            // Enum.ToObject accepts any Int32, so a number with no named TEnum member still loads
            // without error.
            ElementType = (TEnum)Enum.ToObject(typeof(TEnum), reader.ReadInt32());
            ParentElementType = (TEnum)Enum.ToObject(typeof(TEnum), reader.ReadInt32());

            SubTextStart = reader.ReadInt32();
            SubTextLength = reader.ReadInt32();
            Id = reader.ReadInt32();

            bool viewSettingsAvail = reader.ReadBoolean();
            if (viewSettingsAvail) {
                // If the provider resolves to null, the read stops and returns false. By that
                // point all fixed fields have already been assigned.
                var _viewSettingsProv = Container.Resolve<IViewSettingsProvider>();
                if (null == _viewSettingsProv) {
                    result = false;
                    return result;
                }

                IFastSerializationHelper helper = FastSerializationHelperFactory.CreateFastSerializationHelper();
                if (null == helper) {
                    return false;
                }

                // The type id taken from the stream chooses which view settings object the
                // provider returns. That object then reads from the same reader.
                Int16 viewSettingsObjId = helper.PeekObjectTypeId(reader);

                // If the provider returns nothing readable, result stays true, the view settings
                // bytes are not consumed, and ViewSettings keeps its previous value.
                if (_viewSettingsProv.RequestViewSettings(viewSettingsObjId) is ILegacyFormatReadable viewSettings) {
                    result = viewSettings.Read(reader, log, o);
                    ViewSettings = viewSettings;
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// An empty AdditionalId prints as "AddId=None". The base type here is object, so
        /// base.ToString() appends the full type name at the end.
        /// </summary>
        public override string ToString() {
            StringBuilder builder = new StringBuilder("TextPartIndex=");
            builder.Append(TextPartIndex);
            builder.Append(",CIIdx =");
            builder.Append(",ViewId=");
            builder.Append(ViewId);
            builder.Append(",AddId=");
            builder.Append(AdditionalId == Guid.Empty ? "None" : AdditionalId.ToString());
            builder.Append(",OptIdx=");
            builder.Append(OptionalIndex);
            builder.Append(",SbTxtStart=");
            builder.Append(SubTextStart);
            builder.Append(",STLen=");
            builder.Append(SubTextLength);
            builder.Append(",Id=");
            builder.Append(Id);
            builder.Append(",");
            builder.Append(base.ToString());

            return builder.ToString();
        }
    }
}
