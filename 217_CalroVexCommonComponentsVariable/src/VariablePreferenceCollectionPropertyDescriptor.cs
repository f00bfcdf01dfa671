/*
 * Exposes one element of a VariablePreferenceCollection as a named property, found by its
 * position. Each member reads the collection at the stored index when it is called. Display name,
 * description, value and type therefore follow whatever preference sits at that position at that
 * moment.
 */
namespace CalroVex.CommonComponents.Variables
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    public class VariablePreferenceCollectionPropertyDescriptor : PropertyDescriptor
    {
        readonly VariablePreferenceCollection _collection;
        /// <summary>
        /// The constructor always replaces the -1. No bounds check is made, so an index outside the
        /// list only fails when a member reads the element.
        /// </summary>
        readonly int _index = -1;

        public VariablePreferenceCollectionPropertyDescriptor(VariablePreferenceCollection collection, int index)
            : base("#" + index.ToString(CultureInfo.CurrentCulture), null)
        {
            _collection = collection;
            _index = index;
        }

        public override AttributeCollection Attributes
        {
            get
            {
                return new AttributeCollection(null);
            }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get { return _collection.GetType(); }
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
            // Returns the preference object itself, not its selected value, and does not use the
            // component argument.
            return _collection[_index];
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override string Name
        {
            get { return "#" + _index.ToString(CultureInfo.CurrentCulture); }
        }

        public override Type PropertyType
        {
            get
            {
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
        /// Writing does nothing. Edits reach the preference by changing the returned object in
        /// place, as VariablePreferenceEditor does when it sets SelectedIndex.
        /// </summary>
        public override void SetValue(object component, object value)
        {

        }
    }
}
