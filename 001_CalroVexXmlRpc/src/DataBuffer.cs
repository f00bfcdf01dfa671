using System.Runtime.InteropServices;
using CalroVex.Common.General;

namespace CalroVex.XmlRpc
{
    /// <summary>
    /// Both array references share offset 0, so Bytes and Floats are views of one array; writing
    /// either replaces the other, and the array's length stays its element count, not scaled by
    /// element size.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 2)]
    public struct DataBuffer : IBytesConvert
    {
        [FieldOffset(0)]
        private byte[] byteBuffer;
        [FieldOffset(0)]
        private float[] floatBuffer;
        public byte[] Bytes
        {
            get
            {
                return byteBuffer;
            }
            set
            {
                byteBuffer = value;
            }
        }
        public float[] Floats
        {
            get
            {
                return floatBuffer;
            }
            set
            {
                floatBuffer = value;
            }
        }
    }
}
