/*
 * Models an AresG2 extensional fixture whose variant (EVF, SER2 or DMA) is stored as a numeric
 * dimension and read back through FixtureType. Changing that dimension resets the geometry Type to
 * EVF or SER2. IsEVF and IsSER2 read the dimension directly and steer CalculateFactors and
 * UpdateFromInstrument. FromArray and ToArray exchange millimetre values with the instrument array
 * by fixed slot. Read and Write wrap the base serialization with this class's type id and version.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Utils;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.RheologyGeneral;


namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
	/// <summary>
	/// Represents an extensional fixture geometry for instruments of type AresG2 
	/// </summary>
	public class AresG2ExtensionalFixture : ExtensionalFixture, ITartGeometry
	{


		#region static
		/// <summary>
		/// FixtureType stores the numeric values of this enum (0, 1 and 2) in FixtureTypeDimension.
		/// </summary>
		public enum ExtensionalFixtureType {EVF, SER2, DMA};


		/// <summary>
		/// Slots in the instrument float array. ToArray writes all five, so the array needs at
		/// least five elements, while FromArray reads only thickness, width and direction.
		/// </summary>
		private const int thicknessID = 0;
		private const int widthID = 1;
		private const int drumDiaID = 2;
		private const int drumSepID = 3;
		private const int directionID = 4;

		/// <summary>
		/// The fixture type lives in the dimension bucket as a double; FixtureType converts it
		/// through int to the enum.
		/// </summary>
		public static GeometryParameterDefinition FixtureTypeDimension =
			new GeometryParameterDefinition(TartScalarIds.AresG2ExtensionalFixtureType,
			0.0, 1.0, 0.0);
		
		public static GeometryParameterDefinition DirectionFactorDimension =
			new GeometryParameterDefinition(TartScalarIds.AresG2ExtensionalDirectionFactor,
			-1.0, 1.0, 0.0);
		
		/// <summary>
		/// DirectionFactorDimension is not in this list, so AddLimits and GetDimensionDefinitions
		/// leave it out.
		/// </summary>
		private static readonly GeometryParameterDefinition[] dims = new GeometryParameterDefinition[]
	        {
		        WidthDimension,
		        ThicknessDimension,
				FixtureTypeDimension
	        };

		#endregion //static

        #region Constants
		#region Dimensions


		/// <summary>
		/// Defaults are in metres: a thickness of 0.1 mm and a width of 5 mm.
		/// </summary>
		private const double DefaultThickness = 0.0001;
		private const double DefaultWidth = 0.005;

		#endregion //Dimensions
		#endregion //Constants

		#region ExtensionalFixture overrides
		/// <summary>
		/// Both EVF and SER2 has the same drum diameter.
		/// </summary>
		public override double DrumDiameter
		{
			get
			{
				// Drum diameter is fixed at 0.0103 m whatever the fixture type; ToArray sends it
				// as 10.3.
				lock(key)
					return 0.0103;
			}
		}

		#region Hiding DrumDiameter from the user

		public override bool IsValueEditable(Guid guid)
		{
			// Defers to the base result unchanged.
			bool isEditable = base.IsValueEditable(guid);
			return isEditable; 
		}

		public override bool IsValueEditableAfterRun(Guid guid)
		{
            // After a run only width and thickness stay editable; every other scalar, the fixture
            // type included, is reported not editable.
            return (WidthDimension.ScalarId == guid ||
                    ThicknessDimension.ScalarId == guid);
		}



		public ExtensionalFixtureType FixtureType
		{
			get
			{
				// The int cast truncates, so 1.0 gives SER2 and 0.9 gives EVF.
				return (ExtensionalFixtureType)(int)(GetDimension(FixtureTypeDimension.ScalarId));
			}
			set
			{
				SetDimension(FixtureTypeDimension.ScalarId, (double)(int)value);
			}
		}

		public double DirectionFactor
		{
			get
			{
				return (GetDimension(DirectionFactorDimension.ScalarId));
			}
			set
			{
				SetDimension(DirectionFactorDimension.ScalarId, value);
			}
		}

		 
		protected override void OnDimensionChanged(MultipleEventArgs e)
		{ 
            // Changes are handled inside a transaction on this geometry, which is disposed in
            // finally even if handling throws.
            Transaction transaction = Transaction.On(this);
            try
            {
                foreach (SingleEventArgs singleArgs in e)
                {
                    ScalarChangedInBucketEventArgs changedArgs =
                        singleArgs as ScalarChangedInBucketEventArgs;
                    if(changedArgs != null)
                    {
                        // Only a change of the fixture type dimension resets Type. Zero maps to
                        // EVF, and any other value, including the DMA value 2, maps to SER2. Type
                        // is set before the base handler runs, so the base handler sees the new
                        // Type.
                        if (changedArgs.Id == FixtureTypeDimension.ScalarId)
                        {
                            if(RheologyGeometry.ValueZero(GetDimension(
                                FixtureTypeDimension.ScalarId)))
                            {
                                Type = GeometryType.EVF;
                            }
                            else
                            {
                                Type = GeometryType.SER2;
                            }
                        }
                    }
                }

                base.OnDimensionChanged(e);
            }
            finally
            {
                transaction.Dispose();
            }
		}



		#endregion //Hiding DrumDiameter from the user


		public bool IsEVF 
		{
			get
			{
				// When FixtureType is DMA, both IsEVF and IsSER2 are false.
				return FixtureType == ExtensionalFixtureType.EVF;
			}
		}

		public bool IsSER2 
		{
			get
			{
				return FixtureType == ExtensionalFixtureType.SER2;
			}
		}
	
		#region GeometryDefinition Overrides

		public override string XAMLFileNameExperiment
		{
			get
			{
				lock(key)
					return "AresG2Geometry-ExtensionalFixture";
			}
		}

		public override string XAMLFileNameGeometry
		{
			get
			{
				lock(key)
					return "AresG2Geometry-ExtensionalFixture";
			}
		}


		#endregion

		#endregion

		#region ITartGeometry

		/// <summary>
		/// Sets the instrument type needed to specify additional parameters
		/// in the XAML files.
		/// </summary>
		/// <param name="instrType">The instrument type currently running on</param>
		public void SetInstrument(InstrumentType instrType)
		{
			InstrumentType = instrType;
		}

		#region Read/Wrtie to instrument geometry

		public void FromArray(float[] fg)
		{
			lock(key)
			{
				// Millimetres become metres, for example 5.0 in slot 1 gives a width of 0.005.
				// Drum diameter and separation slots are not read back.
				Thickness = fg[thicknessID] * 0.001;
				Width = fg[widthID] * 0.001;
				DirectionFactor = fg[directionID];
			}
		}

		public void ToArray(float[] fg)
		{
			lock(key)
			{
				fg[thicknessID] = (float)(Thickness * 1000);
				fg[widthID] = (float)(Width * 1000);
				fg[drumDiaID] = (float)(DrumDiameter * 1000);
				// Drum separation is always sent as 12.7 and is not held by this object.
				fg[drumSepID] = 12.7f;
				fg[directionID] = (float)DirectionFactor;

			}
		}

		public GapStartModeDef GapStartMode { get; set; }

        public virtual bool UpdateFromInstrument(ITartInstrument instr)
         {
		     // EVF always uses -1.0. Other fixtures take the sign from the AresG2 temperature
		     // control's IsFCOInverted flag: -1.0 when inverted and 1.0 otherwise. The method
		     // always returns true.
		     if (IsEVF)
                 DirectionFactor = -1.0;
             else
             {
                 AresG2TemperatureControl tempControl =
                     instr.TempControl as AresG2TemperatureControl;
                 DirectionFactor = tempControl.IsFCOInverted ? -1.0 : 1.0;
             }
             return true;
         }

		#endregion Read/Wrtie to instrument geometry

		#endregion ITartGeometry

        #region Constructors

        /// <summary>
        /// Constructs an AresG2ExtensionalFixture object.
        /// </summary>
        /// <param name="extType">Extensional fixture type. There are two supported types</param>
        public AresG2ExtensionalFixture(ExtensionalFixtureType extType)
        {
            InstrumentType = InstrumentType.AresG2;
            // Limits for dims are registered before SetDefaults writes the initial values.
            AddLimits(dims);
            SetDefaults(extType);
        }

        public static IGeometry Create(GeometryType type)
        {
            // Only SER2 selects the SER2 fixture; any other type, DMA included, yields EVF.
            ExtensionalFixtureType fixtureType = type == GeometryType.SER2 ?
                                                 ExtensionalFixtureType.SER2 :
                                                 ExtensionalFixtureType.EVF;
            return new AresG2ExtensionalFixture(fixtureType);
        }

        #endregion Constructors

		protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
		{ 
            ScalarBucket scalarBucket = base.CalculateFactors(dimensions);
            // Dielectric constant is set to NaN. For SER2 the base stress constant is halved, so
            // 2000 becomes 1000, while EVF and DMA keep the base value.
            scalarBucket[RheologyScalarIds.DielectricConstant].SetValue(Double.NaN);
            if (IsSER2)
            {
                scalarBucket[RheologyScalarIds.StressConstant].SetValue(
                scalarBucket[RheologyScalarIds.StressConstant].GetDouble() / 2.0);
            }
            return scalarBucket;
		}

		private void SetDefaults(ExtensionalFixtureType extType)
		{
            Thickness = DefaultThickness;
            Width = DefaultWidth;
            // FixtureType is written through SetDimension like the other dimensions, followed by
            // the shared AresG2 defaults and the visibility flags.
            FixtureType = extType;
            GeometryAresG2Helper.SetTartDefaults(this);
            SetShowDefaults();
		}

        private void SetShowDefaults()
        {
            // Drum diameter and thermal compensation fields are hidden. UpdateShowDefaults
            // reapplies these flags after the base defaults.
            ShowDrumDiameter = false;
            ShowGeometryThermalCompMode = false;
            ShowGapTemperatureCompensation = false;
        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        protected override IGeometryPage GetDimensionsPage()
        {
            return new AresG2ExtensionalFixtureDimensionsPage();
        }

        protected override IGeometryPage GetConstantsPage()
        {
			return new AresG2ConstantsPage();
        }
 
		#region ICloneable Members

		public override object Clone()
		{
			lock(key)
			{
				// The clone is built with the same fixture type, and CopyFrom then overwrites the
				// remaining values.
				AresG2ExtensionalFixture newOne =
					new AresG2ExtensionalFixture(FixtureType);
				newOne.CopyFrom(this);
				return newOne;
			}
		}

		#endregion

		public override void CopyFrom(object o)
		{
			lock(key)
			{
				// CheckParameter rejects null and objects of another type before the base copy
				// runs.
				CheckParameter.ForNull(o, null);
				AresG2ExtensionalFixture newOne =
					o as AresG2ExtensionalFixture;
				CheckParameter.ForAsFailure(newOne, null);

				base.CopyFrom(newOne);
			}
		}
		/// <summary>
		/// The type id and version identify this class's record in the stream, and Read and Write
		/// use the same pair.
		/// </summary>
		private short ObjectTypeId 
		{
			get
			{
				return 11033;
			}
		}

		private byte Version
		{
			get
			{
				return 1;
			}
		}


		/// <summary>
		/// Gets definitions of all possible dimensions.
		/// </summary>
		public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
		{
			lock(key)
				return new ReadOnlyCollection<GeometryParameterDefinition>(dims);
		}
		#region Serialization

		public override bool Read(BinaryReader reader, IFastSerializationLog log, Object o)
		{
			lock(key)
			{
				FastSerializationReadHelper2 helper =
					new FastSerializationReadHelper2(ObjectTypeId, Version, 
						reader, log, this);

                byte thisVersion;
                int thisByteCount;

				// The header is checked first against ObjectTypeId and Version. Content is read
				// only when PreRead succeeds, and PostRead then closes the record.
				bool ok = helper.PreRead(out thisVersion, out thisByteCount);
				if(ok)
				{
                    ok = FastReadContent(reader, log, thisVersion, thisByteCount, o);
					helper.PostRead();
				}
                return ok;
			}
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			lock (key)
			{
				return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
			}
		}

		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, Object o)
		{
			// No values beyond the base ones are stored, so reading content is just the base read.
			return base.Read(reader,log, o);
		}


		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			base.Write(writer, context, entityId);
		}

		#endregion Serialization

		/// <summary>
		/// Gets a list of scalars that must not print
		/// </summary>
		public override List<Guid> ScalarsMustNotPrint
		{
			get
			{
				// The base list is extended with the AresG2 helper's entries for the current Type.
				List<Guid> retValue = base.ScalarsMustNotPrint;
				retValue.AddRange(
					new AresG2GeometryPrintHelper().GetScalarsMustNotPrint(this,
                                                                           Type)); return retValue;
			}
		}


		/// <summary>
		/// Gets a list of scalars that need their names replaced before printing
		/// </summary>
		public override List<ScalarNameReplacement> ScalarNameReplacements
		{
			get
			{
				List<ScalarNameReplacement> retValue = base.ScalarNameReplacements;
				retValue.AddRange(new AresG2GeometryPrintHelper().ScalarNameReplacements); return retValue;
			}
		}

		/// <summary>
		/// Returns a parameter definitions of interest
		/// </summary>
		protected override List<GeometryDimensionInformation> DimensionScalars
		{
			get
			{
				// The fixture type export entry is listed first, as a string, ahead of the base
				// entries.
				List<GeometryDimensionInformation> retValue = 
					new List<GeometryDimensionInformation>()
					{
						GeometryDimensionInformation.CreateString(TartScalarIds.AresG2ExtensionalFixtureType, Common.DataExportSchema.Geometry.ExtensionalFixtureType)
					};
				retValue.AddRange(base.DimensionScalars);
				return retValue;

			}
 
		}
 
	}
}
