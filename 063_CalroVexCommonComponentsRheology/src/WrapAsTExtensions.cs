using System.Runtime.CompilerServices;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// Views an object through one of its interfaces: the object is cast to T and handed back in a
    /// box whose Value is the cast object. A failed cast throws InvalidCastException.
    /// </summary>
    internal static class WrapAsTExtensions
    {
        public static StrongBox<T> WrapAsT<T>(this object source)
        {
            return new StrongBox<T>((T)source);
        }
    }
}
