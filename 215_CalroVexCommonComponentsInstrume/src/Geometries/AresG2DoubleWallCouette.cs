/*
 * Models an AresG2 double-wall concentric cylinder geometry on top of DoubleConcentricCylinders.
 * The dims list feeds the limits, the default bucket and the published dimension definitions.
 * FromArray and ToArray convert between stored metre values and the instrument's millimetre float
 * array by fixed slot indices. CalculateFactors adds a mean gap to the base factors, and
 * ValidateDimensions enforces the nesting order of the four diameters. Read fills in dimensions
 * that stored data may lack, and public members lock on the inherited key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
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
	/// Represents a DWC geometry for instruments of type AresG2
	/// </summary>
	public class AresG2DoubleWallCouette : DoubleConcentricCylinders, ITartGeometry
	{
		#region static

		/// <summary>
		/// GetDimensionDefinitions publishes the definitions in this order. The same array goes to
		/// AddLimits and CreateDefaultDimensions, so a dimension left out here gets no limits and
		/// no default entry.
		/// </summary>
		private static readonly GeometryParameterDefinition[] dims =new GeometryParameterDefinition[] 
	                    {
		                    InsideCupDiameterDimension,
		                    InsideBobDiameterDimension,
		                    OutsideBobDiameterDimension,
		                    OutsideCupDiameterDimension,
		                    BobLengthDimension,
		                    InnerCylinderHeightDimension,
		                    GapDimension
	                    };


		/// <summary>
		/// Slot indices into the instrument float array used by FromArray and ToArray. Slots 0 to 5
		/// are read and written, so the array must hold at least six elements. The slot order (bob
		/// length at 2, outer bob at 3) differs from the order of dims.
		/// </summary>
		protected const int innerCupDiaID = 0;
		protected const int innerBobDia = 1;
		protected const int bobLengthID = 2;
		protected const int outerBobDia = 3;
		protected const int outerCupDiaID = 4;
		protected const int stressConstID = 5;
        protected const int ospOpGapID = 6;
        protected const int axialstressConstId = 7;

		#endregion //static

        #region Constants


		#region Dimensions
		/// <summary>
		/// Defaults are in metres, and each wall leaves a 1 mm radial gap, for example (0.040 -
		/// 0.038) / 2 = 0.001. They satisfy the diameter order that ValidateDimensions checks.
		/// </summary>
		private const double DefaultOutsideCupDiameter = 0.044;
		private const double DefaultOutsideBobDiameter = 0.042;
		private const double DefaultInsideBobDiameter = 0.040;
		private const double DefaultInsideCupDiameter = 0.038;
        private const double DefaultInnerCylinderHeight = 0.055;
		private const double DefaultGap = 0.002;

		#endregion //Dimensions

        #endregion //Constants

		#region ITartGeometry

		public override bool FluidInertiaCorrectionRequired
		{
			get
			{
				// Always reports true for this geometry.
				lock(key)
                    return true;
			}
		}

		#region Material

		public override int Material
		{
			// Material is fixed at 0 and cannot be assigned; any set raises NotSupportedException.
			get { return 0; }
			set { throw new NotSupportedException();}
		}



		public override GeometryParameterDefinition MaterialDefinition
		{
			get
			{
				// There is no material parameter, so the default GeometryParameterDefinition value
				// is returned.
				return default(GeometryParameterDefinition);
			}
		}
		 
		
		#endregion //Material

		/// <summary>
		/// Sets the instrument type needed to specify additional parameters
		/// in the XAML files.
		/// </summary>
		/// <param name="instrType">The instrument type currently running on</param>
		public void SetInstrument(InstrumentType instrType)
		{
			InstrumentType = instrType;
		}

        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            // Every value is reported as not editable in user-mode experiments, whatever the guid.
            return false;
        }

		#region Read/Wrtie to instrument geometry

		public virtual void FromArray(float[] fg)
		{
			lock(key)
			{
				// Instrument values in millimetres become metres, for example 38.0 in slot 0 gives
				// an inside cup diameter of 0.038.
				InsideCupDiameter = fg[innerCupDiaID] * 0.001;
				InsideBobDiameter = fg[innerBobDia] * 0.001;
				BobLength = fg[bobLengthID] * 0.001;
				OutsideCupDiameter = fg[outerCupDiaID] * 0.001;
				OutsideBobDiameter = fg[outerBobDia] * 0.001;

				double temp = fg[stressConstID];
				// A zero stress constant factor from the instrument is replaced with 1.0, so an
				// unset slot yields 1.0 rather than 0.
				StressConstantFactor = temp == 0 ? 1.0 : temp;
			}
		}

		public virtual void ToArray(float[] fg)
		{
			lock(key)
			{
				// This is the inverse of FromArray: 0.038 m is sent as 38.0. The float cast keeps
				// only about seven significant digits.
				fg[innerCupDiaID] = (float)(InsideCupDiameter * 1000);
				fg[innerBobDia] = (float)(InsideBobDiameter * 1000);
				fg[bobLengthID] = (float)(BobLength * 1000);
				fg[outerCupDiaID] = (float)(OutsideCupDiameter * 1000);
				fg[outerBobDia] = (float)(OutsideBobDiameter * 1000);
				fg[stressConstID] = (float)(StressConstantFactor);
			}
		}

		public GapStartModeDef GapStartMode { get; set; }

         public bool UpdateFromInstrument(ITartInstrument instr)
         {
             // Always reports success without reading anything from the instrument.
             return true;
         }

		#endregion Read/Wrtie to instrument geometry

		#endregion ITartGeometry

        #region Constructors

        public AresG2DoubleWallCouette()
            : base()
        {
            InstrumentType = InstrumentType.AresG2;
            // Limits for dims are registered before SetDefaults, which builds its default bucket
            // from the same list.
            AddLimits(dims);
            SetDefaults();
        }

        /// <summary>
        /// Factory Method for AresG2 based DWC objects
        /// </summary>
        /// <param name="type">The type of geometry for the returned object</param>
        /// <returns>A new DWC object</returns>
        public static IGeometry Create(GeometryType type)
        {
            // The type argument is ignored; every call returns a new double-wall geometry with
            // defaults.
            return new AresG2DoubleWallCouette();
        }
        
        
        #endregion Constructors

		#region NonStatic Methods

		protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
		{
			
            ScalarBucket scalarBucket = base.CalculateFactors(dimensions);

            // Dielectric constant is overwritten with NaN on every calculation, and IsCalculated
            // reports it as calculated.
            scalarBucket[RheologyScalarIds.DielectricConstant].SetValue(Double.NaN);

            double innerCupRadius = dimensions[InsideCupDiameterDimension.ScalarId].GetDouble()/2.0;
            double innerBobRadius = dimensions[InsideBobDiameterDimension.ScalarId].GetDouble()/2.0;
            double outerCupRadius = dimensions[OutsideCupDiameterDimension.ScalarId].GetDouble()/2.0;
            double outerBobRadius = dimensions[OutsideBobDiameterDimension.ScalarId].GetDouble()/2.0;

            // The Gap factor is the mean of the inner and outer radial gaps. With the defaults,
            // inner 0.020 - 0.019 = 0.001 and outer 0.022 - 0.021 = 0.001, giving 0.001 m. This
            // factor is separate from the Gap dimension, whose default is 0.002.
            double innerGap = innerBobRadius - innerCupRadius;
            double outerGap = outerCupRadius - outerBobRadius;

            scalarBucket[RheologyScalarIds.Gap].SetValue((innerGap + outerGap)/2.0);
                
			return scalarBucket;
		}

		private void SetDefaults()
		{
			// The default bucket from dims is applied first, so every dimension exists before the
			// explicit defaults below overwrite single values. The bucket is disposed once it has
			// been applied.
			ScalarBucket dimensions = CreateDefaultDimensions(dims);
            SetDimensions(dimensions);
            dimensions.Dispose(); 
            OutsideCupDiameter = DefaultOutsideCupDiameter;
            OutsideBobDiameter = DefaultOutsideBobDiameter;

            InsideBobDiameter = DefaultInsideBobDiameter;
            InsideCupDiameter = DefaultInsideCupDiameter;
			InnerCylinderHeight = DefaultInnerCylinderHeight;
			Gap = DefaultGap;

            // Shared AresG2 defaults come after the dimensions, and the visibility flags come
            // last.
            GeometryAresG2Helper.SetTartDefaults(this);

            SetShowDefaults();
            
		}

		private void SetShowDefaults()
		{
			ShowGap = true;
            ShowMaterial = false;
            ShowOutsideCupDiameter = true;
            ShowGapTemperatureCompensation = true;
            ShowGeometryThermalCompMode = true;
            ShowCompliance = true;
            ShowFluidDensityConstant = false;
		}

		protected override void UpdateShowDefaults()
		{
			// Base visibility defaults run first and are then overridden by this geometry's flags,
			// so SetShowDefaults must stay second.
			base.UpdateShowDefaults();
			SetShowDefaults();
		}



		/// <summary>
		/// Reports whether dimensions are valid together.
		/// </summary>
		public override bool ValidateDimensions(ScalarBucket dimensions, out string errorMessage)
		{
			lock(key)
			{
				CheckParameter.ForNull(dimensions, null);

				double innerCupDiameter = dimensions[InsideCupDiameterDimension.ScalarId].GetDouble();
				double innerBobDiameter = dimensions[InsideBobDiameterDimension.ScalarId].GetDouble();
				double outerCupDiameter = dimensions[OutsideCupDiameterDimension.ScalarId].GetDouble();
				double outerBobDiameter = dimensions[OutsideBobDiameterDimension.ScalarId].GetDouble();

				// When all three checks pass, the result stays true and errorMessage stays empty.
				bool retVal = true;
                errorMessage = string.Empty;

				// Checks run from the outside in and stop at the first failure; the required order
				// is inside cup < inside bob < outside bob < outside cup. For example, an outside
				// bob of 0.044 with an outside cup of 0.044 fails here, because the tests use >=,
				// and only OuterCupDiameterWrong is reported.
				if (outerBobDiameter >= outerCupDiameter)
				{
					retVal = false;
                    errorMessage = Resources.OuterCupDiameterWrong;
				}
				else if (innerBobDiameter >= outerBobDiameter)
				{
					retVal = false;
                    errorMessage = Resources.OuterBobDiameterWrong;

				}
				else if (innerCupDiameter >= innerBobDiameter)
				{
					retVal = false;
                    errorMessage = Resources.InnerBobDiameterWrong;

				}

				return retVal;
			}
		}

		protected override IGeometryPage GetConstantsPage()
		{
			return new AresG2ConstantsPage();
		}



		#endregion
	
		/// <summary>
		/// True if the scalar is calculated
		/// </summary>
		public override bool IsCalculated(Guid scalarId)
		{
            return base.IsCalculated(scalarId) || 
                   scalarId == RheologyScalarIds.DielectricConstant;
		} 

		public override Guid GapDimensionId
		{
			get
			{
				// The gap dimension id exposed to callers is the Truncation scalar id.
				return RheologyScalarIds.Truncation;
			}
		} 
		 

		#region IGeometry Members

		public override string XAMLFileNameExperiment
		{
			get
			{
				// Experiment and geometry views load the same XAML file.
				lock(key)
					return "AresG2Geometry-DoubleConcentricCylinders";
			}
		}

		public override string XAMLFileNameGeometry
		{
			get
			{
				lock(key)
					return "AresG2Geometry-DoubleConcentricCylinders";
			}
		}

		#endregion

		#region ICloneable Members

		public override object Clone()
		{
			lock(key)
			{
				// A fresh instance with defaults is built and then overwritten by CopyFrom, so the
				// clone carries this object's values.
				AresG2DoubleWallCouette newOne = new AresG2DoubleWallCouette();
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
				AresG2DoubleWallCouette newOne = o as AresG2DoubleWallCouette;
				CheckParameter.ForAsFailure(newOne, null);

				base.CopyFrom(newOne);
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

				// PreRead yields the stored version and byte count, which are passed on to the
				// content reader.
				bool ok = helper.PreRead(out thisVersion, out thisByteCount);
				if(ok)
				{
                    ok = FastReadContent(reader, log, thisVersion, thisByteCount, o);
					// PostRead runs only when PreRead succeeded, and the content read result is
					// what the caller receives.
					helper.PostRead();
				}
                return ok;
			}
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			lock (key)
			{
				// The record is tagged with the same ObjectTypeId and Version that Read checks,
				// and its content comes from the FastWriteContent callback.
				return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
			}
		}

		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, Object o)
		{
			bool retVal;

            // After the base content is read, dimensions absent from the stored bucket are filled
            // in.
            retVal = base.Read(reader,log, o);

            if (retVal)
            {
                // Whether inner cylinder height was stored is recorded before the gap fallback.
                // Its own fallback, BobLength + Gap, is computed after that fallback, so a bob
                // length of 0.05 with a Gap of 0.002 gives 0.052.
                bool hasInnerCylinderHeight =
                        DimensionsBucket.Contains(
                            DoubleConcentricCylinders.InnerCylinderHeightDimension.
                                ScalarId);
                if (!DimensionsBucket.Contains(DoubleConcentricCylinders.GapDimension.ScalarId))
                {
                    DimensionsBucket[DoubleConcentricCylinders.GapDimension.
                                            ScalarId].SetNumericValue(DefaultGap);
                }
                if (!hasInnerCylinderHeight)
                {
                    DimensionsBucket[DoubleConcentricCylinders.InnerCylinderHeightDimension.
                                         ScalarId].SetNumericValue(BobLength + Gap);
                }
                // Because the gap and some other values may have changed.
                UpdateCachedNames();
            }


		    return retVal;
		}


		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			base.Write(writer, context, entityId);
		}

		/// <summary>
		/// The type id and version identify this class's record in the fast serialization stream,
		/// and Read and Write must use the same pair.
		/// </summary>
		private short ObjectTypeId 
		{
			get
			{
				return 11029;
			}
		}

		private byte Version
		{
			get
			{
				return 1;
			}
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
	}
}
