using System;
using System.Runtime.InteropServices;


namespace CalroVex.XmlRpc
{
    /// <summary>
    /// Alisa the byte and float[] to the same storage, save the memory.
    /// Support convert between byte[] and the float[].
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 2)]
    public struct DataBuffer : IBytesConvert
    {
        /// <summary>
        /// The byte[] buffer
        /// </summary>
        [FieldOffset(0)]
        private byte[]  byteBuffer;

        /// <summary>
        /// The Getter/Setter for the byte[] buffer
        /// </summary>
        public byte[] Bytes
        {
            // Reading Bytes after Floats was set returns the same array object viewed as bytes, so
            // its Length is the float count, not four times it.
            get  { return byteBuffer; }
            set  { byteBuffer = value; }
        }

        /// <summary>
        /// The float[] buffer
        /// </summary>
        [FieldOffset(0)]
        private float[] floatBuffer;

        /// <summary>
        /// The Getter/Setter for the float[] buffer
        /// </summary>
        public  float[] Floats
        {
            // Both fields share offset 0; an array last stored through Bytes is returned converted
            // to a new float array, so Length is the real float count and Bytes keeps its array.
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
            set { floatBuffer = value; }
        }
    }
}
