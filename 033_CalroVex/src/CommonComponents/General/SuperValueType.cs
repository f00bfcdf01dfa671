namespace CalroVex.CommonComponents.General;

public enum SuperValueType
{
    /// <summary>
    /// Value holds a single item and List holds a collection.
    /// </summary>
    Value,
    List,
    String,
    Undefined,
    Scalar = Value,
    Default = Value,
    BaseType,
}
