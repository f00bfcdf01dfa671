namespace CalroVex.Common.General;

/// <summary>
/// Simple type that contains only one value: Value.
/// </summary>
public struct EmptyType
{
    /// <summary>
    /// This is the only value of the type. It stands in where a result or argument is required but
    /// carries no data.
    /// </summary>
    public static readonly EmptyType Value = new EmptyType();
}
