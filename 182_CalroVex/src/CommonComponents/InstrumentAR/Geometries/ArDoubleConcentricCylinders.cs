/*
 * Models an AR-hardware double concentric cylinders geometry on top of the generic double
 * concentric cylinders base. The constructor registers dimension limits and then applies default
 * dimensions, material, environmental system and visibility flags. Properties and overrides take
 * the shared `key` lock, so reads and writes of the scalar store are serialized. Binary
 * serialization writes the base content followed by the DHR data, under a fixed type id and
 * version. On read, the inner cylinder height is derived when it is absent. A set of Allow flags
 * reports which calibrations this geometry supports.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using ScalarIds = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    public class ArDoubleConcentricCylinders : DoubleConcentricCylinders, IArGeometryCalibration, IDhrGeometry
    {
        private static readonly GeometryParameterDefinition LocalMaterialDefinition =
            new GeometryParameterDefinition(ARScalarIds.ARConcentricCylindersMaterial, 0d, 1d, 0d,
                LimitsRecord.LimitsFlags.None);

        /// <summary>
        /// Seven dimension definitions shared by all instances: registered as limits in the
        /// constructor, used to build default dimensions, and exposed in this order by
        /// GetDimensionDefinitions.
        /// </summary>
        protected static readonly GeometryParameterDefinition[] LocalDimensions =
        {
            OutsideBobDiameterDimension,
            InsideBobDiameterDimension,
            InsideCupDiameterDimension,
            OutsideCupDiameterDimension,
            BobLengthDimension,
            InnerCylinderHeightDimension,
            GapDimension
        };

        /// <summary>
        /// Stays null until DHR data is assigned or read; HasDhrData tests for exactly that null.
        /// </summary>
        private DhrGeometryData _dhrData;

        protected const double DefaultConcentricBackoffDistance = 0.09;

        /// <summary>
        /// These overwrite the generic defaults in SetDefaults and are ordered so that outside cup
        /// (0.037) &gt; outside bob (0.035) &gt; inside bob (0.032) &gt; inside cup (0.0302).
        /// </summary>
        private const double DefaultOutsideCupDiameter = 0.037;
        private const double DefaultOutsideBobDiameter = 0.035;
        private const double DefaultInsideBobDiameter = 0.032;
        private const double DefaultInsideCupDiameter = 0.0302;
        private const double DefaultInnerCylinderHeight = 0.055;
        private const double DefaultGap = 0.002;

        /// <summary>
        /// Held as an integer miscellaneous scalar; the setter refreshes the cached material name
        /// inside the same lock, so GetDefaultName sees the new name immediately.
        /// </summary>
        public override int Material
        {
            get
            {
                lock (key)
                {
                    return (int) GetMiscellaneous(MaterialDefinition.ScalarId);
                }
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

        /// <summary>
        /// Editable if the base grants it; otherwise the AR helper can still grant it, so either
        /// source is enough.
        /// </summary>
        public override bool IsValueEditable(Guid guid)
        {
            bool baseResult = base.IsValueEditable(guid);
            if (!baseResult)
            {
                baseResult = GeometryArHelper.IsValueEditable(guid);
            }

            return baseResult;
        }

        /// <summary>
        /// The base class is not consulted here; only the AR helper decides editability after a
        /// run.
        /// </summary>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            return GeometryArHelper.IsValueEditableAfterRun(guid);
        }

        public override int GeometryEnvironmentalSystem
        {
            get
            {
                lock (key)
                {
                    return (int) GetMiscellaneous(GeometryEnvironmentalSystemDefinition.ScalarId);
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

        public override GeometryParameterDefinition GeometryEnvironmentalSystemDefinition =>
            GeometryArHelper.ConcentricCylindersEnvironmentalSystemDefinition;

        /// <summary>
        /// Has no storage of its own and converts through the helper in both directions. The setter
        /// goes through GeometryEnvironmentalSystem, so the name refresh still happens. The nested
        /// lock on `key` is re-entrant for the same thread.
        /// </summary>
        public override int InstrumentEnvironmentalSystem
        {
            get
            {
                lock (key)
                {
                    return (int) GeometryArHelper.ConvertConcentricCylindersGeometryToInstrumentEnvironmentalSystem(
                        GeometryEnvironmentalSystem, true);
                }
            }
            set
            {
                lock (key)
                {
                    GeometryEnvironmentalSystem =
                        GeometryArHelper.ConvertInstrumentToConcentricCylindersGeometryEnvironmentalSystem(value, true);
                }
            }
        }

        /// <summary>
        /// Experiment and geometry views resolve to the same XAML name.
        /// </summary>
        [Localizable(false)]
        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "ARGeometry-DoubleConcentricCylinders";
                }
            }
        }

        [Localizable(false)]
        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "ARGeometry-DoubleConcentricCylinders";
                }
            }
        }

        public DhrGeometryData DhrData
        {
            get { return _dhrData; }
            // Any assignment, including null, raises OnGeometryChanged.
            set
            {
                _dhrData = value;
                OnGeometryChanged();
            }
        }

        public bool HasDhrData => DhrData != null;


        /// <summary>
        /// Limits must be added before SetDefaults assigns dimension values to them.
        /// </summary>
        public ArDoubleConcentricCylinders()
        {
            InstrumentType = InstrumentType.ARHardware;
            AddLimits(LocalDimensions);
            SetDefaults();
        }
        /// <summary>
        /// The type argument is ignored; every call returns a fresh default instance.
        /// </summary>
        public static IGeometry Create(GeometryType type)
        {
            return new ArDoubleConcentricCylinders();
        }



        private void SetDefaults()
        {
            // Generic defaults built from LocalDimensions are applied and disposed first; the
            // explicit values below then replace them.
            BackoffDistance = DefaultConcentricBackoffDistance;

            var defaults = CreateDefaultDimensions(LocalDimensions);
            SetDimensions(defaults);
            defaults.Dispose();

            OutsideCupDiameter = DefaultOutsideCupDiameter;
            OutsideBobDiameter = DefaultOutsideBobDiameter;
            InsideBobDiameter = DefaultInsideBobDiameter;
            InsideCupDiameter = DefaultInsideCupDiameter;
            InnerCylinderHeight = DefaultInnerCylinderHeight;
            Gap = DefaultGap;
            // Assigning through the property also refreshes the cached material name.
            Material = 0;
            GeometryArHelper.AddArGeometryScalars(this);
            GeometryEnvironmentalSystem = 0;
            // Visibility flags are applied last so they reflect the finished setup.
            SetShowDefaults();
        }

        /// <summary>
        /// Virtual so subclasses can change which fields are shown; bearing friction visibility has
        /// no Show property and is set as a raw scalar.
        /// </summary>
        protected virtual void SetShowDefaults()
        {
            ShowCompliance = false;
            ShowGapTemperatureCompensation = false;
            ShowGeometryThermalCompMode = false;
            ShowFluidDensityConstant = true;
            ShowOutsideCupDiameter = true;
            ShowEnvironmentalSystem = true;
            SetMiscellaneous(ARScalarIds.ARShowBearingFriction,true);
            ShowMaterial = true;
            ShowSurfaceFinish = true;
        }

        /// <summary>
        /// The base resets its own flags first, then the AR flags are reapplied so the base reset
        /// does not leave them changed.
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        /// <summary>
        /// Fills the resource format string with the material name and serial number text using the
        /// current culture.
        /// </summary>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.DoubleConcentricCylindersNameFull,
                    MaterialName, SerialNumberText);
            }
        }

        protected override IGeometryPage GetConstantsPage()
        {
            return GeometryArHelper.GetConstantsPage();
        }

        public override object Clone()
        {
            lock (key)
            {
                // The new instance starts with full defaults; CopyFrom then overwrites them from
                // this object.
                var tc = new ArDoubleConcentricCylinders();
                tc.CopyFrom(this);

                return tc;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (key)
            {
                // A null argument, or one that is not an ArDoubleConcentricCylinders, is rejected
                // through CheckParameter before any copying.
                CheckParameter.ForNull(o, null);
                var c = o as ArDoubleConcentricCylinders;
                CheckParameter.ForAsFailure(c, null);

                // Base state is copied before DHR data, matching the order used in serialization.
                base.CopyFrom(c);

                GeometryArHelper.CopyDhrDataFrom(c, this);
            }
        }


        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                // Each call wraps the shared static array in a new read-only view rather than
                // copying it.
                return new ReadOnlyCollection<GeometryParameterDefinition>(LocalDimensions);
            }
        }

        /// <summary>
        /// Identifies this type's records in the fast-serialization stream; virtual so a subclass
        /// can write under its own id.
        /// </summary>
        protected virtual short ObjectTypeId => 10777;

        private byte Version => 2;

        /// <summary>
        /// PreRead validates the record header and reports the version found in the stream. Content
        /// is read, and PostRead called, only when PreRead succeeds; otherwise false is returned
        /// without touching the content.
        /// </summary>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                var read = helper.PreRead(out var thisVersion, out _);
                if (read)
                {
                    read = FastReadContent(reader, log, thisVersion, o);
                    helper.PostRead();
                }

                return read;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            lock (key)
            {
                // FastWriteContent is passed as a callback that writes the body under this type id
                // and version.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId,
                    Version,
                    new WriteContentHandler(FastWriteContent));
            }
        }

        /// <summary>
        /// Reads the base first and continues only on success. It then adds the AR scalars and
        /// refreshes cached names, because these may not come from the stream.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object context)
        {
            var result = base.Read(reader, log, context);
            if (result)
            {
                GeometryArHelper.AddArGeometryScalars(this);
                UpdateCachedNames();
                // When the stored dimensions lack the inner cylinder height, it is derived as
                // BobLength + Gap; for example, a bob length of 0.053 plus the default gap of
                // 0.002 gives 0.055.
                if (!DimensionsBucket.Contains(InnerCylinderHeightDimension.ScalarId))
                {
                    ((SuperValue) DimensionsBucket[InnerCylinderHeightDimension.ScalarId]).SetNumericValue(
                        BobLength + Gap);
                }

                // Receives the stream's version alongside the constant 2, the same value as
                // Version, so DHR reading can depend on which version wrote the record.
                result = GeometryArHelper.FastReadDhrData(this, thisVersion, 2, reader, log, context);
            }

            return result;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Writes base content before DHR data, the order FastReadContent expects.
            base.Write(writer, context, entityId);

            GeometryArHelper.FastWriteDhrData(this, writer, entityId, context);
        }

        /// <summary>
        /// Capability flags consulted for calibration and control options; the virtual ones can be
        /// changed by subclasses.
        /// </summary>
        public bool AllowInvalidateZeroPoint => true;

        public ZeroGapStyle AllowZeroGap => ZeroGapStyle.Normal;
        public bool AllowCalibrateInertia => true;
        public bool AllowCalibrateBearingFriction => true;
        public virtual bool AllowCalibrateFrictionAdjustment => false;
        public virtual bool AllowCalibrateGapTemperatureCompensation => true;
        public bool AllowCalibrateCompliance => false;
        public bool AllowRotationalMapping => true;
        public bool ShowRotationalMappingInGeometry => GeometryArHelper.ShowRotationalMappingInGeometry;
        public bool AllowControlNormalForce => false;
        public virtual bool AllowCalibrateLinearCompliance => false;

        /// <summary>
        /// Extends the base exclusion list with AR-specific scalars, chosen by the print helper
        /// from this geometry and its base type.
        /// </summary>
        public override List<Guid> ScalarsMustNotPrint
        {
            get
            {
                var scalarsToNotPrint = base.ScalarsMustNotPrint;
                scalarsToNotPrint.AddRange(
                    new ArGeometryPrintHelper().GetScalarsMustNotPrint(this, base.Type));

                return scalarsToNotPrint;
            }
        }

        public override List<ScalarNameReplacement> ScalarNameReplacements
        {
            get
            {
                // Appends AR-specific display-name replacements to those supplied by the base
                // class.
                var scalarNameReplacements = base.ScalarNameReplacements;
                scalarNameReplacements.AddRange(new ArGeometryPrintHelper().ScalarNameReplacements);

                return scalarNameReplacements;
            }
        }

        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // Export order: bob type first, then the base dimension scalars, then material,
                // environmental system, surface finish and serial number.
                var geometryDimensionInformation = new List<GeometryDimensionInformation>
                {
                    GeometryDimensionInformation.CreateString(
                        scalarId: ARScalarIds.ARConcentricCylindersBobType,
                        dataExportField: Geometry.ConcentricCylindersBobType)
                };

                geometryDimensionInformation.AddRange(base.DimensionScalars);

                geometryDimensionInformation.AddRange(new List<GeometryDimensionInformation>
                {
                    GeometryDimensionInformation.CreateString(MaterialDefinition.ScalarId,
                        Resources.BobMaterial,
                        dataExportField: Geometry.BobMaterial),
                    GeometryDimensionInformation.CreateString(GeometryEnvironmentalSystemDefinition.ScalarId,
                        Resources.EnvironmentalSystem,
                        dataExportField: Geometry.EnvironmentalSystem),
                    GeometryDimensionInformation.CreateString(SurfaceFinishDefinition.ScalarId,
                        dataExportField: Geometry.SurfaceFinish),
                    GeometryDimensionInformation.CreateString(ScalarIds.SerialNumber,
                        dataExportField: Geometry.SerialNumber)
                });
                return geometryDimensionInformation;
            }
        }

        /// <summary>
        /// Members take the values 0 to 4 in declaration order, so Aluminium is 4 after Other;
        /// reordering them would change the meaning of stored integer material values.
        /// </summary>
        protected enum DoubleConcentricCylindersMaterial
        {
            Steel,
            Acrylic,
            HighTemperature,
            Other,
            Aluminium
        }
    }
}
