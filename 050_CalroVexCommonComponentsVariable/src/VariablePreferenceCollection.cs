/*
 * Lets a property grid show a list of VariablePreference objects as if each element were its own
 * property. The collection answers most ICustomTypeDescriptor queries by handing them to
 * TypeDescriptor, but it builds its property list itself: one
 * VariablePreferenceCollectionPropertyDescriptor per element, named "#" plus the index. Each
 * descriptor reads the display name, description and value straight from the element at its index.
 * It returns the element object itself, so edits happen on that object rather than through
 * SetValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Abstract representation of a list of variable preferences... these use the .NET customTypeDescriptor
    /// pattern so they can be displayed in a property browser grid.
    /// </summary>
    public class VariablePreferenceCollection : List<VariablePreference>, ICustomTypeDescriptor
    {
        #region ICustomTypeDescriptor Members

        public AttributeCollection GetAttributes()
        {
            // Passing true makes TypeDescriptor skip this type's own ICustomTypeDescriptor, which
            // keeps these calls from coming back into this class.
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored, so filtered and unfiltered requests give the same
            // descriptors.
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // For three preferences this yields descriptors named "#0", "#1" and "#2", in list
            // order.
            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
            for (int i = 0; i < Count; ++i)
            {
                VariablePreferenceCollectionPropertyDescriptor pd = new VariablePreferenceCollectionPropertyDescriptor(this, i);
                pdc.Add(pd);
            }
            return pdc;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion
    }
    #region PropertyDescriptor
    /// <summary>
    /// Property Descriptor for the VariablePreferenceCollection object; which allows it to be displayed in a property browser grid.
    /// </summary>
    public class VariablePreferenceCollectionPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// The descriptor keeps the collection and an index rather than the element, so it reflects
        /// whatever sits at that index when queried; if the list has shrunk below the index, the
        /// list indexer throws.
        /// </summary>
        private VariablePreferenceCollection _collection = null;
        private int _index = -1;

        public VariablePreferenceCollectionPropertyDescriptor(VariablePreferenceCollection collection, int index)
            : base(@"#" + index.ToString(CultureInfo.CurrentCulture), null)
        {
            _collection = collection;
            _index = index;
        }

        public override AttributeCollection Attributes
        {
            get
            {
                // An empty attribute set; none of the element's or the collection's attributes are
                // passed on here.
                return new AttributeCollection(null);
            }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get
            {
                return _collection.GetType();
            }
        }

        public override string DisplayName
        {
            get
            {
                return _collection[_index].PreferenceDisplayName;
            }
        }

        public override string Description
        {
            get
            {
                return _collection[_index].Description;
            }
        }

        public override object GetValue(object component)
        {
            // The component argument is ignored; the grid receives the preference object itself,
            // so changes made by its editor land in the collection directly.
            return _collection[_index];
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public override string Name
        {
            get
            {
                return @"#" + _index.ToString(CultureInfo.CurrentCulture);
            }
        }

        public override Type PropertyType
        {
            get
            {
                // Using the element's runtime type lets the grid find the editor declared on
                // VariablePreference.
                return _collection[_index].GetType();
            }
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        /// <summary>
        /// Assigned values are discarded, and the slot keeps its existing object.
        /// </summary>
        public override void SetValue(object component, object value)
        {
        }
    }
    #endregion
}
