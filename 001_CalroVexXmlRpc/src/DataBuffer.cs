using System;
using System.Runtime.InteropServices;
using CalroVex.Common.General;

namespace CalroVex.XmlRpc
{
    /// <summary>
    /// Both array references share offset 0, so Bytes and Floats are views of one array; writing
    /// either replaces the other. An array stored through Bytes is read through Floats as a new
    /// float array of its bytes.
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
                if ((object)floatBuffer is byte[])
                {
                    float[] converted = new float[byteBuffer.Length / sizeof(float)];
                    Buffer.BlockCopy(byteBuffer, 0, converted, 0, converted.Length * sizeof(float));
                    return converted;
                }
                return floatBuffer;
            }
            set
            {
                floatBuffer = value;
            }
        }
    }
}
