using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.Utils;
using DataExportSchema = CalroVex.Common.DataExportSchema;
using System.Drawing;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.Common;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;


// ReSharper disable NonReadonlyFieldInGetHashCode


namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
	/// <summary>
	/// These geometries are for the new DMA Clamps that will work with the new G2
	/// hardware.
	/// This new implementation includes the DMA clamp as well as the new spacer
	/// and film tools.
	/// </summary>
	public class DMAClampGeometry : AresG2SolidSample, IDmaClamp
	{

		#region Data Members
		private DMAClampCalculator clampCalc;

		#region Constants for constants
		/// <summary>
		/// Half of MotorFullRange. It is the constructor's default reference displacement and sits
		/// midway through the motor travel, in the same metre units as the other displacements.
		/// </summary>
		public const double MotorMidPoint = 0.0125;
		public const double MotorFullRange = 0.025;
		#endregion

		private const int lengthID = 0;
		private const int widthID = 1;
		private const int thicknessID = 2;

		private const int refPosID = 9;
		private const int spacerID = 8;

		private const int DMAshapeID = 10;
		private const int Q800shapeID = 11;

		private readonly List<Guid> _editScalars = new List<Guid>()
		{
			RheologyScalarIds.InnerDiameter,
			RheologyScalarIds.OuterDiameter,
			RheologyScalarIds.CrossSectionArea,
			RheologyScalarIds.ClampConstantVolume,
			RheologyScalarIds.FiberDenier,
			RheologyScalarIds.FiberTex,
			RheologyScalarIds.FiberMeasurementType,
			RheologyScalarIds.ProcedureSolidDensity,
			RheologyScalarIds.BendingMoment,
			RheologyScalarIds.ClampSpacerThickness,
			RheologyScalarIds.ClampPreloadDirection,
			RheologyScalarIds.ClampMotorDirection
		};

		private readonly List<ScalarDatePair> _editCalibrationScalars = new List<ScalarDatePair>()
		{
			new ScalarDatePair()
			{
				ScalarId = RheologyScalarIds.ClampRefDisplacement,
				CalibrationDateId = TartScalarIds.GeometryDMAComplianceCalDate
			}
		};

		#endregion Data Members

		#region structures
		struct ScalarDatePair
		{
			public Guid ScalarId { get; set; }
			public Guid CalibrationDateId { get; set; }
		}
		#endregion structures


		#region Constructors

		/// <summary>
		///  Ctor
		/// </summary>
		public DMAClampGeometry()
		{
			GeomSet = SimpleStepGeomSet.DmaSampleTesting;
			GeomType = SimpleStepGeomType.DmaRectTen;
			GeomShape = DMAClampShape.Rectangular;

			PreloadDir = Preload.None;
			// The shape ID is cast to an InstrumentType; the value depends only on the constant
			// DMAshapeID.
			InstrumentType = (InstrumentType)DMAshapeID;
			Type = GeometryType.DmaClampSubmerged;

			ClampMotorDirection = MotorDirectionOverride.AutoOpposite;
			ClampRefDisplacement = MotorMidPoint;
			FilmRefDisplacement = 0.0;
			BackoffDistance = .002;

			SolidDensity = 1000.0;
			ClampCompliance = 0.0;
			FilmCompliance = 0.0;

			UseConstantVolume = false;

			LinearStressConstDim = 1.0;
			LinearStrainConstDim = 1.0;
			CrossSectionArea = .0001;
			ReferenceVolume = 0.0;

			ScrewType = FilmClampScrewType.SinglePlungerFilmClamp;

			// SetDefaults runs after the individual properties are set, so the default dimensions
			// replace any of them they cover, and the show flags are computed from the GeomType
			// already set.
			SetDefaults();

			GeometryDMAComplianceCalDate = DateTime.MinValue;
			GeometryDMAFilmComplianceCalDate = DateTime.MinValue;
			GeometryToolMassCalDate = DateTime.MinValue;

			// note: these are on top of the ones from RheologyGeometry
			AddLimits(new[] { InnerDiameterTypeDef, OuterDiameterTypeDef, FiberDenierDef, FiberTexDef });
		}

		#region static Limits

		private static readonly GeometryParameterDefinition BendingMomentDef = new GeometryParameterDefinition(
			RheologyScalarIds.BendingMoment,  0.0, double.MaxValue, 0.000001);

		private static readonly GeometryParameterDefinition CrossSectionAreaDef = new GeometryParameterDefinition(RheologyScalarIds.CrossSectionArea, 0.0,
			double.MaxValue, 0.000001);

		public static GeometryParameterDefinition InnerDiameterTypeDef = new GeometryParameterDefinition(
			RheologyScalarIds.InnerDiameter, 0, 0.1, .0290);

		public static GeometryParameterDefinition OuterDiameterTypeDef =
			new GeometryParameterDefinition(RheologyScalarIds.OuterDiameter, 0, 0.1, .0320);

		private static readonly GeometryParameterDefinition FiberDenierDef = new GeometryParameterDefinition(
			RheologyScalarIds.FiberDenier, 0, 100000, 1,
			LimitsRecord.LimitsFlags.ForceLoad);

		private static readonly GeometryParameterDefinition FiberTexDef = new GeometryParameterDefinition(
			RheologyScalarIds.FiberTex, 0, 100000, 1,
			LimitsRecord.LimitsFlags.ForceLoad);

		private static readonly GeometryParameterDefinition FiberMeasurementType = new GeometryParameterDefinition(
			RheologyScalarIds.FiberMeasurementType, 0, 2, 0,
			LimitsRecord.LimitsFlags.ForceLoad);

		private static readonly GeometryParameterDefinition DensityDef = new GeometryParameterDefinition(
			RheologyScalarIds.ProcedureSolidDensity, 0.0, double.MaxValue, 1000.0);

		private static readonly GeometryParameterDefinition[] LocalDimensions =
		{
			SolidSample.LengthDimension,
			SolidSample.WidthDimension,
			SolidSample.ThicknessDimension,
			SolidSample.DiameterDimension,
			InnerDiameterTypeDef,
			OuterDiameterTypeDef,
			BendingMomentDef,
			CrossSectionAreaDef,
			FiberTexDef,
			FiberDenierDef,
			FiberMeasurementType,
			DensityDef
		};

		#endregion static Limits


		/// <summary>
		/// Sets defaults
		/// </summary>
		private void SetDefaults()
		{
			// The default dimensions bucket is disposed once SetDimensions has taken its values.
			using (var db = CreateDefaultDimensions(LocalDimensions))
				SetDimensions(db);

			setShowDefaults();
		}

		private void setShowDefaults()
		{
			// linear constants are for ALL
			ShowLinearConstants = true;

			// rotational constants are NEVER
			ShowRotationalConstants = false;

			// compliance is normally there

			ShowCompliance = DMAClampHelpers.GetShowCompliance(this);

			// for most clamps we have the zero offset
			ShowZeroOffset = DMAClampHelpers.GetShowZeroOffset(this);

			// Mass, film compliance and Poisson's ratio visibility depend only on GeomType; the
			// other flags take the whole geometry.
			ShowMass = DMAClampHelpers.GetShowMass(GeomType);

			// we have film clamp compliance for some

			ShowFilmCompliance = DMAClampHelpers.GetShowFilmCompliance(GeomType);

			ShowPoissonsRatio = DMAClampHelpers.GetShowPoissonsRatio(GeomType);

			// we can have the film displacement for some - 10.12 & spacer
			FilmShowRefDisplacement = DMAClampHelpers.GetShowFilmRefDisplacement(this);

			ShowFluidDensityConstant = false;
		}

		protected override void UpdateShowDefaults()
		{
			base.UpdateShowDefaults();
			setShowDefaults();
		}


		public override bool IsValueEditable(Guid guid)
		{
			// An editable answer from the base class wins; the rules below can only add
			// editability, never remove it.
			bool isEditable = base.IsValueEditable(guid);
			if (isEditable)
				return true;

			if (guid == RheologyScalarIds.LinearStressConstant || guid == RheologyScalarIds.LinearStrainConstant)
			{
				// The linear constants are typed in by hand only for Generic; for other types they
				// are left uneditable.
				return (GeomType == SimpleStepGeomType.Generic); // Only enable for Generic
			}

			// if we are online, return whether the app is online
			if (guid == RheologyScalarIds.CalibrateEnabled)
			{
				// Make this editable for ARES to signal cut off taken from storage
				// to calibrate in simple step window.  This only can happen for submerged DMAs
				IHasInstrument ihi = MainApp.App as IHasInstrument;
				// With no instrument available the check falls through to the calibration and
				// scalar list tests below.
				if (ihi != null && ihi.Instrument != null)
					return ihi.Instrument.IsOnline;
			}

			bool found;
			bool editableValue = IsCalibrationValueEditable(guid, out found);
			if (found)
				return editableValue;

			return _editScalars.Contains(guid);
		}

		#endregion Constructors

		#region Methods

		public override GeometryCalcType CalcType
		{
			get { return GeometryCalcType.CalculatedForBuiltInProbes; }
		}


		public override string TypeString
		{
			get
			{
				lock (key)
					return DMAClampHelpers.GetClampName(this);
			}
		}

		public override bool FactorsVary
		{
			get
			{
				// for the 10.12 we turn off the vary property
				return (GeomType != SimpleStepGeomType.DmaRectSpacerTen) && base.FactorsVary;
			}
		}

		public override bool IsValueEditableAfterRun(Guid guid)
		{
			// Constant volume may be toggled after a run only once a reference volume has been
			// captured.
			if (guid == RheologyScalarIds.ClampConstantVolume)
				return (ReferenceVolume > 0);

			// DMA we can't change anything if the volume is constant and the RefVolumeis set
			if (UseConstantVolume && ReferenceVolume != 0.0)
				return false;

			bool isEditable = base.IsValueEditableAfterRun(guid);
			if (isEditable)
				return true;

			// Only Generic  can change linear constants after the run
			if (guid == RheologyScalarIds.LinearStressConstant || guid == RheologyScalarIds.LinearStrainConstant)
			{
				return (GeomType == SimpleStepGeomType.Generic); // Only enable for Generic
			}

			bool found;
			bool calibratedValue = IsCalibrationValueEditable(guid, out found);
			if (found)
				return calibratedValue;

			// Make geometry parameters editable even if a run is in progress, so parameter array can be 
			// recalculated if user changes properties.

			if (IsDimension(guid, GetDimensionDefinitions()))
				return true;


			return _editScalars.Contains(guid);
		}



		/// <summary>
		/// allow editing of certain parameters only if the factory
		/// calibration date is not set
		/// </summary>
		/// <param name="guid">guid to check</param>
		/// <param name="found">valid it it is found</param>
		/// <returns>true if editable</returns>
		private bool IsCalibrationValueEditable(Guid guid, out bool found)
		{
			// found tells the caller whether this method decided the answer; when it is false the
			// caller goes on to its other rules.
			found = false;
			bool isEditable = false;

			if (guid == TartScalarIds.ClampCompliance || guid == TartScalarIds.FilmCompliance ||
				guid == RheologyScalarIds.GeometryMass)
			{
				// Compliances and mass are editable only for the Generic type, and are locked for
				// every built-in clamp.
				isEditable = GeomType == SimpleStepGeomType.Generic;
				found = true;
			}
			else
			{
				// not found yet - but maybe found in our calibration scalars?
				foreach (ScalarDatePair p in _editCalibrationScalars)
				{
					if (p.ScalarId == guid)
					{
						// they match - now check the calibrate done value
						DateTime dt = MiscellaneousBucket[p.CalibrationDateId].GetDateTime();
						// An unset calibration date (DateTime.MinValue) is what makes the value
						// editable; once a calibration date exists the value is locked.
						if (dt == DateTime.MinValue)
						{
							// we have an editable case
							isEditable = true;
						}

						found = true;
						// Only the first matching pair is checked.
						break;
					}
				}
			}

			return isEditable;
		}


		public static IGeometry Create(GeometryType type)
		{
			// The type argument is ignored; every call builds the default submerged rectangular
			// tension clamp.
			return new DMAClampGeometry();
		}

		/// <summary>
		/// Converts from the array to the local factors and dimensions
		/// </summary>
		/// <param name="fg"></param>
		public override void FromArray(float[] fg)
		{
			lock (key)
			{

				// FromArray reads back only the rectangular layout of slots 0 to 2; other shapes'
				// values in those slots are still stored as Length, Width and Thickness.
				GeomShape = (DMAClampShape)fg[DMAshapeID];
				// The array holds millimetres and the properties hold metres. Example: 20.0 in
				// fg[0] becomes Length 0.02.
				Length = fg[lengthID] * 1e-3;
				Width = fg[widthID] * 1e-3;
				Thickness = fg[thicknessID] * 1e-3;

				ClampRefDisplacement = fg[refPosID] * 1e-3;
				ClampSpacerThickness = fg[spacerID] * 1e-3;

			}
		}

		/// <summary>
		/// Create the geometry for sending to the instrument
		/// </summary>
		/// <param name="fg"></param>
		public override void ToArray(float[] fg)
		{
			lock (key)
			{

				// The dimension list fills fg from index 0 and holds at most three entries, so it
				// never reaches the shape slots at 10 and 11 or the spacer and reference slots at
				// 8 and 9.
				List<double> dimList = buildDimensionList();

				// write the first elements of the array from the dimensions
				for (int i = 0; i < dimList.Count; i++)
					fg[i] = (float)dimList[i];

				fg[DMAshapeID] = (int)(GeomShape);
				fg[Q800shapeID] = (int)Q800Geom;

				// handle the reference posisition and spacer option
				// we always want to send the gapOffset so it can be taken into account when
				// doing any manual control
				fg[refPosID] = (float)DMAClampFromTart.GetGapOffset(this);
				fg[spacerID] = (float)(ClampSpacerThickness * 1000.0);
			}
		}

		/// <summary>
		/// the data needs the dimensions in mm so this function creates
		/// a list in the correct order for each geometry
		/// </summary>
		/// <returns></returns>
		private List<double> buildDimensionList()
		{
			bool doMultipy = true;
			// The spacer clamp sends half the stored thickness, because Thickness is set from the
			// gap, which spans the two sample layers either side of the spacer. Example: a 2 mm
			// gap is sent as 1.0 in fg[2].
			double t = GeomType == SimpleStepGeomType.DmaRectSpacerTen ? .5 * Thickness : Thickness;
			List<double> ret;
			switch (GeomShape)
			{
				case DMAClampShape.Rectangular:
					ret = new List<double> { Length, Width, t };
					break;
				case DMAClampShape.Cylindrical:
					ret = new List<double> { Length, Diameter };
					break;
				case DMAClampShape.Tubular:
					ret = new List<double> { Length, InnerDiameter, OuterDiameter };
					break;

				// Generic and GenericLinear build already-scaled values, so the common
				// metre-to-millimetre multiply below is turned off for them. Example:
				// CrossSectionArea 0.0001 m² is sent as 100 mm².
				case DMAClampShape.Generic:
					ret = new List<double> { Length * 1000.0, CrossSectionArea * 1000000.0 };
					doMultipy = false;
					break;
				case DMAClampShape.GenericLinear:
					// The linear constants are scaled down rather than up, by 1e-3 and 1e-6, and
					// are not multiplied again.
					ret = new List<double> { LinearStrainConstDim * 1.0e-3, LinearStressConstDim * 1.0e-6 };
					doMultipy = false;
					break;
				// Fiber sends Width twice to fill the three-slot layout; whatever reads fg expects
				// three values here.
				case DMAClampShape.Fiber:
					ret = new List<double> { t, Width, Width };
					break;
				case DMAClampShape.DualCantilever:
					ret = new List<double> { t, Diameter };
					break;
				case DMAClampShape.DualCantileverTubular:
					ret = new List<double> { Thickness, InnerDiameter, OuterDiameter };
					break;
				// An unknown shape writes no dimension slots, so fg[0..2] keep whatever the
				// caller's array already held.
				default:
					ret = new List<double>();
					break;

			}
			// Dimensions are stored in metres and the instrument expects millimetres. Example:
			// Length 0.02 m is sent as 20.0.
			if (doMultipy)
			{
				for (int i = 0; i < ret.Count; i++)
					ret[i] *= 1000.0;
			}

			return ret;
		}

		/// <summary>
		/// Assigns our gap value to be the thickness for a 
		/// 6, 8, 9, & 10.12
		/// </summary>
		public override bool UpdateFromInstrument(ITartInstrument instr)
		{
			// A NaN gap means no position is available; the geometry is left unchanged and false
			// is returned.
			double gap = instr.StageControl.CurrentGap;	// control position
			if (double.IsNaN(gap))
				return false;

			// so things movi in the correct position
			gap *= DMAClampHelpers.GapDirection(this);

			using (var t = Transaction.On(this))
			{
				switch (GeomType)
				{
					// For these types the gap is the sample length.
					case SimpleStepGeomType.DmaRectThin:
					case SimpleStepGeomType.DmaRectAbs:
						Length = gap;
						// Factors are recalculated inside the same transaction so that they match
						// the new length.
						CalculateAndStoreFactors();
						// a length at or below zero is kept; only the reason is recorded
						if (gap <= 0)
						{
							InvalidGeometryReason = InvalidGeometryNegativeGapLength;
						}
						break;

					case SimpleStepGeomType.DmaRectTen:
					case SimpleStepGeomType.DmaRectSpacerTen:
						if (!double.IsNaN(gap))
						{
							// For tension clamps the gap sets both thickness and length. Thickness
							// is halved later in buildDimensionList for the spacer type.
							Thickness = gap;
							Length = gap;
						}

						CalculateAndStoreFactors();
						if (gap <= 0)
						{
							InvalidGeometryReason = InvalidGeometryNegativeGapLength;
						}
						break;

				}
			}

			return true;
		}

		#endregion Methods

		#region Properties

		public SimpleStepGeomSet GeomSet
		{
			get
			{
				return (SimpleStepGeomSet)MiscellaneousBucket[RheologyScalarIds.SimpleStepGeomSet].GetInt();
			}

			set
			{
				MiscellaneousBucket[RheologyScalarIds.SimpleStepGeomSet].SetValue((int)value);
			}
		}

		public SimpleStepGeomType GeomType
		{
			get
			{
				return (SimpleStepGeomType)MiscellaneousBucket[RheologyScalarIds.SimpleStepGeomType].GetInt();
			}
			set
			{
				// The old value is compared before the store, so the show flags are recomputed
				// only on a real change.
				bool changed = (GeomType != value);
				MiscellaneousBucket[RheologyScalarIds.SimpleStepGeomType].SetValue((int)value);
				if (changed)
				{
					// handle the show parameters
					setShowDefaults();
				}
			}
		}


		#region IHasReferenceVolume
		public double ReferenceVolume
		{
			get
			{
				return MiscellaneousBucket[RheologyScalarIds.ReferenceVolume].GetNumericValue();
			}
			set
			{
				MiscellaneousBucket[RheologyScalarIds.ReferenceVolume].SetValue(value);
			}
		}
		#endregion IHasReferenceVolume

		public DMAClampShape GeomShape
		{
			get
			{
				return (DMAClampShape)MiscellaneousBucket[RheologyScalarIds.SimpleStepGeomShape].GetInt();
			}
			set
			{
				MiscellaneousBucket[RheologyScalarIds.SimpleStepGeomShape].SetValue((int)value);
			}
		}

		public bool ClampShowSpacer
		{
			get
			{
				return MiscellaneousBucket[RheologyScalarIds.ClampShowSpacer].GetBool();
			}
			set
			{
				MiscellaneousBucket[RheologyScalarIds.ClampShowSpacer].SetValue(value);
			}
		}

		public bool ShowZeroOffset
		{
			get
			{
				return MiscellaneousBucket[RheologyScalarIds.ClampShowZeroOffset].GetBool();
			}
			set
			{
				MiscellaneousBucket[RheologyScalarIds.ClampShowZeroOffset].SetValue(value);
			}
		}

		public bool ShowFilmCompliance
		{
			get
			{
				return MiscellaneousBucket[RheologyScalarIds.ClampShowFilmCompliance].GetBool();
			}
			set
			{
				MiscellaneousBucket[RheologyScalarIds.ClampShowFilmCompliance].SetValue(value);
			}
		}

		public bool FilmShowRefDisplacement
		{
			get
			{
				return MiscellaneousBucket[RheologyScalarIds.FilmShowRefDisplacement].GetBool();
			}
			set
			{
				MiscellaneousBucket[RheologyScalarIds.FilmShowRefDisplacement].SetValue(value);
			}
		}

		public Preload PreloadDir
		{
			get
			{
				return (Preload)MiscellaneousBucket[RheologyScalarIds.ClampPreloadDirection].GetInt();
			}
			set
			{
				MiscellaneousBucket[RheologyScalarIds.ClampPreloadDirection].SetValue((int)value);
			}
		}

		public MotorDirectionOverride ClampMotorDirection
		{
			get
			{
				return (MotorDirectionOverride)MiscellaneousBucket[RheologyScalarIds.ClampMotorDirection].GetInt();
			}
			set
			{
				MiscellaneousBucket[RheologyScalarIds.ClampMotorDirection].SetValue((int)value);
			}
		}

		public bool UseConstantVolume
		{
			get
			{
				return MiscellaneousBucket[RheologyScalarIds.ClampConstantVolume].GetBool();
			}
			set
			{
				MiscellaneousBucket[RheologyScalarIds.ClampConstantVolume].SetValue(value);
			}
		}

		public FilmClampScrewType ScrewType
		{
			get
			{
				return (FilmClampScrewType)MiscellaneousBucket[TartScalarIds.FilmClampScrewType].GetInt();
			}
			set
			{
				MiscellaneousBucket[TartScalarIds.FilmClampScrewType].SetValue((int)value);
			}
		}

		public Preload PreloadDefault
		{
			get
			{
				return DMAClampHelpers.GetDMAPreloadDirDef(this);
			}
		}

		/// <summary>
		/// get the shape bits for this unique geometry
		/// </summary>
		public DMAShapeBits SampleShapeBits
		{
			get { return DMAClampHelpers.GetSampleShapes(GeomType); }
		}

		#region Sets the default dimensions for the clamps.

		public void SetDefaultDimensions()
		{
			DMAClampHelpers.SetDefaultDimensions(this);
			UpdateShowDefaults();
		}

		#endregion Sets the default dimensions for the clamps.

		/// <summary>
		/// Add spacer specific scalar replacements
		/// </summary>
		public override List<ScalarNameReplacement> ScalarNameReplacements
		{
			get
			{
				//Start with the base class
				List<ScalarNameReplacement> retVal = base.ScalarNameReplacements;

				retVal.Add(new ScalarNameReplacement(RheologyScalarIds.ClampSpacerThickness,
					CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources.DMAGeometryConstants_Referenceposition_5));

				return retVal;
			}
		}

		/// <summary>
		/// gets the dimension information for the specific clamp
		/// </summary>
		protected override List<GeometryDimensionInformation> DimensionScalars
		{
			get
			{
				switch (GeomShape)
				{
					// Rectangular
					case DMAClampShape.Rectangular:
						return GetRectangularDimensionScalars();

					case DMAClampShape.Cylindrical:
						return
							new List<GeometryDimensionInformation>
								{
									GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, DataExportSchema.Geometry.Length),
									GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Diameter,
																			  DataExportSchema.Geometry.Diameter)
								};

					//Tubular
					case DMAClampShape.Tubular:
						return
							new List<GeometryDimensionInformation>
								{
									GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, DataExportSchema.Geometry.Length),
									GeometryDimensionInformation.CreateDouble(RheologyScalarIds.InnerDiameter,
																			  DataExportSchema.Geometry.InnerDiameter),
									GeometryDimensionInformation.CreateDouble(RheologyScalarIds.OuterDiameter,
																			  DataExportSchema.Geometry.OuterDiameter)
								};

					case DMAClampShape.GenericLinear:
						// this needs to match the tart3
						return
							new List<GeometryDimensionInformation>
								{
									GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStressConstant,
																			  DataExportSchema.Geometry.LinearStressConstant),
									GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStrainConstant,
																			  DataExportSchema.Geometry.LinearStrainConstant)
								};

					//fiber module
					case DMAClampShape.Fiber:
						return
							new List<GeometryDimensionInformation>
								{
									GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness,
																			  DataExportSchema.Geometry.Thickness),
									GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Width,
																			  DataExportSchema.Geometry.Width)
								};

					//10.12
					case DMAClampShape.DualCantilever:
						return
							new List<GeometryDimensionInformation>
								{
									GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness,
																			  DataExportSchema.Geometry.Thickness),
									GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Diameter,
																			  DataExportSchema.Geometry.Diameter)
								};

					//10.13
					case DMAClampShape.DualCantileverTubular:
						return
							new List<GeometryDimensionInformation>
								{
									GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness,
																			  DataExportSchema.Geometry.Thickness),
									GeometryDimensionInformation.CreateDouble(RheologyScalarIds.InnerDiameter,
																			  DataExportSchema.Geometry.InnerDiameter),
									GeometryDimensionInformation.CreateDouble(RheologyScalarIds.OuterDiameter,
																			  DataExportSchema.Geometry.OuterDiameter)
								};

					case DMAClampShape.Generic:
						return GetGenericDimensionScalars();

					case DMAClampShape.Q800:
						return GetFiberDimensionScalars();
					// Anything goes
					default:
						return new List<GeometryDimensionInformation>();
				}
			}
		}


		/// <summary>
		/// gets the rectangular clamp parameters because the 9 and 10.12 have
		/// the spacers we need to handle parameter elimination individually.
		/// </summary>
		/// <returns></returns>
		private List<GeometryDimensionInformation> GetRectangularDimensionScalars()
		{
			// For the spacer clamp, Length is shown labelled as height, and the order becomes
			// thickness, width, height.
			if (GeomType == SimpleStepGeomType.DmaRectSpacerTen)
			{
				// we have the extra parameter
				return new List<GeometryDimensionInformation>
						   {
							   GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness, DataExportSchema.Geometry.Thickness),
							   GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Width, DataExportSchema.Geometry.Width),
							   GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, Resources.DMAHeight,
																		 DataExportSchema.Geometry.Height)
						   };
			}
			else
			{
				// can use the normal 
				return new List<GeometryDimensionInformation>
						   {
							   GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, DataExportSchema.Geometry.Length),
							   GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Width, DataExportSchema.Geometry.Width),
							   GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness, DataExportSchema.Geometry.Thickness)
						   };
			}
		}

		/// <summary>
		/// gets the dimension information for the three generic geometries.
		/// </summary>
		/// <returns></returns>
		private List<GeometryDimensionInformation> GetGenericDimensionScalars()
		{
			// generic requires a length and the c/s Area
			List<GeometryDimensionInformation> ret = new List<GeometryDimensionInformation>();

			// flexible
			switch (GeomType)
			{
				case SimpleStepGeomType.SingleCantileverBending:
				case SimpleStepGeomType.DmaRectThin:
				case SimpleStepGeomType.DmaRectTen:
				case SimpleStepGeomType.DmaRectAbs:
				case SimpleStepGeomType.GenericLinear:
					ret.Add(GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, DataExportSchema.Geometry.Length));
					break;

				case SimpleStepGeomType.ThreePointBend:
				case SimpleStepGeomType.DmaRectSpacerTen:
				case SimpleStepGeomType.TensileFilm:
					ret.Add(GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness, DataExportSchema.Geometry.Thickness));
					break;
			}

			// Bending moment is added for SingleCantileverBending, GenericLinear and DmaRectTen
			// only.
			if (!((GeomType != SimpleStepGeomType.SingleCantileverBending) && (GeomType != SimpleStepGeomType.GenericLinear)) ||
				(GeomType == SimpleStepGeomType.DmaRectTen))
			{
				ret.Add(GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BendingMoment, DataExportSchema.Geometry.BendingMoment));
			}

			// Cross-section area is listed for every type except Generic.
			if (GeomType != SimpleStepGeomType.Generic)
			{
				ret.Add(GeometryDimensionInformation.CreateDouble(RheologyScalarIds.CrossSectionArea, DataExportSchema.Geometry.CrossSectionArea));
			}

			return ret;

		}

		/// <summary>
		/// gets the dimension information for the three fiber geometries.
		/// </summary>
		/// <returns></returns>
		private List<GeometryDimensionInformation> GetFiberDimensionScalars()
		{
			Guid measurementType = Guid.Empty;
			IField<double>
				measureDescription = null;

			Guid density = Guid.Empty;
			IField<double> densityDescription = null;
			// The measurement type is stored as a double: 0 means denier, 1 means tex and 2 means
			// area. Density is listed only for denier and tex.
			double measureType = GetDimension(RheologyScalarIds.FiberMeasurementType);
			switch (measureType)
			{
				case 0.0:
					// Denier
					measurementType = RheologyScalarIds.FiberDenier;
					measureDescription = DataExportSchema.Geometry.FiberDenier;

					density = RheologyScalarIds.ProcedureSolidDensity;
					densityDescription = DataExportSchema.Geometry.ProcedureSolidDensity;

					break;
				case 1.0:
					// Tex
					measurementType = RheologyScalarIds.FiberTex;
					measureDescription = DataExportSchema.Geometry.FiberTex;

					density = RheologyScalarIds.ProcedureSolidDensity;
					densityDescription = DataExportSchema.Geometry.ProcedureSolidDensity;

					break;
				case 2.0:
					// Area
					measurementType = RheologyScalarIds.CrossSectionArea;
					measureDescription = DataExportSchema.Geometry.CrossSectionArea;

					break;
				// Any other value leaves measurementType empty, and an entry with an empty ID is
				// still added first.
				default:
					break;
			}

			var retVal =
				new List<GeometryDimensionInformation>
					{
						GeometryDimensionInformation.CreateDouble(measurementType, measureDescription),
						GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, DataExportSchema.Geometry.Length)
					};

			// if we have a description add it - if not leave it alone
			if (density != Guid.Empty)
			{
				retVal.Add(GeometryDimensionInformation.CreateDouble(density, Resources.SampleDensity, densityDescription));
			}

			return retVal;
		}

		protected override List<OptionalParameter> AdditionalOptionalParameters
		{
			get { return new List<OptionalParameter>(); }
		}

		// EXT-10575: display proper short length and short width for DMA/Q800 geom
		public String GetClampSize()
		{
			// only re-uses the DimensionScalars defined in this class, not the base class.
			List<GeometryDimensionInformation> dimScalars = DimensionScalars;
			StringBuilder result = new StringBuilder();

			string
				unit = String.Empty;

			bool isFirst = true;
			foreach (GeometryDimensionInformation dimension in dimScalars)
			{
				string tempUnit;
				string tempParameter = GetDimensionText(dimension.ScalarId, out tempUnit);
				bool useParameter = false;

				if (isFirst)
				{
					useParameter = true;
					isFirst = false;
					unit = tempUnit;
				}
				else
				{
					useParameter = (string.Compare(unit, tempUnit) == 0);
				}

				if (useParameter)
				{
					if (result.Length > 0)
					{
						result.Append(" x ");
					}
					result.Append(tempParameter);
				}
			}

			if (result.Length > 0 && unit.Length > 0)
			{
				result.Append(" ");
				result.Append(unit);
			}

			return result.ToString();
		}

		private string GetDimensionText(Guid scalarId, out string units)
		{
			var dimension = DimensionsBucket[scalarId];
			IVariableDisplay variable = null;
			if (dimension.VariableId != Guid.Empty)
				variable = VariablesManager.Instance.FindVariable(dimension.VariableId);
			string retVal = string.Empty;
			units = string.Empty;
			if (dimension.StorageType == ValueStorageType.String)
			{
				retVal = dimension.GetString();
			}
			else if (variable != null)
			{
				var pref = ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences;
				retVal = variable.Format(dimension.GetDouble(), pref, null, false);
				units = variable.GetCurrentUnits(pref);
			}
			return retVal;
		}

		/// <summary>
		/// gets the Q800 for the clamp
		/// </summary>
		public Q800GeomShape Q800Geom
		{
			get { return DMAClampHelpers.GetQ800GeomShape(this); }
		}

		#region Expose X factors
		public double InnerDiameter { get { lock (key) return GetDimension(RheologyScalarIds.InnerDiameter); } set { lock (key) SetDimension(RheologyScalarIds.InnerDiameter, value); } }
		public double OuterDiameter { get { lock (key) return GetDimension(RheologyScalarIds.OuterDiameter); } set { lock (key) SetDimension(RheologyScalarIds.OuterDiameter, value); } }
		public double CrossSectionArea { get { lock (key) return GetDimension(RheologyScalarIds.CrossSectionArea); } set { lock (key) SetDimension(RheologyScalarIds.CrossSectionArea, value); } }

		public double BendingMoment { get { lock (key) return GetDimension(RheologyScalarIds.BendingMoment); } set { lock (key) SetDimension(RheologyScalarIds.BendingMoment, value); } }

		public double SolidDensity { get { lock (key) return GetDimension(RheologyScalarIds.ProcedureSolidDensity); } set { lock (key) SetDimension(RheologyScalarIds.ProcedureSolidDensity, value); } }

		public double LinearStrainConstDim { get { lock (key) return GetDimension(RheologyScalarIds.LinearStrainConstant); } set { lock (key) SetDimension(RheologyScalarIds.LinearStrainConstant, value); } }

		public double LinearStressConstDim { get { lock (key) return GetDimension(RheologyScalarIds.LinearStressConstant); } set { lock (key) SetDimension(RheologyScalarIds.LinearStressConstant, value); } }

		public double ClampCompliance { get { lock (key) return GetFactor(TartScalarIds.ClampCompliance); } set { lock (key) SetFactor(TartScalarIds.ClampCompliance, value); } }
		public double FilmCompliance { get { lock (key) return GetFactor(TartScalarIds.FilmCompliance); } set { lock (key) SetFactor(TartScalarIds.FilmCompliance, value); } }

		public double ClampSpacerThickness { get { lock (key) return GetFactor(RheologyScalarIds.ClampSpacerThickness); } set { lock (key) SetFactor(RheologyScalarIds.ClampSpacerThickness, value); } }
		public double ClampSpacerWidth { get { lock (key) return GetFactor(RheologyScalarIds.ClampSpacerWidth); } set { lock (key) SetFactor(RheologyScalarIds.ClampSpacerWidth, value); } }
		public double ClampSpacerLength { get { lock (key) return GetFactor(RheologyScalarIds.ClampSpacerLength); } set { lock (key) SetFactor(RheologyScalarIds.ClampSpacerLength, value); } }

		public double ClampSpacerCompliance { get { lock (key) return GetFactor(TartScalarIds.SpacerCompliance); } set { lock (key) SetFactor(TartScalarIds.SpacerCompliance, value); } }

		public double FilmShimWidth { get { lock (key) return GetFactor(RheologyScalarIds.FilmShimWidth); } set { lock (key) SetFactor(RheologyScalarIds.FilmShimWidth, value); } }

		public double FilmShimThickness { get { lock (key) return GetFactor(RheologyScalarIds.FilmShimThickness); } set { lock (key) SetFactor(RheologyScalarIds.FilmShimThickness, value); } }

		public double ClampRefDisplacement { get { lock (key) return GetFactor(RheologyScalarIds.ClampRefDisplacement); } set { lock (key) SetFactor(RheologyScalarIds.ClampRefDisplacement, value); } }

		public double FilmRefDisplacement { get { lock (key) return GetFactor(RheologyScalarIds.FilmRefDisplacement); } set { lock (key) SetFactor(RheologyScalarIds.FilmRefDisplacement, value); } }
		#endregion


		#region Calibration Dates
		public DateTime GeometryDMAComplianceCalDate { get { lock (key) return MiscellaneousBucket[TartScalarIds.GeometryDMAComplianceCalDate].GetDateTime(); } set { lock (key) MiscellaneousBucket[TartScalarIds.GeometryDMAComplianceCalDate].SetValue(value); } }
		public DateTime GeometryDMAFilmComplianceCalDate { get { lock (key) return MiscellaneousBucket[TartScalarIds.GeometryDMAFilmComplianceCalDate].GetDateTime(); } set { lock (key) MiscellaneousBucket[TartScalarIds.GeometryDMAFilmComplianceCalDate].SetValue(value); } }
		public DateTime GeometryToolMassCalDate { get { lock (key) return MiscellaneousBucket[TartScalarIds.GeometryToolMassCalDate].GetDateTime(); } set { lock (key) MiscellaneousBucket[TartScalarIds.GeometryToolMassCalDate].SetValue(value); } }
		#endregion

		#region Extended properties

		public static Icon Icon { get { return Resources.FreeBending3Point; } }

		public override Icon TypeImage { get { return SimpleStepGeometryImage.GetIcon(GeomType, GeomSet); } }

		#endregion

		protected override short ObjectTypeId { get { return 11063; } }

		public override string XAMLFileNameExperiment { get { lock (key) return "DMAClampGeometry.taf"; } }
		public override string XAMLFileNameGeometry { get { lock (key) return "DMAClampGeometry.taf"; } }

		#endregion Properties

		/// <summary>
		/// update the gap volume which is related to the gap position
		/// </summary>
		/// <param name="instr">current instrument</param>
		public static void UpdateRunningClampGapVolume(IInstrument instr)
		{
			//update only the geom for the running exp
			IDocViewApp runApp = MainApp.App as IDocViewApp;
			if (runApp != null)
			{
				IHasGeometry runDoc = runApp.OnlineDoc as IHasGeometry;
				if (runDoc != null)
				{
					IDmaClamp cl = runDoc.Geometry as IDmaClamp;
					if (cl != null)
						cl.UpdateGapVolume(instr);
				}
			}

			//update instr geom
			IGeometryManager gm = ((IInstrumentGeometry)instr).GeometryManager;
			if (gm != null)
			{
				DMAClampGeometry geom = gm.SelectedGeometry as DMAClampGeometry;
				if (geom != null)
					geom.UpdateGapVolume(instr);
			}
		}

		/// <summary>
		/// update the gap volume which is related to the gap position
		/// from the active doc
		/// </summary>
		/// <param name="instr">current instrument</param>
		public static void UpdateMeasureClampGapVolume(IInstrument instr)
		{
			//update only geom from the measure exp
			IDocViewApp runApp = MainApp.App as IDocViewApp;
			if (runApp != null)
			{
				IHasGeometry runDoc = runApp.ActiveDoc as IHasGeometry;
				if (runDoc != null)
				{
					IDmaClamp cl = runDoc.Geometry as IDmaClamp;
					if (cl != null)
						cl.UpdateGapVolume(instr);
				}
			}

		}

		/// <summary>
		/// update the gap volume which is related to the gap position
		/// </summary>
		/// <param name="instr">curent instrument</param>
		public void UpdateGapVolume(IInstrument instr)
		{
			AresG2Instrument tartInst = instr as AresG2Instrument;
			// The cast to AresG2Instrument is not checked, so any other instrument type fails
			// here.
			double gap = tartInst.StageControl.CurrentGap;

			UpdateFromInstrument(tartInst);

			// now calculate the constant volume if we are of the correct geom type
			ReferenceVolume = DMAClampHelpers.CanUseConstVolume(this) ? CalculateSampleVolume() : 0.0;
		}

		#region ICloneable Members

		public override object Clone()
		{
			lock (key)
			{
				var g = new DMAClampGeometry();
				// Copying inside a transaction on the new object lets the copied values be applied
				// as one change.
				using (var t = Transaction.On(g))
					g.CopyFrom(this);
				return g;
			}
		}

		#endregion

		protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
		{
			// The calculator is created lazily on the first factor calculation. ForceCalc and
			// CalculateSampleVolume rely on it existing and throw if they are called before that.
			if (clampCalc == null) clampCalc = new DMAClampCalculator(this);
			ScalarBucket factors = LocalFactors;
			clampCalc.CalculateFactors(factors, dimensions);
			return factors;
		}

		public void ForceCalc()
		{
			clampCalc.CalculateFactors(LocalFactors, null);
		}

		public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
		{
			lock (key)
			{
				string s = GeomSet == SimpleStepGeomSet.DmaSampleTesting ? "DMAClampGeom_" : "DMAClampGeomSubmersion_";
				// The resource key uses the numeric GeomType. Thin rectangular clamps outside
				// submersion also add the screw variant, for example
				// "DMAClampGeom_<n>_singlescrew".
				s += ((int)GeomType).ToString();
				if (GeomType == SimpleStepGeomType.DmaRectThin && GeomSet != SimpleStepGeomSet.DmaSubmersion)
				{
					if (ScrewType == FilmClampScrewType.DualPlungerFilmClamp)
						s += "_dualscrew";
					else
						s += "_singlescrew";
				}
				// The result is null when no resource exists for the built key.
				return Resources.ResourceManager.GetString(s);
			}
		}

		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (key)
			{
				FastSerializationReadHelper2 fsrh = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
				byte readVersion;
				int byteCount;
				bool success = fsrh.PreRead(out readVersion, out byteCount);

				if (success)
				{
					FastReadContent(reader, log, readVersion, byteCount, o);
					fsrh.PostRead();

					// Files saved with Generic and AutoOpposite are moved to NormalEffect on load,
					// so Generic geometries never load with automatic motor direction.
					if (GeomType == SimpleStepGeomType.Generic &&
						ClampMotorDirection == MotorDirectionOverride.AutoOpposite)
						ClampMotorDirection = MotorDirectionOverride.NormalEffect;
				}

				return success;
			}
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			lock (key)
			{
				return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
			}
		}

		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
		{
			bool ret = base.Read(reader, log, o);
			// The subclass hook runs only after the base class data has been read successfully.
			if (ret)
				OnFastReadComplete(thisVersion);

			return ret;
		}

		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			base.Write(writer, context, entityId);
		}

		private byte Version { get { return 1; } }

		/// <summary>
		/// The ES has been made a lot more general than we need, so we override it here and
		/// force the inner diameter &lt; outer diameter rule.
		/// </summary>
		/// <param name="dimensions"></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public override bool ValidateDimensions(ScalarBucket dimensions, out string errorMessage)
		{
			lock (key)
			{
				CheckParameter.ForNull(dimensions, null);

				bool retValid = true;
				errorMessage = string.Empty;

				if (!IgnoreValidateDimension)
				{
					// ID must be smaller than OD
					if (GeomShape == DMAClampShape.Tubular || GeomShape == DMAClampShape.DualCantileverTubular)
					{
						// The inner diameter must be strictly below the outer diameter; equal
						// values are rejected.
						double id = ((SuperValue)dimensions[InnerDiameterTypeDef.ScalarId]).GetDouble();
						double od = ((SuperValue)dimensions[OuterDiameterTypeDef.ScalarId]).GetDouble();
						if (id >= od)
						{
							retValid = false;
							errorMessage = Resources.OuterDiameterWrong;
						}
					}
				}

				return retValid;
			}
		}

		#region ISolidSample/ISample Implementation
		public override bool IsCalculated(Guid scalarId)
		{
			// in the clamps, the geometry length depends on having a value for nth sample length,
			// and that value isn't available until we've calculated the geometry length.  Make 
			// the geometry length a calculated value so the callers know to handle that more
			// than usual.
			if (UseConstantVolume && scalarId == SolidSample.LengthDimension.ScalarId)
				return true;

			return base.IsCalculated(scalarId);
		}

		/// <summary>
		/// Determines if the DMAClampGeometry supports tests.
		/// </summary>
		public override bool IsValid
		{
			get
			{
				// The spacer type is always reported valid and skips the base class checks.
				if (GeomType == SimpleStepGeomType.DmaRectSpacerTen)
					return true;

				return base.IsValid;
			}
		}
		#endregion


		#region Changed Calculation
		protected override double CalculateSampleVolume()
		{
			return clampCalc.CalculateVolume();
		}

		public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
		{
			return new ReadOnlyCollection<GeometryParameterDefinition>(LocalDimensions);
		}

		/// <summary>
		/// checks if the calibration values are within their high limit
		/// - will change to also check the low limit at some point
		/// </summary>
		/// <returns>true if there are no values outside of their lompits - false otherwise</returns>
		public bool CheckCalibratedValues()
		{
			string outOfRangeParameters = string.Empty;

			if (ShowCompliance)
			{
				if (CheckOutOfRange(TartScalarIds.ClampCompliance))
				{
					AppendParameter(Resources.ClampCompliance, ref outOfRangeParameters);
				}
			}

			if (ShowFilmCompliance)
			{
				if (CheckOutOfRange(TartScalarIds.FilmCompliance))
				{
					// Film compliance is reported under the clamp compliance name, so both can
					// appear with the same label.
					AppendParameter(Resources.ClampCompliance, ref outOfRangeParameters);
				}
			}

			if (ShowMass)
			{
				if (CheckOutOfRange(RheologyScalarIds.GeometryMass))
				{
					AppendParameter(Resources.ClampMass, ref outOfRangeParameters);
				}
			}

			if (!String.IsNullOrEmpty(outOfRangeParameters))
			{
				DialogResult result = CalroVex.Utils.TAMessageBox.Show(MainApp.App.MainForm,
						Resources.StartExperimentTitle,
						string.Format(Resources.TestValuesOutOfRangeWarning, outOfRangeParameters),
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Warning,
						() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_InstrumentAresG2_ModalDialogDefaultResultProvider>().InstrumentAresG2_DmaClampGeometry_PromptTestValuesOutOfRangeWarning()
					);
				// Only Yes lets the experiment go ahead; No, or the default result supplied for an
				// unattended dialog, returns false.
				return result == DialogResult.Yes;
			}

			return true;
		}

		private bool CheckOutOfRange(Guid scalarId)
		{
			bool outOfRange = false;

			// get the factor (or dimension) to test
			Scalar scalarToTest = FactorsBucket[scalarId];

			// get the definition of the scalar so that can be determine if the 
			// value need to be checked against the limits or if range limits is needed as well
			ScalarDefinition scalarDef = ScalarManager2.Instance.GetScalarDefinition(scalarId);

			// A scalar with no definition or no range ID counts as in range.
			if (scalarDef != null)
			{
				// retrieve range limits for current factor/dimension
				if (scalarDef.RangeId != Guid.Empty)
				{
					// get the variable of the scalar
					IVariableDisplay variable = ApplicationHelper.VariablesHandler.GetVariable(scalarDef.VariableId);

					if (variable != null)
					{
						// This assumes the application has an AresG2Instrument; any other
						// instrument makes the cast throw.
						ILimitsPool tartLimits = ((AresG2Instrument)(MainApp.App as IHasInstrument).Instrument).Limits;

						double dummy;

						// 7th parameter is the format to use with {0} being a place holder for the actual number.
						IVariablePreferences preference = ApplicationHelper.VariablePreferences;
						string brokenLimit = LimitsPool.CheckValueInRange(scalarToTest.GetDouble(), scalarToTest, variable, preference, new List<ILimitsPool> { tartLimits }, "{0}", out dummy);

						if (!String.IsNullOrEmpty(brokenLimit))
						{
							outOfRange = true;
						}
					}
				}
			}

			return outOfRange;
		}

		private void AppendParameter(string name, ref string outOfRangeParameters)
		{
			if (outOfRangeParameters.Length > 0)
			{
				// Names are joined with the current culture's list separator, for example "Clamp
				// compliance,Clamp mass" where the separator is a comma.
				outOfRangeParameters = outOfRangeParameters + CultureInfo.CurrentCulture.TextInfo.ListSeparator;
			}
			outOfRangeParameters = outOfRangeParameters + name;
		}
		#endregion Changed Calculation

		#region IDmaClamp implementation

		double IDmaClamp.BackoffDistance
		{
			get { return BackoffDistance; }
			set { BackoffDistance = value; }
		}
		#endregion
	}
}
