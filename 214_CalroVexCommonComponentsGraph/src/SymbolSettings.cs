/*
 * Holds how curve symbols are drawn: a size, a density from four named values and an extra symbol
 * count, each checked by its property setter. FastWrite and FastRead carry the three values as
 * Int32s between helper calls that get the type id and version. Write sends them to an IWriter as
 * named fields of one entity. Read forwards to FastRead.
 */
namespace CalroVex.CommonComponents.Graph
{
    using System;
    using System.Globalization;
    using System.IO;

    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.Graph.Curves;
    using CalroVex.Utils.PropertyHandling;

    using GraphResources = CalroVex.CommonComponents.Graph.Properties.Resources;

    public struct SymbolSettings : IVeryFastSerializable, IVersionable, IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// 3 passes IsValidExtraSymbolCount, which requires more than 1.
        /// </summary>
        public const int DefaultExtraSymbolCount = 3;
        private int _symbolSize;
        private SymbolDensity _symbolDensity;
        private int _extraSymbolCount;
        private const int SerializationVersion = 1;

        /// <summary>
        /// Density and extra count are checked before any field is set, so a bad argument throws
        /// ArgumentOutOfRangeException or PropertyValueOutOfRangeException; the size is stored as
        /// given here, whereas the SymbolSize setter checks it.
        /// </summary>
        public SymbolSettings( int symbolSize, SymbolDensity symbolDensity, int extraSymbolCount)
        {
            CheckSymbolDensity(symbolDensity);
            CheckExtraSymbolCount(extraSymbolCount);

            this._symbolSize = symbolSize;
            this._symbolDensity = symbolDensity;
            this._extraSymbolCount = extraSymbolCount;
        }

        public int SymbolSize
        {
            get
            {
                return this._symbolSize;
            }
            set
            {
                // Throws for sizes such as 0 or -5; the field keeps its old value because the
                // check runs before the assignment.
                CheckSymbolSize(value);
        
                this._symbolSize = value;
            }
        }

        public SymbolDensity SymbolDensity
        {
            get
            {
                return this._symbolDensity;
            }
            set
            {
                CheckSymbolDensity(value);

                this._symbolDensity = value;
            }
        }

        public int ExtraSymbolCount
        {
            get
            {
                return this._extraSymbolCount;
            }
            set
            {
                CheckExtraSymbolCount(value);

                this._extraSymbolCount = value;
            }
        }

        /// <summary>
        /// Valid counts start at 2: 0 and 1 fail, while 2 and the default 3 pass.
        /// </summary>
        public static bool IsValidExtraSymbolCount(int count)
        {
            return count > 1;
        }

        public static bool IsValidSymbolSize(int symbolSize)
        {
            return symbolSize > 0;
        }

        /// <summary>
        /// String representation of object for debugging purposes only.
        /// </summary>
        /// <returns>String representation of object</returns>
        [System.ComponentModel.Localizable(false)]
        public override string ToString()
        {
            return ",SymbolDensity=" + this._symbolDensity + ",ExtraSymbolCount=" + this._extraSymbolCount.ToString(CultureInfo.CurrentCulture) + ",SymbolSize=" + this._symbolSize.ToString(CultureInfo.CurrentCulture);
        }

        #region Serialization

        public short ObjectTypeId
        {
            get
            {
                // Type id handed, together with Version, to both fast serialization helpers and to
                // the legacy writer.
                return 8717;
            }
        }

        /// <summary>
        /// Reads the three Int32s in the order FastWriteContent writes them: size, density, extra
        /// count. The size goes through the SymbolSize setter, so a stored size below 1 throws
        /// here, while density and count are assigned to the fields directly. Always returns true.
        /// </summary>
        private bool FastReadContent( BinaryReader reader )
        {
            SymbolSize = reader.ReadInt32();
            this._symbolDensity = (SymbolDensity) reader.ReadInt32();          
            this._extraSymbolCount = reader.ReadInt32();
           
            return true;
        }

        private void FastWriteContent( BinaryWriter writer )
        {
            writer.Write(this._symbolSize);
            // Density is written as its underlying int, which the cast in FastReadContent turns
            // back into the enum.
            writer.Write((int) this._symbolDensity);
            writer.Write(this._extraSymbolCount);
        }

        #region IVeryFastSerializable Members

        public bool FastRead( BinaryReader reader, IFastSerializationLog log, object o )
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int bytesRead;
            // PreRead decides whether the content is read at all; if it fails, FastReadContent and
            // PostRead are both skipped and false is returned.
            bool success = helper.PreRead(out version, out bytesRead);

            if (success)
            {
                success = FastReadContent(reader);

                helper.PostRead();
            }

            return success;          
        }

        public void FastWrite( BinaryWriter writer, object o )
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);

            // Content goes between PreWrite and PostWrite, matching the PreRead, content, PostRead
            // order on the reading side.
            helper.PreWrite();

            FastWriteContent(writer);

            helper.PostWrite();
        }

        /// <summary>
        /// Reads the object written by Write or FastWrite; both have the same legacy layout.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            return FastRead(reader, log, o);
        }

        /// <summary>
        /// Writes size, density and extra symbol count; in the legacy layout they stand as
        /// FastWriteContent writes them.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword keyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            // The fields are copied to locals because a lambda inside a struct cannot use this or
            // its instance fields.
            int symbolSize = this._symbolSize;
            int symbolDensity = (int)this._symbolDensity;
            int extraSymbolCount = this._extraSymbolCount;
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, (w, id, ctx) =>
            {
                w.WriteField(id, CalroVex.Common.LegacyTriFileFormat.Fields.SymbolSize, symbolSize);
                // Density goes out as an int, together with both the graph's SymbolDensity type
                // and the legacy format's SymbolDensity type.
                w.WriteEnumField(id, CalroVex.Common.LegacyTriFileFormat.Fields.SymbolDensity, typeof(SymbolDensity),
                    typeof(CalroVex.Common.LegacyTriFileFormat.SymbolDensity), symbolDensity);
                w.WriteField(id, CalroVex.Common.LegacyTriFileFormat.Fields.ExtraSymbolCount, extraSymbolCount);
            }, context);
            return entityId;
        }

        #endregion
        
        #region IVersionable Members

        public byte Version
        {
            get
            {
                return SerializationVersion;
            }            
        }
        
        #endregion
            
        #endregion

        private static void CheckSymbolDensity( SymbolDensity symbolDensity )
        {
            // Only the four named densities pass; any other value, such as an arbitrary int cast
            // to SymbolDensity, throws ArgumentOutOfRangeException.
            if( (symbolDensity != SymbolDensity.Coarse) &&
                (symbolDensity != SymbolDensity.Medium) &&
                (symbolDensity != SymbolDensity.Fine) &&
                (symbolDensity != SymbolDensity.EveryPoint) )
            {
                throw new ArgumentOutOfRangeException("symbolDensity", symbolDensity, string.Format(GraphResources.SymbolFailure, "Invalid symbol density."));
            }
        }

        private static void CheckExtraSymbolCount( int extraSymbolCount )
        {
            if (!IsValidExtraSymbolCount(extraSymbolCount))
            {
                throw new PropertyValueOutOfRangeException("extraSymbolCount", extraSymbolCount, GraphResources.CurveSettings_ExtraSymbolCount_OutOfRange, GraphResources.CurveSettings_Title);
            }
        }

        private static void CheckSymbolSize( int symbolSize )
        {
            if( !IsValidSymbolSize(symbolSize) )
            {
                throw new PropertyValueOutOfRangeException("symbolSize", symbolSize, GraphResources.CurveSettings_SymbolSize_OutOfRange, GraphResources.CurveSettings_Title);
            }
        }
    }
}
