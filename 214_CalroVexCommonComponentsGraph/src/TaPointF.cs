/*
 * Wraps a System.Drawing.PointF so it can be written and read through the fast serialization
 * interface as two doubles, and through an IWriter as two named fields of one entity.
 */
namespace CalroVex.CommonComponents.Graph
{
    using System.Drawing;
    using System.IO;

    using CalroVex.CommonComponents.General.FastSerialization;
    using CalroVex.Common.LegacyTriFileFormat;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

    /// <summary>
    /// very fast serializable instead of serializable remoting object (System.Drawing.PointF)
    /// </summary>
    public struct TaPointF : IVeryFastSerializable
    {
        private PointF _pointF;

        public TaPointF( PointF pointF )
        {
            this._pointF = pointF;
        }

        public PointF PointF
        {
            get
            {
                return this._pointF;
            }
        }

        #region IVeryFastSerializable Members

        public bool FastRead( BinaryReader reader, IFastSerializationLog log, object o )
        {
            // Reads two doubles, X then Y, and narrows them to float; values written by FastWrite
            // come back exactly, because float to double and back loses nothing.
            double x = reader.ReadDouble();
            double y = reader.ReadDouble();

            this._pointF = new PointF((float)x, (float)y);

            return true;
        }

        public void FastWrite( BinaryWriter writer, object o )
        {
            // Widening to double pairs with the ReadDouble calls in FastRead; each point takes 16
            // bytes.
            writer.Write((double)this._pointF.X);
            writer.Write((double)this._pointF.Y);
        }


        public bool Read( BinaryReader reader, IFastSerializationLog log, object o )
        {
            // Forwards to FastRead, so it expects the two-double layout that FastWrite produces.
            return FastRead( reader, log, o );
        }

        /// <summary>
        /// Writes the point as its own entity, X then Y widened to double, the layout Read reads.
        /// </summary>
        public EntityId? Write( IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null )
        {
            EntityId entityId = writer.GetNextEntityId( entityIdToUse );
            writer.WriteField( entityId, Fields.PointX, (double)this._pointF.X );
            writer.WriteField( entityId, Fields.PointY, (double)this._pointF.Y );
            return entityId;
        }

        #endregion

        public override string ToString()
        {
            return this._pointF.ToString();
        }
    }
}
