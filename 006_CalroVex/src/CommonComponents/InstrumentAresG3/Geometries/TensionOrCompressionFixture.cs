using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.SimpleStep;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
	/// <summary>
	/// Geometry class that defines the tension or compression fixture geometry for AresG2
	/// </summary>
	public abstract class TensionOrCompressionFixture : AresG3SolidSample, IGeometryConstantsShowAresG3
	{
		private const int thicknessID = 0;
		/// <summary>
		/// A round sample reuses slot 0 of the exchange array, so thickness and diameter are never
		/// both sent; which one is meant depends on IsRectangular.
		/// </summary>
		private const int roundDia = thicknessID;
		private const int widthID = 1;
		private const int lengthID = 2;
		/// <summary>
		/// Defaults are in metres: 45 mm length, 12.5 mm width, 0.1 mm thickness, 0.15 mm diameter.
		/// </summary>
		private	const double DefaultLength = 0.045;	
		private	const double DefaultWidth = 0.0125;		
		private const double DefaultThickness = 100e-6;	
		private const double DefaultDiameter = 150e-6;	
		

		#region IGeometryConstantsShowAresG3 Members

		public override bool IsRectangular
		{
			get
			{
				// A zero shape code means rectangular; any other value is treated as cylindrical.
				return RheologyGeometry.ValueZero(GetDimension(SolidSample.RectangularOrCylindricalDimension.ScalarId));
			}
		
			set
			{
				// Writes only when the shape actually changes, so setting the same value raises no
				// dimension change.
				if (IsRectangular != value)
					SetDimension(RectangularOrCylindricalDimension.ScalarId, value ? (int) RectCylinderType.Rectangular : (int) RectCylinderType.Cylindrical);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the orientation angle.
		/// </summary>
		/// <value>
		/// <c>true</c> if [show orientation angle]; otherwise, <c>false</c>.
		/// </value>
		public bool ShowOrientationAngle
		{
			get { lock (key) return !RheologyGeometry.ValueZero(GetMiscellaneous(RheologyScalarIds.ShowGeometryOrientationAngle)); }
			set { lock (key) SetMiscellaneous(RheologyScalarIds.ShowGeometryOrientationAngle, value); }
		}

		/// <summary>
		/// Gets or sets the orientation angle.
		/// </summary>
		/// <value>
		/// The orientation angle.
		/// </value>
		public double OrientationAngle
		{
			get { lock (key) return GetFactor(RheologyScalarIds.GeometryOrientationAngle); }
			set { lock (key) SetFactor(RheologyScalarIds.GeometryOrientationAngle, value); }
		}
		#endregion

		#region AbstractValueGroup Members

		/// <summary>
		/// The array holds millimetres and the properties hold metres; 12.5 in slot 1 becomes a
		/// width of 0.0125 m.
		/// </summary>
		public override void FromArray(Single[] fg)
		{
			lock (key)
			{
				if (IsRectangular)
				{
					// Width and thickness are read only for a rectangular sample, so the shape
					// must be set before this is called or slot 0 is read as the wrong dimension.
					Thickness = fg[thicknessID] * 0.001;
					Width = fg[widthID] * 0.001;
				}
				else
					Diameter = fg[roundDia] * 0.001;

				Length = fg[lengthID] * 0.001;
			}
		}

		public override void ToArray(Single[] fg)
		{
			lock (key)
			{
				if (IsRectangular)
				{
					fg[thicknessID] = (float)(Thickness * 1000.0);
					fg[widthID] = (float)(Width * 1000.0);
				}
				else
					fg[roundDia] = (Single)(Diameter * 1000.0);

				// The length slot is filled from the gap last read from the instrument, not from
				// Length, so FromArray followed by ToArray need not give back the same length.
				fg[lengthID] = (Single)(CurrentGap * 1000.0);
			}
		}
		#endregion

		public double CurrentGap{ get; set; }
		/// <summary>
		/// Always returns true; a missing or non-positive gap is reported only through
		/// InvalidGeometryReason.
		/// </summary>
		public override bool UpdateFromInstrument(ITartInstrument instr)
		{
			// Throws if the instrument or its stage control is null.
			CurrentGap = instr.StageControl.CurrentGap;
			if (CurrentGap <= 0)
				InvalidGeometryReason = 7946;
			return true;
		}

		protected TensionOrCompressionFixture() : this(true) { }

		private TensionOrCompressionFixture(bool isRectangular)
		{
			// InstrumentType must be set before SetDefaults, which uses it to pick which items are
			// shown.
			InstrumentType = InstrumentType.RSAG2;
			IsRectangular = isRectangular;
			SetDefaults();
		}

		/// <summary>
		/// Each branch overwrites InvalidGeometryReason, so a stale reason from the other shape
		/// never survives a recalculation.
		/// </summary>
		protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
		{
			return IsRectangular ? CalculateRectangularFactors(dimensions) : CalculateCylindricalFactors(dimensions);
		}

		private ScalarBucket CalculateRectangularFactors(ScalarBucket dimensions)
		{
			double thick = ((SuperValue)dimensions[SolidSample.ThicknessDimension.ScalarId]).GetDouble();
			double width = ((SuperValue)dimensions[SolidSample.WidthDimension.ScalarId]).GetDouble();
			double length = GetLengthFromDimensions(dimensions);
			double area = thick * width;
			int invalid = 0;
			ScalarBucket result = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
			// Factors stay NaN when their dimension is zero, so nothing downstream gets an
			// infinite factor.
			double SFactor = double.NaN; double linFac = double.NaN;

			//missing dimension errors generated in Dimension collection.
			if (!RheologyGeometry.ValueZero(length))
			{
				linFac = 1.0 / (length);
			}
			else
			{
				// A zero length takes priority; a zero width or thickness is reported only when
				// the length is valid.
				invalid = 7941;
			}
			((SuperValue)result[RheologyScalarIds.LinearStrainConstant]).SetValue(linFac);

			if (!RheologyGeometry.ValueZero(width) && !RheologyGeometry.ValueZero(thick))
			{
				SFactor = 1.0 / (area);
			}
			else
			{
				if (invalid == 0)
					invalid = (RheologyGeometry.ValueZero(width)) ? 7942 : 7943;
			}
			((SuperValue)result[RheologyScalarIds.LinearStressConstant]).SetValue(SFactor);
			((SuperValue)result[RheologyScalarIds.StressConstant]).SetValue(double.NaN);//updated by update normal force factor
			((SuperValue)result[RheologyScalarIds.StrainConstant]).SetValue(double.NaN);//updated by update normal force factor	
			((SuperValue)result[RheologyScalarIds.NormalForceFactor]).SetValue(double.NaN);
			((SuperValue)result[RheologyScalarIds.FluidDensityFactor]).SetValue(CalculateFluidDensityFactor(width, thick, length));

			((SuperValue)result[RheologyScalarIds.DielectricConstant]).SetValue(GeometryAresG3Helper.CalculateDielectricConstant(area, length));
			InvalidGeometryReason = invalid;
			return result;
		}

		/// <summary>
		/// Calculates the factors for a cylindrical tension or compression fixture geometry.
		/// </summary>
		/// <param name="dimensions">The dimensions.</param>
		/// <returns>a bucket containing the factors</returns>
		private ScalarBucket CalculateCylindricalFactors(ScalarBucket dimensions)
		{
			// Despite its name this variable holds the radius; a 2 mm diameter gives 0.001 m and
			// an area of about 3.14e-6 m².
			double diameter =  ((SuperValue)dimensions[SolidSample.DiameterDimension.ScalarId]).GetDouble()/2.0;// average diameter - (radius)
			double length = GetLengthFromDimensions(dimensions);
			double area = Math.PI * diameter * diameter;
			int invalid = 0;
			ScalarBucket result = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
			double SFactor = double.NaN; double linFac = double.NaN;

			if (!RheologyGeometry.ValueZero(length))
			{
				linFac = 1.0 / (length);
			}
			else
			{
				invalid = 7941;
			}
			((SuperValue)result[RheologyScalarIds.LinearStrainConstant]).SetValue(linFac);

			if (!RheologyGeometry.ValueZero(diameter))
			{
				SFactor = 1.0 / (area);
			}
			else
			{
				// Unlike the rectangular case, a zero diameter replaces an earlier zero-length
				// reason.
				invalid = 7938;
			}
			((SuperValue)result[RheologyScalarIds.LinearStressConstant]).SetValue(SFactor);
			((SuperValue)result[RheologyScalarIds.StressConstant]).SetValue(double.NaN);//updated by update normal force factor
			((SuperValue)result[RheologyScalarIds.StrainConstant]).SetValue(double.NaN);//updated by update normal force factor	
			((SuperValue)result[RheologyScalarIds.NormalForceFactor]).SetValue(double.NaN);
			((SuperValue)result[RheologyScalarIds.FluidDensityFactor]).SetValue(double.NaN);

			((SuperValue)result[RheologyScalarIds.DielectricConstant]).SetValue(GeometryAresG3Helper.CalculateDielectricConstant(area, length));
			InvalidGeometryReason = invalid;
			return result;

		}


		/// <summary>
		/// Equals volume times (t² + w²) / 24; for 0.1 mm by 12.5 mm by 45 mm this is about 5.6e-6
		/// m³ times 1.56e-4 m², roughly 8.8e-10.
		/// </summary>
		private double CalculateFluidDensityFactor(double width, double thickness, double length)
		{
			return (thickness * width * length) * ((thickness * thickness) + (width * width)) / 24.0;
		}


		private void SetDefaults()
		{
			Length = DefaultLength;
			Width = DefaultWidth;
			Thickness = DefaultThickness;
			Diameter = DefaultDiameter;

			// Orientation angle is shown and compliance hidden only for RSA instruments.
			ShowOrientationAngle = (InstrumentType == InstrumentType.RSAG2);
			ShowCompliance = (InstrumentType != InstrumentType.RSAG2);
			OrientationAngle = 0;

			GeometryAresG3Helper.AddRSAGeometryScalars(this);
			// The helper defaults are applied after the local ones, so they override any value
			// they share.
			GeometryAresG3Helper.SetTartDefaults(this);
			SetShowDefaults();
		}

		private void SetShowDefaults()
		{
		
			GeometryAresG3Helper.SetRSAShowDefaults(this,true, false);
		}

		/// <summary>
		/// The base defaults run first so the RSA show defaults win where both set the same item.
		/// </summary>
		protected override void UpdateShowDefaults()
		{
			base.UpdateShowDefaults();
			SetShowDefaults();
		}

		public override bool IsCalculated(Guid scalarId)
		{
			return base.IsCalculated(scalarId) || (scalarId == RheologyScalarIds.DielectricConstant);
		}

		public override bool IsValueEditableUserModeExperiment(Guid guid)
		{
			// No value can be edited in user-mode experiments, whatever the other editability
			// checks say.
			return false;
		}

		public override bool IsValueEditable(Guid guid)
		{
			lock (key)
			{
				bool isEditable = base.IsValueEditable(guid);
				if (!isEditable)
				{
					isEditable = GeometryAresG3Helper.IsRSAValueEditable(guid) || guid == RheologyScalarIds.GeometryOrientationAngle;
				}
				return isEditable;
			}
		}

		public override bool IsValueEditableAfterRun(Guid guid)
		{
			// After a run only the cross-section dimensions of the current shape stay editable;
			// length never does.
			return (IsRectangular ? WidthDimension.ScalarId == guid || ThicknessDimension.ScalarId == guid : DiameterDimension.ScalarId == guid);
		}


		protected override IGeometryPage GetConstantsPage()
		{
			return new RSAG3ConstantsPage();
		}


		/// <summary>
		/// list of dimensions necessary for this geometry. The first element of the dimension information is Required to exist for overweight.
		/// All dimensions MUST exist for the instrument or an error gets generated.
		/// </summary>
		protected override List<GeometryDimensionInformation> DimensionScalars
		{
			get
			{
				List<GeometryDimensionInformation> list = new List<GeometryDimensionInformation>()
				{
					GeometryDimensionInformation.CreateString(RheologyScalarIds.GeometryRectangularOrCylindrical, Common.DataExportSchema.Geometry.RectangularOrCylindrical),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, Common.DataExportSchema.Geometry.Length),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Width, Common.DataExportSchema.Geometry.Width),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness, Common.DataExportSchema.Geometry.Thickness), 
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Diameter, Common.DataExportSchema.Geometry.Diameter),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, Common.DataExportSchema.Geometry.LoadingGap)
				};
				return list;
			}
		}

		protected override List<OptionalParameter> AdditionalOptionalParameters
		{
			get
			{
				List<OptionalParameter> opt = new List<OptionalParameter>()
						{
							//rect parameters are needed only for rectangular
							new OptionalParameter() { ParameterId = RheologyScalarIds.Width , ShowParameterId = RheologyScalarIds.GeometryRectangularOrCylindrical,
								IsNumeric = true, ValuesToCheck = new int[]{(int)RectCylinderType.Rectangular}  },
							new OptionalParameter() { ParameterId = RheologyScalarIds.Thickness , ShowParameterId = RheologyScalarIds.GeometryRectangularOrCylindrical,
								IsNumeric = true , ValuesToCheck = new int[]{(int)RectCylinderType.Rectangular}  },
							//diameter is for cylindrical only
							new OptionalParameter() { ParameterId = RheologyScalarIds.Diameter , ShowParameterId = RheologyScalarIds.GeometryRectangularOrCylindrical,
								IsNumeric = true , ValuesToCheck = new int[]{(int) RectCylinderType.Cylindrical}  }
						};
				return opt;
			}
		}
	}
}
