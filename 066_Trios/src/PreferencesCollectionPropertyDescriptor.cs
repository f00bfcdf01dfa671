/*
 * Exposes one item of a PreferencesCollection as a property-grid property identified by its index;
 * it takes the display name, description and type from that item and reads or writes the
 * collection's slot directly.
 */
using System;
using System.ComponentModel;
using CalroVex.CommonComponents.Variables;

namespace Trios
{
	public class PreferencesCollectionPropertyDescriptor : PropertyDescriptor
	{
		private PreferencesCollection collection =  null;
		private int index  =  -1;
		
		/// <summary>
		/// The base name is "#" plus the index, matching Name, so index 2 yields "#2".
		/// </summary>
		public PreferencesCollectionPropertyDescriptor(PreferencesCollection collection, int index) : 
			base( "#" + index.ToString(), null )
		{
			this.collection = collection;
			this.index = index;
		}


		#region PropertyDescriptor specific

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
			get
			{
				return this.collection.GetType();
			}
		}

		public override string DisplayName
		{
			get
			{
				return this.collection[index].PreferenceDisplayName;
			}
		}

		public override string Description
		{
			get
			{
				return this.collection[index].Description;
			}
		}

		/// <summary>
		/// The component argument is ignored, and the value always comes from the collection
		/// captured at construction.
		/// </summary>
		public override object GetValue(object component)
		{
			return this.collection[index];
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
				return "#" + this.index.ToString();
			}
		}

		public override Type PropertyType
		{
			get
			{
				return this.collection[index].GetType();
			}
		}

		public override void ResetValue(object component)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return true;
		}

		public override void SetValue(object component, object value)
		{
			// A value that is not a VariablePreference is stored as null.
			this.collection[index] = value as VariablePreference;
		}
		#endregion
	}
}
