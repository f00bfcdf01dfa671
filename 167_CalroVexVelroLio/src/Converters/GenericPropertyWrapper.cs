/*
 * Wraps one reflected property of an object so a binding can read and write it by name.
 * Collection, dictionary and enum flags are worked out once in the constructor. The Value getter
 * reads through reflection. For indexer properties it falls back to a shared static counter that
 * steps through the collection on successive reads. The Value setter converts the incoming value
 * to the property type, writes it back and raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace CalroVex.VelroLio.Converters
{
    class GenericPropertyWrapper : INotifyPropertyChanged
    {
        #region Constructor(s)

        public GenericPropertyWrapper(PropertyInfo propertyInfo, object baseObject)
        {
            _propertyInfo = propertyInfo;
            _baseObject = baseObject;

            var collectionInterfaces = new[] { typeof(System.Collections.ICollection) };
            var interfaceList = _propertyInfo.PropertyType.GetInterfaces();
            _isCollection = _propertyInfo.PropertyType.GetInterfaces().Any(t => collectionInterfaces.Any(i => i == t || (t.IsGenericType && i == t.GetGenericTypeDefinition())));

            // Matches the non-generic IDictionary directly. Generic interfaces are matched by
            // comparing their generic type definition, so any closed IDictionary<K,V> or
            // IReadOnlyDictionary<K,V> counts.
            var dictionaryInterfaces = new[] { typeof(System.Collections.IDictionary), typeof(System.Collections.Generic.IDictionary<,>), typeof(System.Collections.Generic.IReadOnlyDictionary<,>) };
            _isDictionary = _propertyInfo.PropertyType.GetInterfaces().Any(t => dictionaryInterfaces.Any(i => i == t || (t.IsGenericType && i == t.GetGenericTypeDefinition())));

            // Also treats Nullable<SomeEnum> as an enum by checking the underlying type.
            var convertPropertyType = Nullable.GetUnderlyingType(_propertyInfo.PropertyType);
            _isEnum = _propertyInfo.PropertyType.IsEnum || (null != convertPropertyType && convertPropertyType.IsEnum);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Static, so one counter is shared by every wrapper instance. It starts at -1, meaning the
        /// next indexed read uses index 0.
        /// </summary>
        public static int Index = -1;

        public string Name { get { return _propertyInfo.Name; } }
        /// <summary>
        /// GetSetMethod() without arguments returns only a public setter, so a property with a
        /// private setter counts as get-only.
        /// </summary>
        public bool GetOnly { get { return _propertyInfo.GetSetMethod() == null; } }
        public Type PropertyType { get { return _propertyInfo.PropertyType; } }
        /// <summary>
        /// A plain property is read directly. When the read throws, as it can for an indexer called
        /// without arguments, and the wrapped object is a generic ICollection, the getter reads at
        /// the next shared Index instead. For a three-item list, successive reads return items 0, 1
        /// and 2, and the counter then resets to -1. If that indexed read also throws, the getter
        /// returns null. When the fallback does not apply, the getter returns null.
        /// </summary>
        public object Value
        {
            get
            {
                object v = null;
                try
                {
                    v = _propertyInfo.GetValue(_baseObject, null);
                }
                catch (Exception ex)
                {
                    Type t = _baseObject.GetType();
                    if (_baseObject.GetType().IsGenericType &&
                        _baseObject is System.Collections.ICollection)
                    {
                        try
                        {
                            Index++;

                            object n = _propertyInfo.GetValue(_baseObject,new Object[]{Index});

                            if (Index == ((System.Collections.ICollection)_baseObject).Count - 1)
                            {
                                Index = -1;
                            }
                            return n;
                        }
                        catch
                        {
                            return null;
                        }
                    }
                }
                return v;
            }
            set
            {
                object v;

                if (this.IsEnum)
                {
                    // Enum values are expected as strings and parsed into the enum, or into its
                    // underlying enum for Nullable<Enum>. Casting a non-string value to string
                    // throws.
                    v = Enum.Parse(Nullable.GetUnderlyingType(_propertyInfo.PropertyType) ?? _propertyInfo.PropertyType, (string)value);
                }
                else
                {
                    // Uses the IConvertible-based ChangeType, so the value must be convertible to
                    // the exact property type.
                    v = Convert.ChangeType(value, _propertyInfo.PropertyType);
                }
                _propertyInfo.SetValue(_baseObject, v, null);
                // Raised only after SetValue succeeds. A failed conversion or write throws before
                // listeners are told.
                OnPropertyChanged("Value");
            }
        }
        public bool IsCollection { get { return _isCollection; } }
        public bool IsDictionary { get { return _isDictionary; } }
        public bool IsEnum { get { return _isEnum; } }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Private Members

        private readonly PropertyInfo _propertyInfo;
        private readonly object _baseObject;
        private readonly bool _isCollection;
        private readonly bool _isDictionary;
        private readonly bool _isEnum;

        #endregion
    }
}
