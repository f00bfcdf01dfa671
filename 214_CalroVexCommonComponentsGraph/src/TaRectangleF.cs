namespace CalroVex.CommonComponents.Graph
{
    using System.Drawing;
    using System.IO;

    using CalroVex.CommonComponents.General.FastSerialization;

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
            // Reads four floats, 16 bytes in all, in the order FastWrite writes them.
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            float width = reader.ReadSingle();
            float height = reader.ReadSingle();

            this._rectangle = new RectangleF(x, y, width, height);

            return true;
        }

        public void FastWrite(BinaryWriter writer, object o)
        {
            // Writes Left, Top, Width and Height as floats; Left and Top equal X and Y, so
            // FastRead rebuilds the same rectangle.
            writer.Write(this.Rectangle.Left);
            writer.Write(this.Rectangle.Top);
            writer.Write(this.Rectangle.Width);
            writer.Write(this.Rectangle.Height);
        }

        #endregion

        public override string ToString()
        {
            return this._rectangle.ToString();
        }
    }
}
