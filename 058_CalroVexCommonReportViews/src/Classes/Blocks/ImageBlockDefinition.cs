/*
 * Holds the horizontal and vertical scaling of an image block and reads and writes them through
 * the fast serialization helpers, tagged with object type 9235 and version 1. Writing goes through
 * Functions.WriteObject, which calls back into FastWriteContent; that writes the base block fields
 * first and then the two scalings. Reading mirrors it: PreRead yields the stored version,
 * FastReadContent reads the base block and then two Int32 values in the same order, and PostRead
 * closes the object.
 */
using System;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.CommonComponents.General.FastSerialization;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Blocks
{
    /// <summary>   Image block definition. </summary>
    /// <typeparam name="TEnum">    Type of the enum.</typeparam>
    /// <typeparam name="TEnumKeyword"> Type of the enum keyword.</typeparam>
    public class ImageBlockDefinition<TEnum, TEnumKeyword> : BlockBaseDefinition<TEnum, TEnumKeyword>, IImageBlockDefinition<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        private const short ObjectTypeId = 9235;

        private const byte Version = 1;

        /// <summary>   Constructor. </summary>
        /// <param name="container">    The container. </param>
        public ImageBlockDefinition(IUnityContainer container) : base(container)
        {
        }

        /// <summary>   Gets or sets the horizontal scaling. </summary>
        /// <value> The horizontal scaling. </value>
        public int HorizontalScaling { get; set; }

        /// <summary>   Gets or sets the vertical scaling. </summary>
        /// <value> The vertical scaling. </value>
        public int VerticalScaling { get; set; }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // If the factory gives no helper, the read fails at once and nothing more is read.
            if (FastSerializationHelperFactory.CreateFastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this) is not { } fastSerializationReadHelper)
            {
                return false;
            }

            // The object data length is discarded; thisVersion is passed on, but FastReadContent
            // does not branch on it while Version is 1.
            bool success = fastSerializationReadHelper.PreRead(out byte thisVersion, out _);
            if (success)
            {
                success = FastReadContent(reader, log, thisVersion, o);
                // PostRead runs only when PreRead succeeded, even if reading the content then
                // failed.
                fastSerializationReadHelper.PostRead();
            }
            return success;
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer,
               context,
               entityIdToUse,
               ObjectTypeId,
               Version,
               FastWriteContent);
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Base fields must go first, because FastReadContent calls base.Read before it reads
            // the scalings.
            base.Write(writer, null, entityId);

            writer.WriteField(entityId, Fields.HorizontalScaling, HorizontalScaling, TargetFormatFlags.LegacyBinary | TargetFormatFlags.FastBinary);
            writer.WriteField(entityId, Fields.VerticalScaling, VerticalScaling, TargetFormatFlags.LegacyBinary | TargetFormatFlags.FastBinary);
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            bool success = base.Read(reader, log, o);
            if (success)
            {
                // Read order must match the write order, horizontal then vertical, or the two
                // values swap.
                HorizontalScaling = reader.ReadInt32();
                VerticalScaling = reader.ReadInt32();
            }
            return success;
        }

        public override string ToString()
        {
            return "Report Image " + " HorizontalScaling=" + HorizontalScaling.ToString() + ", VerticalScaling" + VerticalScaling.ToString() + ", " + base.ToString();
        }
    }
}
