/*
 * Shows a list of variable preferences to property-grid style consumers as if each element were
 * its own property. Type-level queries go to TypeDescriptor. GetProperties builds one
 * VariablePreferenceCollectionPropertyDescriptor per element at its list position, so the property
 * set follows the list's current contents and order.
 */
namespace CalroVex.CommonComponents.Variables
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    public class VariablePreferenceCollection : List<VariablePreference>, ICustomTypeDescriptor
    {
        #region ICustomTypeDescriptor Members

        public AttributeCollection GetAttributes()
        {
            // Passing true makes TypeDescriptor skip this class's own ICustomTypeDescriptor
            // members, so the lookup reads the plain type metadata instead of calling back into
            // this method.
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
            // The attribute filter is ignored, so callers get every element's descriptor whatever
            // attributes they pass.
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // Create a collection object to hold property descriptors
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);

            // Iterate the list of preferences
            for (int i = 0; i < Count; i++)
            {
                // Create a property descriptor for the preference item and add to the property descriptor collection
                VariablePreferenceCollectionPropertyDescriptor pd = new VariablePreferenceCollectionPropertyDescriptor(this, i);
                // For three items the descriptors are named #0, #1 and #2, and each keeps the
                // collection and its index rather than the item.
                pds.Add(pd);
            }

            // return the property descriptor collection
            return pds;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every element descriptor reads from this collection, so it owns all of them.
            return this;
        }
        #endregion
    }
}
