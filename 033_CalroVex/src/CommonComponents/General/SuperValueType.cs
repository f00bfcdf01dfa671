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
    // A single value of the storage type's base type (194's ScalarHelper registers a variable's scalar so): its own
    // value, not List's, which the member after the aliases would take.
    BaseType = Undefined + 1,
}
