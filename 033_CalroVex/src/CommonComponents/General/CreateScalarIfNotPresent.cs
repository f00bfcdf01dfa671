/*
 * Yes/no option; No is 0 and so is the default value.
 */
namespace CalroVex.CommonComponents.General
{
    public enum CreateScalarIfNotPresent
    {
        No,
        Yes
    }
}
