/*
 * Holds one Int32 that many threads can change without locks, and tells registered hooks about
 * each change. Swap overloads read the value, run a transform and retry with compare-and-set until
 * no other write came in between. Increment, Decrement, Add and Reset each use a single
 * Interlocked call instead. After a successful write, the hooks in the dictionary snapshot read at
 * that moment are called with this atom, the old value and the new value. Hooks live in an
 * immutable dictionary that is replaced whole, so registering or removing one never disturbs a
 * notification already walking the previous snapshot.
 */
using System;
using System.Threading;

namespace Immutable2;

public sealed class Int32Atom : IAtom<Int32>
{
    /// <summary>
    /// Kept in a static field so each notification reuses one delegate rather than converting the
    /// method group again.
    /// </summary>
    private static readonly Func<(IAtom<Int32>, Int32, Int32), AssociativeEntry, (Boolean, (IAtom<Int32>, Int32, Int32))>
        s_invokeNotificationHookCallback = InvokeNotificationHook;

    private int _value;
    /// <summary>
    /// Volatile so a notifier on any thread reads the latest dictionary stored by the hook methods.
    /// </summary>
    private volatile IImmutableDictionary _changeNotificationHooks;

    public Int32Atom(Int32 value)
    {
        _value = value;
        _changeNotificationHooks = ImmutableDictionary.Empty;
    }

    public Int32Atom() : this(default(Int32))
    {
    }

    public Int32 Get() => _value;

    public Int32 Swap(Func<Int32, Int32> transformValue)
    {
        int currentValue, updatedValue;

        // transformValue can run more than once. If another thread writes between the read and the
        // compare-and-set, the loop rereads and calls it again, and only the last result is
        // stored. Hooks get the value read in that last pass as old, e.g. 4 and 5 for x => x + 1.
        do
        {
            currentValue = _value;
            updatedValue = transformValue(currentValue);
        } while (!TryCompareAndSet(updatedValue, currentValue));

        NotifyChangeHooksIfNecessary(currentValue, updatedValue);

        return updatedValue;
    }

    public Int32 Swap<T1>(Func<Int32, T1, Int32> transformValue, T1 parameter1)
    {
        int currentValue, updatedValue;

        do
        {
            currentValue = _value;
            updatedValue = transformValue(currentValue, parameter1);
        } while (!TryCompareAndSet(updatedValue, currentValue));

        NotifyChangeHooksIfNecessary(currentValue, updatedValue);

        return updatedValue;
    }

    public Int32 Swap<T1, T2>(Func<Int32, T1, T2, Int32> transformValue, T1 parameter1, T2 parameter2)
    {
        int currentValue, updatedValue;

        do
        {
            currentValue = _value;
            updatedValue = transformValue(currentValue, parameter1, parameter2);
        } while (!TryCompareAndSet(updatedValue, currentValue));

        NotifyChangeHooksIfNecessary(currentValue, updatedValue);

        return updatedValue;
    }

    public Int32 Swap<T1, T2, T3>(Func<Int32, T1, T2, T3, Int32> transformValue, T1 parameter1, T2 parameter2, T3 parameter3)
    {
        int currentValue, updatedValue;

        do
        {
            currentValue = _value;
            updatedValue = transformValue(currentValue, parameter1, parameter2, parameter3);
        } while (!TryCompareAndSet(updatedValue, currentValue));

        NotifyChangeHooksIfNecessary(currentValue, updatedValue);

        return updatedValue;
    }

    /// <summary>
    /// Returns the value held before the exchange, not the new one, unlike Swap and Increment.
    /// Resetting 7 to 2 returns 7, and hooks get (7, 2).
    /// </summary>
    public Int32 Reset(Int32 value)
    {
        Int32 newValue = Interlocked.Exchange(ref _value, value);

        NotifyChangeHooksIfNecessary(newValue, value);

        return newValue;
    }

    public Int32 Increment()
    {
        Int32 newValue = Interlocked.Increment(ref _value);

        // The old value is rebuilt from the returned new one: Interlocked.Increment yields 6 from
        // 5, so hooks get (6 - 1, 6) = (5, 6).
        NotifyChangeHooksIfNecessary(newValue - 1, newValue);

        return newValue;
    }

    public Int32 Decrement()
    {
        Int32 newValue = Interlocked.Decrement(ref _value);

        NotifyChangeHooksIfNecessary(newValue + 1, newValue);

        return newValue;
    }

    public Int32 Add(Int32 value)
    {
        Int32 newValue = Interlocked.Add(ref _value, value);

        // Add(5) on 10 gets 15 back from Interlocked.Add, so hooks get (15 - 5, 15) = (10, 15).
        NotifyChangeHooksIfNecessary(newValue - value, newValue);

        return newValue;
    }

    public void AssociateChangeNotificationHook(Object key, Action<Object, IAtom<Int32>, Int32, Int32> notify)
    {
        // Retries until the dictionary is replaced with no other hook change made in between.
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

    private Boolean TryCompareAndSet(Int32 newValue, Int32 expectedValue)
    {
        return Interlocked.CompareExchange(ref _value, newValue, expectedValue) == expectedValue;
    }

    private void NotifyChangeHooksIfNecessary(Int32 oldValue, Int32 newValue)
    {
        IImmutableDictionary changeNotificationHooks = _changeNotificationHooks;

        // Hooks fire even when old and new are equal, such as after Add(0) or a Swap whose
        // transform returns its input.
        if (changeNotificationHooks.Count > 0)
        {
            changeNotificationHooks.Reduce<(IAtom<Int32>, Int32, Int32)>(
                new ValueTuple<IAtom<Int32>, Int32, Int32>(this, oldValue, newValue),
                s_invokeNotificationHookCallback);
        }
    }

    private static (Boolean, (IAtom<Int32>, Int32, Int32)) InvokeNotificationHook((IAtom<Int32>, Int32, Int32) parameters, AssociativeEntry associativeEntry)
    {
        ((Action<Object, IAtom<Int32>, Int32, Int32>)associativeEntry.Value)(
            associativeEntry.Key,
            parameters.Item1,
            parameters.Item2,
            parameters.Item3);

        return (false, parameters);
    }
}
