/*
 * Describes an AR-instrument extensional fixture geometry. It registers width, thickness and drum
 * diameter as its dimensions and seeds default values when constructed. Environmental system
 * values pass through GeometryArHelper conversions. Most properties run under the shared `key`
 * lock. Serialization wraps the base content plus DHR data in a record with type id 10785 and
 * version 3, and reading a file of version 2 or lower moves the surface finish value into the
 * AR-specific scalar. The calibration flags are fixed, and the calculated factors halve the base
 * stress constant.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

#endregion

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    public class ArExtensionalFixture : ExtensionalFixture, IArGeometryCalibration, IDhrGeometry
    {
        #region Fields

        #region Private - Constants

        /// <summary>
        /// AR-specific surface finish parameter returned by SurfaceFinishDefinition;
        /// FastReadContent copies legacy surface finish values into this scalar.
        /// </summary>
        private readonly GeometryParameterDefinition _surfaceFinishDefinition =
            new GeometryParameterDefinition(
                ARScalarIds.ArExtensionalGeometrySurfaceFinish, 0, 2,
                0);

        #endregion

        #region Private - Members

        #region Private - Force Balance Members

        /// <summary>
        /// One static array shared by all instances. The constructor's AddLimits and
        /// GetDimensionDefinitions both use it, so an entry added here changes both the limits and
        /// the advertised dimensions.
        /// </summary>
        private static readonly GeometryParameterDefinition[] LocalDimensions
            = new[]
              {
                  WidthDimension,
                  ThicknessDimension,
                  DrumDiameterDimension
              };

        #endregion

        /// <summary>
        /// A null value means the fixture has no DHR data, which is what HasDhrData reports.
        /// </summary>
        private DhrGeometryData _dhrData;

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Limits for the local dimensions are registered before SetDefaults assigns the dimension
        /// values.
        /// </summary>
        public ArExtensionalFixture()
        {
            InstrumentType = InstrumentType.INSTRUMENT_AR;
            AddLimits(LocalDimensions);
            SetDefaults();
        }

        /// <summary>
        /// Defaults for Thickness and Width.
        /// </summary>
        private const double DefaultThickness = 0.0007;

        private const double DefaultWidth = 0.01;

        /// <summary>
        /// Stored as a dimension keyed by DrumDiameterDimension's scalar id rather than in a field
        /// of this class.
        /// </summary>
        public override double DrumDiameter
        {
            get
            {
                lock (key)
                {
                    return GetDimension(DrumDiameterDimension.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(DrumDiameterDimension.ScalarId, value);
                }
            }
        }

        /// <summary>
        /// Kept as a double in the miscellaneous scalars and truncated to int on read.
        /// </summary>
        public override int GeometryEnvironmentalSystem
        {
            get
            {
                lock (key)
                {
                    return (int)GetMiscellaneous(GeometryEnvironmentalSystemDefinition
                        .ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(GeometryEnvironmentalSystemDefinition.ScalarId, (double)value);
                    // The name is refreshed inside the same lock, so the value and its display
                    // name change together.
                    UpdateEnvironmentalSystemName();
                }
            }
        }

        public override GeometryParameterDefinition GeometryEnvironmentalSystemDefinition =>
            GeometryArHelper.ExtensionalEnvironmentalSystemDefinition;

        /// <summary>
        /// Has no storage of its own; it is derived from GeometryEnvironmentalSystem. Because the
        /// setter assigns that property, the name update also happens, and the nested lock on `key`
        /// is allowed because Monitor locks are reentrant.
        /// </summary>
        public override int InstrumentEnvironmentalSystem
        {
            get
            {
                lock (key)
                {
                    return (int)GeometryArHelper.ConvertExtensionalGeometryToInstrumentEnvironmentalSystem(
                        GeometryEnvironmentalSystem);
                }
            }
            set
            {
                lock (key)
                {
                    GeometryEnvironmentalSystem =
                        GeometryArHelper.ConvertInstrumentToExtensionalGeometryEnvironmentalSystem(value);
                }
            }
        }

        public override GeometryParameterDefinition SurfaceFinishDefinition => _surfaceFinishDefinition;

        /// <summary>
        /// Both XAML names return the same view name.
        /// </summary>
        [Localizable(false)]
        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "ARGeometry-ExtensionalFixture";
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
                    return "ARGeometry-ExtensionalFixture";
                }
            }
        }

        /// <summary>
        /// Not locked. Every assignment, including null or the same object, raises
        /// OnGeometryChanged.
        /// </summary>
        public DhrGeometryData DhrData
        {
            get { return _dhrData; }
            set
            {
                _dhrData = value;
                OnGeometryChanged();
            }
        }

        public bool HasDhrData
        {
            get { return DhrData != null; }
        }

        /// <summary>
        /// The drum diameter default is written inline, and the environmental system is reset only
        /// after the AR geometry scalars have been added.
        /// </summary>
        private void SetDefaults()
        {
            Thickness = DefaultThickness;
            Width = DefaultWidth;
            DrumDiameter = 0.0103;
            GeometryArHelper.AddArGeometryScalars(this, false);
            GeometryEnvironmentalSystem = 0;
            SetShowDefaults();
        }

        private void SetShowDefaults()
        {
            ShowGapTemperatureCompensation = false;
            ShowDrumDiameter = true;
            ShowEnvironmentalSystem = true;
            // The bearing friction show flag is stored as a miscellaneous scalar because it has no
            // Show property here.
            this.SetMiscellaneous(ARScalarIds.ARShowBearingFriction, false);
            ShowSurfaceFinish = true;
        }

        /// <summary>
        /// The fixture's flags are reapplied after the base so that base defaults cannot override
        /// them.
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        protected override IGeometryPage GetConstantsPage()
        {
            return GeometryArHelper.GetConstantsPage();
        }

        #endregion

        /// <summary>
        /// A value is editable if either the base class or the AR helper allows it; the helper is
        /// asked only when the base says no.
        /// </summary>
        public override bool IsValueEditable(Guid guid)
        {
            bool isValueEditable = base.IsValueEditable(guid);
            if (!isValueEditable)
            {
                isValueEditable = GeometryArHelper.IsValueEditable(guid);
            }

            return isValueEditable;
        }

        /// <summary>
        /// After a run, the base class is not consulted: only helper-approved values plus width and
        /// thickness stay editable.
        /// </summary>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            return GeometryArHelper.IsValueEditableAfterRun(guid)
                   || guid == WidthDimension.ScalarId
                   || guid == ThicknessDimension.ScalarId;
        }

        /// <summary>
        /// No value is editable in user-mode experiments.
        /// </summary>
        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            return false;
        }

        /// <summary>
        /// The type argument is ignored, and a fresh fixture with default values is always
        /// returned.
        /// </summary>
        public static IGeometry Create(GeometryType type)
        {
            return new ArExtensionalFixture();
        }

        #region IHasCloneChange Implementation

        /// <summary>
        /// The new instance first receives constructor defaults, which CopyFrom then overwrites.
        /// </summary>
        public override object Clone()
        {
            lock (key)
            {
                var cloned = new ArExtensionalFixture();
                cloned.CopyFrom(this);
                return cloned;
            }
        }

        /// <summary>
        /// A null source, or one that is not an ArExtensionalFixture, is handed to the
        /// CheckParameter guards before anything is copied. DHR data is copied after the base
        /// state.
        /// </summary>
        public override void CopyFrom(object o)
        {
            lock (key)
            {
                CheckParameter.ForNull(o);

                var source = o as ArExtensionalFixture;
                CheckParameter.ForAsFailure(source);

                base.CopyFrom(source);

                GeometryArHelper.CopyDhrDataFrom(source, this);
            }
        }

        #endregion

        #region Implementation of IGeometryDefinitions

        /// <summary>
        /// The wrapper is built over the shared static array, so callers see the same three
        /// definitions.
        /// </summary>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                return new ReadOnlyCollection<GeometryParameterDefinition>(LocalDimensions);
            }
        }

        #endregion

        #region IFastSerialization Implementation

        /// <summary>
        /// PreRead gives the stored version and length. Content is read, and PostRead is called,
        /// only when PreRead succeeds.
        /// </summary>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                var readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                byte thisVersion;
                int len;
                bool readSuccessful = readHelper.PreRead(out thisVersion, out len);

                if (readSuccessful)
                {
                    readSuccessful = FastReadContent(reader, log, thisVersion, o);

                    readHelper.PostRead();
                }

                return readSuccessful;
            }
        }

        /// <summary>
        /// Functions.WriteObject frames the record with this type id and version and calls
        /// FastWriteContent for the body.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
                                        Immutable2.Keyword elementKeyword = null)
        {
            lock (key)
            {
                return Functions.WriteObject(
                    writer,
                    context,
                    entityIdToUse,
                    ObjectTypeId,
                    Version,
                    FastWriteContent);
            }
        }

        /// <summary>
        /// The base content is read first, and the AR scalars are added again before the names are
        /// cached. The result of the DHR read replaces the earlier success flag, and the value 2 is
        /// passed to the helper unchanged.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            bool readSuccessful = base.Read(reader, log, o);
            if (readSuccessful)
            {
                GeometryArHelper.AddArGeometryScalars(this);

                UpdateCachedNames();
                readSuccessful = GeometryArHelper.FastReadDhrData(
                    this,
                    thisVersion,
                    2,
                    reader,
                    log,
                    o);
                // Surface finish migration runs whatever the DHR read returned. For example, a
                // version-2 file whose general SurfaceFinish scalar holds 1 gets 1 written into
                // the AR surface finish scalar, while version-3 files skip this step.
                if (thisVersion <= 2 && ScalarPool.ContainsScalar(RheologyScalarIds.SurfaceFinish))
                {
                    var oldScalar = ScalarPool.GetScalar(RheologyScalarIds.SurfaceFinish).GetInt();
                    ScalarPool.GetScalar(SurfaceFinishDefinition.ScalarId).SetValue(oldScalar);
                }
            }

            return readSuccessful;
        }

        /// <summary>
        ///  Do base class serialization and all after creating the object as well as any post base class scalars 
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Base content is written before the DHR data, which matches the order FastReadContent
            // reads them in.
            base.Write(writer, context, entityId);
            GeometryArHelper.FastWriteDhrData(this, writer, entityId, context);
        }

        private short ObjectTypeId => 10785;

        /// <summary>
        /// Raising this version without reviewing the `thisVersion &lt;= 2` check changes which
        /// files are migrated.
        /// </summary>
        private byte Version => 3;

        #endregion

        #region IArGeometryCalibration

        /// <summary>
        /// The calibration capabilities are fixed for this fixture: rotational mapping is the only
        /// one allowed.
        /// </summary>
        public bool AllowInvalidateZeroPoint => false;

        public ZeroGapStyle AllowZeroGap => ZeroGapStyle.None;

        public bool AllowCalibrateInertia => false;

        public bool AllowCalibrateBearingFriction => false;

        public bool AllowCalibrateFrictionAdjustment => false;

        public bool AllowCalibrateGapTemperatureCompensation => false;

        public bool AllowCalibrateCompliance => false;

        public bool AllowRotationalMapping => true;

        public bool ShowRotationalMappingInGeometry => GeometryArHelper.ShowRotationalMappingInGeometry;

        public bool AllowControlNormalForce => false;

        public bool AllowCalibrateLinearCompliance => false;

        /// <summary>
        /// Extends the base list with the AR print helper's exclusions for this geometry type,
        /// using a new helper on each get.
        /// </summary>
        public override System.Collections.Generic.List<Guid> ScalarsMustNotPrint
        {
            get
            {
                var mustNotPrintGuids = base.ScalarsMustNotPrint;
                mustNotPrintGuids.AddRange(new ArGeometryPrintHelper().GetScalarsMustNotPrint(this, Type));
                return mustNotPrintGuids;
            }
        }

        /// <summary>
        /// Appends the AR print helper's name replacements to the base list on each get.
        /// </summary>
        public override System.Collections.Generic.List<ScalarNameReplacement> ScalarNameReplacements
        {
            get
            {
                var replacementNames = base.ScalarNameReplacements;
                replacementNames.AddRange(new ArGeometryPrintHelper().ScalarNameReplacements);
                return replacementNames;
            }
        }

        /// <summary>
        /// Adds the environmental system, as a string, and the serial number to the base dimension
        /// scalars.
        /// </summary>
        protected override System.Collections.Generic.List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                var localDimensions = base.DimensionScalars;
                localDimensions.AddRange(
                    new System.Collections.Generic.List<GeometryDimensionInformation>
                    {
                        GeometryDimensionInformation.CreateString(ARScalarIds.ARExtensionalEnvironmentalSystem,
                            Resources.EnvironmentalSystem,
                            Geometry.ExtensionalEnvironmentalSystem),
                        GeometryDimensionInformation.CreateString(RheologyScalarIds.SerialNumber, Geometry.SerialNumber)
                    });
                return localDimensions;
            }
        }
        #endregion

        /// <summary>
        /// Starts from the base factors, halves the stress constant (a base value of 200 becomes
        /// 100), and fixes the fluid density factor at 1.0.
        /// </summary>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensionsToUse)
        {
            ScalarBucket factors = base.CalculateFactors(dimensionsToUse);

            factors[RheologyScalarIds.StressConstant].SetValue(
                factors[RheologyScalarIds.StressConstant].GetDouble() / 2);
            factors[RheologyScalarIds.FluidDensityFactor].SetValue(1.0);

            return factors;
        }
    }
}
