using System;

namespace CalroVex.XmlRpc.BaseInterface
{
    /// <summary>
    /// This is a type casting function that always return a object even if type casting fails.
    /// So, both the value and memory size of type casted object need be considered when using this function.
    /// </summary>
    public static class CastTo<T>
    {
        public static T From(object obj)
        {
            if (obj is string && String.IsNullOrEmpty(obj as string))
                return default(T);
            if (obj is T)
            {
                T castedObj = (T)obj;
                return castedObj;
            }
            return default(T);
        }
    }
}
