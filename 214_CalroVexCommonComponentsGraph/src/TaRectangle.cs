/*
 * Wraps a System.Drawing.Rectangle so it travels through the fast serialization interface as four
 * Int32s: left, top, width and height.
 */
namespace CalroVex.CommonComponents.Graph
{
    using System.Drawing;
    using System.IO;

    using CalroVex.CommonComponents.General.FastSerialization;

    /// <summary>
    /// Very fast serializable instead of serializable remoting object.
    /// </summary>
    public struct TaRectangle : IVeryFastSerializable
    {
        private Rectangle _rectangle;

        public TaRectangle( Rectangle rectangle )
        {
            this._rectangle = rectangle;
        }

        public Rectangle Rectangle
        {
            get
            {
                return this._rectangle;
            }
        }

        #region IVeryFastSerializable Members

        public bool FastRead( BinaryReader reader, IFastSerializationLog log, object o )
        {
            // Reads the four ints in the order FastWrite writes them. For Rectangle, Left equals X
            // and Top equals Y, so Rectangle(10, 20, 30, 40) writes 10, 20, 30, 40 and reads back
            // the same, 16 bytes in all.
            int x = reader.ReadInt32();
            int y = reader.ReadInt32();
            int width = reader.ReadInt32();
            int height = reader.ReadInt32();

            this._rectangle = new Rectangle(x, y, width, height);

            return true;
        }

        public void FastWrite( BinaryWriter writer, object o )
        {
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
