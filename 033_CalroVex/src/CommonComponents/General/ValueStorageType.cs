namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Members are numbered by position, so inserting one renumbers the members after it and breaks
    /// any stored numbers.
    /// </summary>
    public enum ValueStorageType
    {
        Long,
        Float,
        Double,
        DateTime,
        String,
        Bool,
        Guid,
        Int,
        Short,
        Byte,
        UShort,
        UInt,
        ULong,
        Binary,
        Text,
        Enum,
        EnumBits,
        Int1,
        Int2,
        Int4,
        IntBits1,
        IntBits2,
        IntBits4,
        Qualifier,
        ST_DOUBLE = Double,
        SinglePrecision = Float,
        Single = Float,
        F64 = Double,
        Int32 = Int,
        Int16 = Short,
        UInt16 = UShort,
        UInt32 = UInt,
        None,
        DoubleVector,
        Hdd,
        RemoteStorage,
    }
}
