/*
 * Keeps a boolean as an int, 0 or 1, so Interlocked compare-exchange and exchange can update it
 * atomically. The Swap overloads run an optimistic loop: read, transform, and retry until no other
 * thread has changed the value in between. Reset exchanges without a loop. Change hooks sit in an
 * immutable dictionary keyed by caller-chosen objects and replaced on each add or remove. After
 * each update, every registered hook gets the key, the atom, the old value and the new value.
 */
using System;
using System.Threading;

namespace Immutable2
{
    /// <summary>
    /// Provides a synchronous 'compare and swap' boolean value that is safe for concurrent use by multiple threads.
    /// </summary>
    public sealed class BooleanAtom : IAtom<bool>
    {
        /// <summary>
        /// Always 0 or 1; Get treats only 1 as true.
        /// </summary>
        private int _value;
        /// <summary>
        /// Volatile so a notifying thread reads the latest reference; each add or remove assigns
        /// the new dictionary returned by Associate or Disassociate.
        /// </summary>
        private volatile IImmutableDictionary _changeNotificationHooks;

        public BooleanAtom(bool value)
        {
            _value = value ? 1 : 0;
            _changeNotificationHooks = Immutable2.ImmutableDictionary.Empty;
        }

        public BooleanAtom()
            : this(false)
        {
        }

        /// <inheritdoc />
        public bool Get()
            => _value == 1;

        /// <inheritdoc />
        public bool Swap(Func<bool, bool> transformValue)
        {
            bool oldValue;
            int oldIntValue;
            int newIntValue;
            // Under contention transformValue may run several times. For example, if another
            // thread flips 0 to 1 between the read and the compare-exchange, the exchange fails
            // and the loop reruns the transform with true.
            do
            {
                oldIntValue = _value;
                oldValue = oldIntValue == 1;
                newIntValue = transformValue(oldValue) ? 1 : 0;
            } while (!TryCompareAndSet(newIntValue, oldIntValue));

            bool newValue = newIntValue == 1;
            // Hooks fire after every successful swap, even when the new value equals the old one,
            // and they run on the swapping thread.
            NotifyChangeHooksIfNecessary(oldValue, newValue);
            return newValue;
        }
        
        /// <inheritdoc />
        public bool Swap<T1>(Func<bool, T1, bool> transformValue, T1 parameter1)
        {
            bool oldValue;
            int oldIntValue;
            int newIntValue;
            do
            {
                oldIntValue = _value;
                oldValue = oldIntValue == 1;
                newIntValue = transformValue(oldValue, parameter1) ? 1 : 0;
            } while (!TryCompareAndSet(newIntValue, oldIntValue));

            bool newValue = newIntValue == 1;
            NotifyChangeHooksIfNecessary(oldValue, newValue);
            return newValue;
        }
        
        /// <inheritdoc />
        public bool Swap<T1, T2>(Func<bool, T1, T2, bool> transformValue, T1 parameter1, T2 parameter2)
        {
            bool oldValue;
            int oldIntValue;
            int newIntValue;
            do
            {
                oldIntValue = _value;
                oldValue = oldIntValue == 1;
                newIntValue = transformValue(oldValue, parameter1, parameter2) ? 1 : 0;
            } while (!TryCompareAndSet(newIntValue, oldIntValue));

            bool newValue = newIntValue == 1;
            NotifyChangeHooksIfNecessary(oldValue, newValue);
            return newValue;
        }
        
        /// <inheritdoc />
        public bool Swap<T1, T2, T3>(Func<bool, T1, T2, T3, bool> transformValue, T1 parameter1, T2 parameter2, T3 parameter3)
        {
            bool oldValue;
            int oldIntValue;
            int newIntValue;
            do
            {
                oldIntValue = _value;
                oldValue = oldIntValue == 1;
                newIntValue = transformValue(oldValue, parameter1, parameter2, parameter3) ? 1 : 0;
            } while (!TryCompareAndSet(newIntValue, oldIntValue));

            bool newValue = newIntValue == 1;
            NotifyChangeHooksIfNecessary(oldValue, newValue);
            return newValue;
        }
        
        /// <inheritdoc />
        public bool Reset(bool value)
        {
            // Returns the previous value, whereas Swap returns the new one. Hooks fire here even
            // if the value did not change.
            int newValue = value ? 1 : 0;
            bool oldValue = Interlocked.Exchange(ref _value, newValue) == 1;
            NotifyChangeHooksIfNecessary(oldValue, value);
            return oldValue;
        }

        /// <inheritdoc />
        public void AssociateChangeNotificationHook(object key, System.Action<object, IAtom<bool>, bool, bool> notify)
        {
            // The key is passed back to the hook as its first argument, so one callback can tell
            // several registrations apart.
            _changeNotificationHooks = _changeNotificationHooks.Associate(key, notify);
        }

        /// <inheritdoc />
        public void RemoveChangeNotificationHook(object key)
        {
            _changeNotificationHooks = _changeNotificationHooks.Disassociate(key);
        }

        /// <summary>
        /// Succeeds only if _value still equals expectedValue, and writes newValue in the same
        /// atomic step.
        /// </summary>
        private bool TryCompareAndSet(int newValue, int expectedValue) 
            => Interlocked.CompareExchange(ref _value, newValue, expectedValue) == expectedValue;

        private void NotifyChangeHooksIfNecessary(bool oldValue, bool newValue)
        {
            // The dictionary is read once, so hooks added or removed during this round of
            // notification do not affect it.
            var changeListeners = _changeNotificationHooks;
            if (changeListeners.Count > 0)
            {
                changeListeners.Reduce<(IAtom<bool> Atom, bool OldValue, bool NewValue)>((this, oldValue, newValue), s_invokeNotificationHookCallback);
            }
        }

        /// <summary>
        /// A cached delegate, so notifying does not build a new delegate from the method group each
        /// time.
        /// </summary>
        private static readonly Func<(IAtom<bool> Atom, bool OldValue, bool NewValue), AssociativeEntry, (bool Stop, (IAtom<bool> Atom, bool OldValue, bool NewValue) Parameters)> s_invokeNotificationHookCallback 
            = InvokeNotificationHook;

        /// <summary>
        /// Casts the stored value back to the hook delegate and calls it. Returning Stop false
        /// keeps the reduction moving to the next entry, and the parameter tuple passes through
        /// unchanged.
        /// </summary>
        private static (bool Stop, (IAtom<bool> Atom, bool OldValue, bool NewValue) Parameters) InvokeNotificationHook((IAtom<bool> Atom, bool OldValue, bool NewValue) parameters, AssociativeEntry associativeEntry)
        {
            ((System.Action<object, IAtom<bool>, bool, bool>)associativeEntry.Value)(associativeEntry.Key, parameters.Atom, parameters.OldValue, parameters.NewValue);
            return (Stop: false, parameters);
        }
    }
}
