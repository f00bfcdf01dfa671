/*
 * Models an AR-instrument concentric-cylinder (Couette) geometry on top of the shared
 * ConcentricCylinders base. It adds a bob-type dimension, material and environmental-system
 * mapping, optional DHR data, and a set of calibration capability flags. The bob type drives the
 * gap: for DIN bobs the gap is derived from the bob radius, for other bobs it is a fixed default.
 * Serialization wraps the base content in a versioned record and appends the DHR data. After a
 * successful read, files with stored version 2 or lower have their material value converted. Most
 * mutating members take the shared key lock so that a value and its derived names or gap change
 * together.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using Common.DataExportSchema;
    using Common.General;
    using Common.General.EAVDataFormat;
    using Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CommonComponents.ApplicationSupport;
    using CommonComponents.General;
    using CommonComponents.General.FastSerialization;
    using CommonComponents.InstrumentAR.GeometrySupport;
    using CommonComponents.Variables;
    using Properties;
    using RheologyGeneral;
    using RheologyGeneral.Geometries;
    using Utils;

    public class ArConcentricCylinders : ConcentricCylinders, IArGeometryCalibration, IDhrGeometry
    {
        /// <summary>
        /// Definition of the bob-type dimension, stored as an integer scalar holding an ArBobType
        /// value; it is the last entry of LocalDimensions and is read by LocalBobType and the
        /// IsXxxBob checks.
        /// </summary>
        private static ResultsHandler.InstrumentGeneral.GeometryParameterDefinition _bobTypeDimension = new ResultsHandler.InstrumentGeneral.GeometryParameterDefinition(
                                                                                                                                                           ARScalarIds.ARConcentricCylindersBobType,
                                                                                                                                                           ARVariableConstants.ARConcentricCylindersBobType,
                                                                                                                                                           (int)ArBobType.Din,
                                                                                                                                                           (int)ArBobType.Vane,
                                                                                                                                                           (int)ArBobType.Din);

        /// <summary>
        /// Scalar that holds the material as a ConcentricCylindersMaterial value; it is read only
        /// when converting files with stored version 2 or lower, where it feeds
        /// MapMaterialDefinition.
        /// </summary>
        private static readonly ResultsHandler.InstrumentGeneral.GeometryParameterDefinition LocalMaterialDefinition = new ResultsHandler.InstrumentGeneral.GeometryParameterDefinition(
                                                                                                                         ARScalarIds.ARConcentricCylindersMaterial,
                                                                                                                         (int)ConcentricCylindersMaterial.Steel,
                                                                                                                         (int)ConcentricCylindersMaterial.Acrylic,
                                                                                                                         (int)ConcentricCylindersMaterial.Steel);

        /// <summary>
        /// Dimension list returned by GetDimensionDefinitions; it excludes material and
        /// environmental system, which are held as miscellaneous scalars instead.
        /// </summary>
        private static readonly ResultsHandler.InstrumentGeneral.GeometryParameterDefinition[] LocalDimensions =
        {
            CupDiameterDimension,
            BobDiameterDimension,
            BobLengthDimension,
            GapDimension,
            _bobTypeDimension,
        };

        protected const double DefaultConcentricBackoffDistance = 0.09;
        private const double DefaultCupDiameter = 0.0304;
        private const double DefaultBobDiameter = 0.028;
        private const double DefaultBobLength = 0.042;

        /// <summary>
        /// Gap used for every bob type other than DIN, which instead takes a gap computed from its
        /// radius.
        /// </summary>
        private const double DefaultNonDinGap = 0.004;

        /// <summary>
        /// Backing field for DhrData; null means no DHR data, which HasDhrData reports.
        /// </summary>
        private DhrGeometryData _dhrData;

        /// <summary>
        /// Sets the type first, then applies defaults, so a new instance starts as a DIN bob with
        /// default diameters, length and gap.
        /// </summary>
        public ArConcentricCylinders()
        {
            Type = ResultsHandler.InstrumentGeneral.GeometryType.Couette;
            InstrumentType = ResultsHandler.InstrumentGeneral.InstrumentType.AR;

            SetDefaults();
        }

        public enum ArBobType
        {
            Din,
            Recessed,
            Vane,
            /// <summary>
            /// Alias that shares Din's underlying value, so stored values of Standard read back as
            /// Din.
            /// </summary>
            Standard = Din,
        }

        protected enum ConcentricCylindersMaterial
        {
            Steel,
            Acrylic,
            HighTemperature,
            Other,
            Aluminium,
        }

        /// <summary>
        /// Converts a ConcentricCylindersMaterial value to the shared GeometryMaterial enum;
        /// HighTemperature, Other and any unnamed value all fall through to Other.
        /// </summary>
        protected static GeometryArHelper.GeometryMaterial MapConcentricCylindersMaterialToGeometryMaterial(ConcentricCylindersMaterial material)
        {
            switch (material)
            {
                case ConcentricCylindersMaterial.Steel:
                    return GeometryArHelper.GeometryMaterial.StainlessSteel;

                case ConcentricCylindersMaterial.Acrylic:
                    return GeometryArHelper.GeometryMaterial.Acrylic;

                case ConcentricCylindersMaterial.Aluminium:
                    return GeometryArHelper.GeometryMaterial.Aluminium;

                default:
                    return GeometryArHelper.GeometryMaterial.Other;
            }
        }

        /// <summary>
        /// Called only after a successful read, since it relies on the loaded scalars; for stored
        /// version 3 and later the material scalar is left as read.
        /// </summary>
        private void MapMaterialDefinition(int thisVersion)
        {
            // A bug was introduced in V3 which reversed the mapping of these values - correct that bug
            if (thisVersion <= 2)
            {
                ConcentricCylindersMaterial definition = (ConcentricCylindersMaterial)(int)GetMiscellaneous(LocalMaterialDefinition.ScalarId);
                SetMiscellaneous(MaterialDefinition.ScalarId, (int)MapConcentricCylindersMaterialToGeometryMaterial(definition));
            }
        }

        public override string TypeString => Resources.ConcentricCylindersType;

        /// <summary>
        /// The setter updates the cached material name under the same lock, so readers never see a
        /// new value alongside a stale name.
        /// </summary>
        public override int Material
        {
            get
            {
                return (int)GetMiscellaneous(MaterialDefinition.ScalarId);
            }

            set
            {
                lock (key)
                {
                    SetMiscellaneous(MaterialDefinition.ScalarId, value);
                    UpdateMaterialName();
                }
            }
        }

        public override ResultsHandler.InstrumentGeneral.GeometryParameterDefinition BobTypeDimension => _bobTypeDimension;

        public override int GeometryEnvironmentalSystem
        {
            get
            {
                return (int)GetMiscellaneous(GeometryEnvironmentalSystemDefinition.ScalarId);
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

        public override ResultsHandler.InstrumentGeneral.GeometryParameterDefinition GeometryEnvironmentalSystemDefinition =>
                                GeometryArHelper.ConcentricCylindersEnvironmentalSystemDefinition;

        /// <summary>
        /// Not stored separately: it converts to and from GeometryEnvironmentalSystem through the
        /// helper, so setting it writes the geometry value and refreshes that name.
        /// </summary>
        public override int InstrumentEnvironmentalSystem
        {
            get
            {
                lock (key)
                {
                    return (int)GeometryArHelper.ConvertConcentricCylindersGeometryToInstrumentEnvironmentalSystem(GeometryEnvironmentalSystem, true);
                }
            }

            set
            {
                lock (key)
                {
                    GeometryEnvironmentalSystem = GeometryArHelper.ConvertInstrumentToConcentricCylindersGeometryEnvironmentalSystem(value, true);
                }
            }
        }

        [Localizable(false)]
        public override string XAMLFileNameExperiment => "ARGeometry-ConcentricCylinders";

        [Localizable(false)]
        public override string XAMLFileNameGeometry => "ARGeometry-ConcentricCylinders";

        /// <summary>
        /// Casts the stored dimension straight to ArBobType without range checks; setting it raises
        /// OnBobTypeChanged, which may reset the gap.
        /// </summary>
        public ArBobType LocalBobType
        {
            get
            {
                return (ArBobType)(int)GetDimension(_bobTypeDimension.ScalarId);
            }

            set
            {
                lock (key)
                {
                    SetDimension(_bobTypeDimension.ScalarId, (int)value);
                    OnBobTypeChanged();
                }
            }
        }

        public DhrGeometryData DhrData
        {
            get
            {
                return _dhrData;
            }

            // Assigning, including assigning null, raises OnGeometryChanged so listeners see DHR
            // data being added or removed.
            set
            {
                _dhrData = value;
                OnGeometryChanged();
            }
        }

        public bool HasDhrData => DhrData != null;

        /// <summary>
        /// Maps the AR bob type onto the base enum; Din and any value other than Recessed or Vane
        /// give DIN.
        /// </summary>
        protected override CommonBobType BobType
        {
            get
            {
                switch (LocalBobType)
                {
                    case ArBobType.Recessed:
                        return CommonBobType.RecessedEnd;

                    case ArBobType.Vane:
                        return CommonBobType.Vane;
                }

                return CommonBobType.DIN;
            }
        }

        protected override string BobTypeName
        {
            get
            {
                // Formats the bob type through the registered variable, so the name follows the
                // user's variable preferences; CheckParameter rejects a missing variable.
                var variable = ApplicationHelper.VariablesHandler.GetVariable(_bobTypeDimension.VariableId);

                CheckParameter.ForNull(variable);

                return variable.Format((int)LocalBobType, ApplicationHelper.VariablePreferences);
            }
        }

        protected bool IsVane => LocalBobType == ArBobType.Vane;

        /// <summary>
        /// Type id written into and checked on the serialized record; virtual so a derived geometry
        /// can claim its own record type.
        /// </summary>
        protected virtual short ObjectTypeId => 10770;

        /// <summary>
        /// When a derived type returns false, bob-type and bob-diameter changes leave the gap
        /// untouched.
        /// </summary>
        protected virtual bool AllowSetGapFromDimensions => true;

        /// <summary>
        /// Current record version; Read passes the stored version to MapMaterialDefinition and the
        /// DHR reader, which compare it against older layouts.
        /// </summary>
        private byte Version => 3;

        /// <summary>
        /// Factory that ignores the requested type and always returns this class.
        /// </summary>
        public static ResultsHandler.InstrumentGeneral.IGeometry Create(ResultsHandler.InstrumentGeneral.GeometryType type)
        {
            return new ArConcentricCylinders();
        }

        /// <summary>
        /// Checks only that the bob is narrower than the cup: cup 0.0304 with bob 0.028 passes,
        /// while equal diameters fail with CupDiameterWrong; length and gap are not checked.
        /// </summary>
        public override bool ValidateDimensions(ScalarBucket localDimensions, out string errorMessage)
        {
            lock (key)
            {
                CheckParameter.ForNull(localDimensions);

                var cup = localDimensions[CupDiameterDimension.ScalarId].GetDouble();

                var bob = localDimensions[BobDiameterDimension.ScalarId].GetDouble();

                bool valid = true;

                errorMessage = string.Empty;

                if (bob >= cup)
                {
                    valid = false;

                    errorMessage = Resources.CupDiameterWrong;
                }

                return valid;
            }
        }

        /// <summary>
        /// A value is editable if the base, the AR helper, or the disposable flag allows it; any
        /// one is enough.
        /// </summary>
        public override bool IsValueEditable(Guid guid)
        {
            bool editable = base.IsValueEditable(guid);

            return
                editable ||
                GeometryArHelper.IsValueEditable(guid) ||
                guid == ConcentricCylinders.DisposableDefinition.ScalarId;
        }

        public override bool IsValueEditableAfterRun(Guid guid)
        {
            return GeometryArHelper.IsValueEditableAfterRun(guid);
        }

        public virtual bool AllowCalibrateInertia => true;

        public bool AllowCalibrateBearingFriction => true;

        public virtual bool AllowCalibrateFrictionAdjustment => false;

        public virtual bool AllowCalibrateGapTemperatureCompensation => false;

        public bool AllowCalibrateCompliance => false;

        public bool AllowRotationalMapping => true;

        public bool ShowRotationalMappingInGeometry => GeometryArHelper.ShowRotationalMappingInGeometry;

        public bool AllowInvalidateZeroPoint => true;

        public ZeroGapStyle AllowZeroGap => ZeroGapStyle.Normal;

        public virtual bool AllowControlNormalForce => false;

        public bool AllowCalibrateLinearCompliance => false;

        public override string GetDefaultName(Variables.IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            return base.GetDefaultName(Resources.ConcentricCylindersNameFull);
        }

        /// <summary>
        /// Vane bobs additionally let users edit bob and cup diameters during an experiment; other
        /// bob types get only what the base allows.
        /// </summary>
        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            return
                base.IsValueEditableUserModeExperiment(guid) ||
                (IsVane &&
                 (guid == ConcentricCylinders.BobDiameterDimension.ScalarId ||
                  guid == ConcentricCylinders.CupDiameterDimension.ScalarId));
        }

        /// <summary>
        /// The helper validates the record header and yields the stored version. Content is read
        /// only when that succeeds, and the material conversion runs only after the content read
        /// succeeds. PostRead runs whenever PreRead succeeded, even if the content read fails.
        /// </summary>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                bool success = helper.PreRead(out var thisVersion, out var _);

                if (success)
                {
                    success = FastReadContent(reader, log, thisVersion, o);

                    if (success)
                    {
                        MapMaterialDefinition(thisVersion);
                    }

                    helper.PostRead();
                }

                return success;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (key)
            {
                // The shared writer stamps ObjectTypeId and Version, then calls FastWriteContent
                // for the body, which must keep the order FastReadContent expects.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        public override ReadOnlyCollection<ResultsHandler.InstrumentGeneral.GeometryParameterDefinition> GetDimensionDefinitions()
        {
            // Each call wraps the same static array in a new read-only view.
            return new ReadOnlyCollection<ResultsHandler.InstrumentGeneral.GeometryParameterDefinition>(LocalDimensions);
        }

        /// <summary>
        /// The new instance is built with defaults, and CopyFrom then overwrites them, including
        /// the DHR data.
        /// </summary>
        public override object Clone()
        {
            lock (key)
            {
                var duplicate = new ArConcentricCylinders();
                duplicate.CopyFrom(this);
                return duplicate;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (key)
            {
                CheckParameter.ForNull(o);

                // Accepts this class or a subclass; CheckParameter.ForAsFailure rejects any other
                // geometry.
                var geometry = o as ArConcentricCylinders;

                CheckParameter.ForAsFailure(geometry);

                base.CopyFrom(geometry);
                // Copied after the base values so the DHR data lands on an already populated
                // geometry.
                GeometryArHelper.CopyDhrDataFrom(geometry, this);
            }
        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        protected override ResultsHandler.InstrumentGeneral.IGeometryPage GetConstantsPage()
        {
            return GeometryArHelper.GetConstantsPage();
        }

        protected override ResultsHandler.InstrumentGeneral.IGeometryPage GetDimensionsPage()
        {
            return GeometryArHelper.GetDimensionsPage(this);
        }

        /// <summary>
        /// These three checks test a candidate dimension bucket rather than this instance's stored
        /// bob type.
        /// </summary>
        protected override bool IsDINBob(ScalarBucket localDimensions)
        {
            return localDimensions[_bobTypeDimension.ScalarId].GetInt() == (int)ArBobType.Din;
        }

        protected override bool IsRecessedEndBob(ScalarBucket localDimensions)
        {
            return localDimensions[_bobTypeDimension.ScalarId].GetInt() == (int)ArBobType.Recessed;
        }

        protected override bool IsVaneBob(ScalarBucket localDimensions)
        {
            return localDimensions[_bobTypeDimension.ScalarId].GetInt() == (int)ArBobType.Vane;
        }

        /// <summary>
        /// The Cloning check keeps a copied geometry's stored gap from being overwritten when its
        /// bob type is set during copying.
        /// </summary>
        protected override void OnBobTypeChanged()
        {
            base.OnBobTypeChanged();

            if (AllowSetGapFromDimensions && !Cloning)
            {
                SetDefaultGap();
            }
        }

        protected override void OnDimensionChanged(Guid scalarId)
        {
            base.OnDimensionChanged(scalarId);

            // Only a bob-diameter change on a DIN bob recomputes the gap, because only the DIN gap
            // depends on the radius; other bobs keep their fixed or user-set gap.
            if (scalarId == BobDiameterDimension.ScalarId && AllowSetGapFromDimensions)
            {
                if (LocalBobType == ArBobType.Din)
                {
                    SetDefaultGap();
                }
            }
        }

        /// <summary>
        /// Order matters here: the bob diameter and type must be set before SetDefaultGap because
        /// the gap is derived from them. The explicit SetDefaultGap call also covers subclasses
        /// that turn off gap updates on bob-type changes.
        /// </summary>
        private void SetDefaults()
        {
            Notes = string.Empty;
            CupDiameter = DefaultCupDiameter;
            BobDiameter = DefaultBobDiameter;
            BobLength = DefaultBobLength;
            LocalBobType = ArBobType.Din;
            SetDefaultGap();
            BackoffDistance = DefaultConcentricBackoffDistance;
            Material = (int)ConcentricCylindersMaterial.Steel;
            // The AR-specific scalars are added before GeometryEnvironmentalSystem is set, so that
            // value is written once they are present.
            GeometryArHelper.AddArGeometryScalars(this);
            GeometryEnvironmentalSystem = 0;

            SetShowDefaults();
        }

        private void SetDefaultGap()
        {
            if (LocalBobType == ArBobType.Din)
            {
                // Gap = r(1 − tan 30°); for example, a radius of 0.014 gives 0.014 − 0.5774 ×
                // 0.014 ≈ 0.00592.
                var value = BobRadius - (Math.Tan(Math.PI / 6) * BobRadius);
                Gap = value;
            }
            else
            {
                Gap = DefaultNonDinGap;
            }
        }

        /// <summary>
        /// Shared by the constructor and UpdateShowDefaults so that both paths turn on the same
        /// display flags.
        /// </summary>
        protected void SetShowDefaults()
        {
            ShowFluidDensityConstant = true;
            ShowGap = true;
            ShowEnvironmentalSystem = true;
            SetMiscellaneous(ARScalarIds.ARShowBearingFriction, true);
            ShowSurfaceFinish = true;
            ShowDisposable = true;
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // Reads the base content first, matching the order in which FastWriteContent wrote it.
            var success = base.Read(reader, log, o);

            if (success)
            {
                // Adds the AR scalars again after the base read, so a loaded geometry has them
                // present before names are refreshed and the DHR data is read.
                GeometryArHelper.AddArGeometryScalars(this);
                UpdateCachedNames();
                // The stored version is passed to the DHR reader so it can apply the layout of
                // older records.
                success = GeometryArHelper.FastReadDhrData(this, thisVersion, 2, reader, log, o);
            }

            return success;
        }

        /// <summary>
        /// Writes the base content and then the DHR data; FastReadContent depends on this order.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
            GeometryArHelper.FastWriteDhrData(this, writer, entityId, context);
        }

        public override List<Guid> ScalarsMustNotPrint
        {
            get
            {
                // Extends the list returned by the base with the AR print helper's exclusions,
                // which depend on this geometry and its Type.
                var list = base.ScalarsMustNotPrint;
                list.AddRange(new ArGeometryPrintHelper().GetScalarsMustNotPrint(this, Type));
                return list;
            }
        }

        public override List<ScalarNameReplacement> ScalarNameReplacements
        {
            get
            {
                var list = base.ScalarNameReplacements;
                list.AddRange(new ArGeometryPrintHelper().ScalarNameReplacements);
                return list;
            }
        }

        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // Export order: bob type first, then the base dimensions, then material,
                // environmental system, surface finish, disposable flag and serial number.
                var list = new List<GeometryDimensionInformation>()
                {
                    GeometryDimensionInformation.CreateString(BobTypeDimension.ScalarId, Geometry.ConcentricCylindersBobType),
                };

                list.AddRange(base.DimensionScalars);

                list.AddRange(
                    new List<GeometryDimensionInformation>
                    {
                        GeometryDimensionInformation.CreateString(ARScalarIds.ARConcentricCylindersMaterial,
                            Geometry.ConcentricCylindersMaterial),
                        GeometryDimensionInformation.CreateString(RheologyScalarIds.GeometryMaterial, Geometry.Material),
                        GeometryDimensionInformation.CreateString(ARScalarIds.ARConcentricCylindersEnvironmentalSystem,
                            Resources.EnvironmentalSystem,
                            Geometry.ConcentricCylindersEnvironmentalSystem),
                        GeometryDimensionInformation.CreateString(RheologyScalarIds.SurfaceFinish, Geometry.SurfaceFinish),
                        GeometryDimensionInformation.CreateBoolean(ConcentricCylinders.DisposableDefinition.ScalarId,
                            Geometry.Disposable),
                        GeometryDimensionInformation.CreateString(RheologyScalarIds.SerialNumber, Geometry.SerialNumber),
                    });

                return list;
            }
        }
    }
}
