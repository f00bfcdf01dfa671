/*
 * Models an interfacial rheometer geometry for the AR instrument, built on InterfacialGeometry.
 * Most values live in the base's Miscellaneous scalar store and are read and written under the
 * shared key lock. Defaults are applied in the constructor and again in OnBobTypeChanged, so
 * backoff distance, environmental system and field visibility stay consistent with the bob type.
 * Serialization writes the base content followed by the DHR data and reads them back in the same
 * order, adjusting streams of version 2 or older. Calibration capabilities are fixed answers, and
 * cloning and copying carry the DHR data along with the base state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Immutable2;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using Resources = CalroVex.CommonComponents.InstrumentAR.Properties.Resources;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// Defines an AR interfacial geometry
    /// </summary>
    public class ArInterfacialGeometry : InterfacialGeometry, IArGeometryCalibration, IDhrGeometry
    {
        #region RheologyGeometry Members

        /// <inheritdoc cref="Instruments.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry.TypeString"/>
        public override string TypeString
        {
            get
            {
                // Even this constant resource lookup is taken under key, the same lock the
                // stateful members of the class use.
                lock (key)
                {
                    return Resources.InterfacialGeometryType;
                }
            }
        }
        #endregion

        #region IGeometry Members

        #region Data Stored in ScalarList

        /// <inheritdoc cref="Instruments.CommonComponents.ResultsHandler.Geometry.IGeometry.GeometryEnvironmentalSystem"/>
        /// <remarks>
        /// The value is stored in Misc with check on list of available values
        /// The value is an {<see cref="ArInterfacialEnvironmentalSystem"/>} cast to an int
        /// </remarks>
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
                    // The value is stored first and the environmental-system name is refreshed
                    // after it, so the name reflects the value just written.
                    SetMiscellaneous(GeometryEnvironmentalSystemDefinition.ScalarId, value);
                    UpdateEnvironmentalSystemName();
                }
            }
        }

        /// <inheritdoc cref="Instruments.CommonComponents.ResultsHandler.Geometry.IGeometry.GeometryEnvironmentalSystemDefinition"/>
        public override GeometryParameterDefinition GeometryEnvironmentalSystemDefinition
        {
            get
            {
                return GeometryArHelper.InterfacialEnvironmentalSystemDefinition;
            }
        }

        /// <inheritdoc cref="Instruments.CommonComponents.ResultsHandler.Geometry.IGeometry.InstrumentEnvironmentalSystem"/>
        public override int InstrumentEnvironmentalSystem
        {
            get
            {
                lock (key)
                {
                    // Maps the stored interfacial value to the instrument-wide enumeration through
                    // GeometryArHelper on every read; no separate instrument value is kept.
                    return (int)GeometryArHelper.ConvertInterfacialGeometryToInstrumentEnvironmentalSystem(GeometryEnvironmentalSystem);
                }
            }
            set
            {
                lock (key)
                {
                    // Converts back and assigns through GeometryEnvironmentalSystem so its name
                    // refresh also runs; taking the key lock again inside that setter is allowed
                    // because C# monitors are reentrant.
                    GeometryEnvironmentalSystem = GeometryArHelper.ConvertInstrumentToInterfacialGeometryEnvironmentalSystem(value);
                }
            }
        }
        #endregion

        #region Filenames of the gui xaml pages

        /// <inheritdoc cref="Instruments.CommonComponents.ResultsHandler.Geometry.IGeometry.XamlFileNameExperiment"  />
        [Localizable(false)]
        public override string XAMLFileNameExperiment
        {
            get
            {
                // The experiment page and the geometry page use the same XAML name.
                return "ARGeometry-Interfacial";
            }
        }


        /// <inheritdoc cref="Instruments.CommonComponents.ResultsHandler.Geometry.IGeometry.XamlFileNameGeometry" />
        [Localizable(false)]
        public override string XAMLFileNameGeometry
        {
            get
            {
                return "ARGeometry-Interfacial";
            }
        }
        #endregion
        #endregion

        #region IDhrGeometry Members

        /// <inheritdoc cref="Instruments.CommonComponents.InstrumentAR.Geometries.IDhrGeometry.DhrData"/>
        public DhrGeometryData DhrData
        {
            get { return _dhrData; }

            set
            {
                // No lock is taken here; the change notification fires after the field is
                // replaced, including when the new value is null.
                _dhrData = value;
                OnGeometryChanged();
            }
        }

        /// <inheritdoc cref="Instruments.CommonComponents.InstrumentAR.Geometries.IDhrGeometry.HasDhrData"/>
        public bool HasDhrData
        {
            // A null DhrData means the geometry carries no DHR data.
            get { return !(DhrData is null); }
        }

        /// <inheritdoc cref="Instruments.CommonComponents.InstrumentAR.Geometries.IDhrGeometry.SupportsDwr"/>
        public bool SupportsDwr
        {
            get
            {
                lock (key)
                {
                    // SupportsDwr, SupportsDuNoüyRing and SupportsSurfaceDiffusion all read and
                    // write the single SupportsOnlyBicone scalar: the getter returns the ValueZero
                    // check of it and the setter stores the negated value, so setting any one of
                    // the three changes what all three report.
                    return ValueZero(GetMiscellaneous(ARScalarIds.SupportsOnlyBicone));
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(ARScalarIds.SupportsOnlyBicone, !value);
                }
            }
        }

        /// <inheritdoc cref="Instruments.CommonComponents.InstrumentAR.Geometries.IDhrGeometry.SupportsDuNoüyRing"/>
        public bool SupportsDuNoüyRing
        {
            get
            {
                lock (key)
                {
                    // Same shared SupportsOnlyBicone scalar as SupportsDwr.
                    return ValueZero(GetMiscellaneous(ARScalarIds.SupportsOnlyBicone));
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(ARScalarIds.SupportsOnlyBicone, !value);
                }
            }
        }

        /// <inheritdoc cref="Instruments.CommonComponents.InstrumentAR.Geometries.IDhrGeometry.SupportsSurfaceDiffusion"/>
        public bool SupportsSurfaceDiffusion
        {
            get
            {
                lock (key)
                {
                    // Same shared SupportsOnlyBicone scalar as SupportsDwr.
                    return ValueZero(GetMiscellaneous(ARScalarIds.SupportsOnlyBicone));
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(ARScalarIds.SupportsOnlyBicone, !value);
                }
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// We don't want to be able to directly create an ArInterfacialGeometry. We want to do that
        /// through the GeometryFactory, so that the remaining defaults are set up correctly.
        /// </summary>
        protected ArInterfacialGeometry()
        {
            // Instrument type and dimension limits are set before SetDefaults, so the defaults are
            // written onto a geometry already marked as AR with its limits in place.
            InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.INSTRUMENT_AR;
            AddLimits(Dimensions);
            SetDefaults();
        }

        /// <summary>
        /// Factory method to create a <see cref="ArInterfacialGeometry"/> depending on its type
        /// </summary>
        /// <param name="type">The GeometryType. Should always be GeometryType.InstrumentArInterfacial</param>
        /// <returns>The new ArInterfacialGeometry</returns>
        public static IGeometry Create(GeometryType type)
        {
            // Returns a fresh instance whose defaults were applied by the protected constructor.
            return new ArInterfacialGeometry();
        }
        #endregion

        #region Static Default Functions
        private void SetDefaults()
        {
            // Backoff distance is chosen from the current bob type first; SetBackoffDistance holds
            // the per-type values.
            SetBackoffDistance();
            GeometryArHelper.AddArGeometryScalars(this);
            // The environmental system is written only after AddArGeometryScalars has run, and its
            // setter also refreshes the cached name.
            GeometryEnvironmentalSystem = (int)ArInterfacialEnvironmentalSystem.AirDryerNotFitted;
            // The outside cup diameter is hidden for a bicone bob and shown for every other type;
            // OnBobTypeChanged and reads of version 2 or older recompute it the same way.
            ShowOutsideCupDiameter = BobType != InterfacialBobType.Bicone;

            SetShowDefaults();
        }

        protected override void SetDefaults(InterfacialBobType bobType)
        {
            // All changes for the chosen bob type fall inside one transaction scope, which ends
            // when the using block is left, on the base-class path as well.
            using (Transaction.On(this))
            {
                // only for surface diffusion is the geometry setup different from the base class
                if (bobType == InterfacialBobType.SurfaceDiffusion)
                {
                    // Surface diffusion gets its own fixed values from the constants below, e.g.
                    // outside bob 0.0254, inside bob 0.0246, gap 0.012 and inertia 1.1e-06.
                    OutsideCupDiameter = SurfaceDiffusionOutsideCupDiameter;
                    InsideCupDiameter = SurfaceDiffusionInsideCupDiameter;
                    OutsideBobDiameter = SurfaceDiffusionOutsideBobDiameter;
                    InsideBobDiameter = SurfaceDiffusionInsideBobDiameter;
                    Gap = SurfaceDiffusionGap;
                    Inertia = SurfaceDiffusionInertia;
                }
                else
                {
                    base.SetDefaults(bobType);
                }
            }
        }


        private void SetShowDefaults()
        {
            ShowFluidDensityConstant = true;
            ShowGap = true;
            ShowEnvironmentalSystem = true;
            // Compliance is shown only for a Du Noüy ring or a DWR geometry and hidden otherwise.
            ShowCompliance = BobType == InterfacialBobType.DuNoüyRing || IsDwr;
            // Bearing-friction visibility is an AR-specific Miscellaneous flag, set to true each
            // time the show defaults are applied.
            SetMiscellaneous(ARScalarIds.ARShowBearingFriction, true);
        }

        protected override void UpdateShowDefaults()
        {
            // The base show defaults run first, so the AR choices in SetShowDefaults replace any
            // the base set for the same fields.
            base.UpdateShowDefaults();

            SetShowDefaults();
        }

        /// <summary>
        /// Set the backoff distance, the distance at which instrument will set zero-gap (when it gets there during a zero-gap)
        /// </summary>
        private void SetBackoffDistance()
        {
            // Checks run in the order bicone, DWR, Du Noüy ring, with surface diffusion as the
            // fallback for anything else; e.g. a DWR geometry gets 0.1 and a surface diffusion one
            // 0.01.
            if (IsBicone)
            {
                BackoffDistance = BiconeBackoffDistance;
            }
            else if (IsDwr)
            {
                BackoffDistance = DwrBackoffDistance;
            }
            else if (IsDuNoüyRing)
            {
                BackoffDistance = DuNoüyRingBackoffDistance;
            }
            else
            {
                BackoffDistance = SurfaceDiffusionBackoffDistance;
            }
        }


        protected override IGeometryPage GetConstantsPage()
        {
            return GeometryArHelper.GetConstantsPage();
        }
        protected override IGeometryPage GetDimensionsPage()
        {
            // The dimensions page is built from this instance, while the constants page is built
            // by the helper without it.
            return GeometryArHelper.GetDimensionsPage(this);
        }

        protected override void OnBobTypeChanged()
        {
            base.OnBobTypeChanged();
            // Compliance is cleared on each bob-type change before visibility and backoff distance
            // are recomputed for the new type.
            Compliance = 0.0;
            ShowOutsideCupDiameter = BobType != InterfacialBobType.Bicone;
            SetBackoffDistance();

            // A DWR keeps the environmental system it had; every other type is reset to
            // SurfaceDiffusion when it is a surface diffusion geometry and to AirDryerNotFitted
            // otherwise.
            if (!IsDwr)
            {
                GeometryEnvironmentalSystem = IsSurfaceDiffusion ? (int)ArInterfacialEnvironmentalSystem.SurfaceDiffusion : (int)ArInterfacialEnvironmentalSystem.AirDryerNotFitted;
            }
        }

        /// <summary>
        /// Returns a default name of an AR interfacial geometry
        /// </summary>
        /// <param name="variablesHandler">The variablehandler used to format force and torque</param>
        /// <param name="preferences">The variablepreferences used to format force and torque</param>
        /// <returns>A nicely formatted name</returns>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                // The name comes from the base overload, built from the full interfacial name
                // resource.
                return GetDefaultName(Resources.InterfacialGeometryNameFull);
            }
        }

        public override bool IsValueEditable(Guid guid)
        {
            // Editability is only ever widened here: each extra rule applies only when the base
            // returned false, and nothing the base allows is refused.
            bool result = base.IsValueEditable(guid);

            // Example: for a DWR geometry the base may refuse compliance, yet compliance is
            // reported editable here.
            if (!result && IsDwr && guid == RheologyGeometry.ComplianceDefinition.ScalarId)
            {
                return true;
            }

            // Non-DWR surface diffusion and bicone geometries also unlock every dimension in
            // GetDimensionDefinitions and the backoff distance.
            if (!result && !IsDwr && (IsSurfaceDiffusion || IsBicone) && (IsDimension(guid, GetDimensionDefinitions()) || guid == BackoffDistanceDefinition.ScalarId))
            {
                return true;
            }
            // Anything still refused falls back to the AR helper's own editability rule.
            return result || GeometryArHelper.IsValueEditable(guid);
        }


        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // After a run only the helper's rule applies; the base class is not asked.
            return GeometryArHelper.IsValueEditableAfterRun(guid);
        }
        #endregion


        #region IFastSerializable Members
        /// <inheritdoc cref="CalroVex.CommonComponents.General.FastSerialization.IFastSerializable.Read"/>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                // The helper gets this type's id and current version so PreRead can check the
                // stream header and report the version that was actually stored.
                var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                var readCompleted = helper.PreRead(out byte serializedVersion, out int _);
                // Content is read only when PreRead succeeds, and PostRead then runs even if the
                // content read failed; the content result is what is returned.
                if (readCompleted)
                {
                    readCompleted = FastReadContent(reader, log, serializedVersion, o);
                    helper.PostRead();
                }
                return readCompleted;
            }
        }

        /// <inheritdoc cref="CalroVex.CommonComponents.General.FastSerialization.IFastSerializable.Write"/>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (key)
            {
                // WriteObject writes the header with ObjectTypeId and Version and calls
                // FastWriteContent for the body, whose order FastReadContent must follow.
                return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }


        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // Base content comes first, matching FastWriteContent; a failed base read returns
            // false without touching the AR data.
            bool retOk = base.Read(reader, log, o);
            if (retOk)
            {
                // AR scalars are added again after the base read has filled the scalar store, and
                // cached names are then updated from the loaded values.
                GeometryArHelper.AddArGeometryScalars(this);
                UpdateCachedNames();
                // DHR data follows; the serialized version and the constant 2 are passed to the
                // helper, which reads that section accordingly.
                retOk = GeometryArHelper.FastReadDhrData(this, thisVersion, 2, reader, log, o);

                // For streams of version 2 or older, outside-cup visibility is recomputed from the
                // loaded bob type, hidden only for a bicone; current version 3 streams are left as
                // read.
                if (thisVersion <= 2)
                {
                    ShowOutsideCupDiameter = BobType != InterfacialBobType.Bicone;
                }
            }

            return retOk;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Base content is written before DHR data and FastReadContent reads in the same order,
            // so a change to one must be made in the other.
            base.Write(writer, context, entityId);
            GeometryArHelper.FastWriteDhrData(this, writer, entityId, context);
        }
        #endregion
        #region Serialization Constants
        protected virtual short ObjectTypeId
        {
            // Identifies this type in serialized streams; being virtual, a derived type can write
            // under its own id.
            get { return 10786; }
        }

        private byte Version
        {
            // Current stream version; Read passes the stored version to FastReadContent, which
            // treats 2 or lower as older content.
            get { return 3; }
        }
        #endregion

        #region IArGeometryCalibration Members

        /// <inheritdoc cref="CalroVex.CommonComponents.InstrumentAR.Geometries.IArGeometryCalibration.AllowInvalidateZeroPoint"/>
        public bool AllowInvalidateZeroPoint
        {
            get
            {
                // Calibration capabilities are fixed answers: zero point invalidation, normal zero
                // gap, inertia, bearing friction and rotational mapping are allowed.
                return true;
            }
        }

        /// <inheritdoc cref="CalroVex.CommonComponents.InstrumentAR.Geometries.IArGeometryCalibration.AllowZeroGap"/>
        public ZeroGapStyle AllowZeroGap
        {
            get { return ZeroGapStyle.Normal; }
        }

        /// <inheritdoc cref="CalroVex.CommonComponents.InstrumentAR.Geometries.IArGeometryCalibration.AllowCalibrateInertia"/>
        public bool AllowCalibrateInertia
        {
            get
            {
                return true;
            }
        }

        /// <inheritdoc cref="CalroVex.CommonComponents.InstrumentAR.Geometries.IArGeometryCalibration.AllowCalibrateBearingFriction"/>
        public bool AllowCalibrateBearingFriction
        {
            get
            {
                return true;
            }
        }

        /// <inheritdoc cref="CalroVex.CommonComponents.InstrumentAR.Geometries.IArGeometryCalibration.AllowCalibrateFrictionAdjustment"/>
        public bool AllowCalibrateFrictionAdjustment
        {
            get
            {
                // Friction adjustment, compliance and linear compliance calibration are reported
                // unavailable; the gap temperature compensation and normal-force answers are also
                // false but virtual, so a derived type may change them.
                return false;
            }
        }

        /// <inheritdoc cref="CalroVex.CommonComponents.InstrumentAR.Geometries.IArGeometryCalibration.AllowCalibrateGapTemperatureCompensation"/>
        public virtual bool AllowCalibrateGapTemperatureCompensation
        {
            get
            {
                return false;
            }
        }

        /// <inheritdoc cref="CalroVex.CommonComponents.InstrumentAR.Geometries.IArGeometryCalibration.AllowCalibrateCompliance"/>
        public bool AllowCalibrateCompliance
        {
            get
            {
                return false;
            }
        }

        /// <inheritdoc cref="CalroVex.CommonComponents.InstrumentAR.Geometries.IArGeometryCalibration.AllowRotationalMapping"/>
        public bool AllowRotationalMapping
        {
            get
            {
                return true;
            }
        }

        /// <inheritdoc cref="CalroVex.CommonComponents.InstrumentAR.Geometries.IArGeometryCalibration.ShowRotationalMappingInGeometry"/>
        public bool ShowRotationalMappingInGeometry
        {
            get
            {
                return GeometryArHelper.ShowRotationalMappingInGeometry;
            }
        }

        /// <inheritdoc cref="IArGeometryCalibration.AllowControlNormalForce"/>
        public virtual bool AllowControlNormalForce
        {
            get
            {
                return false;
            }
        }

        /// <inheritdoc cref="IArGeometryCalibration.AllowCalibrateLinearCompliance"/>
        public bool AllowCalibrateLinearCompliance
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region ICloneable Members

        /// <inheritdoc cref="System.ICloneable.Clone"/>
        public override object Clone()
        {
            lock (key)
            {
                // The new instance first gets constructor defaults, which CopyFrom then overwrites
                // with this geometry's state and DHR data.
                var clone = new ArInterfacialGeometry();
                clone.CopyFrom(this);
                return clone;
            }
        }
        #endregion

        #region TransactionalBase Members

        /// <inheritdoc cref="CalroVex.CommonComponents.General.TransactionalBase.CopyFrom"/>
        public override void CopyFrom(object o)
        {
            lock (key)
            {
                // A null argument, or one that is not an ArInterfacialGeometry, is rejected by
                // CheckParameter before anything is copied.
                CheckParameter.ForNull(o, null);

                var other = o as ArInterfacialGeometry;
                CheckParameter.ForAsFailure(other, null);
                base.CopyFrom(other);
                // DHR data is copied after the base state, through GeometryArHelper.
                GeometryArHelper.CopyDhrDataFrom(other, this);
            }
        }
        #endregion

        #region PrintHelper
        /// <inheritdoc cref="CalroVex.CommonComponents.RheologyGeneral.PrintHelpers.IPrintHelper.ScalarsMustNotPrint"/>
        public override List<Guid> ScalarsMustNotPrint
        {
            get
            {
                // The base list is extended with the scalars the AR print helper excludes for this
                // geometry's Type.
                List<Guid> ret = base.ScalarsMustNotPrint;
                ret.AddRange(new ArGeometryPrintHelper().GetScalarsMustNotPrint(this, Type));
                return ret;
            }
        }

        /// <inheritdoc cref="CalroVex.CommonComponents.RheologyGeneral.PrintHelpers.IPrintHelper.ScalarNameReplacements"/>
        public override List<ScalarNameReplacement> ScalarNameReplacements
        {
            get
            {
                List<ScalarNameReplacement> ret = base.ScalarNameReplacements;
                ret.AddRange(new ArGeometryPrintHelper().ScalarNameReplacements);
                return ret;
            }
        }

        /// <inheritdoc cref="CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry.DimensionScalars"/>
        /// <value>All the ArInterfacialGeometry variables that are not "Dimensions"</value>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // The environmental system and serial number are appended as string entries after
                // the base dimension entries.
                List<GeometryDimensionInformation> ret = base.DimensionScalars;
                // the .ScalarDefinition and the DataExportSchema are used to create the strings in the printouts of geometries
                ret.AddRange(new List<GeometryDimensionInformation>()
                {
                    GeometryDimensionInformation.CreateString(ARScalarIds.ARInterfacialEnvironmentalSystem,  Resources.EnvironmentalSystem,   CalroVex.Common.DataExportSchema.Geometry.InterfacialEnvironmentalSystem),
                    GeometryDimensionInformation.CreateString( RheologyScalarIds.SerialNumber,      CalroVex.Common.DataExportSchema.Geometry.SerialNumber),
                });  

                return ret;
            }
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Null when no DHR data is attached; read by HasDhrData and replaced through DhrData.
        /// </summary>
        private DhrGeometryData _dhrData;

        /// <summary>
        /// Backoff distances chosen in SetBackoffDistance: 0.1 for DWR, bicone and Du Noüy ring,
        /// 0.01 for surface diffusion.
        /// </summary>
        private const double DwrBackoffDistance = 0.1;
        private const double BiconeBackoffDistance = 0.1;
        private const double DuNoüyRingBackoffDistance = 0.1;
        private const double SurfaceDiffusionBackoffDistance = 0.01;
        /// <summary>
        /// Surface-diffusion dimensions and inertia applied by SetDefaults(InterfacialBobType) in
        /// place of the base defaults.
        /// </summary>
        private const double SurfaceDiffusionOutsideBobDiameter = 0.0254;
        private const double SurfaceDiffusionInsideBobDiameter = 0.0246;
        private const double SurfaceDiffusionOutsideCupDiameter = 0.036;
        private const double SurfaceDiffusionInsideCupDiameter = 0.0174;
        private const double SurfaceDiffusionGap = 0.012;
        private const double SurfaceDiffusionInertia = 1.1e-06;
        #endregion
    }
}
