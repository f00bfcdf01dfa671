using System;
using System.Collections;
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
	/// This class manages a collection of variable factors.
	/// </summary>
	public class FactorCollection : System.Collections.CollectionBase , IWritable , ILegacyFormatReadable , IVersionable
    {
        #region class properties

        /// <summary>
        /// Index access to collection.
        /// </summary>
        public Factor this[ int index ]
        {
			get	
			{ 
				return (Factor)List[index]; 
			}
			set 
			{ 
				List[index] = value; 
			}                                                                             

		}
        #endregion class properties

        #region methods  

		/// <summary>
		/// Add a value to the collection.
		/// </summary>
		/// <param name="value">The value to be inserted.</param>
		public int Add( Factor value )
		{
			return List.Add( value );
		}
		
		/// <summary>
		/// The index of the specified value.
		/// </summary>
		/// <param name="value">The value to find in the collection.</param>
		/// <returns>Integer index of the value in the collection.</returns>
		public int IndexOf( Factor value )
		{
			return List.IndexOf( value );
		}

		/// <summary>
		/// Inserts a value at the specified location.
		/// </summary>
		/// <param name="index">The index value where to insert the value.</param>
		/// <param name="value">The value to be inserted.</param>
		public void Insert( int index, Factor value )
		{
			List.Insert( index, value );
		}

		/// <summary>
		/// Remove the specified value from the collection.
		/// </summary>
		/// <param name="value">The value to be removed.</param>
		public void Remove( Factor value )
		{
			List.Remove( value );
        }

		/// <summary>
		/// Determines whether the specified value exists in the collection.
		/// </summary>
		/// <param name="value">The value to look for in the collection.</param>
		/// <returns>True if the value is found, otherwise false.</returns>
		public bool Contains( Factor value )
		{
			return List.Contains( value );
		}
        
		/// <summary>
		/// Refuse to add multiple scaling factors for the same set of variable attributes.
		/// </summary>
		/// <param name="index">The index where to insert the value.</param>
		/// <param name="value">The value to check before inserting.</param>
		protected override void OnInsert( int index, object value )
		{
			Factor factorToInsert = (Factor)value;

			// An exact attribute match blocks the insert, so the collection never holds two
			// factors for the same preferences.
			if ( FindExact( factorToInsert.Attributes ) != null )
			{
				throw new ArgumentException( String.Format( VariablesResources.VariableFailure, "A factor with the same attributes already exists in the collection."), "value" );
			}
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
		/// Refuse to add multiple scaling factors for the same set of variable attributes.
		/// </summary>
		/// <param name="index">The index where to perform the set.</param>
		/// <param name="oldValue">The current value that will be replaced.</param>
		/// <param name="newValue">The value to insert.</param>
		protected override void OnSet( int index, object oldValue, object newValue ) 
		{
			Factor oldFactor = (Factor)oldValue;
			Factor newFactor = (Factor)newValue;

			Factor conflictFactor = FindExact( newFactor.Attributes );

			// Replacing a factor with one of the same attributes is allowed only when the match is
			// the factor being replaced.
			if ( conflictFactor != null && conflictFactor != oldFactor )
			{
				throw new ArgumentException( String.Format( VariablesResources.VariableFailure, "A factor with the same attributes already exists in the collection."), "value" );
			}
		}

		/// <summary>
		/// Refuse to add an value that is not a Factor.
		/// </summary>
		/// <param name="value">Value to check for correct type.</param>
		protected override void OnValidate( object value )
		{
			// The check compares exact types, so subclasses of Factor are refused.
			if ( value.GetType() != System.Type.GetType( "CalroVex.CommonComponents.Variables.Factor" ) )
			{
				throw new ArgumentException(String.Format(VariablesResources.VariableFailure, "value must be of type Factor."), "value");
			}
		}

		/// <summary>
		/// Copy this collection to an array.
		/// </summary>
		/// <param name="array">The array to copy the objects in this collection into.</param>
		/// <param name="index">The index value to copy the collection into.</param>
		public void CopyTo( Factor[] array, int index )
		{
			List.CopyTo( array, index );
		}

		/// <summary>
		/// Loads a factor from the provided navigator.
		/// </summary>
		/// <param name="navigator">The navigator with factors.</param>
		public void LoadFactor( XPathNavigator navigator )
        {
			Add( new Factor( navigator ) );
		}

        /// <summary>
        /// Save the factor information.
        /// </summary>
        /// <param name="writer">The writer to use to save the factor information.</param>
        public void Save( XmlWriter writer )
        {
			for ( int i = 0; i < Count; i++ )
			{
				this[ i ].Save( writer );
			}
        }

		/// <summary>
		/// Find the factor matching the specified attributes.
		/// </summary>
		/// <param name="attributes">The attributes to match in search.</param>
		/// <returns>Factor object that matches the attributes, otherwise null.</returns>
		public Factor Find( IVariablePreferences attributes )
		{
			for ( int i = 0; i < Count; i++ )
			{
				// The first loose match in list order wins. Find can match where FindExact does
				// not.
				if ( this[ i ].Match( attributes ) )
				{
					return this[ i ];
				}
			}
			return null;
		}

		/// <summary>
		/// Find the factor with exactly matching attributes. No defaults are used.
		/// </summary>
		/// <param name="attributes">The attributes to match in search.</param>
		/// <returns>Factor object that matches the attributes, otherwise null.</returns>
		public Factor FindExact( IVariablePreferences attributes )
		{
			for ( int i = 0; i < Count; i++ )
			{
				if ( this[ i ].ExactMatch( attributes ) )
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
		public virtual FactorCollection Clone()
		{
			FactorCollection result = new FactorCollection();
			
			for ( int i = 0; i < Count; i++ )
			{
				result.Add( this[ i ].Clone() );
			}

			return result;
		}

		#endregion methods

		#region ToString overrides
		/// <summary>
		/// ToString Overrides.
		/// </summary>
		/// <returns>String representation of object.</returns>
		public override string ToString()
		{
			return String.Format( "FactorCollection contains {0} entries.", Count );
		}
		#endregion ToString overrides

        #region static
        private const Int32 SerializationVersion = 1;
        #endregion static

        #region IVersionable overrides

        /// <summary>
        /// The version of serialization of this object.
        /// </summary>
        public byte Version { get { return SerializationVersion; } }

        #endregion

        #region IWritable Members

        public short ObjectTypeId { get { return 10253; } }

        private void FastWriteContent( IWriter writer, EntityId entityId, object context )
        {
            int count = this.Count;
            // The count is written first only in the legacy format. FastReadContent reads it to
            // know how many factors follow.
            writer.WriteLegacyFormatOnly( count );

            for ( int i = 0; i < count; i++ )
            {
                Nullable<EntityId> fEid = this[ i ].Write( writer, context );
                // The entry's position is written to the entity/attribute/value format only, so the entries keep
                // their order there; the legacy format keeps it by the order of the entries.
                writer.WriteField( (EntityId)fEid.Value, LegacyFields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly );
                writer.WriteField( entityId, LegacyFields.Factor, fEid );
            }
        }

        private bool FastReadContent( System.IO.BinaryReader reader, IFastSerializationLog log, object o )
        {
            bool ok = true;
            int count = reader.ReadInt32();
            // Unlike DisplaySettingsCollection, this Read replaces the existing contents.
            this.Clear();

            for ( int i = 0; i < count; i++ )
            {
                Factor f = new Factor();
                if ( !f.Read( reader, log, o ) )
                {
                    ok = false;
                }
                // A factor is added even if it failed to read. If its attributes duplicate an
                // existing entry, OnInsert throws.
                this.Add( f );
            }

            return ok;
        }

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
            return Functions.WriteObject( writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent );
        }

        #endregion
    }
}
