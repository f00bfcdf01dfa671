/*
 * Describes a cone-and-plate rheometer geometry for the AR instrument family. The constructor adds
 * dimension limits and then writes defaults and visibility flags into the scalar store that the
 * base classes keep. Material and environmental system values live in miscellaneous scalars, and
 * their accessors hold the shared key lock. CalculateFactors extends the base factors with a fluid
 * density factor derived from cone angle and radius. Serialization wraps the base content with
 * optional DHR data, and on read it maps the material of files written before version 3.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System;
using System.ComponentModel;
using System.IO;
using CalroVex.CommonComponents.ApplicationSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	public class ArConeAndPlate : ConeAndPlate, IArGeometryCalibration, IDhrGeometry
	{
		#region Geometry Limits
		/// <summary>
		/// Dimension limits and defaults. CalculateFactors divides the angle by
		/// MathConstants.SecsPerDegree to get degrees, so the angle limits and default are in the
		/// same stored units.
		/// </summary>
		private const double DefaultDiameter = 0.040;
		private const double MinDiameter = 0.005;
		private const double MaxDiameter = 0.070;
		private const double DefaultAngle = 7200.0;
		//lowest angle
		private const double MinAngle = 360.0;
		//highest angle
		private const double MaxAngle = 36000.0;
		private const double DefaultGap = 0.000052;
		private const double MinGap = 0.0;
		private const double MaxGap = 0.020; 
		#endregion

		#region Properties and Methods

		/// <summary>
		/// Plate Material.
		/// </summary>
		public override int Material
		{
			get
			{
				lock (key)
				{
					// The stored scalar is cast to int. The setter below writes the same scalar
					// id, so the two always round-trip.
					return (int)GetMiscellaneous(MaterialDefinition.ScalarId);
				}
			}
			set
			{
				lock (key)
				{
					SetMiscellaneous(MaterialDefinition.ScalarId, value);
					// Refreshes the cached display name inside the same lock so it matches the
					// value just stored.
					UpdateMaterialName();
				}
			}
		}

		public override bool IsValueEditable(Guid guid)
		{
			// Editable if the base allows it, if it is the disposable flag, or if the AR helper
			// lists it.
			return base.IsValueEditable(guid) || guid == DisposableDefinition.ScalarId || GeometryArHelper.IsValueEditable(guid);
		}

		public override bool IsValueEditableAfterRun(Guid guid)
		{
			// Unlike the method above, this does not consult the base: after a run only
			// helper-listed ids and the diameter stay editable.
			return GeometryArHelper.IsValueEditableAfterRun(guid) || guid == DiameterDimension.ScalarId;
		}


		/// <summary>
		/// Plate Environmental System.
		/// </summary>
		public override int GeometryEnvironmentalSystem
		{
			get
			{
				lock (key)
				{
					return (int)GetMiscellaneous(GeometryEnvironmentalSystemDefinition.ScalarId);
				}
			}
			set
			{
				lock (key)
				{
					SetMiscellaneous(GeometryEnvironmentalSystemDefinition.ScalarId, value);
					UpdateEnvironmentalSystemName();
				}
			}
		}

		public override GeometryParameterDefinition GeometryEnvironmentalSystemDefinition
		{
			// Redirects the base's environmental-system scalar to the helper's plate definition,
			// so the accessors above and the check in OnMiscellaneousChanged use that scalar id.
			get { return GeometryArHelper.PlateEnvironmentalSystemDefinition; }
		}

		/// <summary>
		/// Instrument Environmental System.
		/// </summary>
		public override int InstrumentEnvironmentalSystem
		{
			get
			{
				lock (key)
				{
					// Has no storage of its own. It is derived from the plate value on each read.
					return (int)GeometryArHelper.ConvertPlateGeometryToInstrumentEnvironmentalSystem(GeometryEnvironmentalSystem);
				}
			}
			set
			{
				lock (key)
				{
					// Converts the value back and routes it through the
					// GeometryEnvironmentalSystem setter, so the name update happens there. The
					// nested lock on the same key is reentrant.
					GeometryEnvironmentalSystem = GeometryArHelper.ConvertInstrumentToPlateGeometryEnvironmentalSystem(value);
				}
			}
		}

		/// <summary>
		/// Method Geometry Experiment.
		/// </summary>
		[Localizable(false)]
		public override string XAMLFileNameExperiment
		{
			get
			{
				lock (key)
				{
					return "ARGeometry-ConeAndPlate";
				}
			}
		}

		/// <summary>
		/// Constant Geometry Experiment.
		/// </summary>
		[Localizable(false)]
		public override string XAMLFileNameGeometry
		{
			get
			{
				lock (key)
				{
					return "ARGeometry-ConeAndPlate";
				}
			}
		}

		/// <summary>
		/// If this geometry contains DHR data, this property will return the DHR data.
		/// </summary>
		public DhrGeometryData DhrData
		{
			get { return _dhrData; }
			set
			{
				// Raises the geometry-changed notification after the field is replaced. Assigning
				// null makes HasDhrData false.
				_dhrData = value;
				OnGeometryChanged();
			}
		}

		/// <summary>
		/// If this geometry contains DHR data, the returned value will be true.
		/// </summary>
		public bool HasDhrData
		{
			get { return DhrData != null; }
		}
		#endregion

		#region Constructors
		public ArConeAndPlate()
			: base()
		{
			InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.TaArGeometry;
			// Limits are registered before SetDefaults assigns Diameter, Angle and Gap.
			AddLimits();
			SetDefaults();
		}

		/// <summary>
		/// The IGeometry.Factory() for this geometry
		/// </summary>
		/// <param name="type">Geometry type</param>
		/// <returns>IGeometry</returns>
		public static IGeometry Create(GeometryType type)
		{
			// The type argument is ignored. Each call returns a fresh instance with constructor
			// defaults.
			return new ArConeAndPlate();
		}
		#endregion

		#region Overrides

		protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
		{
			ScalarBucket geoFac = base.CalculateFactors(dimensions);
			// Converts the stored angle to degrees, and then to radians by dividing by the
			// half-circle degree count and multiplying by pi.
			double angleDeg = dimensions[ConeAndPlate.AngleDimension.ScalarId].GetDouble() / MathConstants.SecsPerDegree;
			double angleRad = angleDeg / MathConstants.DegreesPerHalfCircle * Math.PI;
			double radius = dimensions[ConeAndPlate.DiameterDimension.ScalarId].GetDouble() / 2.0;
			// A zero angle would make tmp zero and divide by zero, so in that case the fluid
			// density factor keeps the base value.
			if (!RheologyGeometry.ValueZero(angleRad))
			{
				double tmp = geoFac[RheologyScalarIds.StressConstant].GetDouble() * angleRad;
				// Simplifies to r²·θ/(5·StressConstant). For diameter 0.040 (r = 0.02) and an
				// angle of 0.0349 rad, r²θ² = 0.0004·0.001218 ≈ 4.87e-7. Dividing by 5 gives
				// 9.75e-8, and dividing by StressConstant·0.0349 gives about
				// 2.79e-6/StressConstant.
				geoFac[RheologyScalarIds.FluidDensityFactor].SetValue((radius * radius * angleRad * angleRad) / 5 / tmp);
			}
			return geoFac;
		}

		private void SetDefaults()
		{
			BackoffDistance = GeometryArHelper.DefaultBackoffDistance;
			Diameter = DefaultDiameter;
			Angle = DefaultAngle;
			Gap = DefaultGap;
			Disposable = false;
			Material = (int)GeometryArHelper.PlateMaterial.Quartz;
			// Adds the AR-specific scalars after the dimension defaults and material are set, and
			// before the environmental system is assigned.
			GeometryArHelper.AddArGeometryScalars(this);
			GeometryEnvironmentalSystem = (int)GeometryArHelper.PlateEnvironmentalSystem.PeltierPlate;
			// Visibility flags come last, after all values have been assigned.
			SetShowDefaults();
		}

		private void SetShowDefaults()
		{
			ShowDisposable = true;
			ShowSolventTrap = true;
			ShowSurfaceFinish = true;
			ShowFluidDensityConstant = true;
			ShowEnvironmentalSystem = true;
			ShowGeometryThermalCompMode = true;
			// The bearing-friction flag has no Show property here, so it is written directly as a
			// miscellaneous scalar.
			SetMiscellaneous(ARScalarIds.ARShowBearingFriction, true);
		}

		protected override void UpdateShowDefaults()
		{
			base.UpdateShowDefaults();
			// Reapplies the AR flags after the base resets its own, so the AR choices win.
			SetShowDefaults();
		}

		private void AddLimits()
		{
			SetLimitMin(DiameterDimension, MinDiameter);
			SetLimitMax(DiameterDimension, MaxDiameter);
			SetLimitMin(AngleDimension, MinAngle);
			SetLimitMax(AngleDimension, MaxAngle);
			SetLimitMin(GapDimension, MinGap);
			SetLimitMax(GapDimension, MaxGap);
		}

		protected override IGeometryPage GetConstantsPage()
		{
			return GeometryArHelper.GetConstantsPage();
		}

		protected override void OnMiscellaneousChanged(Guid scalarId)
		{
			base.OnMiscellaneousChanged(scalarId);
			if (scalarId == GeometryEnvironmentalSystemDefinition.ScalarId)
			{
				// A change of environmental system can change whether the disposable option is
				// shown.
				UpdateShowDisposable();
				// While a clone is being populated, no defaults are pushed to the instrument, so
				// copying a geometry has no effect on the device.
				if (!Cloning)
				{
					var arInstrument = ApplicationHelper.Instrument as ArInstrument;
					if (arInstrument != null && arInstrument.IsOnline)
						arInstrument.SetGeometryDefaults(this);
				}
			}
		}

		protected void UpdateShowDisposable()
		{
			// Only geometries created before version 3 tie disposable visibility to the V2f3
			// system. Newer ones keep the flag set by SetShowDefaults.
			if (CreatedVersion < 3)
				ShowDisposable = InstrumentEnvironmentalSystem == (int)TemperatureSystem.V2f3;
		}

		public override void UpdateDefaultConstants()
		{
			// Compensation is enabled only for cone-and-plate geometries whose plate system maps
			// to Peltier. For example, Quartz gives 1.1, Glass gives 1.75, and Copper or Steel_N2
			// give 1.05.
			if (Type == GeometryType.ConeAndPlate && GeometryArHelper.ConvertPlateGeometryToInstrumentEnvironmentalSystem(GeometryEnvironmentalSystem) == TemperatureSystem.Peltier)
			{
				switch (Material)
				{
					case (int)GeometryArHelper.PlateMaterial.Quartz:
						GapTemperatureCompensation = 1.1;
						GapTemperatureCompensationEnabled = true;
						return;
					case (int)GeometryArHelper.PlateMaterial.Glass:
						GapTemperatureCompensation = 1.75;
						GapTemperatureCompensationEnabled = true;
						return;
					case (int)GeometryArHelper.PlateMaterial.Copper:
						GapTemperatureCompensation = 1.05;
						GapTemperatureCompensationEnabled = true;
						return;
					case (int)GeometryArHelper.PlateMaterial.Steel_N2:
						GapTemperatureCompensation = 1.05;
						GapTemperatureCompensationEnabled = true;
						return;
				}
			}
			// Reached for any other type, system or material, and turns compensation off with a
			// zero value.
			GapTemperatureCompensation = 0.0;
			GapTemperatureCompensationEnabled = false;
		}
		#endregion

		#region IClone Members

		public override object Clone()
		{
			lock (key)
			{
				var clone = new ArConeAndPlate();
				// The copy overwrites the defaults the constructor just wrote.
				clone.CopyFrom(this);
				return clone;
			}
		}

		public override void CopyFrom(object o)
		{
			lock (key)
			{
				CheckParameter.ForNull(o);
				var otherGeo = o as ArConeAndPlate;
				// The as-cast yields null for any object that is not an ArConeAndPlate, and that
				// null result is checked here before the base copy.
				CheckParameter.ForAsFailure(otherGeo);
				base.CopyFrom(otherGeo);
				// DHR data is copied after the base content, through the helper.
				GeometryArHelper.CopyDhrDataFrom(otherGeo, this);
			}
		}
		#endregion

		#region EAVData Members

		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (key)
			{
				var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
				// Reads the header, which gives the version the data was written with and its
				// length. PostRead runs only when the header was accepted.
				bool ok = helper.PreRead(out byte thisVersion, out int dataLength);
				if (ok)
				{
					ok = FastReadContent(reader, log, thisVersion, o);
					// Material mapping runs only after a successful content read, and uses the
					// version from the file rather than the current Version.
					if (ok)
						MapMaterialDefinition(thisVersion);
					helper.PostRead();
				}
				return ok;
			}
		}

		/// <summary>
		/// The material definition on the RC changed in 5.3. The material must be mapped accordingly.
		/// </summary>
		private void MapMaterialDefinition(int thisVersion)
		{
			// In version 3, the material definition was added.
			// The material is new, so there is nothing to map.
			if (thisVersion <= 2)
			{
				// Old files stored the material under the legacy cone-plate id held in
				// _materialDefinition. The value is translated and written to the current
				// MaterialDefinition id.
				var plateMaterial = (GeometryArHelper.PlateMaterial)(int)GetMiscellaneous(_materialDefinition.ScalarId);
				SetMiscellaneous(MaterialDefinition.ScalarId, (int)GeometryArHelper.MapPlateMaterialToGeometryMaterial(plateMaterial));
			}
		}

		/// <summary>
		/// This is used to serialize
		/// </summary>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			lock (key)
			{
				// Writes the type id and the current version 3, and passes FastWriteContent as the
				// content callback.
				return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
			}
		}

		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
		{
			// The base content must be read first because it fills the scalars that the following
			// steps rely on.
			bool ok = base.Read(reader, log, o);
			if (ok)
			{
				// Re-adds AR scalars so that data read from older files still carries them before
				// names and visibility are refreshed.
				GeometryArHelper.AddArGeometryScalars(this);

				// Update cached names.
				UpdateCachedNames();

				// Update show disposable.
				UpdateShowDisposable();

				// DHR data is read last, matching its position after the base content in
				// FastWriteContent.
				ok = GeometryArHelper.FastReadDhrData(this, thisVersion, 2, reader, log, o);
			}

			return ok;
		}

		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			// The order here must mirror FastReadContent: base content first, then DHR data.
			base.Write(writer, context, entityId);
			GeometryArHelper.FastWriteDhrData(this, writer, entityId, context);
		}

		/// <summary>
		/// Get the ObjectTypeId for this class.
		/// </summary>
		private short ObjectTypeId => 10768;

		/// <summary>
		/// Get the Version Id for this geometry.
		/// </summary>
		private byte Version => 3;

		#endregion

		#region IArGeometryCalibration Members

		/// <summary>
		/// Indicates whether the geometry is able to use the Invalidate Zero Point method
		/// </summary>
		public bool AllowInvalidateZeroPoint
		{
			get { return true; }
		}

		/// <summary>
		/// The style of zero gap that this geometry is using
		/// </summary>
		public ZeroGapStyle AllowZeroGap
		{
			get { return CalroVex.CommonComponents.InstrumentAR.ZeroGapStyle.Normal; }
		}

		/// <summary>
		/// Indicates whether the user should be prompted to perform inertia calibration
		/// </summary>
		public bool AllowCalibrateInertia
		{
			get { return true; }
		}

		/// <summary>
		/// Indicates whether the user should be prompted to perform a bearing friction calibration
		/// </summary>
		public bool AllowCalibrateBearingFriction
		{
			get { return true; }
		}

		/// <summary>
		/// Indicates whether the user should be prompted to perform a friction adjust calibration
		/// </summary>
		public bool AllowCalibrateFrictionAdjustment
		{
			// Friction adjustment, compliance, normal-force control and linear compliance
			// calibrations are not offered for this geometry. The other flags above enable their
			// features.
			get { return false; }
		}

		/// <summary>
		/// Indicates whether the geometry is able to use a manual gap temperature compensation
		/// </summary>
		public bool AllowCalibrateGapTemperatureCompensation
		{
			get { return true; }
		}

		/// <summary>
		/// Indicates whether the user should be prompted to perform a compliance calibration
		/// </summary>
		public bool AllowCalibrateCompliance
		{
			get { return false; }
		}

		/// <summary>
		/// Indicates whether the geometry is able to use rotational mapping
		/// </summary>
		public bool AllowRotationalMapping
		{
			get { return true; }
		}

		public bool ShowRotationalMappingInGeometry
		{
			// Delegates to a setting held by the helper rather than a per-instance value.
			get { return GeometryArHelper.ShowRotationalMappingInGeometry; }
		}

		public bool AllowControlNormalForce
		{
			get { return false; }
		}

		public bool AllowCalibrateLinearCompliance
		{
			get { return false; }
		}


		#endregion

		#region ICreatePrintFile Members

		public override List<Guid> ScalarsMustNotPrint
		{
			get
			{
				var ids = base.ScalarsMustNotPrint;
				// Adds the AR-specific exclusions for this geometry type to the base list.
				ids.AddRange(new ArGeometryPrintHelper().GetScalarsMustNotPrint(this, Type));
				return ids;
			}
		}

		public override List<Utils.ScalarNameReplacement> ScalarNameReplacements
		{
			get
			{
				var replacements = base.ScalarNameReplacements;
				replacements.AddRange(new ArGeometryPrintHelper().ScalarNameReplacements);
				return replacements;
			}
		}

		protected override List<GeometryDimensionInformation> DimensionScalars
		{
			get
			{
				var dimensionScalars = base.DimensionScalars;

				// Appends material, surface finish, plate environmental system, solvent trap and
				// serial number entries after the base dimension entries.
				dimensionScalars.AddRange(new List<GeometryDimensionInformation>()
				{
					GeometryDimensionInformation.CreateString(ARScalarIds.ARConePlateMaterial, Geometry.ConePlateMaterial),
					GeometryDimensionInformation.CreateString(CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.GeometryMaterial, Geometry.Material),
					GeometryDimensionInformation.CreateString(SurfaceFinishDefinition.ScalarId, Geometry.SurfaceFinish),
					GeometryDimensionInformation.CreateString(ARScalarIds.ARPlateEnvironmentalSystem, Resources.EnvironmentalSystem, Geometry.PlateEnvironmentalSystem),
					GeometryDimensionInformation.CreateBoolean(GeometryWithMaterialFinishSolventTrap.SolventTrapDefinition.ScalarId, Geometry.SolventTrap),
					GeometryDimensionInformation.CreateString(RheologyScalarIds.SerialNumber, Geometry.SerialNumber)
				});

				return dimensionScalars;
			}
		}

		#endregion

		/// <summary>
		/// Static definition for the legacy cone-plate material scalar, defaulting to Quartz. The
		/// shown code uses it only in MapMaterialDefinition.
		/// </summary>
		private static GeometryParameterDefinition _materialDefinition = new GeometryParameterDefinition(ARScalarIds.ARConePlateMaterial, 0, 1, (int)GeometryArHelper.PlateMaterial.Quartz, LimitsRecord.LimitsFlags.None);
		/// <summary>
		/// Backing field for DhrData. Null means the geometry carries no DHR data.
		/// </summary>
		private DhrGeometryData _dhrData;
	}
}
