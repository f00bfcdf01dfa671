/*
 * Holds a reference of type T that threads update without locks, with the same swap-and-notify
 * scheme as the numeric atoms but no arithmetic operations. Swap retries a transform until its
 * compare-and-set wins, and Reset exchanges unconditionally. Each write is followed by calls to
 * the hooks in the dictionary snapshot read after it. Keyword, Symbol and Memoization keep their
 * immutable dictionaries in instances of this type.
 */
using System;
using System.Threading;

namespace Immutable2;

public sealed class ReferenceAtom<T>: IAtom<T>
    where T : class
{
    private static readonly Func<(IAtom<T>, T, T), AssociativeEntry, (Boolean, (IAtom<T>, T, T))>
        s_invokeNotificationHookCallback = InvokeNotificationHook;

    private T _value;
    private volatile IImmutableDictionary _changeNotificationHooks;

    public ReferenceAtom(T value)
    {
        _value = value;
        _changeNotificationHooks = ImmutableDictionary.Empty;
    }

    /// <summary>
    /// The parameterless form starts with a null value, so a transform passed to Swap must accept
    /// null.
    /// </summary>
    public ReferenceAtom() : this(default(T))
    {
    }

    public T Get() => _value;

    public T Swap(Func<T, T> transformValue)
    {
        T currentValue, updatedValue;

        do
        {
            // The compare-and-set below matches this exact reference. A transform that returns a
            // new object equal in content still counts as a change and is stored, and one
            // returning currentValue stores the same reference but still notifies hooks.
            currentValue = _value;
            updatedValue = transformValue(currentValue);
        } while (!TryCompareAndSet(updatedValue, currentValue));

        NotifyChangeHooksIfNecessary(currentValue, updatedValue);

        return updatedValue;
    }

    public T Swap<T1>(Func<T, T1, T> transformValue, T1 parameter1)
    {
        T currentValue, updatedValue;

        do
        {
            currentValue = _value;
            updatedValue = transformValue(currentValue, parameter1);
        } while (!TryCompareAndSet(updatedValue, currentValue));

        NotifyChangeHooksIfNecessary(currentValue, updatedValue);

        return updatedValue;
    }

    public T Swap<T1, T2>(Func<T, T1, T2, T> transformValue, T1 parameter1, T2 parameter2)
    {
        T currentValue, updatedValue;

        do
        {
            currentValue = _value;
            updatedValue = transformValue(currentValue, parameter1, parameter2);
        } while (!TryCompareAndSet(updatedValue, currentValue));

        NotifyChangeHooksIfNecessary(currentValue, updatedValue);

        return updatedValue;
    }

    public T Swap<T1, T2, T3>(Func<T, T1, T2, T3, T> transformValue, T1 parameter1, T2 parameter2, T3 parameter3)
    {
        T currentValue, updatedValue;

        do
        {
            currentValue = _value;
            updatedValue = transformValue(currentValue, parameter1, parameter2, parameter3);
        } while (!TryCompareAndSet(updatedValue, currentValue));

        NotifyChangeHooksIfNecessary(currentValue, updatedValue);

        return updatedValue;
    }

    public T Reset(T value)
    {
        // Interlocked.Exchange hands back the reference held before, which this method returns and
        // passes to hooks as the old value.
        T newValue = Interlocked.Exchange(ref _value, value);

        NotifyChangeHooksIfNecessary(newValue, value);

        return newValue;
    }

    public void AssociateChangeNotificationHook(Object key, Action<Object, IAtom<T>, T, T> notify)
    {
        // Retries until the update is applied to the dictionary that was read.
        IImmutableDictionary currentHooks, updatedHooks;

        do
        {
            currentHooks = _changeNotificationHooks;
            updatedHooks = currentHooks.Associate(key, notify);
        } while (Interlocked.CompareExchange(ref _changeNotificationHooks, updatedHooks, currentHooks) != currentHooks);
    }

    public void RemoveChangeNotificationHook(Object key)
    {
        IImmutableDictionary currentHooks, updatedHooks;

        do
        {
            currentHooks = _changeNotificationHooks;
            updatedHooks = currentHooks.Disassociate(key);
        } while (Interlocked.CompareExchange(ref _changeNotificationHooks, updatedHooks, currentHooks) != currentHooks);
    }

    private Boolean TryCompareAndSet(T newValue, T expectedValue)
    {
        // Both CompareExchange and == here compare references, so an Equals override on T has no
        // effect on whether the set succeeds.
        return Interlocked.CompareExchange(ref _value, newValue, expectedValue) == expectedValue;
    }

    private void NotifyChangeHooksIfNecessary(T oldValue, T newValue)
    {
        IImmutableDictionary changeNotificationHooks = _changeNotificationHooks;

        if (changeNotificationHooks.Count > 0)
        {
            changeNotificationHooks.Reduce<(IAtom<T>, T, T)>(
                new ValueTuple<IAtom<T>, T, T>(this, oldValue, newValue),
                s_invokeNotificationHookCallback);
        }
    }

    /// <summary>
    /// The key the hook was stored under is passed first, so one delegate registered under several
    /// keys can tell which registration fired.
    /// </summary>
    private static (Boolean, (IAtom<T>, T, T)) InvokeNotificationHook((IAtom<T>, T, T) parameters, AssociativeEntry associativeEntry)
    {
        ((Action<Object, IAtom<T>, T, T>)associativeEntry.Value)(
            associativeEntry.Key,
            parameters.Item1,
            parameters.Item2,
            parameters.Item3);

        return (false, parameters);
    }
}
