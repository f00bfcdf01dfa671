namespace CalroVex.XmlRpc
{
    /// <summary>
    /// IBytesConvert - Interface to represent 
    /// </summary>
    public interface IBytesConvert
    {
        /// <summary>
        /// bytes stream
        /// </summary>
        byte[] Bytes { get; set; }

        /// <summary>
        /// float stream
        /// </summary>
        float[] Floats { get; set; }
    }
}
