namespace CalroVex.WireMessage
{
    #region Enumerations

    /// <summary>
    /// Enumerates all Wire Type constants.
    /// </summary>
    #endregion
    public enum WireTypes
    {
        /// <summary> Composed of the byte string "GET " </summary>
        MtGet = 0x20544547,

        /// <summary> Composed of the byte string "ACTN" </summary>
        MtAction = 0x4E544341,

        /// <summary> Composed of the byte string "ACK " </summary>
        MtAck = 0x204B4341,

        /// <summary> Composed of the byte string "NAK " </summary>
        MtNak = 0x204B414E,

        /// <summary> Composed of the byte string "RSP " </summary>
        MtResponse = 0x20505352,

        /// <summary> Composed of the byte string "STAT" </summary>
        MtStatus = 0x54415453,

        /// <summary> Composed of the byte string "LOGN" </summary>
        MtLogin = 0x4E474F4C,

        /// <summary> Composed of the byte string "ACPT" </summary>
        MtAccept = 0x54504341
    }
}
