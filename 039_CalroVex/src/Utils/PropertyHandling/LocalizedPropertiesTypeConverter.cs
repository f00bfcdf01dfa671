/*
 * Makes the property grid show an object's properties under localized names and descriptions and
 * in a fixed order. GetProperties wraps each property descriptor in a LocalizedPropertyDescriptor
 * that carries the two strings from GetString. It then sorts the wrappers with CompareOrder. Each
 * wrapper passes every value and type operation to the descriptor it wraps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalroVex.Utils.PropertyHandling
{
    /// <summary>
    /// Type converter that shows an object's properties in the property grid with localized
    /// names and descriptions, read by the derived converter's GetString under the keys
    /// "PropertyName_DisplayName" and "PropertyName_Description", and ordered by their
    /// PropertyOrder attribute (properties without one come last, by name).
    /// </summary>
    public abstract class LocalizedPropertiesTypeConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// The localized string stored under stringName.
        /// </summary>
        protected abstract string GetString(string stringName);

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the grid call GetProperties and show the object as expandable.
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Only the properties that pass the grid's attribute filter are wrapped.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
            var localized = new List<PropertyDescriptor>(properties.Count);
            foreach (PropertyDescriptor property in properties)
            {
                // GetString is called twice per property on every call. The wrapper shows whatever
                // it returns and does not fall back to the property's own name.
                localized.Add(new LocalizedPropertyDescriptor(property,
                    GetString(property.Name + "_DisplayName"), GetString(property.Name + "_Description")));
            }
            // List.Sort is not stable, but CompareOrder breaks ties by name, so the order is the
            // same on every call.
            localized.Sort(CompareOrder);
            // The true argument makes the returned collection read-only.
            return new PropertyDescriptorCollection(localized.ToArray(), true);
        }

        private static int CompareOrder(PropertyDescriptor left, PropertyDescriptor right)
        {
            int leftOrder = GetOrder(left);
            int rightOrder = GetOrder(right);
            if (leftOrder != rightOrder)
            {
                return leftOrder.CompareTo(rightOrder);
            }
            // The comparison is ordinal, so uppercase sorts before lowercase; for example, Zoom
            // comes before alpha.
            return string.CompareOrdinal(left.Name, right.Name);
        }

        private static int GetOrder(PropertyDescriptor property)
        {
            var order = property.Attributes[typeof(PropertyOrderAttribute)] as PropertyOrderAttribute;
            // A property without PropertyOrderAttribute gets int.MaxValue and sorts after every
            // ordered one. Example: orders 2, none and 1 give 1, then 2, then the unordered ones
            // by name.
            return order != null ? order.Order : int.MaxValue;
        }

        /// <summary>
        /// A property shown under its localized name and description.
        /// </summary>
        private sealed class LocalizedPropertyDescriptor : PropertyDescriptor
        {
            private readonly PropertyDescriptor _inner;
            private readonly string _displayName;
            private readonly string _description;

            public LocalizedPropertyDescriptor(PropertyDescriptor inner, string displayName, string description)
                : base(inner)
            {
                // base(inner) copies the inner descriptor's name and attributes, so the
                // PropertyOrder lookup and the category still work on the wrapper.
                _inner = inner;
                _displayName = displayName;
                _description = description;
            }

            public override string DisplayName => _displayName;

            public override string Description => _description;

            /// <summary>
            /// Type information and all value access go to the inner descriptor, so edits in the
            /// grid reach the real property.
            /// </summary>
            public override Type ComponentType => _inner.ComponentType;

            public override bool IsReadOnly => _inner.IsReadOnly;

            public override Type PropertyType => _inner.PropertyType;

            public override bool CanResetValue(object component) => _inner.CanResetValue(component);

            public override object GetValue(object component) => _inner.GetValue(component);

            public override void ResetValue(object component) => _inner.ResetValue(component);

            public override void SetValue(object component, object value) => _inner.SetValue(component, value);

            public override bool ShouldSerializeValue(object component) => _inner.ShouldSerializeValue(component);
        }
    }
}
