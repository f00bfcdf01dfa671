using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.IO;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using CalroVex.CommonComponents.General.FastSerialization;
using LegacyFields = CalroVex.Common.LegacyTriFileFormat.Fields;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// Represents a collection of <see cref="DisplaySettings">DisplaySettings</see> objects.
	/// </summary>
	/// <remarks>
	/// This collection is constructed by unpersisting the Settings element from a "GlobalVars" object.
	/// </remarks>
    public class DisplaySettingsCollection : System.Collections.CollectionBase, IWritable, ILegacyFormatReadable, IVersionable
    {
        #region static

        private const Int32 SerializationVersion = 1;

        #endregion

        #region class properties

        /// <summary>
        /// Index access to the collection.
        /// </summary>
		public DisplaySettings this[ int index ]
        {
			get	
			{ 
				return (DisplaySettings)List[index]; 
			}
			set 
			{ 
				List[index] = value; 
			}
        }

        #endregion class properties

		#region metthods  

		/// <summary>
		/// Add a value to the collection
		/// </summary>
		/// <param name="value">The value to be added.</param>
		public int Add( DisplaySettings value )
		{
			return List.Add( value );
		}

		/// <summary>
		/// The index of the specified value.
		/// </summary>
		/// <param name="value">The value to find the index of.</param>
		/// <returns>Integer index of the value in the collection.</returns>
		public int IndexOf( DisplaySettings value )
		{
			return List.IndexOf( value );
		}

		/// <summary>
		/// Inserts a value in the collection at the specified location.
		/// </summary>
		/// <param name="index">The index to insert the value.</param>
		/// <param name="value">The value to insert.</param>
		public void Insert( int index, DisplaySettings value )
		{
			List.Insert( index, value );
		}

		/// <summary>
		/// Removes the specified value from the collection.
		/// </summary>
		/// <param name="value">The value to remove.</param>
		public void Remove( DisplaySettings value )
		{
			List.Remove( value );
		}

		/// <summary>
		/// Determines whether the specified value exists in the collection.
		/// </summary>
		/// <param name="value">The value to look for.</param>
		/// <returns>True if the value is found, otherwise false.</returns>
		public bool Contains( DisplaySettings value )
		{
			return List.Contains( value );
		}

		/// <summary>
		/// Work performed before insertion.
		/// </summary>
		/// <param name="index">The insert index.</param>
		/// <param name="value">The value to insert.</param>
		protected override void OnInsert( int index, object value ) 
		{
		}

		/// <summary>
		/// Work performed before removing an entry.
		/// </summary>
		/// <param name="index">The index to work on.</param>
		/// <param name="value">The value to remove.</param>
		protected override void OnRemove( int index, object value ) 
		{
		}

		/// <summary>
		/// Work performed before setting an entry.
		/// </summary>
		/// <param name="index">The index to work on.</param>
		/// <param name="oldValue">The value to be replaced.</param>
		/// <param name="newValue">The value to set/insert.</param>
		protected override void OnSet( int index, object oldValue, object newValue ) 
		{
		}

		/// <summary>
		/// Validate the value being inserted is of type DisplaySettings.
		/// </summary>
		/// <param name="value">The value to validate.</param>
		protected override void OnValidate( object value )
		{
			// The check compares exact types, so subclasses of DisplaySettings are refused as well
			// as null values. A null value throws a NullReferenceException instead.
			if ( value.GetType() != System.Type.GetType( "CalroVex.CommonComponents.Variables.DisplaySettings" ) )
			{
				throw new ArgumentException(String.Format(VariablesResources.VariableFailure, "value must be of type DisplaySettings."), "value");
			}
		}

		/// <summary>
		/// Copy the objects in this collection to the specified array, starting at the index.
		/// </summary>
		/// <param name="array">The array to copy into.</param>
		/// <param name="index">The start index.</param>
		public void CopyTo( DisplaySettings[] array, int index )
		{
			List.CopyTo( array, index );
		}

		/// <summary>
		/// Loads a display settings object from the source XML.
		/// </summary>
		/// <param name="navigator">The layout information coming from the navigator.
		/// </param>
		public void LoadDisplaySettings( XPathNavigator navigator )
        {
			// Each call adds one entry from the node the navigator is on. Duplicates are not
			// checked for here.
			Add( new DisplaySettings( navigator ) );
		}

		/// <summary>
		/// Save the DisplaySettings collection
		/// </summary>
		/// <param name="writer">The XML writer to save display settings to.</param>
		public void Save( XmlWriter writer )
		{
			foreach (DisplaySettings displaySettings in this )
			{
				displaySettings.Save( writer );
				writer.WriteWhitespace( "\r" );
			}
        }

		/// <summary>
		/// Find the displaysetting for the specified Attributes.
		/// </summary>
		/// <param name="preferences">preferences to be matched with display settings</param>
		/// <returns>The matching display settings object or null if not found</returns>
		public DisplaySettings Find( IVariablePreferences preferences )
		{
			// The first match in list order wins, so the order of the entries decides which
			// settings apply.
			for ( int i = 0; i < Count; i++ )
			{
				if ( this[ i ].Match( preferences ) )
				{
					return this[ i ];
				}
			}
			return null;
		}

		/// <summary>
		/// Create a copy of this object.
		/// </summary>
		/// <returns>The copy.</returns>
		public virtual DisplaySettingsCollection Clone()
		{
			var result = new DisplaySettingsCollection();
			
			for ( int i = 0; i < Count; i++ )
			{
				// Each entry is cloned, so the copy and the original share no DisplaySettings
				// objects.
				result.Add( this[ i ].Clone() );
			}

			return result;
		}

		#endregion methods

		#region ToString overrides
		/// <summary>
		/// ToString Overrides
		/// </summary>
		/// <returns>String representation of object.</returns>
		[ System.ComponentModel.Localizable( false ) ]
		public override string ToString()
		{
			return String.Format( "DisplaySettingsCollection contains {0} entries", Count.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
		}

		#endregion ToString overrides

        #region IVersionable overrides

        /// <summary>
        /// The version of serialization of this object.
        /// </summary>
        public byte Version { get { return SerializationVersion; } }

        #endregion

        #region IWritable Members

        public short ObjectTypeId { get { return 10248; } }

        private void FastWriteContent( IWriter writer, EntityId entityId, object context )
        {
            int count = Count;
            // The count is written first only in the legacy format. FastReadContent relies on it
            // to know how many entries follow.
            writer.WriteLegacyFormatOnly( count );
            for ( int i = 0; i < count; i++ )
            {
                Nullable<EntityId> dsEid = this[ i ].Write( writer, context );
                // The entry's position is written to the entity/attribute/value format only, so the entries keep
                // their order there; the legacy format keeps it by the order of the entries.
                writer.WriteField( dsEid.Value, LegacyFields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly );
                writer.WriteField( entityId, LegacyFields.DisplaySettings, dsEid );
            }
        }

        private bool FastReadContent( System.IO.BinaryReader reader, IFastSerializationLog log, object o )
        {
            bool ok = true;
            int count = reader.ReadInt32();
            for ( int i = 0; i < count; i++ )
            {
                DisplaySettings ds = new DisplaySettings();
                // An entry that fails to read is left out and the remaining entries are still
                // read, so Count can end up lower than the stored count.
                if ( !ds.Read( reader, log, o ) )
                {
                    ok = false;
                }
                else
                {
                    Add( ds );
                }
            }

            return ok;
        }

        /// <summary>
        /// Read appends to the existing entries and does not clear them first.
        /// </summary>
        public bool Read( System.IO.BinaryReader reader, IFastSerializationLog log, object o )
        {
            var helper = new FastSerializationReadHelper2( ObjectTypeId, SerializationVersion, reader, log, this );

            byte version;
            int expectedEndPosition;
            bool ok = helper.PreRead( out version, out expectedEndPosition );
            if ( ok )
            {
                ok = FastReadContent( reader, log, o );
                helper.PostRead();
            }
            return ok;
        }

        #endregion

        #region IWritable interface members

        public Nullable<EntityId> Write( IWriter writer, object context, Nullable<EntityId> entityIdToUse = null, Keyword elementKeyword = null )
        {
            // The stored type id 10248 and the version together identify the format of this
            // object.
            return Functions.WriteObject( writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent );
        }
        #endregion
    }
}
