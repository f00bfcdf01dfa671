namespace CalroVex.ISLCode.BaseOp
{
    /// <summary>
    /// ISL specific cause carried by an <see cref="ISLCodeException"/>.
    /// </summary>
    public enum ISLExceptionCode
    {
        Unknown = 0,
        BadArgTable
    }
}
