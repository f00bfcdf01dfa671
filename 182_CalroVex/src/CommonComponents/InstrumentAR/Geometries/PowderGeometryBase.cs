using System;
using System.Data.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Globalization;

using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	/// <summary>
	/// Base class for the fixed dimension powder geometries.
	/// </summary>
	public abstract class PowderGeometryBase : GeometryWithMaterial, IDhrGeometry, IArGeometryCalibration
	{
		#region Limit Properties

		/// <summary>
		/// Gets the local dimensions.
		/// </summary>
		/// <value>The local dimensions.</value>
		protected abstract GeometryParameterDefinition[] LocalDimensions { get; }

		#endregion Limit Properties

		/// <summary>
		/// Gets the object type id.
		/// </summary>
		/// <value>The object type id.</value>
		protected abstract short ObjectTypeId { get; }

		#region Public Properties

        /// <summary>
        /// Gets the diameter dimension definition.
        /// </summary>
        /// <value>The diameter dimension definition.</value>
        public GeometryParameterDefinition DiameterDimensionDefinition
        {
            // Diameter, gap and helix angle definitions are static and shared by every powder
            // geometry, so a change to them changes both cells.
            get { return LocalDiameterDimensionDefinition; }
        }        

        /// <summary>
        /// Gets the gap dimension definition.
        /// </summary>
        /// <value>The gap dimension definition.</value>
        public GeometryParameterDefinition GapDimensionDefinition
        {
            get { return LocalGapDimensionDefinition; }
        }

        /// <summary>
        /// Gets the helix angle dimension definition.
        /// </summary>
        /// <value>The helix angle dimension definition.</value>
        public GeometryParameterDefinition HelixAngleDimensionDefinition
        {
            get { return LocalHelixAngleDimensionDefinition; }
        }

        /// <summary>
        /// Gets the surface dimension definition.
        /// </summary>
        /// <value>The surface dimension definition.</value>
        public GeometryParameterDefinition SurfaceDefinition
        {
            // The surface definition is read by the base for every powder type, including types
            // whose dimension list omits it; it is kept as a miscellaneous scalar, not a
            // dimension.
            get { return LocalSurfaceDefinition; }
        }

		/// <summary>
		/// Gets the XAML file name for experiment wizard.
		/// </summary>
		/// <value>The XAML file name for experiment wizard.</value>
		public override string XAMLFileNameExperiment
		{
			// Both wizards use the same layout for every powder geometry, so the shear cell and
			// wall friction cell differ only in the values and show flags they supply.
			get { return @"ARGeometry-Powder"; }
		}

		/// <summary>
		/// Gets the XAML file name for geometry wizard.
		/// </summary>
		/// <value>The XAML file name for geometry wizard.</value>
		public override string XAMLFileNameGeometry
		{
			get { return @"ARGeometry-Powder"; }
		}

		/// <summary>
		/// Gets the id used to store/access the gap value
		/// </summary>
		/// <value>The gap dimension id.</value>
		public override Guid GapDimensionId
		{
			get { return GapDimensionDefinition.ScalarId; }
		}

        /// <summary>
        /// Gets or sets the diameter in meters
        /// </summary>
        /// <value>The diameter.</value>
        public double Diameter
        {
            // Diameter is in meters and is stored as a dimension scalar under the shared
            // definition's id, so every derived type reads and writes the same slot.
            get
            {
                lock (key)
                {
                    GeometryParameterDefinition parameter = DiameterDimensionDefinition;
                    return GetDimension(parameter.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(DiameterDimensionDefinition.ScalarId, value);
                }
            }
        }

		/// <summary>
		/// The gap setting for the geometry.
		/// </summary>
		/// <value>The gap.</value>
		public override double Gap
		{
			// Gap shares the dimension store with diameter; sample volume depends on both, so
			// either setter changes the volume.
			get
			{
				lock (key)
				{
					GeometryParameterDefinition parameter = GapDimensionDefinition;
					return GetDimension(parameter.ScalarId);
				}
			}
			set
			{
				lock (key)
				{
					SetDimension(GapDimensionDefinition.ScalarId, value);
				}
			}
		}

        /// <summary>
        /// Gets or sets the wall surface.
        /// </summary>
        /// <value>The surface.</value>
        public int Surface
        {
            // Surface is kept as a double in the miscellaneous store, and the getter casts it back
            // with a plain int cast that truncates any fraction; its definition allows 0 to 3 with
            // a default of 0.
            get
            {
                lock (key)
                {
                    GeometryParameterDefinition parameter = SurfaceDefinition;
                    return (int)GetMiscellaneous(parameter.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(SurfaceDefinition.ScalarId, (double)value);
                }
            }
        }

		/// <summary>
		/// Gets the type of the gap check.
		/// </summary>
		/// <value>The type of the gap check.</value>
		public override GapCheckType GapCheckType
		{
			// No gap check is done for these fixtures, whatever the gap value.
			get { return CalroVex.CommonComponents.RheologyGeneral.Geometries.GapCheckType.None; }
		}


		/// <summary>
		/// Checks if the material data is valid.
		/// </summary>
		/// <value></value>
		public override bool IsValid
		{
			get
			{
                // NaN is tested explicitly because CalculateFactors sets NaN when the diameter is
                // zero, and a NaN comparison with zero is false, so the later test alone would let
                // it pass.
                if (Double.IsNaN(StressConstant) || StressConstant <= 0)
                {
                    // Both failures give the same reason code, so the caller cannot tell which
                    // factor was bad.
                    InvalidGeometryReason = 7947;
                    return false;
                }
                else if (Double.IsNaN(NormalForceFactor) || NormalForceFactor <= 0)
                {
                    InvalidGeometryReason = 7947;
                    return false;
                }
                else
                    return true;
			}
		}


		/// <summary>
		/// Gets the sample volume as display text with units.
		/// </summary>
		/// <value></value>
		public override string SampleVolumeDisplayText
		{
			get
			{
				IVariableDisplay variableDisplay = RheologyGeometry.VariablesHandler.GetVariable(RheologyVariableConstants.SampleVolume);
                string valueString = variableDisplay.Format(SampleVolume, RheologyGeometry.VariablePreferences, null, false, 0, false);
                string unitString = variableDisplay.GetCurrentUnits(RheologyGeometry.VariablePreferences, null);

                string minSampleString = Properties.Resources.MinimumSampleVolume;
                return string.Format(CultureInfo.CurrentCulture, minSampleString, valueString, unitString);
			}
		}

		/// <summary>
		/// Gets the scalars must not print.
		/// </summary>
		/// <value></value>
		public override List<Guid> ScalarsMustNotPrint
		{
			get
			{
				// The strain constants are always added, and only when not already present, so the
				// list carries no duplicates of them.
				List<Guid> list = base.ScalarsMustNotPrint;
				list.AddRange(new ArGeometryPrintHelper().GetScalarsMustNotPrint(this, Type));

				if (!list.Contains(RheologyScalarIds.StrainConstant))
					list.Add(RheologyScalarIds.StrainConstant);

				if (!list.Contains(RheologyScalarIds.LinearStrainConstant))
					list.Add(RheologyScalarIds.LinearStrainConstant);

				return list;
			}
		}

		/// <summary>
		/// Specifies whether to show wall surface or not.
		/// </summary>
		/// <value><c>true</c> if [show surface]; otherwise, <c>false</c>.</value>
		public bool ShowSurface
		{
			get
			{
				lock (key)
				{
					// Show flags are stored as numbers; any nonzero value counts as shown.
					return !ValueZero(GetMiscellaneous(ARScalarIds.PowderGeometryShowSurface));
				}
			}
			set
			{
				lock (key)
				{
					SetMiscellaneous(ARScalarIds.PowderGeometryShowSurface, value);
				}
			}
		}

		/// <summary>
		/// Specifies whether to show helix angle or not.
		/// </summary>
		/// <value><c>true</c> if [show helix angle]; otherwise, <c>false</c>.</value>
		public virtual bool ShowHelixAngle
		{
			get
			{
				lock (key)
				{
					return !ValueZero(GetMiscellaneous(RheologyScalarIds.PowderGeometryShowHelixAngle));
				}
			}
			set
			{
				lock (key)
				{
					SetMiscellaneous(RheologyScalarIds.PowderGeometryShowHelixAngle, value);
				}
			}
		}

		#endregion Public Properties

		#region Constructor

		/// <summary>
		/// Protected constructor to enforce special create method - type is known only when
		/// Create is called.
		/// </summary>		
		protected PowderGeometryBase(GeometryType geometryType)
		{
			// The limits are added before the defaults because SetDefaults writes each dimension
			// through SetDimension.
			InstrumentType = InstrumentType.AR;
			Type = geometryType;

            // LocalDimensions is virtual and is read here inside the base constructor, so a
            // derived type must return it from a static field; an instance field would still be
            // null at this point.
            AddLimits(LocalDimensions);

			// Because SetDefaults and SetShowDefaults are virtual, the overrides run here before
			// the derived constructor body, so they must not depend on state the derived
			// constructor sets up.
			SetDefaults();

		}

		/// <summary>
		/// Sets the defaults.
		/// </summary>
		protected virtual void SetDefaults()
		{
			// Only the listed dimensions get defaults here; helix angle and surface are set
			// elsewhere or stay unset.
			foreach (GeometryParameterDefinition definition in LocalDimensions)
				SetDimension(definition.ScalarId, definition.DefaultValue);

			// The AR scalars are added after the dimensions and before compliance and backoff
			// distance are assigned.
			GeometryArHelper.AddArGeometryScalars(this);

			// Compliance is given as 0.00103, while its definition has a default of 1.03 with flag
			// 64; the two may be in different units.
			Compliance = 0.00103;
			BackoffDistance = 0.12;
			SetShowDefaults();
		}

		/// <summary>
		/// Sets the show defaults.
		/// </summary>
		protected virtual void SetShowDefaults()
		{
			ShowCompliance = true;
			ShowInertia = true;
			ShowLinearConstants = false;
			ShowFluidDensityConstant = false;
			ShowRotationalConstants = true;
			ShowNormalForceFactor = true;
			ShowStressConstantFactor = false;
			ShowOrthogonalStressConstantFactor = false;
			ShowGeometryThermalCompMode = true;
			ShowMaterial = true;
			// These three flags have no typed property here, so they are written directly by
			// scalar id.
			SetMiscellaneous(ARScalarIds.ARShowBearingFriction, true);
			SetMiscellaneous(ARScalarIds.ShowGeometryLinearCompliance, false);
			SetMiscellaneous(ARScalarIds.ShowStrainConstants, false);
		}

		#endregion Constructor

		#region Dimension Support

		/// <summary>
		/// Gets the dimension scalars used for export.
		/// </summary>
		protected override List<GeometryDimensionInformation> DimensionScalars
		{
			get
			{
				List<GeometryDimensionInformation> list = base.DimensionScalars;
				// Surface is exported as a string even though it is stored as a number.
				list.AddRange(new List<GeometryDimensionInformation>
				{
					GeometryDimensionInformation.CreateDouble(DiameterDimensionDefinition.ScalarId, CalroVex.Common.DataExportSchema.Geometry.Diameter),
					GeometryDimensionInformation.CreateDouble(HelixAngleDimensionDefinition.ScalarId, CalroVex.Common.DataExportSchema.Geometry.HelixAngle),
					GeometryDimensionInformation.CreateDouble(GapDimensionDefinition.ScalarId, CalroVex.Common.DataExportSchema.Geometry.Gap),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, CalroVex.Common.DataExportSchema.Geometry.LoadingGap),
					GeometryDimensionInformation.CreateString(SurfaceDefinition.ScalarId, CalroVex.Common.DataExportSchema.Geometry.Surface)
				});
				return list;
			}
		}

		/// <summary>
		/// Gets the additional optional parameters.
		/// </summary>
		protected override List<OptionalParameter> AdditionalOptionalParameters
		{
			get
			{
				// Each optional parameter is shown only when its show flag is set, so helix angle
				// and surface appear only for types that turn those flags on.
				return new List<OptionalParameter>
				{
					new OptionalParameter { ParameterId = HelixAngleDimensionDefinition.ScalarId, ShowParameterId = RheologyScalarIds.PowderGeometryShowHelixAngle },
					new OptionalParameter { ParameterId = SurfaceDefinition.ScalarId, ShowParameterId = ARScalarIds.PowderGeometryShowSurface }
				};
			}
		}

		#endregion Dimension Support

		#region IArGeometryCalibration

		/// <summary>
		/// Gets whether the zero point may be invalidated.
		/// </summary>
		public bool AllowInvalidateZeroPoint
		{
			get { return true; }
		}

		/// <summary>
		/// Gets the allowed zero gap style.
		/// </summary>
		public ZeroGapStyle AllowZeroGap
		{
			get { return ZeroGapStyle.Normal; }
		}

		/// <summary>
		/// Gets whether inertia calibration is allowed.
		/// </summary>
		public bool AllowCalibrateInertia
		{
			get { return true; }
		}

		/// <summary>
		/// Gets whether bearing friction calibration is allowed.
		/// </summary>
		public bool AllowCalibrateBearingFriction
		{
			get { return true; }
		}

		/// <summary>
		/// Gets whether friction adjustment calibration is allowed.
		/// </summary>
		public bool AllowCalibrateFrictionAdjustment
		{
			get { return false; }
		}

		/// <summary>
		/// Gets whether gap temperature compensation calibration is allowed.
		/// </summary>
		public bool AllowCalibrateGapTemperatureCompensation
		{
			get { return true; }
		}

		/// <summary>
		/// Gets whether compliance calibration is allowed.
		/// </summary>
		public bool AllowCalibrateCompliance
		{
			get { return false; }
		}

		/// <summary>
		/// Gets whether rotational mapping is allowed.
		/// </summary>
		public bool AllowRotationalMapping
		{
			get { return true; }
		}

		/// <summary>
		/// Gets whether rotational mapping is shown in the geometry.
		/// </summary>
		public bool ShowRotationalMappingInGeometry
		{
			get { return GeometryArHelper.ShowRotationalMappingInGeometry; }
		}

		/// <summary>
		/// Gets whether normal force control is allowed.
		/// </summary>
		public bool AllowControlNormalForce
		{
			get { return true; }
		}

		/// <summary>
		/// Gets whether linear compliance calibration is allowed.
		/// </summary>
		public bool AllowCalibrateLinearCompliance
		{
			get { return false; }
		}

		#endregion IArGeometryCalibration

		#region IDhrGeometry

		/// <summary>
		/// Gets or sets the DHR data.
		/// </summary>
		public DhrGeometryData DhrData
		{
			// DHR data may stay null; HasDhrData reports that case.
			get { return _dhrData; }
			set { _dhrData = value; }
		}

		/// <summary>
		/// Gets whether DHR data is present.
		/// </summary>
		public bool HasDhrData
		{
			get { return _dhrData != null; }
		}

		#endregion IDhrGeometry

		#region Serialization

		/// <summary>
		/// Reads the object from the given reader.
		/// </summary>
		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (key)
			{
				// PreRead checks the type id and reads the stored version; the content is read
				// only if that check succeeds.
				FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
				byte thisVersion;
				int length;
				bool result = helper.PreRead(out thisVersion, out length);
				if (result)
				{
					result = FastReadContent(reader, log, thisVersion, o);
					// PostRead runs only after a successful PreRead, even when the content read
					// fails.
					helper.PostRead();
				}
				return result;
			}
		}

		/// <summary>
		/// Writes the object to the given writer.
		/// </summary>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			lock (key)
			{
				// Written as format version 2; Read takes the same type id, so renumbering
				// ObjectTypeId breaks loading of saved geometries.
				return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, new WriteContentHandler(FastWriteContent));
			}
		}

		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
		{
			bool result = base.Read(reader, log, o);
			if (result)
			{
				// The AR scalars are added again after loading, so data saved before those scalars
				// existed still has them.
				GeometryArHelper.AddArGeometryScalars(this);
				// DHR data is read only for stored version 1 and later.
				result = GeometryArHelper.FastReadDhrData(this, thisVersion, 1, reader, log, o);
				// Data saved before version 2 has no valid material, so material is reset to 0.
				if (thisVersion < 2)
					Material = 0;
			}
			return result;
		}

		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			base.Write(writer, context, entityId, null);
			GeometryArHelper.FastWriteDhrData(this, writer, entityId, context);
		}

		/// <summary>
		/// Raise this when the saved content changes and add a branch in FastReadContent for the
		/// older versions.
		/// </summary>
		private byte Version
		{
			get { return 2; }
		}

		#endregion Serialization

		#region Support Methods

		/// <summary>
		/// Gets the wizard pages.
		/// </summary>
		public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
		{
			lock (key)
			{
				List<GeometryPageDefinition> pages = new List<GeometryPageDefinition>
				{
					new GeometryPageDefinition(GeometryArHelper.GetDimensionsPage(this), Properties.Resources.WizardDimensionsTitle, Properties.Resources.WizardDimensionsDescription),
					GetConstantsPageDefinition(),
					GetNameAndNotesPage()
				};
				return new ReadOnlyCollection<GeometryPageDefinition>(pages);
			}
		}

		/// <summary>
		/// Gets the constants page.
		/// </summary>
		protected override IGeometryPage GetConstantsPage()
		{
			return GeometryArHelper.GetConstantsPage();
		}

		/// <summary>
		/// Calculates the sample volume from the diameter and gap.
		/// </summary>
		protected override double CalculateSampleVolume()
		{
			// Cylinder volume pi*r^2*gap: the default 0.029 m diameter and 0.0185 m gap give about
			// 1.22e-5 m^3.
			return Math.PI * Math.Pow(Diameter / 2, 2) * Gap;
		}

		/// <summary>
		/// Calculates the stress constant and normal force factor from the dimensions.
		/// </summary>
		protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
		{
			// The radius comes from the given dimension set, not the current diameter, so new
			// dimensions can be tested before they are applied.
			double radius = ((SuperValue)dimensions[DiameterDimensionDefinition.ScalarId]).GetDouble() / 2;
			ScalarBucket factors = GetFactorsCopy();
			// Radius zero would divide by zero, so both factors are set to NaN, which IsValid then
			// rejects.
			if (ValueZero(radius))
			{
				((SuperValue)factors[RheologyScalarIds.StressConstant]).SetValue(double.NaN);
				((SuperValue)factors[RheologyScalarIds.NormalForceFactor]).SetValue(double.NaN);
			}
			else
			{
				// The normal force factor is 1/(pi*r^2); for r = 0.0145 m it is about 1514 m^-2.
				double normalForceFactor = 1.0 / Math.PI / radius / radius;
				((SuperValue)factors[RheologyScalarIds.NormalForceFactor]).SetValue(normalForceFactor);
				// The stress constant is 3/(2*pi*r^3); for r = 0.0145 m it is about 1.57e5 m^-3.
				double stressConstant = normalForceFactor / radius * 1.5;
				((SuperValue)factors[RheologyScalarIds.StressConstant]).SetValue(stressConstant);
			}
			return factors;
		}

		/// <summary>
		/// Determines whether the value is editable after a run.
		/// </summary>
		public override bool IsValueEditableAfterRun(Guid guid)
		{
			// Diameter may be edited after a run, on top of the values the AR helper allows.
			return GeometryArHelper.IsValueEditableAfterRun(guid) || guid == DiameterDimensionDefinition.ScalarId;
		}

		/// <summary>
		/// Determines whether the value is editable.
		/// </summary>
		public override bool IsValueEditable(Guid guid)
		{
			bool editable = base.IsValueEditable(guid);
			if (!editable)
				editable = guid == SurfaceDefinition.ScalarId || guid == HelixAngleDimensionDefinition.ScalarId || GeometryArHelper.IsValueEditable(guid);
			return editable;
		}

		#endregion Support Methods

		#region Member Data

		private DhrGeometryData _dhrData;

		/// <summary>
		/// Limits are min, max and default in meters, so the diameter ranges from 2 mm to 100 mm
		/// with a default of 29 mm.
		/// </summary>
		protected static readonly GeometryParameterDefinition LocalDiameterDimensionDefinition = new GeometryParameterDefinition(RheologyScalarIds.Diameter, 0.002, 0.1, 0.029);
		/// <summary>
		/// The gap may be zero, which gives a zero sample volume but still valid factors.
		/// </summary>
		protected static readonly GeometryParameterDefinition LocalGapDimensionDefinition = new GeometryParameterDefinition(RheologyScalarIds.Gap, 0, 0.1, 0.0185, (LimitsRecord.LimitsFlags)134);
		/// <summary>
		/// The helix angle ranges from 0 to pi/2 radians, with a default of 5 degrees.
		/// </summary>
		protected static readonly GeometryParameterDefinition LocalHelixAngleDimensionDefinition = new GeometryParameterDefinition(RheologyScalarIds.FlowCellPowderGeometryHelixAngle, 0, Math.PI / 2, 0.08726646259971647);
		/// <summary>
		/// The surface choice is an index from 0 to 3.
		/// </summary>
		protected static readonly GeometryParameterDefinition LocalSurfaceDefinition = new GeometryParameterDefinition(ARScalarIds.WallFrictionPowderGeometrySurface, 0, 3, 0);
		protected static readonly GeometryParameterDefinition LocalComplianceDefinition = new GeometryParameterDefinition(RheologyScalarIds.Compliance, RheologyVariableConstants.InstrumentComplianceAres, 1e-08, 1.9, 1.03, (LimitsRecord.LimitsFlags)64);

		#endregion Member Data
	}
}
