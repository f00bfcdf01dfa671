/*
 * Clone operation that takes one untyped argument and returns an untyped object.
 */
namespace CalroVex.CommonComponents.General
{
    public interface ICloneableWithParameter
    {
        object CloneWithParameter(object parameter);
    }
}
