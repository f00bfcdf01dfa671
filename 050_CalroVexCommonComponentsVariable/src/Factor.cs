using System;
using System.Xml.XPath;
using System.IO;
using System.Xml;
using System.Globalization;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using CalroVex.CommonComponents.General.FastSerialization;
using LegacyFields = CalroVex.Common.LegacyTriFileFormat.Fields;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// The Factor class provides access and storage for display factor values.
	/// </summary>
	public class Factor : IWritable , ILegacyFormatReadable , IVersionable
	{
		#region constructors
		/// <summary>
		/// Empty Constructor.
		/// </summary>
		public Factor()
		{
			_displayFactor = 1.0;
			_attributes    = new VariablePreferences();
		}
		
		/// <summary>
		/// Constructor taking in the display factor.
		/// </summary>
		/// <param name="factor">Factor to be set.</param>
		public Factor( double factor )
		{
			// The value goes through the setter, so a factor of zero, or one near zero, throws.
			DisplayFactor  = factor;
			_attributes    = new VariablePreferences();
		}

		/// <summary>
		/// Constructor taking in the display factor and attributes.
		/// </summary>
		/// <param name="factor">Factor to be set.</param>
		/// <param name="attributes">The attributes to be copied.</param>
		public Factor( double factor, IVariablePreferences attributes )
		{
			DisplayFactor  = factor;
			// This constructor does not accept null attributes, because Clone is called on the
			// argument.
			_attributes    = attributes.Clone();
		}
		
		/// <summary>
		/// Constructor taking in the DisplayFactor from the navigator
		/// </summary>
		/// <param name="navigator">xml navigator with display factor loaded..</param>
		public Factor( XPathNavigator navigator )
		{
			_attributes   = new VariablePreferences( navigator );
			// The attributes are read first. The node's Value then holds the factor text, written
			// in invariant culture by Save.
			DisplayFactor = Double.Parse( navigator.Value, CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source">Factor to make a copy of.</param>
		public Factor( Factor source )
		{
			// The attributes are cloned so the two factors do not share preferences.
			_attributes   = source.Attributes.Clone();
			DisplayFactor = source.DisplayFactor;
		}

		#endregion constructors

        #region properties

        /// <summary>
        /// The DisplayFactor to be managed by this object.
        /// </summary>
        public double DisplayFactor
        {
            get 
			{ 
				return _displayFactor; 
			}
            set 
			{ 
				// Values whose magnitude is below 1e-35 count as zero and are refused. The stored
				// factor therefore never leaves a value at or near zero.
				if ( Math.Abs( value ) < 1e-35 ) 
				{ 
					throw new ArgumentOutOfRangeException( "value", value, String.Format( VariablesResources.VariableFailure, "The display factor cannot be zero." ) ); 
				}

				_displayFactor = value;
			}
        }

        /// <summary>
        /// The attributes to be managed by this object.
        /// </summary>
		public IVariablePreferences Attributes
		{
			get 
			{ 
				return _attributes; 
			}
		}
        #endregion properties

		#region methods

		/// <summary>
		/// Test whether the attributes of this object match those passed in as a parameter.
		/// </summary>
		/// <param name="attributesToMatch">The attributes to test.</param>
		/// <returns>True if there is a match.</returns>
		public bool Match( IVariablePreferences attributesToMatch )
		{
            return _attributes.Match(attributesToMatch);
		}

		/// <summary>
		/// This function attempts an exact match in addition to the match to the specified
		/// criteria. This is used when the actual dimension has not be defined (set to 0,0 as 
		/// a trinet file).
		/// </summary>
		/// <param name="attributesToMatch">attributes to match against.</param>
		/// <returns>True when the attributes match exactly</returns>
		public bool ExactMatch( IVariablePreferences attributesToMatch )
        {
			// The exact match ignores defaults. FactorCollection uses it to detect duplicate
			// factors.
			return _attributes.ExactMatch( attributesToMatch );
        }

        /// <summary>
        /// Save the displayfactor information to an already open XMLWriter.
        /// </summary>
        /// <param name="writer">The writer used to save display factor information.</param>
        public void Save( XmlWriter writer )
        {
			writer.WriteWhitespace("\t");
			writer.WriteStartElement("Factor");
			_attributes.Save( writer );
			// The factor is written as element text after the preference data, and the
			// XPathNavigator constructor reads it back from there.
			writer.WriteString( _displayFactor.ToString( CultureInfo.InvariantCulture ) );
			writer.WriteEndElement();
			writer.WriteWhitespace("\r");
        }

		/// <summary>
		/// Create a copy of this object.
		/// </summary>
		/// <returns>The copy.</returns>
		public virtual Factor Clone()
		{
			return new Factor( this );
		}
		#endregion methods

		#region ToString overrides
		/// <summary>
		/// ToString Overrides.
		/// </summary>
		/// <returns>String representation of object.</returns>
		[ System.ComponentModel.Localizable( false ) ]
		public override string ToString()
		{
			return _displayFactor.ToString( CultureInfo.CurrentCulture ) + "{" + _attributes?.ToString() + "}";
		}

		#endregion ToString overrides

        #region static
        private const Int32 SerializationVersion = 1;
        #endregion static

        #region private fields
        private double _displayFactor;
        private IVariablePreferences _attributes;
        #endregion private fields

        #region IVersionable overrides

        /// <summary>
        /// The version of serialization of this object.
        /// </summary>
        public byte Version { get { return SerializationVersion; } }

        #endregion

        #region IWritable Members

        /// <summary>
        /// The identifier of this object type in the custom binary format.
        /// </summary>
        public short ObjectTypeId { get { return 10254; } }

        private void FastWriteContent( IWriter writer, EntityId entityId, object context )
        {
            writer.WriteField( entityId, LegacyFields.DisplayFactor, this._displayFactor, TargetFormatFlags.EavAndLegacy );
            // Attributes are always written here, with no presence flag, because FastReadContent
            // always reads them.
            Nullable<EntityId> vpEid = ( (IWritable)this._attributes ).Write( writer, context );
            writer.WriteField( entityId, LegacyFields.Attributes, vpEid );
        }

        private bool FastReadContent( System.IO.BinaryReader reader, IFastSerializationLog log, object o )
        {
            bool ok = true;
            // The value read from the stream is stored directly, bypassing the zero check in the
            // DisplayFactor setter.
            _displayFactor = reader.ReadDouble();

            VariablePreferences vp = new VariablePreferences();
            _attributes = vp;
            if ( !vp.Read( reader, log, o ) )
            {
                ok = false;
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
            return Functions.WriteObject( writer, context, entityIdToUse, ObjectTypeId, SerializationVersion, FastWriteContent );
        }
        #endregion

    }
}
