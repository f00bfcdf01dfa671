using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.RheologyGeneral.Properties;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
	#region InterfacialGeometry
	/// <summary>
	/// Base class for all geometries used for surface rheology measurements
	/// </summary>
	public abstract class InterfacialGeometry : RheologyGeometry
	{
		#region Private dimension default values

		// dimensions in meters

		private const double DwrOutsideBobDiameter		= 0.071;
		private const double DwrInsideBobDiameter		= 0.069;
		private const double DwrOutsideCupDiameter		= 0.079;
		private const double DwrInsideCupDiameter		= 0.062;
		private const double DwrGap						= 0.012;
		private const double DwrInertia					= 0.0000011;


		private const double BiconeOutsideBobDiameter	= 0.068;
		private const double BiconeOutsideCupDiameter	= 0.08;
		private const double BiconeGap					= 0.0195;
		private const double BiconeInertia				= 0.0000324;

		private const double DuNoüyRingInsideCupDiameter = 0.0127;
		private const double DuNoüyRingInsideBobDiameter = 0.019;
		private const double DuNoüyRingOutsideBobDiameter = 0.0198;
		private const double DuNoüyRingOutsideCupDiameter = 0.0254;
		private const double DuNoüyRingGap = 0.025;
		private const double DuNoüyRingInertia = 0.00000071;
		/// <summary>
		/// The ring uses these fixed factors rather than computing them from its diameters.
		/// </summary>
		private const double DuNoüyRingStressConstant = 845.4;
		private const double DuNoüyRingStrainConstant = 3.35645;
		#endregion

		#region Geometry parameter definitions

		/// <summary>
		/// Gap dimension parameters
		/// </summary>
		public static GeometryParameterDefinition GapDimension = new GeometryParameterDefinition(RheologyScalarIds.Gap,
																								 -0.02, 0.05,
																								 DwrGap);

		/// <summary>
		/// Outside bob diameter
		/// </summary>
		public static GeometryParameterDefinition OutsideBobDiameterDimension = new GeometryParameterDefinition(RheologyScalarIds.GeometryBobOutsideDiameter,
																												0.001, 0.1,
																												DwrOutsideBobDiameter);

		/// <summary>
		/// Inside bob diameter
		/// </summary>
		public static GeometryParameterDefinition InsideBobDiameterDimension = new GeometryParameterDefinition(RheologyScalarIds.GeometryBobInsideDiameter,
																											   0.001, 0.1,
																											   DwrInsideBobDiameter);

		/// <summary>
		/// Inside cup diameter
		/// </summary>
		public static GeometryParameterDefinition InsideCupDiameterDimension = new GeometryParameterDefinition(RheologyScalarIds.GeometryCupInsideDiameter,
																												0.001, 0.1,
																												DwrInsideCupDiameter);

		/// <summary>
		/// Outside cup diameter
		/// </summary>
		public static GeometryParameterDefinition OutsideCupDiameterDimension = new GeometryParameterDefinition(RheologyScalarIds.GeometryCupOutsideDiameter,
																												 0.001, 0.1,
																												 DwrOutsideCupDiameter);

		/// <summary>
		/// Enum that defines if we are a DWR or a Bicone
		/// </summary>
		public enum InterfacialBobType
		{
			Bicone,
			Dwr,
			DuNoüyRing,
			SurfaceDiffusion,
			Narrow = DuNoüyRing,
			DoubleWall = Dwr,
			DoubleWallRing = Dwr,
			DuNouyRing = DuNoüyRing,
			Wide = Bicone,
			SurfaceDiffusionMeasurement = SurfaceDiffusion,
		}
		private static GeometryParameterDefinition _bobTypeDimension = new GeometryParameterDefinition(RheologyScalarIds.InterfacialBobType,
																										RheologyVariableConstants.InterfacialBobType, 0, 3,
																										(int)InterfacialBobType.Bicone);
		#endregion

		// this are like the min and max values for the parameters
		// The actual values still need to be set via SetDefaults(). I do this to
		// ensure the same ordering for every geometry maintained in the object model.
		protected static GeometryParameterDefinition[] Dimensions =
		{
			OutsideCupDiameterDimension, InsideCupDiameterDimension,
			OutsideBobDiameterDimension, InsideBobDiameterDimension,
			GapDimension,  _bobTypeDimension
		};

		#region Public properties

		/// <summary>
		/// <see cref="RheologyGeometry.Gap"/>
		/// </summary>
		public override double Gap
		{
			get
			{
				lock (key)
				{
					return GetDimension(GapDimension.ScalarId);
				}
			}
			set
			{
				lock (key)
				{
					SetDimension(GapDimension.ScalarId, value);
				}
			}
		}

		/// <summary>
		/// This is <c>true</c> if the gap for the given geometry type should be shown
		/// </summary>
		public bool ShowGap
		{
			get
			{
				lock (key)
				{
					return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowGap));
				}
			}
			protected set
			{
				lock (key)
				{
					SetMiscellaneous(RheologyScalarIds.ShowGap, value);
				}
			}
		}

		/// <summary>
		/// Bob outside diameter
		/// </summary>
		public double OutsideBobDiameter
		{
			get
			{
				lock (key)
				{
					return GetDimension(OutsideBobDiameterDimension.ScalarId);
				}
			}
			set
			{
				lock (key)
				{
					SetDimension(OutsideBobDiameterDimension.ScalarId, value);
				}
			}
		}

		/// <summary>
		/// Bob inside diameter
		/// </summary>
		public double InsideBobDiameter
		{
			get
			{
				lock (key)
				{
					return GetDimension(InsideBobDiameterDimension.ScalarId);
				}
			}
			set
			{
				lock (key)
				{
					SetDimension(InsideBobDiameterDimension.ScalarId, value);
				}
			}
		}

		/// <summary>
		/// Cup inside diameter
		/// </summary>
		public double InsideCupDiameter
		{
			get
			{
				lock (key)
				{
					return GetDimension(InsideCupDiameterDimension.ScalarId);
				}
			}
			set
			{
				lock (key)
				{
					SetDimension(InsideCupDiameterDimension.ScalarId, value);
				}
			}
		}

		/// <summary>
		/// Cup outside diameter
		/// </summary>
		public double OutsideCupDiameter
		{
			get
			{
				lock (key)
				{
					return GetDimension(OutsideCupDiameterDimension.ScalarId);
				}
			}
			set
			{
				lock (key)
				{
					SetDimension(OutsideCupDiameterDimension.ScalarId, value);
				}
			}
		}
		/// <summary>
		/// This is <c>true</c> if the outside cup diameter for the given geometry type should be shown
		/// </summary>
		public bool ShowOutsideCupDiameter
		{
			get
			{
				lock (key)
				{
					return !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowOutsideCupDiameter));
				}
			}
			protected set
			{
				lock (key)
				{
					SetMiscellaneous(RheologyScalarIds.ShowOutsideCupDiameter, value);
				}
			}
		}

		/// <summary>
		/// <see cref="RheologyGeometry.GapDimensionId"/>.
		/// </summary>
		public override Guid GapDimensionId
		{
			get
			{
				return GapDimension.ScalarId;
			}
		}

		/// <summary>
		/// Definition for the bob type dimension
		/// </summary>
		public GeometryParameterDefinition BobTypeDimension
		{
			get
			{
				return _bobTypeDimension;
			}
		}

		#endregion Public properties

		public override bool IsValueEditable(Guid guid)
		{
			if (guid == InertiaDefinition.ScalarId || guid == ScalarIds.Notes)
			{
				return true;
			}
			// Bicone and surface diffusion dimensions are read-only. Only inertia, notes, and for
			// DWR/ring the dimensions and backoff distance, can be edited.
			if (IsDwr || IsDuNoüyRing)
			{
				return IsDimension(guid, GetDimensionDefinitions()) || guid == BackoffDistanceDefinition.ScalarId;
			}
			else
			{
				return false;
			}

		}

		/// <summary>
		/// <see cref="RheologyGeometry.Icon"/>
		/// </summary>
		public static Icon Icon
		{
			get
			{
				return CommonComponents.RheologyGeneral.Properties.Resources.DWR;
			}
		}

		/// <summary>
		/// <see cref="RheologyGeometry.TypeImage"/>
		/// </summary>
		public override Icon TypeImage
		{
			get
			{
				lock (key)
				{
					switch (BobType)
					{
						case InterfacialBobType.Bicone: return CommonComponents.RheologyGeneral.Properties.Resources.Bicone;
						case InterfacialBobType.Dwr:	return CommonComponents.RheologyGeneral.Properties.Resources.DWR;
						// The ring has no icon of its own and uses the DWR image.
						case InterfacialBobType.DuNoüyRing: return CommonComponents.RheologyGeneral.Properties.Resources.DWR;
						default:								return Icon;
					}
				}
			}
		}

		/// <summary>
		/// th current bob type.
		/// </summary>
		protected InterfacialBobType BobType
		{
			get
			{
				lock (key)
				{
					// The stored dimension is a double, and it is cast through int to the enum.
					return (InterfacialBobType)(int)GetDimension(_bobTypeDimension.ScalarId);
				}
			}
			set
			{
				lock (key)
				{
					// OnBobTypeChanged runs inside the lock and resets every dimension to the
					// defaults for that type, so any sizes set earlier are lost.
					SetDimension(_bobTypeDimension.ScalarId, (int)value);
					OnBobTypeChanged();
				}
			}
		}

		/// <summary>
		/// Name representation of BobType
		/// </summary>
		protected string BobTypeName
		{
			get
			{
				string name = string.Empty;

				IVariablesHandler varHandler = VariablesHandler;
				// With no variables handler the name is empty, so the default name is built from
				// the serial number only.
				if (varHandler != null)
				{
					IVariableDisplay var = varHandler.GetVariable(_bobTypeDimension.VariableId);
					CheckParameter.ForNull(var);

					name = var.Format((int)BobType, varHandler.VariablePreferences);
				}

				return name;
			}
		}

		/// <summary>
		/// Convenience property that <c>returns true</c> if this geometry uses the bicone bob type
		/// </summary>
		protected bool IsBicone
		{
			get
			{
				return BobType == InterfacialBobType.Bicone;
			}
		}

		/// <summary>
		/// Convenience property that <c>returns true</c> if this geometry uses the DWR bob type
		/// </summary>
		protected bool IsDwr
		{
			get
			{
				return BobType == InterfacialBobType.Dwr;
			}
		}

		/// <summary>
		/// Convenience property that <c>returns true</c> if this geometry uses DuNoüyRing bob type
		/// </summary>
		protected bool IsDuNoüyRing
		{
			get
			{
				return BobType == InterfacialBobType.DuNoüyRing;
			}
		}

		/// <summary>
		/// Convenience property that <c>returns true</c> if this geometry uses Surface Diffusion bob type
		/// </summary>
		protected bool IsSurfaceDiffusion
		{
			get
			{
				return BobType == InterfacialBobType.SurfaceDiffusion;
			}
		}
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		protected InterfacialGeometry()
		{
			Type = GeometryType.Interfacial;
			SetDefaults();
		}
		#endregion

		#region Create wizard dialog support

		public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
		{
			lock (key)
			{
				// The page order is dimensions, then constants, then name and notes.
				List<GeometryPageDefinition> pages = new List<GeometryPageDefinition>();

				// add the dimensions page
				pages.Add(new GeometryPageDefinition(GetDimensionsPage(),
					CommonComponents.RheologyGeneral.Properties.Resources.WizardDimensionsTitle,
					CommonComponents.RheologyGeneral.Properties.Resources.WizardDimensionsDescription));

				// add the constants page
				pages.Add(GetConstantsPageDefinition());

				// add the name page
				pages.Add(GetNameAndNotesPage());

				return new ReadOnlyCollection<GeometryPageDefinition>(pages);
			}
		}

		protected abstract IGeometryPage GetDimensionsPage();

		#endregion Create wizard dialog support

		#region Helper Functions
		/// <summary>
		/// Sets the default state for this geometry.
		/// </summary>
		private void SetDefaults()
		{
			Notes = string.Empty;

			// Bicone is has the most common parameters, so we use that
			SetDefaults(InterfacialBobType.Bicone);
			SetShowDefaults();
		}
		#endregion Helper Functions

		/// <summary>
		/// Sets the default state for this geometry.
		/// </summary>
		protected virtual void SetDefaults(InterfacialBobType bobType)
		{
			using (Transaction.On(this))
			{
				// The type is written straight to the dimension, not through BobType. Going
				// through BobType would call OnBobTypeChanged, which calls back into this method.
				SetDimension(_bobTypeDimension.ScalarId, (int)bobType);
				if (IsBicone)
				{
					OutsideCupDiameter = BiconeOutsideCupDiameter;
					// The bicone has one cup and one bob diameter, so the inside values copy the
					// outside ones. The defaults then stay valid for the DWR formulas if those are
					// used.
					InsideCupDiameter = BiconeOutsideCupDiameter;
					OutsideBobDiameter = BiconeOutsideBobDiameter;
					InsideBobDiameter = BiconeOutsideBobDiameter;
					Gap = BiconeGap;
					Inertia = BiconeInertia;
				}
				else if (IsDwr)
				{
					OutsideCupDiameter = DwrOutsideCupDiameter;
					InsideCupDiameter = DwrInsideCupDiameter;
					OutsideBobDiameter = DwrOutsideBobDiameter;
					InsideBobDiameter = DwrInsideBobDiameter;
					Gap = DwrGap;
					Inertia = DwrInertia;
				}
				else if (IsDuNoüyRing)
				{
					OutsideCupDiameter = DuNoüyRingOutsideCupDiameter;
					InsideCupDiameter = DuNoüyRingInsideCupDiameter;
					OutsideBobDiameter = DuNoüyRingOutsideBobDiameter;
					InsideBobDiameter = DuNoüyRingInsideBobDiameter;
					Gap = DuNoüyRingGap;
					Inertia = DuNoüyRingInertia;
				}
			}
		}

		/// <summary>
		///  Sets the show variables to false state for this geometry.
		/// </summary>
		private void SetShowDefaults()
		{
			ShowGap = false;
			ShowCompliance = false;
			ShowGapTemperatureCompensation = false;
			ShowGeometryThermalCompMode = false;
		}

		/// <summary>
		/// <see cref="RheologyGeometry.UpdateShowDefaults"/>
		/// </summary>
		protected override void UpdateShowDefaults()
		{
			base.UpdateShowDefaults();
			SetShowDefaults();
		}

		/// <summary>
		/// <see cref="RheologyGeometry.CalculateFactors"/>
		/// </summary>
		protected override ScalarBucket CalculateFactors(ScalarBucket dimensionsToUse)
		{
			ScalarBucket result;

			if (IsBicone)
			{
				result = CalculateBiconeFactors(dimensionsToUse);
			}
			else if (IsDwr || IsSurfaceDiffusion)
			{
				result = CalculateDwrFactors(dimensionsToUse);
			}
			else
			{
				// Any bob type not matched above takes this branch. The ring uses fixed constants,
				// and the entered dimensions are ignored.
				result = CalculateDuNoüyRingFactors();
			}

			// interfacial stuff is always the same as the normal factors
			result[RheologyScalarIds.InterfacialStressConstant].SetValue(result[RheologyScalarIds.StressConstant].GetDouble());
			result[RheologyScalarIds.InterfacialStrainConstant].SetValue(result[RheologyScalarIds.StrainConstant].GetDouble());

			// These are the same fixed values for every bob type, whatever the dimensions.
			result[RheologyScalarIds.FluidDensityFactor].SetValue(1.0e-18);
			result[RheologyScalarIds.NormalForceFactor].SetValue(1.0);


			return result;
		}

		/// <summary>
		/// Calculates DWR specific factors based on user specified dimensions.
		/// </summary>
		/// <returns><c>ScalarBucket</c></returns>
		private ScalarBucket CalculateDwrFactors(ScalarBucket dimensionsToUse)
		{
			double cupRadius = dimensionsToUse[InsideCupDiameterDimension.ScalarId].GetDouble() / 2.0;
			double bobRadius = dimensionsToUse[InsideBobDiameterDimension.ScalarId].GetDouble() / 2.0;

			double cupRadiusOutside = dimensionsToUse[OutsideCupDiameterDimension.ScalarId].GetDouble() / 2.0;
			double bobRadiusOutside = dimensionsToUse[OutsideBobDiameterDimension.ScalarId].GetDouble() / 2.0;

			ScalarBucket factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);

			//
			// calculate the stress constant
			//
			int reason = 0;
			double stressConstant = double.NaN;
			if (ValueZero(bobRadius) || ValueZero(bobRadiusOutside))
			{
				reason = InvalidGeometryBobDiameterIsZero;
			}
			else
			{
				stressConstant = 1.0 / (TwoPi * (bobRadius * bobRadius + bobRadiusOutside * bobRadiusOutside));
			}
			factors[RheologyScalarIds.StressConstant].SetValue(stressConstant);

			// strain constant is
			double strainConstant;
			// Any zero check below overwrites the stress reason, so only the last failure is kept
			// in InvalidGeometryReason. A zero outside cup radius is not checked here; it makes x2
			// infinite rather than NaN.
			if (ValueZero(cupRadius) || ValueZero(bobRadiusOutside))
			{
				strainConstant = double.NaN;
				reason = ValueZero(cupRadius) ? InvalidGeometryCupDiameterIsZero : InvalidGeometryBobDiameterIsZero;
			}
			else
			{
				// Each ratio is squared and fed to 1/(x − 1). A ratio of 1 means bob and cup share
				// a radius and the term would divide by zero, so that case gives NaN instead. With
				// the defaults, x1 = (0.0345/0.031)² ≈ 1.239 and x2 = (0.0355/0.0395)² ≈ 0.808,
				// giving about 4.19 + 5.20 ≈ 9.39.
				double x1 = bobRadius / cupRadius;
				x1 *= x1;
				double x2 = bobRadiusOutside / cupRadiusOutside;
				x2 *= x2;
				if (ValuesEqual(x1, 1.0) || ValuesEqual(x2, 1.0))
				{
					strainConstant = double.NaN;
				}
				else
				{
					strainConstant = 1.0 / (x1 - 1.0) + 1.0 / (1.0 - x2);
				}
			}
			factors[RheologyScalarIds.StrainConstant].SetValue(strainConstant);

			// This always sets the reason, so a valid calculation clears a failure left by an
			// earlier one.
			InvalidGeometryReason = reason;

			return factors;
		}

		/// <summary>
		/// Calculates the factors for a given dimension
		/// </summary>
		private ScalarBucket CalculateDuNoüyRingFactors()
		{
			ScalarBucket factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);

			factors[RheologyScalarIds.StressConstant].SetValue(DuNoüyRingStressConstant);
			factors[RheologyScalarIds.StrainConstant].SetValue(DuNoüyRingStrainConstant);
			InvalidGeometryReason = 0;
			return factors;
		}

		/// <summary>
		/// Calculates bicone specific factors based on user specified dimensions.
		/// </summary>
		/// <returns><c>ScalarBucket</c></returns>
		private ScalarBucket CalculateBiconeFactors(ScalarBucket dimensionsToUse)
		{
			double bobRadius = dimensionsToUse[OutsideBobDiameterDimension.ScalarId].GetDouble() / 2.0;
			double cupRadius = dimensionsToUse[OutsideCupDiameterDimension.ScalarId].GetDouble() / 2.0;

			ScalarBucket factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);

			// Only the outside diameters are used here. Example with the defaults: bob r = 0.034,
			// cup r = 0.04, sum of squares 0.002756, strain ≈ 0.002756 / 0.000444 ≈ 6.21. Equal
			// radii divide by zero, and no zero checks are made, so the results can be infinite or
			// NaN. InvalidGeometryReason is not touched here.
			double bobCupRadii = (bobRadius * bobRadius) + (cupRadius * cupRadius);

			factors[RheologyScalarIds.StrainConstant].SetValue(bobCupRadii / ((cupRadius * cupRadius) - (bobRadius * bobRadius)));
			factors[RheologyScalarIds.StressConstant].SetValue(bobCupRadii / (4.0 * Math.PI * cupRadius * cupRadius * bobRadius * bobRadius));

			return factors;
		}

		/// <summary>
		/// <see cref="RheologyGeometry.CalculateSampleVolume"/>
		/// </summary>
		protected override double CalculateSampleVolume()
		{
			// Interfacial geometries report no sample volume.
			return double.NaN;
		}

		/// <summary>
		/// Returns the default geometry name
		/// </summary>
		public string GetDefaultName(string format)
		{
			lock (key)
			{
				// The format gets the bob type name as {0} and the serial number as {1}.
				string name = string.Format(CultureInfo.CurrentCulture, format, BobTypeName, SerialNumberText);

				// removed trailing list separator character
				return RemoveTrailingSeparator(name);
			}
		}

		/// <summary>
		/// Removes the trailing list separator, if any, from the specified string.
		/// </summary>
		/// <param name="name">The specified string.</param>
		/// <returns>The resulting string.</returns>
		private static string RemoveTrailingSeparator(string name)
		{
			// The string is trimmed first, so a separator followed by a space is still found. Only
			// one trailing separator is removed, and the result is not trimmed again.
			name = name.Trim();

			string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
			// This guards Substring when the name is shorter than the separator, for example when
			// it is empty.
			if (name.Length >= listSeparator.Length)
			{
				if (string.Equals(name.Substring(name.Length - listSeparator.Length), listSeparator))
				{
					name = name.Substring(0, name.Length - listSeparator.Length);
				}
			}

			return name;
		}

		#region Event handling

		/// <summary>
		/// Performs the default action when bob type value changes.
		/// </summary>
		protected virtual void OnBobTypeChanged()
		{
			// While cloning, the copied dimensions must survive, so defaults are not reapplied.
			// The show flags are still reset.
			if (!Cloning)
			{
				SetDefaults(BobType);
			}
			UpdateShowDefaults();
		}

		/// <summary>
		/// <see cref="CommonComponents.General.BaseSettableId.OnDimensionChanged(MultipleEventArgs)"/>
		/// </summary>
		protected override void OnDimensionChanged(MultipleEventArgs e)
		{
			// The transaction groups the default resets caused by a type change with the base
			// handling into one change.
			using (Transaction.On(this))
			{
				foreach (SingleEventArgs single in e)
				{
					Guid eventGuid = ScalarEventHelper.GetScalarIdFromEventArgs(single);
					// Events that carry no scalar id are skipped, but they still reach the base
					// handler.
					if (eventGuid != Guid.Empty)
					{
						OnDimensionChanged(eventGuid);
					}
				}

				base.OnDimensionChanged(e);
			}
		}

		/// <summary>
		/// <see cref="CommonComponents.General.BaseSettableId.OnDimensionChanged(MultipleEventArgs)"/>
		/// </summary>
		protected virtual void OnDimensionChanged(Guid scalarId)
		{
			// A bob type change coming in through dimension events also resets the defaults.
			// Changing other dimensions does nothing extra here.
			if (scalarId == BobTypeDimension.ScalarId)
			{
				OnBobTypeChanged();
			}
		}
		#endregion

		#region Dimensions
		/// <summary>
		/// Dimension defintions.
		/// </summary>
		/// <returns></returns>
		public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
		{
			return new ReadOnlyCollection<GeometryParameterDefinition>(Dimensions);
		}
		#endregion

		/// <summary>
		/// <see cref="RheologyGeometry.DimensionScalars"/>
		/// </summary>
		protected override List<GeometryDimensionInformation> DimensionScalars
		{
			get
			{
				string cupInsideDiameterName = IsBicone ? CommonComponents.RheologyGeneral.Properties.Resources.CupDiameter :
					CommonComponents.RheologyGeneral.Properties.Resources.CupInsideDiameter;
				string bobInsideDiameterName = IsBicone ? CommonComponents.RheologyGeneral.Properties.Resources.BiconeDiameter :
					CommonComponents.RheologyGeneral.Properties.Resources.RingInsideDiameter;
				return new List<GeometryDimensionInformation>()
				{
					GeometryDimensionInformation.CreateString(RheologyScalarIds.InterfacialBobType, Geometry.InterfacialBobType),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryCupInsideDiameter, cupInsideDiameterName, Geometry.CupInsideDiameter),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryBobInsideDiameter, bobInsideDiameterName, Geometry.BobInsideDiameter),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryBobOutsideDiameter, CommonComponents.RheologyGeneral.Properties.Resources.RingOutsideDiameter, Geometry.RingOutsideDiameter),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryCupOutsideDiameter, CommonComponents.RheologyGeneral.Properties.Resources.CupOutsideDiameter, Geometry.CupOutsideDiameter),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Gap, Geometry.Gap),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, Geometry.LoadingGap),

				};
			}
		}
	}
	#endregion
}
