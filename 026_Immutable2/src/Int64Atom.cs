/*
 * Holds one Int64 shared across threads and updated without locks, with the same retry-and-notify
 * scheme as the 32-bit atom. Swap overloads loop on compare-and-set around a caller transform. The
 * arithmetic methods and Reset use one Interlocked call each and derive the old value from its
 * result. Each successful write then reads the current hook dictionary and calls each stored hook
 * with the key, this atom, the old value and the new value. Hook registration swaps in a new
 * immutable dictionary by compare-exchange, so it never blocks writers or notifiers.
 */
using System;
using System.Threading;

namespace Immutable2;

public sealed class Int64Atom : IAtom<Int64>
{
    /// <summary>
    /// One cached delegate for all notifications, so the method group is not converted again on
    /// each write.
    /// </summary>
    private static readonly Func<(IAtom<Int64>, Int64, Int64), AssociativeEntry, (Boolean, (IAtom<Int64>, Int64, Int64))>
        s_invokeNotificationHookCallback = InvokeNotificationHook;

    /// <summary>
    /// Read through Get with Interlocked, so the 64-bit read is atomic in 32-bit processes as well.
    /// </summary>
    private long _value;
    /// <summary>
    /// Volatile so the hook snapshot read by a notifier reflects the latest registration or
    /// removal.
    /// </summary>
    private volatile IImmutableDictionary _changeNotificationHooks;

    public Int64Atom(Int64 value)
    {
        _value = value;
        _changeNotificationHooks = ImmutableDictionary.Empty;
    }

    public Int64Atom() : this(default(Int64))
    {
    }

    public Int64 Get() => Interlocked.Read(ref _value);

    public Int64 Swap(Func<Int64, Int64> transformValue)
    {
        Int64 currentValue, updatedValue;

        // Under contention the transform is called again with a fresh read, so it should have no
        // side effects that must happen only once. Only the result that wins the compare-and-set
        // is stored and reported to hooks.
        do
        {
            currentValue = _value;
            updatedValue = transformValue(currentValue);
        } while (!TryCompareAndSet(updatedValue, currentValue));

        NotifyChangeHooksIfNecessary(currentValue, updatedValue);

        return updatedValue;
    }

    public Int64 Swap<T1>(Func<Int64, T1, Int64> transformValue, T1 parameter1)
    {
        Int64 currentValue, updatedValue;

        do
        {
            currentValue = _value;
            updatedValue = transformValue(currentValue, parameter1);
        } while (!TryCompareAndSet(updatedValue, currentValue));

        NotifyChangeHooksIfNecessary(currentValue, updatedValue);

        return updatedValue;
    }

    public Int64 Swap<T1, T2>(Func<Int64, T1, T2, Int64> transformValue, T1 parameter1, T2 parameter2)
    {
        Int64 currentValue, updatedValue;

        do
        {
            currentValue = _value;
            updatedValue = transformValue(currentValue, parameter1, parameter2);
        } while (!TryCompareAndSet(updatedValue, currentValue));

        NotifyChangeHooksIfNecessary(currentValue, updatedValue);

        return updatedValue;
    }

    public Int64 Swap<T1, T2, T3>(Func<Int64, T1, T2, T3, Int64> transformValue, T1 parameter1, T2 parameter2, T3 parameter3)
    {
        Int64 currentValue, updatedValue;

        do
        {
            currentValue = _value;
            updatedValue = transformValue(currentValue, parameter1, parameter2, parameter3);
        } while (!TryCompareAndSet(updatedValue, currentValue));

        NotifyChangeHooksIfNecessary(currentValue, updatedValue);

        return updatedValue;
    }

    /// <summary>
    /// Interlocked.Exchange gives back the prior value, which is returned here and sent to hooks as
    /// old. Resetting 9 to 0 returns 9, and hooks get (9, 0).
    /// </summary>
    public Int64 Reset(Int64 value)
    {
        Int64 newValue = Interlocked.Exchange(ref _value, value);

        NotifyChangeHooksIfNecessary(newValue, value);

        return newValue;
    }

    public Int64 Increment()
    {
        Int64 newValue = Interlocked.Increment(ref _value);

        NotifyChangeHooksIfNecessary(newValue - 1, newValue);

        return newValue;
    }

    public Int64 Decrement()
    {
        Int64 newValue = Interlocked.Decrement(ref _value);

        // Decrement returns the new value, so the old one is new + 1: 3 becomes 2, and hooks get
        // (3, 2).
        NotifyChangeHooksIfNecessary(newValue + 1, newValue);

        return newValue;
    }

    public Int64 Add(Int64 value)
    {
        Int64 newValue = Interlocked.Add(ref _value, value);

        NotifyChangeHooksIfNecessary(newValue - value, newValue);

        return newValue;
    }

    public void AssociateChangeNotificationHook(Object key, Action<Object, IAtom<Int64>, Int64, Int64> notify)
    {
        // Read and replace retry until no other hook change came in between.
        IImmutableDictionary currentHooks, updatedHooks;

        do
        {
            // currentHooks stays exactly as read, which is what the compare-exchange below checks
            // against; a concurrent change makes it fail and the loop rebuilds from the newer
            // dictionary.
            currentHooks = _changeNotificationHooks;
            updatedHooks = currentHooks.Associate(key, notify);
        } while (!ReferenceEquals(Interlocked.CompareExchange(ref _changeNotificationHooks, updatedHooks, currentHooks), currentHooks));
    }

    public void RemoveChangeNotificationHook(Object key)
    {
        IImmutableDictionary currentHooks, updatedHooks;

        do
        {
            currentHooks = _changeNotificationHooks;
            updatedHooks = currentHooks.Disassociate(key);
        } while (!ReferenceEquals(Interlocked.CompareExchange(ref _changeNotificationHooks, updatedHooks, currentHooks), currentHooks));
    }

    private Boolean TryCompareAndSet(Int64 newValue, Int64 expectedValue)
    {
        return Interlocked.CompareExchange(ref _value, newValue, expectedValue) == expectedValue;
    }

    private void NotifyChangeHooksIfNecessary(Int64 oldValue, Int64 newValue)
    {
        IImmutableDictionary changeNotificationHooks = _changeNotificationHooks;

        // Hooks added after this read miss this change, and a hook removed after it can still be
        // called once for it.
        if (changeNotificationHooks.Count > 0)
        {
            changeNotificationHooks.Reduce<(IAtom<Int64>, Int64, Int64)>(
                new ValueTuple<IAtom<Int64>, Int64, Int64>(this, oldValue, newValue),
                s_invokeNotificationHookCallback);
        }
    }

    /// <summary>
    /// The entries come from AssociateChangeNotificationHook, which stores exactly this delegate
    /// type under the caller's key. That key is passed back as the hook's first argument.
    /// </summary>
    private static (Boolean, (IAtom<Int64>, Int64, Int64)) InvokeNotificationHook((IAtom<Int64>, Int64, Int64) parameters, AssociativeEntry associativeEntry)
    {
        ((Action<Object, IAtom<Int64>, Int64, Int64>)associativeEntry.Value)(
            associativeEntry.Key,
            parameters.Item1,
            parameters.Item2,
            parameters.Item3);

        return (false, parameters);
    }
}
