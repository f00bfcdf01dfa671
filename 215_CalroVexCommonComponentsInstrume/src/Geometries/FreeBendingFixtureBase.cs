/*
 * Models a bending fixture for solid samples and derives its calibration factors from length,
 * width and thickness. Three abstract hooks leave the bending-mode specifics to subclasses.
 * CalculateFactors reads the dimensions from the bucket it is given and computes linear strain and
 * stress constants plus fluid density and dielectric factors. It also records an invalid-geometry
 * reason when a needed dimension is zero. Frame and clamp types are stored as numeric dimension
 * scalars and mapped to physical sizes through fixed tables, and helpers keep clamp type and clamp
 * size consistent in either direction.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
	/// <summary>
	/// Most property access is serialised on the shared key lock, so derived members that read
	/// several properties take that lock once per property read.
	/// </summary>
	public abstract class FreeBendingFixtureBase :
		AresG2SolidSample,
		IGeometryConstantsShowAresG2
	{
		/// <summary>
		/// Frame and clamp selections are stored as numeric dimension values and cast back to their
		/// enums by the FrameType and ClampType properties.
		/// </summary>
		public static GeometryParameterDefinition FrameTypeDimension = new GeometryParameterDefinition(TartScalarIds.FreeBendingFrame, 0, 3, 1);
		public static GeometryParameterDefinition ClampTypeDimension = new GeometryParameterDefinition(TartScalarIds.FreeBendingClamp, 0, 0, 0);
		public static GeometryParameterDefinition ClampSizeDimension = new GeometryParameterDefinition(TartScalarIds.FreeBendingClampSize, 0, double.MaxValue, 0);

		/// <summary>
		/// Both tables are indexed by the numeric frame or clamp type. FrameSize treats index 0 as
		/// having no size. ClampSizes has a single entry, so every clamp type that resolves maps to
		/// 0.006.
		/// </summary>
		private static readonly double[] FrameSizes = new [] { 0, 0.01, 0.025, 0.04 };
		private static readonly double[] ClampSizes = new [] { 0.006 };

		/// <summary>
		/// Subclasses supply the bending-mode terms: the thickness used in the shear correction and
		/// the numerators of the strain and stress constants.
		/// </summary>
		protected abstract double GetEffectiveThickness(double thickness);
		protected abstract double GetStrainConstantMultiplier();
		protected abstract double GetStressConstantMultiplier();

		/// <summary>
		/// Positions of length, width and thickness in the float array exchanged by FromArray and
		/// ToArray.
		/// </summary>
		private const int lengthID = 2;
		private const int widthID = 1;
		private const int thicknessID = 0;

		private const double DefaultLength = 0.045;
		private const double DefaultWidth = 0.0125;
		private const double DefaultThickness = 0.0001;

		/// <summary>
		/// Written to InvalidGeometryReason by CalculateFactors; zero there means no reason was
		/// found.
		/// </summary>
		private const int InvalidReasonLengthIsZero = 7941;
		private const int InvalidReasonWidthIsZero = 7942;
		private const int InvalidReasonHeightIsZero = 7943;

		/// <summary>
		/// Gets if the calibration factors for this geometry can vary, the majority of the time this will be overridden
		/// </summary>
		public override bool FactorsVary
		{
			get { lock ( key ) { return false; } }
		}

		public override Guid GapDimensionId
		{
			get { return Guid.Empty; }
		}

		/// <summary>
		/// get or set the frame type
		/// </summary>
		public FreeBendingFrameType FrameType
		{
			get
			{
				lock ( key ) {
					// The stored double is truncated to int before the enum cast.
					return ( FreeBendingFrameType ) ( int ) GetDimension( FrameTypeDimension.ScalarId );
				}
			}
			set
			{
				lock ( key ) {
					SetDimension( FrameTypeDimension.ScalarId, ( int ) value );
				}
			}
		}

		/// <summary>
		/// get or set the clamp type
		/// </summary>
		public FreeBendingClampType ClampType
		{
			get
			{
				lock ( key )
				{
					return ( FreeBendingClampType )( int )GetDimension( ClampTypeDimension.ScalarId );
				}
			}
			set
			{
				lock ( key ) {
					SetDimension( ClampTypeDimension.ScalarId, ( int ) value );
				}
			}
		}

		public bool ShowOrientationAngle
		{
			get { lock ( key ) { return !RheologyGeometry.ValueZero( GetMiscellaneous( RheologyScalarIds.ShowGeometryOrientationAngle ) ); } }
			set { lock ( key ) { SetMiscellaneous( RheologyScalarIds.ShowGeometryOrientationAngle, value ); } }
		}

		public double OrientationAngle
		{
			get { lock ( key ) { return GetFactor( RheologyScalarIds.GeometryOrientationAngle ); } }
			set { lock ( key ) { SetFactor( RheologyScalarIds.GeometryOrientationAngle, value ); } }
		}

		public double FrameSize
		{
			get
			{
				double size = 0;
				// Frame types outside 1 to 3 yield 0 rather than an index error, including type 0.
				if( (int)FrameType > 0 && (int)FrameType < FrameSizes.Length )
				{
					size = FrameSizes[( int ) FrameType];
				}
				return size;
			}
		}

		public double ClampSize
		{
			get
			{
				double size = 0;
				// Unlike FrameSize, index 0 is a real size here; any out-of-range value yields 0.
				if( (int)ClampType >= 0 && (int)ClampType < ClampSizes.Length )
				{
					size = ClampSizes[(int)ClampType];
				}
				return size;
			}
		}

		/// <summary>
		/// Array values are scaled by 0.001 on the way in and by 1000 on the way out, so 45 in slot
		/// 2 becomes a Length of 0.045. ToArray narrows the result back to float.
		/// </summary>
		public override void FromArray(float[] fg)
		{
			lock (key)
			{
				Length = fg[lengthID] * 0.001;
				Width = fg[widthID] * 0.001;
				Thickness = fg[thicknessID] * 0.001;
			}
		}

		public override void ToArray(float[] fg)
		{
			lock (key)
			{
				fg[lengthID] = (float)(Length * 1000.0);
				fg[widthID] = (float)(Width * 1000.0);
				fg[thicknessID] = (float)(Thickness * 1000.0);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FreeBendingFixtureBase"/> class.
		/// </summary>
		protected FreeBendingFixtureBase()
		{
			// InstrumentType must be set before SetDefaults, which uses it to choose between
			// showing the orientation angle and showing compliance.
			InstrumentType = GeometryAresG2Helper.GetInstrumentType( MainApp.App );
			SetDefaults();
		}

		/// <summary>
		/// Recalculate all the factors, based on the dimensions that are passed in.
		/// </summary>
		/// <param name="dimensions">Provides the dimensions we need to calulate the factors for.</param>
		/// <returns>Returns a ScalarBucket of the calculated factors.</returns>
		protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
		{
			/* GH-250 We save off the dimensions because if we have calculated properties
			 *		  we cannot trust the Result of the GetProperty method. */
			double thickness = ( ( SuperValue ) dimensions [ ThicknessDimension.ScalarId ] ).GetDouble();
			// Width and thickness come straight from the bucket, while length goes through
			// GetLengthFromDimensions.
			double width = ( ( SuperValue ) dimensions [ WidthDimension.ScalarId ] ).GetDouble();
			double length = GetLengthFromDimensions( dimensions );

			// objectArea feeds only the dielectric constant.
			double objectArea = thickness * width;
			int invalidGeometryReason = 0;

			/* GH-284 As we are using this geometry in a number of ways where sometimes the simple getters will
			 *		  not return the current value. So be sure to get it from the ScalarBucket. This allow one to
			 *		  see the geometry changes according to the set method invoked and not the old value till the
			 *		  ScalarBucket is finished. */
			ScalarBucket factors = new ScalarBucket( ScalarBucketIdsInstrument.GeometryFactors );
			// Strain constant = multiplier × thickness / (shear factor × length²). It stays NaN
			// when length or thickness is zero, and the reason then favours length. Example:
			// multiplier 6, thickness 0.0001, length 0.045 and a shear factor near 1 give 6e-4 /
			// 0.002025 ≈ 0.296.
			double strainConstant = double.NaN;
			if ( !RheologyGeometry.ValueZero( length ) && !RheologyGeometry.ValueZero( thickness ) )
			{
				double shearFactor = CalculateShearFactor( thickness, length );
				strainConstant = ( GetStrainConstantMultiplier() * thickness ) / ( shearFactor * length * length );
			} /* ENDIF Can we calculate the strain constant? */
			else
				invalidGeometryReason = RheologyGeometry.ValueZero( length ) ? InvalidReasonLengthIsZero : InvalidReasonHeightIsZero;
			( ( SuperValue )factors[ RheologyScalarIds.LinearStrainConstant ] ).SetValue( strainConstant );

			// Stress constant = multiplier × length / (width × thickness²); multiplier 6, length
			// 0.045, width 0.0125 and thickness 0.0001 give 0.27 / 1.25e-10 = 2.16e9. A zero width
			// or thickness leaves NaN. The reason is set here only if the strain step left none,
			// so the first failing check wins.
			double stressConstant = double.NaN;
			if ( !RheologyGeometry.ValueZero( width ) && !RheologyGeometry.ValueZero( thickness ) )
			{
				stressConstant = ( GetStressConstantMultiplier() * length ) / ( ( width ) * ( thickness * thickness ) );
			} /* ENDIF Can we calculate the stress constant? */
			else if ( invalidGeometryReason == 0 )
				invalidGeometryReason = RheologyGeometry.ValueZero ( width ) ? InvalidReasonWidthIsZero : InvalidReasonHeightIsZero;
			( ( SuperValue )factors[ RheologyScalarIds.LinearStressConstant ] ).SetValue( stressConstant );
			( ( SuperValue )factors[ RheologyScalarIds.StressConstant ] ).SetValue(double.NaN);
			( ( SuperValue )factors[ RheologyScalarIds.StrainConstant ] ).SetValue(double.NaN);

			( ( SuperValue )factors[ RheologyScalarIds.NormalForceFactor ] ).SetValue(double.NaN);
			( ( SuperValue )factors[ RheologyScalarIds.FluidDensityFactor ] ).SetValue( CalculateFluidDensityFactor( width, thickness, length ) );
			( ( SuperValue )factors[ RheologyScalarIds.DielectricConstant ] ).SetValue( GeometryAresG2Helper.CalculateDielectricConstant( objectArea, length ) );

			// Assigned once at the end, so a later valid calculation resets the reason to 0.
			InvalidGeometryReason = invalidGeometryReason;

			return factors;
		}

		protected double CalculateFluidDensityFactor( double width, double thickness, double length )
		{
			// Product of the three dimensions times (thickness² + width²) / 24. With the defaults
			// this is 5.625e-8 × 1.5626e-4 / 24 ≈ 3.66e-13.
			return ( thickness * width * length * ( thickness * thickness + width * width ) / 24.0 );
		}

		private double CalculateShearFactor( double thickness, double length )
		{
			double effectiveThickness = GetEffectiveThickness( thickness );
			// Shear factor = 1 + 2.4 × (1 + PoissonsRatio) × effective thickness² / length², which
			// approaches 1 for thin samples. With effective thickness 0.0001, length 0.045 and
			// Poisson's ratio 0.5 it is about 1.0000178.
			return 1.0 + 0.6 * ( 1.0 + PoissonsRatio ) * 4 * effectiveThickness * effectiveThickness / ( length * length );
		}

		private void SetDefaults()
		{
			Length = DefaultLength;
			Width = DefaultWidth;
			Thickness = DefaultThickness;

			// These defaults depend on InstrumentType, which the constructor assigns first. ATR
			// instruments show the orientation angle, and all others show compliance instead.
			FrameType = FreeBendingFrameType.Size25;
			ClampType = FreeBendingClampType.Size6;
			ShowOrientationAngle = InstrumentType == InstrumentType.ATR;
			ShowCompliance = InstrumentType != InstrumentType.ATR;
			OrientationAngle = 0;
			GeometryAresG2Helper.AddRSAGeometryScalars( this );
			SetShowDefaults();
		}

		protected void SetShowDefaults()
		{
			GeometryAresG2Helper.SetRSAShowDefaults( this, false, true );
		}

		protected override void UpdateShowDefaults()
		{
			base.UpdateShowDefaults();
			SetShowDefaults();
		}

		protected void UpdateClampType()
		{
			// Snaps the stored clamp size to the nearest table entry and sets ClampType to that
			// index. For example, 0.008 is 0.002 from 0.006, so index 0 is chosen and the size
			// becomes 0.006. The size < 0 guard matters only for an empty table.
			double clampSize = GetDimension( ClampSizeDimension.ScalarId );
			int size = -1;
			double minimum = -1;
			for(int i=0; i< ClampSizes.Length; i++)
			{
				double difference = Math.Abs(clampSize - ClampSizes[i]);
				if( size < 0 || difference < minimum )
				{
					size = i;
					minimum = difference;
				}
			}
			if( size < 0 ) { size = 0; }
			SetDimension( ClampSizeDimension.ScalarId, ClampSizes[size] );
			ClampType = ( FreeBendingClampType ) size;
		}

		protected void UpdateClampSize()
		{
			// Works in the opposite direction to UpdateClampType: writes the table size for the
			// current clamp type and leaves out-of-range types untouched.
			int index = (int)ClampType;
			if ( index >= 0 && index < ClampSizes.Length )
			{
				SetDimension( ClampSizeDimension.ScalarId, ClampSizes[index] );
			}
		}

		protected override IGeometryPage GetConstantsPage()
		{
			return new RSAG2ConstantsPage();
		}

		public override bool IsValueEditable( Guid guid )
		{
			// The orientation angle is editable here even when the base class would refuse it.
			return base.IsValueEditable( guid ) || ( guid == RheologyScalarIds.GeometryOrientationAngle );
		}

		public override bool IsCalculated( Guid scalarId )
		{
			// The dielectric constant counts as calculated because CalculateFactors derives it
			// from area and length.
			return base.IsCalculated( scalarId ) || ( scalarId == RheologyScalarIds.DielectricConstant );
		}

		/// <summary>
		/// This method can be overridden by another geometry dependent objects
		/// </summary>
		protected override List<GeometryDimensionInformation> DimensionScalars
		{
			get
			{
				// Length, width, thickness and backoff distance, each mapped to its export schema
				// name; subclasses may put their own entries ahead of these.
				return new List<GeometryDimensionInformation>
				       {
				       	GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, Common.DataExportSchema.Geometry.Length),
				       	GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Width, Common.DataExportSchema.Geometry.Width),
				       	GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness, Common.DataExportSchema.Geometry.Thickness),
				       	GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, Common.DataExportSchema.Geometry.LoadingGap)
				       };
			}
		}
	} /* ENDCLASS FreeBendingFixtureBase */
} /* ENDNAMESPACE CalroVex.CommonComponents.InstrumentAresG2.Geometries */
