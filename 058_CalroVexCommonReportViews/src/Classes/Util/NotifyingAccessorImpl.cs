using System;

namespace CalroVex.Common.ReportViews.Classes.Util
{
    using CalroVex.Common.PublicInterfaces.Core.Interfaces;

    /// <summary>
    /// Holds a value and raises ValueChanged only when an assignment differs from the current
    /// value.
    /// </summary>
    class NotifyingAccessorImpl<T> : INotifyingAccessor<T>
    {
        T _value;

        public NotifyingAccessorImpl(T value) =>
            _value = value;

        public T Value
        {
            get { return _value; }
            set
            {
                // Equal values return early, so no event fires. A null stored value is compared
                // without throwing.
                if (object.Equals(_value, value))
                    return;

                _value = value;

                if (ValueChanged == null)
                    return;

                // The handler receives the new value, already stored, so reading Value inside it
                // gives the same result.
                ValueChanged(this, _value);
            }
        }

        public event EventHandler<T> ValueChanged;
    }
}
