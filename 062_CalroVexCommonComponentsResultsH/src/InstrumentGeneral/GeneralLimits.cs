using System;
using CalroVex.CommonComponents.General;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
	/// <summary>
	/// GeneralLimits provides application specific limits checking.  It 
	/// encapsulates the LimitsPool class provided by CommonComponents.Variables
	/// extending the Variables limits support into the ResultsHandler and
	/// Methods Classes
	/// </summary>
	public class GeneralLimits : LimitsPool, IGeneralLimits
	{

		//===============================================================
		#region "Private"

		private IGeometry currentGeometry;

		#region "Defaults"

		// These arrays initialize the limits pool

		// float limits [ Default Value, High Limit, Low Limit, Resolution, Step Size]

		// Temperature Limit, 6 = AllowOverrideDefault, AllowOverrideRange
		private double[] tempLimits = new double[] { 
			298.15, 600.0, -150.0, 398.0, 123.0 };

		// Temperature Limit, 6 = AllowOverrideDefault, AllowOverrideRange
		private double[] userTempLimits = new double[] { 
			298.15, 620.0, -150.0, 398.0, 123.0 };

		// Temperature Rate Limit, 6 = AllowOverrideDefault, AllowOverrideRange
		private double[] temperatureRateLimits = new double[] { 
			5.0, 600.0, .01, 398.0, 123.0 };

		// Time Limit, 132 = IsDisplayUnit, AllowOverrideDefault, AllowOverrideMax, DisplayBaseSecond
		private double[] timeLimits = new double[] { 
			0.1, 0.0, 0.0, .5, .002};

		// PPZ int limits
		private int[] ppzLimits = new int[] { 10, 100, 2, 3, 4 };

		// Points per Decade int limits
		private int[] pointsPerDecadeLimits = new int[] { 10, 100, 0, 3, 4 };

		// Zero Or Higher 0,1,0,0.5,.002
		private double[] zeroOrPositiveLimits = new double[] { 0, 1, 0, 0.5, 0.002 };

		// GreaterThanOrEqualToTwo 1, 1, 2, 0.5, .002
		private double[] greaterThanOrEqualToTwoLimits = new double[] { 1, 1, 2, 0.5, 0.002 };

		// GreaterThanOrEqualToOne 1, 0, 1, 0, 0
		private double[] greaterThanOrEqualToOneLimits = new double[] { 1, 0, 1, 0, 0 };


		/// <summary>
		/// Stored as the radian bounds 0 to 2π, about 6.2832; the resolution and step slots are
		/// left at zero.
		/// </summary>
		private double[] zeroToTwoPi = new double[] { 0.0, 2.0 * Math.PI, 0.0, 0.0, 0.0 };

		/// <summary>
		/// Follows the five-slot order noted above: default 1, high 120, low 1, resolution 120,
		/// step 1.
		/// </summary>
		private double[] onetoOneHundredTwenty = new double[] { 1.0, 120.0, 1.0, 120.0, 1.0};

		private double[] zerotoOneHundred = new double[] { 0.0, 100.0, 0.0, 100.0, 1.0 };

		private double[] zeroToTen = new double[] { 0.0, 10.0, 0.0, 10.0, 1.0};

		/// <summary>
		/// The high limit comes from GeneralLimitID.MaxIntLimitDouble cast to double, so the range
		/// tracks that constant rather than a literal.
		/// </summary>
		private double[] onetoMaxInt32 = new double[] { 1.0, (double) GeneralLimitID.MaxIntLimitDouble, 1.0, 100.0, 1.0 };

		private double[] zerotoMaxInt32 = new double[] { 0.0, (double) GeneralLimitID.MaxIntLimitDouble, 0.0, 100.0, 1.0};

		#endregion

		#endregion
		//===============================================================
		#region "Public"

		/// <summary>
		/// Constructor.
		/// </summary>
		public GeneralLimits() : 
			base()
		{

			// Each ID may be added only once; adding the same ID to the pool a second time would
			// collide in limitPool.
			limitPool.Add( GeneralLimitID.Temperature, 
				new LimitsRecord( 6, tempLimits) );

			limitPool.Add( GeneralLimitID.UserTemperature, 
				new LimitsRecord( 6, userTempLimits) );


			limitPool.Add( GeneralLimitID.TemperatureRate, 
				new LimitsRecord( 6, temperatureRateLimits) );

			// Flag value 132 differs from the 6 used for temperatures; the comment beside
			// timeLimits lists the flags it stands for.
			limitPool.Add( GeneralLimitID.Time, 
				new LimitsRecord( 132, timeLimits ) );
	
			// int limits

			limitPool.Add( GeneralLimitID.PPZ,
				new LimitsRecord( 0, ppzLimits ) );

			// Points per decade uses 134, unlike PPZ, which uses 0 with an otherwise similar int
			// array.
			limitPool.Add( GeneralLimitID.PointsPerDecade,
				new LimitsRecord( 134, 
				pointsPerDecadeLimits ) );

			// Three IDs share the static PositiveLimits array, so a change to that array reaches
			// all of them at once.
			limitPool.Add( GeneralLimitID.PositiveValue,
				new LimitsRecord( 132, PositiveLimits ) );

			limitPool.Add( GeneralLimitID.SamplesPerSecondDefault,
				new LimitsRecord( 132, PositiveLimits ) );

			limitPool.Add( GeneralLimitID.SecondsPerSampleDefault,
				new LimitsRecord( 132, PositiveLimits ) );


			// PositiveFiniteLimits differs from PositiveLimits only in its high slot, 1E20 instead
			// of 1.0.
			limitPool.Add( GeneralLimitID.PositiveFiniteValue,
				new LimitsRecord( 6, PositiveFiniteLimits ) );

			limitPool.Add( GeneralLimitID.OneToOneHundredTwenty ,
				new LimitsRecord( 6, onetoOneHundredTwenty ) );

			limitPool.Add( GeneralLimitID.ZeroToOneHundred ,
				new LimitsRecord( 6, zerotoOneHundred ) );

			limitPool.Add( GeneralLimitID.ZeroToTen ,
				new LimitsRecord( 6, zeroToTen ) );

			limitPool.Add( GeneralLimitID.OneToMaxInt32 ,
				new LimitsRecord( 6, onetoMaxInt32 ) );

			limitPool.Add( GeneralLimitID.ZeroToMaxInt32 ,
				new LimitsRecord( 6, zerotoMaxInt32 ) );

			// These four records use flag value 4 instead of 6.
			limitPool.Add( GeneralLimitID.ZeroOrPositiveValue,
				new LimitsRecord( 4, 
				zeroOrPositiveLimits ) );

			limitPool.Add( GeneralLimitID.GreaterThanOrEqualToTwo,
				new LimitsRecord( 4, 
				greaterThanOrEqualToTwoLimits ) );

			limitPool.Add( GeneralLimitID.GreaterThanOrEqualToOne,
				new LimitsRecord( 4, 
				greaterThanOrEqualToOneLimits ) );

			// ZeroTwoPi is registered last; the constructor adds the entries in a fixed order and
			// every instance gets the same set.
			limitPool.Add( GeneralLimitID.ZeroTwoPi,
				new LimitsRecord( 6, 
				zeroToTwoPi ) );

		}

		/// <summary>
		/// Gets or sets the <see cref="IGeometry"/> that is the current geometry of teh single point sample.
		/// </summary>
		public IGeometry CurrentGeometry
		{
			get
			{
				return this.currentGeometry;
			}
			set
			{
				// All writes go through geometryUpdate, so overrides see every change and the
				// change event is always raised.
				this.geometryUpdate(value);
			}
		}

		/// <summary>
		/// Updates the geometry value and send out a CurrentGeometry change event.
		/// </summary>
		/// <param name="geometry">The <see cref="IGeometry"/> to set for the current geometry.</param>
		protected virtual void geometryUpdate(IGeometry geometry)
		{
			this.currentGeometry = geometry;
			// The field is assigned before the event fires, so handlers that read CurrentGeometry
			// see the new value.
			Events.Changed( new LimitsGeometryChangedEventArgs( geometry ) );
		}

		/// <summary>
		/// Clone.
		/// </summary>
		/// <returns>A copy of the object.</returns>
		public override object Clone()
		{
			// A fresh instance already holds the default records; CloneLimits then copies this
			// pool's state onto it. The current geometry is not set by this method.
			GeneralLimits limits = new GeneralLimits();
			CloneLimits(limits);
			return limits;
		}
		
		#endregion
		//===============================================================

		/// <summary>
		/// Gets the default high error temperature limit from the tempLimits array.
		/// </summary>
		protected double DefaultHighErrorTemperatureLimit 
		{
			get
			{
				// Index 1 is the high-limit slot of the temperature array, 600.0 by default.
				return this.tempLimits[1];
			}
		}

		/// <summary>
		/// Gets the default low error temperature limit from the tempLimits array.
		/// </summary>
		protected double DefaultLowErrorTemperatureLimit
		{
			get
			{
				// Index 2 is the low-limit slot, -150.0 by default.
				return this.tempLimits[2];
			}
		}
		/// <summary>
		/// Public, static and mutable: every GeneralLimits instance shares this one array.
		/// </summary>
		public static double[] PositiveLimits = new double[] { 1.0, 1.0, 0.0,  0.5, 0.002 };

		public static double[] PositiveFiniteLimits = new double[] { 1.0, 1E20, 0.0,  0.5, 0.002 };
	}
}
