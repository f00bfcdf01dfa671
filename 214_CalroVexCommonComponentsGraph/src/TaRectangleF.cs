/*
 * Wraps a System.Drawing.RectangleF for the fast serialization interface as four floats, and for
 * an IWriter as four named fields of one entity; Read forwards to FastRead.
 */
namespace CalroVex.CommonComponents.Graph
{
    using System.Drawing;
    using System.IO;

    using CalroVex.CommonComponents.General.FastSerialization;
    using CalroVex.Common.LegacyTriFileFormat;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

    /// <summary>
    /// Very fast serializable instead of serializable remoting object.
    /// </summary>
    public struct TaRectangleF : IVeryFastSerializable
    {
        private RectangleF _rectangle;

        public TaRectangleF( RectangleF rectangle )
        {
            this._rectangle = rectangle;
        }

        public RectangleF Rectangle
        {
            get
            {
                return this._rectangle;
            }
        }

        #region IVeryFastSerializable Members

        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Each ReadSingle takes 4 bytes, so one rectangle uses 16. The order x, y, width,
            // height matches FastWrite because RectangleF.Left is X and Top is Y.
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            float width = reader.ReadSingle();
            float height = reader.ReadSingle();

            this._rectangle = new RectangleF(x, y, width, height);

            return true;
        }

        public void FastWrite(BinaryWriter writer, object o)
        {
            // Left, Top, Width and Height are floats, so BinaryWriter writes them as singles with
            // no cast, unlike the doubles TaPointF writes.
            writer.Write(this.Rectangle.Left);
            writer.Write(this.Rectangle.Top);
            writer.Write(this.Rectangle.Width);
            writer.Write(this.Rectangle.Height);
        }


        public bool Read( BinaryReader reader, IFastSerializationLog log, object o )
        {
            // Reads the same four floats as FastRead, with no version or header read before them.
            return FastRead( reader, log, o );
        }

        /// <summary>
        /// Writes the rectangle as its own entity: Left, Top, Width and Height as floats, the
        /// layout Read reads.
        /// </summary>
        public EntityId? Write( IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null )
        {
            EntityId entityId = writer.GetNextEntityId( entityIdToUse );
            writer.WriteField( entityId, Fields.RectangleLeft, this.Rectangle.Left );
            writer.WriteField( entityId, Fields.RectangleTop, this.Rectangle.Top );
            writer.WriteField( entityId, Fields.RectangleWidth, this.Rectangle.Width );
            writer.WriteField( entityId, Fields.RectangleHeight, this.Rectangle.Height );
            // Returns the id that GetNextEntityId gave for entityIdToUse, so the caller can refer
            // to the written entity.
            return entityId;
        }

        #endregion

        public override string ToString()
        {
            return this._rectangle.ToString();
        }
    }
}
