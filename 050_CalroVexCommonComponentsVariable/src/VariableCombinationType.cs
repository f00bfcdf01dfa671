/*
 * Chooses multiply or divide as the combination; Multiply is 0, the default.
 */
namespace CalroVex.CommonComponents.Variables
{
    public enum VariableCombinationType
    {
        Multiply,
        Divide
    }
}
