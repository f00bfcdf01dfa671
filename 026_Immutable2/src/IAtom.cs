/*
 * Declares a cell of T that adds Swap, which takes a transform plus up to three extra arguments
 * passed to it, and Reset with a given value. It also adds change hooks stored under an object key
 * and removed by that key.
 */
using System;

namespace Immutable2
{
    public interface IAtom<T> : IReference<T>
    {
        T Swap(Func<T, T> transformValue);

        T Swap<T1>(Func<T, T1, T> transformValue,
            T1 parameter1);

        T Swap<T1, T2>(Func<T, T1, T2, T> transformValue,
            T1 parameter1, T2 parameter2);

        T Swap<T1, T2, T3>(Func<T, T1, T2, T3, T> transformValue,
            T1 parameter1, T2 parameter2, T3 parameter3);

        T Reset(T value);
        void AssociateChangeNotificationHook(object key, Action<object, IAtom<T>, T, T> notify);
        void RemoveChangeNotificationHook(object key);
    }
}
