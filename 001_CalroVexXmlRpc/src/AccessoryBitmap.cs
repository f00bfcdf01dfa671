namespace CalroVex.XmlRpc
{
    /// <summary>
    ///t his module is used to allow varaible accessory Title name across different software language
    ///resource such as mentor control dynamic linked libarary and xmlrpcLib  for dynamic programming languages
    /// </summary>
    public enum AccessoryBitmap
    {
        ACCY_AUTOSAMPLER = 0x0001,
        ACCY_MFC = 0x0002,
        ACCY_MODULATED = 0x04,
        ACCY_HIRES = 0x0008,
        ACCY_PCELL = 0x0010,
        ACCY_HUMIDITY = 0x0020,
        ACCY_21CFR = 0x40000000
    }
}
