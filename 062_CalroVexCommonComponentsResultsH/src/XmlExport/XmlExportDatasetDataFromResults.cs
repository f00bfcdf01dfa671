using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using CalroVex.CommonComponents.ResultsHandler.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
	/// <summary>
	/// Class used to serialize a results file into DIN-codified upper level XML
	/// </summary>
	public class XmlExportDatasetDataFromResults : IXmlSerializable
	{
		private const int MaxValueBufferSize = 1000;

		/// <summary>
		/// Default constructor
		/// </summary>
		public XmlExportDatasetDataFromResults()
			: this( null, "DMA" )
		{
		}

		/// <summary>
		/// Overloaded constructor
		/// </summary>
		/// <param name="results">Results file to obtain values from for the data points</param>
		/// <param name="valueTypeName">String to use to identify different types of data values in the XML output</param>
		public XmlExportDatasetDataFromResults( IResultsFile results, string valueTypeName )
		{
			Results = results;
			Factors = new Dictionary<Guid, double>();
			// Gap is scaled by 1000 by default. For example, a stored 0.5 is written as 500. Use
			// RemoveFactor to undo this, or AddFactor with 1.
			AddFactor( VariableConstants.Gap, 1000.0 );
			ValueNames = new Dictionary<Guid, string>();
			ValueTypeName = valueTypeName;
		}

		/// <summary>
		/// The results file to use to export from
		/// </summary>
		public IResultsFile Results { get; set; }

		/// <summary>
		/// Maintains a list of zone numbers to export, each of which has a list of variables to export within that zone
		/// </summary>
		public Dictionary<int, List<Guid>> ZonesToExport { get; set; }

		/// <summary>
		/// Template to use when writing values get exported
		/// </summary>
		public string ValueTypeName { get; set; }

		/// <summary>
		/// Flag indicating that units should be included along with values exported.
		/// </summary>
		public bool IncludeUnitsWithValues { get; set; }

		/// <summary>
		/// Flag indicating that the document should write the datatype and segment number attributes.
		/// </summary>
		public bool IncludeAttributes { get; set; }

		/// <summary>
		/// Type of data written to file
		/// </summary>
		public TA_DatasetExperimentalDataDataType DataType { get; set; }

		/// <summary>
		/// Flag indicating that hidden values should be included in the XML
		/// </summary>
		public bool IncludeHiddenValues { get; set; }

		/// <summary>
		/// The number assigned to the segment attribute - this defaults to 1
		/// </summary>
		[DefaultValue( typeof( sbyte ), "1" )]
		public sbyte SegmentNumber { get; set; }

		/// <summary>
		/// Text representing the test specification for the measurement segment.
		/// </summary>
		/// <remarks>
		/// Null or empty values must not be provided.
		/// This value should be null for measurement segments.
		/// For verification or calibration segments, this attribute is used when the following condition is true:
		///    1. TestSpecification attributes are required by Q-Result for verification curves
		/// </remarks>
		public string TestSpecification { get; set; }

		/// <summary>
		/// Multiplier to use with a give value when writing the value into the XML
		/// </summary>
		private Dictionary<Guid, double> Factors { get; set; }

		/// <summary>
		/// Text string to use in the names of different values
		/// </summary>
		private Dictionary<Guid, string> ValueNames { get; set; }

		/// <summary>
		/// List of all the variables which we also want to dump out if they are present
		/// </summary>
		private List<Guid> VariablesToIncludeIfPresent { get; set; }

		/// <summary>
		/// Returns a localised string representing the DataType property.
		/// </summary>
		private string DataTypeString
		{
			get
			{
				TA_DatasetExperimentalDataDataType dataType = this.DataType;
				switch ( dataType )
				{
				case TA_DatasetExperimentalDataDataType.DynamicMechanicalAnalysis:
					return ExceptionResources.XmlExportDatasetDataFromResults_DataTypeString_Dynamic_Mechanical_Analysis;
				case TA_DatasetExperimentalDataDataType.RotationalViscosimetry:
					return ExceptionResources.XmlExportDatasetDataFromResults_DataTypeString_Rotational_Viscosimetry;
				case TA_DatasetExperimentalDataDataType.DifferentialScanningCalorimetry:
					return ExceptionResources.XmlExportDatasetDataFromResults_DataTypeString_Differential_Scanning_Calorimetry;
				case TA_DatasetExperimentalDataDataType.ThermalGravimetricAnalysis:
					return ExceptionResources.XmlExportDatasetDataFromResults_DataTypeString_Thermal_Gravimetric_Analysis;
				}
				// A DataType outside the four handled cases writes an empty DataType attribute.
				return string.Empty;
			}
		}

		private static IVariablesApp VariablesApp {
			get
			{
				// Resolved on every access from the main application. The check fails when the app
				// does not provide variables.
				IVariablesApp variablesApp = Utils.MainApp.App as IVariablesApp;
				CheckParameter.ForAsFailure( variablesApp, "variablesApp" );
				return variablesApp;
			}
		}

		private static IVariablesHandler VariablesHandler {
			get
			{
				IVariablesHandler variablesHandler = VariablesApp.VariablesHandler;
				CheckParameter.ForNull( variablesHandler, null );
				return variablesHandler;
			}
		}

		private static IVariablePreferences VariablePreferences {
			get
			{
				IVariablePreferences preferences = VariablesHandler.VariablePreferences;
				CheckParameter.ForNull( preferences, null );
				return preferences;
			}
		}

		/// <summary>
		/// Allows users to add factors to be applied to data before it is written out.
		/// No variable type check is conducted with these added. Only the gap has a factor applied
		/// by default
		/// </summary>
		/// <param name="variableId">Unique id of the variable this factor is for</param>
		/// <param name="factor">multiplier to be applied to the value for this variable.</param>
		public void AddFactor( Guid variableId, double factor )
		{
			// The indexer overwrites, so a later factor for the same variable replaces the earlier
			// one.
			Factors[variableId] = factor;
		}

		/// <summary>
		/// Allows users to remove an already added factor
		/// </summary>
		/// <param name="variableId">Unique id of the variable which should no longer have a factor applied</param>
		public void RemoveFactor( Guid variableId )
		{
			Factors.Remove( variableId );
		}

		/// <summary>
		/// Allows users to add factors to be applied to data before it is written out.
		/// This method just pulls together an alteast pre-prepared dictionary of factors.
		/// No variable type check is conducted with these added. The Gap has a factor applied
		/// by default
		/// </summary>
		/// <param name="factorsToAdd">Dictionary of factors to add. The key equals the guid of the variable, the Value equals
		/// the multiplication factor</param>
		public void AddFactors( Dictionary<Guid, double> factorsToAdd )
		{
			foreach ( Guid id in factorsToAdd.Keys )
			{
				// Entries in factorsToAdd replace existing factors for the same Id. Other existing
				// factors are kept.
				Factors[id] = factorsToAdd[id];
			}
		}

		/// <summary>
		/// Allows a string other than that contained in the variable to be written out when
		/// exporting values of this type
		/// </summary>
		/// <param name="variableId">Guid of the variable for this name</param>
		/// <param name="name">string override</param>
		public void AddValueName( Guid variableId, string name )
		{
			// The indexer overwrites, so a later name for the same variable replaces the earlier
			// one.
			ValueNames[variableId] = name;
		}

		/// <summary>
		/// Adds a group of names to override the variable name when writing out
		/// xml content to file
		/// </summary>
		/// <param name="namesToAdd"></param>
		public void AddValueNames( Dictionary<Guid, string> namesToAdd )
		{
			foreach ( Guid id in namesToAdd.Keys )
			{
				// Entries in namesToAdd replace existing names for the same Id. Other existing
				// names are kept.
				ValueNames[id] = namesToAdd[id];
			}
		}
		/// <summary>
		/// Write a suitable schema for this class
		/// </summary>
		/// <returns></returns>
		public XmlSchema GetSchema()
		{
			// Returning null follows the usual IXmlSerializable convention.
			return null;
		}

		/// <summary>
		/// Part of IXMLSerializable inteface. Do not call. Reading is not supported
		/// </summary>
		/// <param name="reader"></param>
		/// <exception cref="NotSupportedException"></exception>
		public void ReadXml( XmlReader reader )
		{
			// This class is export-only, and any attempt to deserialize throws.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Part of IXmlSerializable interface to implement serialization
		/// </summary>
		/// <param name="writer">The XML writer to serialize into</param>
		public void WriteXml( XmlWriter writer )
		{
			// Attributes go onto the element that is already open when WriteXml is called. They
			// must be written before any child element.
			if ( this.IncludeAttributes )
			{
				writer.WriteAttributeString( "DataType", this.DataTypeString);
				// Invariant culture keeps the segment number independent of the machine's locale.
				writer.WriteAttributeString( "SegmentNumber", this.SegmentNumber.ToString( System.Globalization.CultureInfo.InvariantCulture ) );

				// The TestSpecification attribute is omitted entirely when it is null or empty.
				if ( !string.IsNullOrEmpty( this.TestSpecification ) )
				{
					writer.WriteAttributeString( "TestSpecification", this.TestSpecification.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
				}
			}

			IVariablePreferences vPrefs = VariablePreferences;

			// ZonesToExport must be set before writing. Zones are written in the dictionary's key
			// enumeration order.
			foreach ( int zoneNumber in ZonesToExport.Keys )
			{
				// The zone's definition list and buffers are rebuilt fresh on each pass through
				// this loop.
				IResultsZone zone = Results[zoneNumber];
				List<Guid> variableIdsForZone = ZonesToExport[zoneNumber];
				// First get all variable and type information to use for the zone
				List<ValueDefinition> valueDefinitions = new List<ValueDefinition>();
				// Variables to include if present are added first, so they lead every point
				// element. Zone variables already added here are skipped by AddVariablesToList.
				if ( VariablesToIncludeIfPresent != null )
				{
					AddVariablesToList( VariablesToIncludeIfPresent, valueDefinitions, zone );
				}

				// Definitions are rebuilt for each zone because column indexes and which variables
				// exist can differ between zones.
				AddVariablesToList( variableIdsForZone, valueDefinitions, zone );
				// We need to pull values from the matrix in chunks of a much more managable size
				// We want to make the process of exporting alot quicker, but we don't want to stress our memory so use a bufffer...
				int bufferSize = zone.Matrix.PointCount > MaxValueBufferSize ? MaxValueBufferSize : zone.Matrix.PointCount;
				// Now for each value we have, prepare a buffer to referesh out of the matrix...
				List<double[]> valueBuffers = new List<double[]>();
				for ( int valueCounter = 0; valueCounter < valueDefinitions.Count; valueCounter++ )
				{
					// Keeps one buffer slot per definition so buffer indexes line up with
					// valueDefinitions. String and scalar entries are never refilled and keep this
					// empty array.
					valueBuffers.Add( new double[ 0 ] );
				}
				for ( int pointCounter = 0; pointCounter < zone.Matrix.PointCount; pointCounter += bufferSize ) //How many point we need to go through for this zone
				{
					// We've finally got enough information to ask the matrix for a much smaller chunk to load into ram
					int pointsToExtract;
					// The last chunk is shorter when the point count is not a multiple of the
					// buffer size. In the 2500 example the third pass starts at 2000 and extracts
					// 500.
					if ( pointCounter + bufferSize > zone.Matrix.PointCount )
					{
						pointsToExtract = zone.Matrix.PointCount - pointCounter;
					}
					else
					{
						pointsToExtract = bufferSize;
					}
					for ( int valueCounter = 0; valueCounter < valueDefinitions.Count; valueCounter++ )
					{//Extract each value from the matrix in batches
						if ( !valueDefinitions[valueCounter].IsString && !valueDefinitions[valueCounter].IsScalar)
						{
							// Numeric columns are read by column index for the current chunk only.
							// The factor below is applied in place to this chunk's buffer, never
							// to the matrix.
							valueBuffers[valueCounter] = zone.Matrix.GetDoubles( valueDefinitions[valueCounter].ColumnIndex, pointCounter, pointsToExtract, true );
							// Now we need to apply any factors to these values
							if ( valueDefinitions[valueCounter].HasFactor )
							{
								double factor = valueDefinitions[valueCounter].Factor;
								// Only pointsToExtract entries are scaled, which covers the
								// shorter final chunk.
								for ( int pointToApplyToCounter = 0; pointToApplyToCounter < pointsToExtract; pointToApplyToCounter++ )
								{
									valueBuffers[valueCounter][pointToApplyToCounter] *= factor;
								}
							}
						}
					}
					// Now that we have extracted a chunk, we need to iterate through each
					// point in the chunk and figure out how to organise its values and whether to output it
					for ( int bufferPointCounter = 0; bufferPointCounter < pointsToExtract; bufferPointCounter++ )
					{
						// Now we iterate through each value to see if we
						// can find a hidden value. If we can't then we want to insert
						// the point...
						bool[] columnFoundToBeHidden = new bool[valueDefinitions.Count];
						// A point counts as having data if any numeric value is visible, any
						// string column exists, or any scalar is set. A point whose numeric values
						// are all hidden is skipped unless IncludeHiddenValues is set.
						bool dataWithinPoint = false;
						for ( int valueCounter = 0; valueCounter < valueDefinitions.Count; valueCounter++ )
						{
							if (valueDefinitions[valueCounter].IsScalar)
							{
								if (valueDefinitions[valueCounter].ScalarValueSet)
								{
									dataWithinPoint = true;
								}
							}
							else
							{
								if ( !valueDefinitions[valueCounter].IsString )
								{// For non string values, we want to see if the value is set as hidden... if it is then don't spit it out
									// The hidden flag is read by variable Id at the absolute point
									// index, which is the chunk start plus the offset in the
									// chunk.
									if ( !zone.Matrix.GetValueFlag( valueDefinitions[valueCounter].Variable.Id, pointCounter + bufferPointCounter, ResultsValueStoredFlags.Hidden ) )
									{
										dataWithinPoint = true;
									}
									else
									{
										columnFoundToBeHidden[valueCounter] = true;
									}
								}
								else
								{//With string values we don't want to do the same, as its not an mcd feature to hide strings
									dataWithinPoint = true;
								}
							}
						}// End iteration through each value to see if its hidden
						// With IncludeHiddenValues, every point is written, including points whose
						// numeric values are all hidden.
						if ( dataWithinPoint || this.IncludeHiddenValues )
						{//Write entire point out here. We know there was something not hidden within this point
							writer.WriteStartElement( this.ValueTypeName );
							for ( int valueCounter = 0; valueCounter < valueDefinitions.Count; valueCounter++ )
							{
								if ( valueDefinitions[valueCounter].IsScalar )
								{
									if ( valueDefinitions[valueCounter].ScalarValueSet )
									{
										writer.WriteStartElement( valueDefinitions[valueCounter].Name );
										if ( this.IncludeUnitsWithValues )
										{
											writer.WriteAttributeString( "unit", valueDefinitions[valueCounter].Units );
										}
										// Scalar values are formatted once when the definition is
										// built, so every exported point repeats the same text.
										writer.WriteString( valueDefinitions[valueCounter].ScalarValue );
										writer.WriteEndElement(); // End the variable name element
									}
								}
								else
								{
									if ( !valueDefinitions[valueCounter].IsString )
									{ //If the value is not a string, we need to export it slightly differently...
										writer.WriteStartElement( valueDefinitions[valueCounter].Name );
										string valueToExport;
										if ( !columnFoundToBeHidden[valueCounter] )
										{
											// If we want to include units with the values...
											// Export the value + units as one
											if ( this.IncludeUnitsWithValues )
											{
												// With units, the variable does its own formatting
												// with the current preferences, and the unit goes in
												// an attribute. The attribute must come before
												// WriteString because attributes are only allowed
												// while the start tag is open.
												valueToExport = valueDefinitions[valueCounter].Variable.Format( valueBuffers[valueCounter][bufferPointCounter], vPrefs, null, false, 0, true );
												writer.WriteAttributeString( "unit", valueDefinitions[valueCounter].Units );
											}
											else
											{
												//If we don't want to export with units
												valueToExport = valueBuffers[valueCounter][bufferPointCounter].ToString( "G6", System.Globalization.CultureInfo.InvariantCulture );
											}
										}
										else
										{// For hidden values, as there is no data there, we just put in an empty field
										 // There is no need for a unit attribute because this is only used with numbers
											valueToExport = string.Empty;
										}
										writer.WriteString( valueToExport );
										writer.WriteEndElement();
									}
									else
									{ //If the value is a string we can just add it without units...
										// String values are not buffered. They are fetched one
										// point at a time by Id.
										writer.WriteElementString( valueDefinitions[valueCounter].Name, zone.Matrix.GetString( valueDefinitions[valueCounter].Id, pointCounter + bufferPointCounter ) );
									}
								}
							}
							// Close the element which encloses one point..
							writer.WriteEndElement();
						}//End writing entire point (row)
					}
				}
			}
		}

		/// <summary>
		/// Method providing the facility to add one or more variables into the supplied list of value definitions.
		/// This method also is able to just skip values which do not exist in the matrix
		/// </summary>
		void AddVariablesToList( IEnumerable<Guid> variableIds, List<ValueDefinition> definitions, IResultsZone zone )
		{
			foreach ( Guid id in variableIds ) // For each variable in the first instance
			{
				bool variableAlreadyExists = false;
				// This is a linear duplicate check. A variable Id appears at most once per zone,
				// and its first position wins.
				for ( int i = 0; i < definitions.Count; i++ )
				{
					if ( definitions[i].Id == id )
					{
						variableAlreadyExists = true;
						break;
					}
				}

				// Do not continue processing if this variable already exists in the definitions list
				// This scenario happens when we have already added the other variables which are
				// output at the top of each folding point. Generally the gap or normal force
				if ( !variableAlreadyExists )
				{
					bool variableRepresented = false;
					ValueDefinition definition = new ValueDefinition();
					// Matrix columns take priority. The scalar pool is only consulted for Ids that
					// have no column in the matrix.
					if ( zone.Matrix.ContainsVariable( id ) )
					{ // If the variable is in the matrix
						definition.IsScalar = false;
						definition.Variable = VariablesManager.Instance.FindVariable( id );
						definition.ColumnIndex = zone.Matrix.GetVariableIndex( id );
						definition.IsString = ( !zone.Matrix.IsColumnNumeric( id ) );
						variableRepresented = true;
					}
					else
					{
						if ( zone.ScalarPool != null )
						{
							if ( zone.ScalarPool.ContainsScalar( id ) )
							{
								// The scalar is formatted with 6 significant digits in invariant
								// culture. Setting ScalarValue also marks ScalarValueSet.
								definition.ScalarValue = zone.ScalarPool[id].GetDouble().ToString("G6", System.Globalization.CultureInfo.InvariantCulture);
								ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(id);
								if (scalarDefinition != null)
								{
									definition.Variable = VariablesManager.Instance.FindVariable(scalarDefinition.VariableId);
									definition.IsScalar = true;
									variableRepresented = true;
								}
							}
						}
					}
					if ( variableRepresented )
					{ // If a variable definition was created above
						// An override added through AddValueName wins. Otherwise the variable's
						// TypeId becomes the element name.
						definition.Name = ( ValueNames.ContainsKey( id ) ? ValueNames[id] : ( definition.Variable != null ? definition.Variable.TypeId : null ) );
						if ( Factors.ContainsKey( definition.Id ) )
						{
							definition.Factor = Factors[definition.Id];
						}

						// We test the variable type to see if its empty so that this valuedefinition sill is added to the list
						// We want to export all variables from the list, as other values need to follow...
						// This is because the user may have muddled the order of their desired exported values
						if ( definition.Variable != null && !string.IsNullOrEmpty( definition.Variable.TypeId ) )
						{
							definitions.Add( definition );
						}
					}
				}
			}
		}

		/// <summary>
		/// Describes one exported value per zone: where it comes from (a matrix column or a
		/// scalar), its element name, its factor and its units.
		/// </summary>
		private class ValueDefinition
		{
			Variable _variable;
			Guid _id;
			double _factor;
			string _scalarValue;

			public ValueDefinition()
			{
				Name = string.Empty;
				// A factor of 1 means no scaling, so HasFactor is false until a different factor
				// is set. ColumnIndex -1 marks "no matrix column".
				_factor = 1;
				ColumnIndex = -1;
				_scalarValue = string.Empty;
			}

			public Variable Variable
			{
				get
				{
					return _variable;
				}
				set
				{
					// Setting the variable also fixes Id and Units. The units are captured once,
					// using the preferences current at that moment.
					_variable = value;
					if ( _variable != null )
					{
						_id = _variable.Id;
						_units = _variable.GetCurrentUnits( XmlExportDatasetDataFromResults.VariablePreferences, null );
						if ( string.IsNullOrEmpty( _units ) )
						{
							// Uses "-" when the variable has no units, so the unit attribute is
							// never empty.
							_units = "-";
						}
					}
				}
			}

			public Guid Id
			{
				get { return _id; }
			}

			public bool IsScalar
			{ get; set; }

			public string Name
			{
				get;
				set;
			}

			public double Factor
			{
				get
				{
					return _factor;
				}
				set
				{
					_factor = value;
				}
			}

			public bool HasFactor
			{
				get
				{
					// Compares through DoubleRange rather than with ==, so a factor that is
					// effectively 1 skips the multiply loop.
					return !DoubleRange.AreValuesEqual( _factor, 1 );
				}
			}

			public int ColumnIndex
			{
				get;
				set;
			}

			public bool IsString
			{
				get;
				set;
			}

			public string ScalarValue
			{
				get
				{
					return _scalarValue;
				}
				set
				{
					// Any assignment, even an empty string, marks the scalar as set, and it is
					// then written for every point.
					_scalarValue = value;
					ScalarValueSet = true;
				}
			}
			public bool ScalarValueSet
			{
				get; private set;
			}

			string _units;
			public string Units { get { return _units; } }
		}

		/// <summary>
		/// Dictionary containing variables and their IUPAC details
		/// </summary>
		[Localizable( false )]
		public static Dictionary<Guid, string> IUPACValueNames = new Dictionary<Guid, string>()
			{
				{ VariableConstants.ExperimentTimeSeconds, "Time" },
				{ VariableConstants.ZoneTimeSeconds, "SegmentTime" },
				{ VariableConstants.Temperature, "Temperature" },
				{ VariableConstants.Frequency, "Frequency" },
				{ VariableConstants.AngularFrequency, "Frequency" },
				{ VariableConstants.GPrime, "StorageModulus" },
				{ VariableConstants.GDoublePrime, "LossModulus" },
				{ VariableConstants.Viscosity, "Viscosity" },
				{ VariableConstants.TanDelta, "LossFactor" },
				{ VariableConstants.Delta, "PhaseAngle" },
				{ VariableConstants.OscillatoryStress, "StressAmpl" },
				{ VariableConstants.OscillatoryStrain, "StrainAmpl" },
				{ VariableConstants.OscillatoryDisplacement, "AngDisplAmpl" },
				{ VariableConstants.OscillatoryTorque, "TorqueAmpl" },
				{ VariableConstants.EtaStar, "ComplexViscosity" },
				{ VariableConstants.EtaPrime, "ReComplexViscosity" },
				{ VariableConstants.EtaDoublePrime, "ImComplexViscosity" },
				{ VariableConstants.GStar, "ComplexModulus" },
				{ VariableConstants.JStar, "ComplexCompliance" },
				{ VariableConstants.JPrime, "StorageCompliance" },
				{ VariableConstants.JDoublePrime, "LossCompliance" },
				{ VariableConstants.Gap, "Gap" },
				{ VariableConstants.NormalForce, "NormalForce" },
				{ VariableConstants.Strain, "ShearStrain" },
				{ VariableConstants.ShearStress, "ShearStress" },
				{ VariableConstants.ShearRate, "ShearRate" },
				{ VariableConstants.Torque, "Torque" },
				{ VariableConstants.Velocity, "RotationalVelocity" },
				{ VariableConstants.Compliance, "Compliance" },
				{ VariableConstants.Modulus, "Modulus" },
				{ VariableConstants.NormalStressCoefficient, "FirstNormalstressCoefficient" }
			};

		/// <summary>
		/// List used to govern the export of a zone/dataset which is considered to be a typical DMA segment
		/// </summary>
		public static List<VariableExportDefinition> IUPACDMAValues = new List<VariableExportDefinition>()
			{
				new VariableExportDefinition(VariableConstants.ExperimentTimeSeconds, true),
				new VariableExportDefinition(VariableConstants.ZoneTimeSeconds, false), //This comes after the experiment time
				new VariableExportDefinition(VariableConstants.Temperature, true),
				new VariableExportDefinition(VariableConstants.Frequency, true),
				new VariableExportDefinition(VariableConstants.GPrime, true),
				new VariableExportDefinition(VariableConstants.GDoublePrime, true),
				new VariableExportDefinition(VariableConstants.OscillatoryStress, true),
				new VariableExportDefinition(VariableConstants.OscillatoryStrain, true),
				new VariableExportDefinition(VariableConstants.TanDelta, false),
				new VariableExportDefinition(VariableConstants.Delta, false),
				new VariableExportDefinition(VariableConstants.OscillatoryDisplacement, false),
				new VariableExportDefinition(VariableConstants.OscillatoryTorque, false),
				new VariableExportDefinition(VariableConstants.EtaStar, false),
				new VariableExportDefinition(VariableConstants.EtaPrime, false),
				new VariableExportDefinition(VariableConstants.EtaDoublePrime, false),
				new VariableExportDefinition(VariableConstants.GStar, false),
				new VariableExportDefinition(VariableConstants.Delta, false),
				new VariableExportDefinition(VariableConstants.JStar, false),
				new VariableExportDefinition(VariableConstants.JPrime, false),
				new VariableExportDefinition(VariableConstants.JDoublePrime, false),
				new VariableExportDefinition(VariableConstants.Gap, false),
				new VariableExportDefinition(VariableConstants.NormalForce, false)
			};

		/// <summary>
		/// List used to govern the export of a zone/dataset which is considered to be a typical Rotational Visc segment
		/// </summary>
		public static List<VariableExportDefinition> IUPACRVMValues = new List<VariableExportDefinition>()
			{
				new VariableExportDefinition( VariableConstants.ExperimentTimeSeconds, true ),
				new VariableExportDefinition( VariableConstants.ZoneTimeSeconds, false ),
				new VariableExportDefinition( VariableConstants.Temperature, true ),
				new VariableExportDefinition( VariableConstants.Strain, true ),
				new VariableExportDefinition( VariableConstants.ShearRate, true ),
				new VariableExportDefinition( VariableConstants.ShearStress, true ),
				new VariableExportDefinition( VariableConstants.Viscosity, false ),
				new VariableExportDefinition( VariableConstants.Velocity, false ),
				new VariableExportDefinition( VariableConstants.Torque, false ),
				new VariableExportDefinition( VariableConstants.NormalForce, false ),
				new VariableExportDefinition( VariableConstants.Compliance, false ),
				new VariableExportDefinition( VariableConstants.Modulus, false ),
				new VariableExportDefinition( VariableConstants.NormalStressCoefficient, false )
			};

		/// <summary>
		/// List used to govern the export of a zone/dataset which is considered to be a typical DSC segment
		/// </summary>
		public static List<VariableExportDefinition> IUPACDSCValues = new List<VariableExportDefinition>()
			{
				new VariableExportDefinition( VariableConstants.ExperimentTimeSeconds, true ),
				new VariableExportDefinition( VariableConstants.Temperature, true ),
				new VariableExportDefinition( VariableConstants.HeatFlow, true )
			};

		/// <summary>
		/// List used to govern the export of a zone/dataset which is considered to be a typical TGA segment
		/// </summary>
		public static List<VariableExportDefinition> IUPACSDTValues = new List<VariableExportDefinition>()
			{
				new VariableExportDefinition( VariableConstants.ExperimentTimeSeconds, true ),
				new VariableExportDefinition( VariableConstants.Temperature, true ),
				new VariableExportDefinition( VariableConstants.HeatFlow, true )
			};

	}
}
