/*
 * Lists comparison operators; the default enum value zero is Equals, not Undefined.
 */
namespace CalroVex.CommonComponents.UI
{
    public enum OpCode
    {
        Equals,
        NotEquals,
        LessThan,
        GreaterThan,
        Contains, 
        NotContains,
        Undefined
    }
}
