using System;
using System.Xml.XPath;
using System.IO;
using System.Xml;
using System.Globalization;
using CalroVex.CommonComponents.General.FastSerialization;
using LegacyFields = CalroVex.Common.LegacyTriFileFormat.Fields;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using LegacyTriFileFormat = CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.Variables
{
    using DoubleFormat = General.DoubleFormatter.DoubleFormat;
    using DoubleFormatter = General.DoubleFormatter;

	/// <summary>
	/// A CommandDisplaySettings object holds display information about a specific
	/// output variable.
	/// </summary>
    public class DisplaySettings : IWritable, ILegacyFormatReadable, IVersionable 
    {
        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public DisplaySettings() : this( DoubleFormat.SignificantFigures, 6 )
		{
		}

        /// <summary>
        /// The output style used when no display settings apply.
        /// </summary>
        public const DoubleFormat DefaultOutputStyle = DoubleFormat.SignificantFigures;

        private DoubleFormat _outputStyle = DefaultOutputStyle;
        private int _precision = 6;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="outputStyle">The output style.</param>
        /// <param name="precision">The precision.</param>
        public DisplaySettings( DoubleFormat outputStyle, int precision )
		{
			OutputStyle = outputStyle;
			Precision   = precision;

			_attributes = new VariablePreferences();
        }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="outputStyle">The output style.</param>
		/// <param name="precision">The precision.</param>
		/// <param name="attributes">The sample variable preferences.</param>
		public DisplaySettings( DoubleFormat outputStyle, int precision, IVariablePreferences attributes )
		{
			OutputStyle = outputStyle;
			Precision   = precision;

            if ( attributes != null )
            {
                // A clone is kept so later changes to the caller's preferences do not alter this
                // object. When attributes is null, _attributes stays null, and Match and Save will
                // then throw.
                _attributes = attributes.Clone(); // empty attributes mean default display settings
            }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="navigator">The XML navigator positioned on the display settings node.</param>
		public DisplaySettings( XPathNavigator navigator )
		{
			// The preferences read their own data from the navigator first. The loop below only
			// picks out the OutputStyle and Digits children.
			_attributes = new VariablePreferences( navigator );

			// None stays in place when the node has no OutputStyle child. It is assigned
			// straight to the field, so the OutputStyle setter validation does not run here.
			_outputStyle = DoubleFormat.None;

			if ( navigator.HasChildren )
			{
				if ( navigator.MoveToFirstChild() )
				{
					do
					{
						if ( navigator.Name == "OutputStyle" )
                        {
							_outputStyle = ConvertOutputStyle( navigator.Value );
                        }

						if ( navigator.Name == "Digits" )
                        {
							// Precision goes through the property, so a Digits value outside the
							// formatter's valid range throws. An unparsable Digits value throws a
							// FormatException.
							Precision = int.Parse( navigator.Value, CultureInfo.InvariantCulture );
                        }
					} while ( navigator.MoveToNext() );

					// This returns the navigator to the DisplaySettings node, so the caller's
					// position is the same after construction as before.
					navigator.MoveToParent();
				}
			}
        }
        #endregion constructors

        #region properties

        /// <summary>
        /// The output style for this variable
        /// </summary>
        public DoubleFormat OutputStyle
        {
            get 
			{ 
				return _outputStyle;
			}
            set 
			{
				// The value is checked before it is stored. An invalid style therefore throws and
				// leaves the previous style in place.
				if ( ! IsValidDisplayFormat( value ) )
				{
					throw NewInvalidDisplayFormatException( "OutputStyle", value );
				}

				_outputStyle = value; 
			}
        }

        /// <summary>
        /// The precision of this variable
        /// </summary>
        public int Precision
        {
            get 
			{ 
				return _precision; 
			}
            set 
			{ 
				// The same check is also exposed as IsValidPrecision, so callers can test a value
				// before assigning it.
				if ( ! DoubleFormatter.IsValidPrecision( value ) )
				{
					throw new ArgumentOutOfRangeException( "value", value, String.Format( VariablesResources.VariableFailure, "The precision must be in the range 0 to 10." ) );
				}

				_precision = value; 
			}
        }

        #endregion properties

        #region methods

		/// <summary>
		/// Test whether the attributes of this object match those passed in as a parameter
		/// </summary>
		/// <param name="attributesToMatch">The set of attributes to test.</param>
		/// <returns>True if there is a match.</returns>
		public bool Match( IVariablePreferences attributesToMatch )
		{
			return _attributes.Match( attributesToMatch );
		}

        /// <summary>
        /// Save the display settings to an open XML writer
        /// </summary>
        /// <param name="writer">The XML writer to save the display settings information to.</param>
        public void Save( XmlWriter writer )
        {
            // The tabs and carriage returns only lay out the file for reading. Readers go by
            // element names, not by this whitespace.
            writer.WriteWhitespace( "\t" );
            writer.WriteStartElement( "DisplaySettings" ); {
                _attributes.Save( writer );
                writer.WriteWhitespace( "\r" );
                SaveOutputStyle( writer );
                writer.WriteWhitespace( "\r" );
                writer.WriteWhitespace( "\t" );
                writer.WriteWhitespace( "\t" );
                writer.WriteStartElement( "Digits" ); {
                    writer.WriteString( _precision.ToString( CultureInfo.InvariantCulture ) );
                    writer.WriteWhitespace( "\t" );
                } 
                writer.WriteEndElement();
                writer.WriteWhitespace( "\r" );
                writer.WriteWhitespace( "\t" );
            } 
            writer.WriteEndElement();
        }

        /// <summary>
        /// Save the output style to an open XML writer
        /// </summary>
        /// <param name="writer">The XML writer to save the display settings information to.</param>
        private void SaveOutputStyle( XmlWriter writer )
        {
            writer.WriteWhitespace( "\t" );
            writer.WriteWhitespace( "\t" );
            writer.WriteStartElement( "OutputStyle" );
            // The enum value is used as an index into OutputStyleNames. The array order must
            // therefore match the DoubleFormat numbering.
            writer.WriteString( OutputStyleNames[(int)_outputStyle] );
            writer.WriteEndElement();
        }

        /// <summary>
        /// Conver output style.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <returns>Value of type enum DoubleFormat.</returns>
		private static DoubleFormat ConvertOutputStyle( string value )
		{
            // -1 marks "no name matched". It cannot clash with a real index, because the loop only
            // assigns 0 or above.
            DoubleFormat format = (DoubleFormat)(-1);
            			
			for ( int i = 0; i < OutputStyleNames.Length; i++ )
			{
				if ( string.Compare( value, OutputStyleNames[i], StringComparison.Ordinal ) == 0 )
                {
					format = (DoubleFormat)i;
                }
			}

			// Index 0 is the empty name, which is taken to be None. An empty OutputStyle
			// element is therefore read back as Scientific.
			if ( format == DoubleFormat.None )
            {
                format = DoubleFormat.Scientific;
            }

			if ( format == (DoubleFormat)(-1) )
			{
				// The name "DateAndTime" is accepted only when no entry in the table matched, and
				// it maps to DateTime.
				if ( value == "DateAndTime" )
                {
                    format = DoubleFormat.DateTime;
                }
			}

			// Any other unmatched name throws. An unrecognised style in the XML is never silently
			// replaced.
			if ( format == (DoubleFormat)(-1) )
			{
				throw NewInvalidDisplayFormatException( "value", value );
			}

			return format;
		}

		/// <summary>
		/// Create a copy of this object.
		/// </summary>
		/// <returns>The copy.</returns>
		public virtual DisplaySettings Clone()
		{
			// The constructor clones _attributes, so the copy does not share preferences with this
			// object.
			return new DisplaySettings( _outputStyle, _precision, _attributes );
		}

		/// <summary>
		/// Is the specified precision a valid value.
		/// </summary>
		/// <param name="precision">The precision value to be tested.</param>
		/// <returns>True if the precision value is valid.</returns>
		public static bool IsValidPrecision( int precision )
		{
			return DoubleFormatter.IsValidPrecision( precision );
        }

        /// <summary>
        /// Is the specified display format valid.
        /// </summary>
        /// <param name="format">The display format to be tested.</param>
        /// <returns>true if the display format is valid.</returns>
        public static bool IsValidDisplayFormat( DoubleFormat format )
        {
            return DoubleFormatter.IsValidFormat( format );
        }

        #endregion methods

        #region private helpers
        
        private static ArgumentOutOfRangeException NewInvalidDisplayFormatException( string parameterName, DoubleFormat invalidParameter )
        {
            return new ArgumentOutOfRangeException( parameterName, invalidParameter, String.Format( VariablesResources.VariableFailure, "Invalid display format defined in the XML node." ) ); ;
        }

        private static ArgumentOutOfRangeException NewInvalidDisplayFormatException( string parameterName, string invalidParameter )
        {
            return new ArgumentOutOfRangeException( parameterName, invalidParameter, String.Format( VariablesResources.VariableFailure, "Invalid display format defined in the XML node." ) ); ;
		}
        #endregion private helpers

        #region fields

        /// <summary>
        /// The position of each name is its DoubleFormat value. Add new names only at the matching
        /// index, and never reorder them.
        /// </summary>
        [System.ComponentModel.Localizable( false )]
        private static readonly string[] OutputStyleNames = new string[]
		{
			String.Empty,
			"General",
			"Decimal",
			"Scientific",
			"ElapsedTime",
			"Custom",
			"SignificantFigures",
			"Angle",
			"DateTime"
		};

		private IVariablePreferences _attributes;

        #endregion fields

		#region ToString overrides

		/// <summary>
		/// String representation of object.
		/// </summary>
		/// <returns>string.</returns>
		public override string ToString()
		{
			return "OutputStyle=" + _outputStyle.ToString() + ",Precision=" + _precision.ToString( CultureInfo.CurrentCulture );
		}

		#endregion ToString overrides

        #region static
        /// <summary>
        /// This value is written with every object and checked again when the object is read back.
        /// </summary>
        private const Int32 SerializationVersion = 1;
        #endregion static

        #region IVersionable overrides

        /// <summary>
        /// The version of serialization of this object.
        /// </summary>
        public byte Version { get { return SerializationVersion; } }

        #endregion

        #region IWritable

        /// <summary>
        /// The identifier of this object type in the custom binary format.
        /// </summary>
        public short ObjectTypeId { get { return 10249; } }

        private void FastWriteContent( IWriter writer, EntityId entityId, object context )
        {
            // OutputStyle is written as its int value and mapped onto the legacy DoubleFormat enum
            // type for the legacy format.
            writer.WriteEnumField( entityId, LegacyFields.OutputStyle, typeof( DoubleFormat ), typeof( LegacyTriFileFormat.DoubleFormat ), (int)OutputStyle, TargetFormatFlags.EavAndLegacy );
            writer.WriteField( entityId, LegacyFields.Precision, Precision, TargetFormatFlags.EavAndLegacy );
            // A placeholder int is still written to the legacy stream so its layout stays the
            // same. FastReadContent reads it and discards it.
            writer.WriteLegacyFormatOnly( 0 ); // this is a deprecated field (display mode)

            bool hasAttributes = _attributes != null;
            // This flag must come before the attributes, because FastReadContent reads the bool
            // first to decide whether attributes follow.
            writer.WriteLegacyFormatOnly( hasAttributes );
            if ( hasAttributes )
            {
                Nullable<EntityId> vpEid = ( (IWritable)_attributes ).Write( writer, context );
                writer.WriteField( entityId, LegacyFields.Attributes, vpEid );
            }
        }

        private bool FastReadContent( System.IO.BinaryReader reader, IFastSerializationLog log, object o )
        {
            bool ok = true;
            // The fields must be read in the same order FastWriteContent wrote them. The setters
            // are bypassed here, so values are not validated.
            this._outputStyle = (DoubleFormat)reader.ReadInt32();
            this._precision = reader.ReadInt32();
            reader.ReadInt32(); // this is a deprecated field (display mode)

            bool hasAttributes = reader.ReadBoolean();
            if ( hasAttributes )
            {
                // The new preferences are attached before reading. If the read fails, this object
                // keeps partially read attributes and returns false.
                VariablePreferences vp = new VariablePreferences();
                _attributes = vp;
                if ( !vp.Read( reader, log, o ) )
                {
                    ok = false;
                }
            }
            else
            {
                _attributes = null;
            }

            return ok;
        }

        public bool Read( System.IO.BinaryReader reader, IFastSerializationLog log, object o )
        {
            // PreRead checks the type id and version header, and PostRead runs after the content
            // whether or not the content read succeeded.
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
            // The data is stored under type id 10249 with version 1. Changing either value breaks
            // existing files.
            return Functions.WriteObject( writer, context, entityIdToUse, ObjectTypeId, SerializationVersion, FastWriteContent );
        }

        #endregion
    }
}
