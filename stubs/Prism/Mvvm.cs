// Stands in for Prism (Prism.Core, namespace Prism.Mvvm), which no package registry serves:
// property-change base class and the per-property validation error store. Written from the calls
// the parts make.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Prism.Mvvm
{
    /// <summary>Raises PropertyChanged when a property is set to a different value.</summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, Action onChanged, [CallerMemberName] string propertyName = null)
        {
            if (!SetProperty(ref storage, value, propertyName))
            {
                return false;
            }
            onChanged?.Invoke();
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }
    }

    /// <summary>
    /// Keeps the validation errors of an object, a list per property name, and calls the given
    /// action with the property name whenever that property's errors change.
    /// </summary>
    public class ErrorsContainer<T>
    {
        private static readonly T[] NoErrors = new T[0];
        private readonly Action<string> _raiseErrorsChanged;
        private readonly Dictionary<string, List<T>> _errors = new Dictionary<string, List<T>>();

        public ErrorsContainer(Action<string> raiseErrorsChanged)
        {
            _raiseErrorsChanged = raiseErrorsChanged ?? throw new ArgumentNullException(nameof(raiseErrorsChanged));
        }

        public bool HasErrors
        {
            get { return _errors.Count != 0; }
        }

        /// <summary>The errors of one property; a null or empty name asks for the object's own errors.</summary>
        public IEnumerable<T> GetErrors(string propertyName)
        {
            List<T> list;
            return _errors.TryGetValue(propertyName ?? string.Empty, out list) ? (IEnumerable<T>)list : NoErrors;
        }

        public void ClearErrors(string propertyName)
        {
            SetErrors(propertyName, NoErrors);
        }

        public void SetErrors(string propertyName, IEnumerable<T> newValidationResults)
        {
            string key = propertyName ?? string.Empty;
            List<T> results = newValidationResults == null ? new List<T>() : newValidationResults.ToList();
            bool had = _errors.ContainsKey(key);
            if (results.Count == 0)
            {
                if (had)
                {
                    _errors.Remove(key);
                    _raiseErrorsChanged(key);
                }
                return;
            }
            _errors[key] = results;
            _raiseErrorsChanged(key);
        }
    }

    /// <summary>Reads the name of a property from an expression that reads it.</summary>
    public static class PropertySupport
    {
        public static string ExtractPropertyName<T>(System.Linq.Expressions.Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
            {
                throw new ArgumentNullException(nameof(propertyExpression));
            }
            if (!(propertyExpression.Body is System.Linq.Expressions.MemberExpression member))
            {
                throw new ArgumentException("The expression does not read a member.", nameof(propertyExpression));
            }
            if (!(member.Member is System.Reflection.PropertyInfo property))
            {
                throw new ArgumentException("The member read is not a property.", nameof(propertyExpression));
            }
            return property.Name;
        }
    }
}
