/*
 * Kind of value an input accepts: string, float or int.
 */
namespace Trios.PyThunkHelpers.UI
{
    public enum InputTypeMode
    {
        String,
        Float,
        Int
    }
}
