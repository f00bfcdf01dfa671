/*
 * An AR-instrument geometry whose geometry factors are the stress, strain, fluid-density and
 * normal-force constants that are stored among its own dimensions, copied through unchanged. The
 * constructor fixes the instrument and geometry type, then SetDefaults builds the dimension set
 * from LocalDimensions, sets the stress and strain constants to 1.0, adds the AR scalars and sets
 * the display flags. Optional DHR data travels with the geometry: it is copied in CopyFrom and
 * serialized after the base content in fast read and write, with the stream version passed along
 * when it is read back. Most members take the shared lock `key` before touching state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
    {
    public class ArManualGeometry : GeometryWithMaterialFinishSolventTrap, IArGeometryCalibration,
        IDhrGeometry
        {
        #region Attributes

        /// <summary>
        /// Gap definition shared by every instance; it is one entry of LocalDimensions, and its
        /// ScalarId keys the value behind the Gap property.
        /// </summary>
        public static GeometryParameterDefinition GapDimensionDefinition =
            new GeometryParameterDefinition(RheologyScalarIds.Gap, -0.02, 0.05, 0.001);


        /// <summary>
        /// Null means the geometry carries no DHR data, which is what HasDhrData tests.
        /// </summary>
        private DhrGeometryData _dhrData;

        /// <summary>
        /// Collection of Dimensions
        /// </summary>
        private static readonly GeometryParameterDefinition[] LocalDimensions = new[]
        {
        RheologyGeometry.StressConstantDefinition,
        RheologyGeometry.StrainConstantDefinition,
        RheologyGeometry.FluidDensityFactorDefinition,
        RheologyGeometry.NormalForceFactorDefinition,
        GapDimensionDefinition,
        RheologyGeometry.BackoffDistanceDefinition
        };

        #endregion

        #region Properties

        /// <summary>
        /// Gap has no field of its own: it reads and writes the dimension keyed by the gap
        /// definition's ScalarId, so it follows whatever SetDimensions last installed.
        /// </summary>
        public override double Gap
            {
            get
            {
                return GetDimension(GapDimensionDefinition.ScalarId);
            }

            set
            {
                SetDimension(GapDimensionDefinition.ScalarId, value);
            }
            }

        public static Icon Icon => Resources.manualFactor1;

        /// <summary>
        /// The string and icon getters return constant resources, and take the instance lock `key`
        /// in the same way as the other members.
        /// </summary>
        public override Icon TypeImage
            {
            get
            {
                lock (key)
                    {
                    return Icon;
                    }
                }
            }

        [Localizable(false)]
        public override string XAMLFileNameExperiment
            {
            get
            {
                lock (key)
                    {
                    return "ARGeometry-Manual";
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
                    return "ARGeometry-Manual";
                    }
                }
            }

        public override string TypeString
            {
            get
            {
                lock (key)
                    {
                    return Resources.ManualGeometryType;
                    }
                }
            }

        /// <summary>
        /// Returns Guid.Empty rather than the gap definition's ScalarId, even though Gap is stored
        /// as a dimension.
        /// </summary>
        public override Guid GapDimensionId
            {
            get
            {
                return Guid.Empty;
                }
            }

        public DhrGeometryData DhrData
            {
            get
            {
                return _dhrData;
                }
            // Every assignment raises OnGeometryChanged, including one that sets null to clear the
            // data or repeats the current value.
            set
            {
                _dhrData = value;

                OnGeometryChanged();
                }
            }

        public bool HasDhrData
            {
            get
            {
                return DhrData != null;
                }
            }

       #endregion

        #region Construction
        /// <summary>
        /// Constructor
        /// </summary>
        public ArManualGeometry()
            {
            // InstrumentType and Type must be assigned before SetDefaults runs, as that method's
            // note requires.
            InstrumentType = InstrumentType.AR;
            Type = GeometryType.Manual;

            SetDefaults();
            }

        public override bool IsValueEditable(Guid guid)
        {
            // The disposable flag is editable here in addition to whatever the base class allows.
            return guid == RheologyGeometry.DisposableDefinition.ScalarId || base.IsValueEditable(guid);
        }

        #endregion

        #region Class Static Members

        /// <summary>
        /// Used for instantiation of geometry by the framework when the instrumentType is AR.
        /// </summary>
        /// <returns>An instance of ArManualGeometry</returns>
        public static IGeometry Create(GeometryType type)
            {
            // The type argument is ignored; each call returns a fresh ArManualGeometry already
            // filled with defaults.
            return new ArManualGeometry();
            }

        #endregion

        #region IRheologyGeometry Implementation

        /// <summary>
        /// Calculate the scalars used to calculated Stress, Strain, NormalStress
        /// and apparent viscosity
        /// </summary>
        /// <returns>a scalar bucket for profining as the geometry factor</returns>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensionsToUse)
            {
            // Each of the four constants is copied unchanged from the dimensions into the factor
            // bucket; for example a StressConstant dimension of 2.5 gives a StressConstant factor
            // of 2.5. Gap and BackoffDistance are not copied.
            ScalarBucket result = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);

            // scalars
            result[RheologyScalarIds.StrainConstant].SetValue(dimensionsToUse[RheologyScalarIds.StrainConstant].GetDouble());
            result[RheologyScalarIds.StressConstant].SetValue(dimensionsToUse[RheologyScalarIds.StressConstant].GetDouble());

            result[RheologyScalarIds.FluidDensityFactor].SetValue(dimensionsToUse[RheologyScalarIds.FluidDensityFactor].GetDouble());
            result[RheologyScalarIds.NormalForceFactor].SetValue(dimensionsToUse[RheologyScalarIds.NormalForceFactor].GetDouble());

            return result;
            }
        #endregion

        #region Class Private Methods

        /// <summary>
        /// Initialize this geometry's name, notes, compliance,
        /// backoff distance and dimensions.
        /// NOTE: InstrumentType must be set before this function is called!
        /// </summary>
        private void SetDefaults()
            {
            // Name, notes, compliance and backoff distance are reset before the dimensions so that
            // the object holds complete defaults before AR scalars and display flags are applied.
            Name = Resources.ManualGeometryType;
            Notes = string.Empty;
            Compliance = 0.0;
            BackoffDistance = GeometryArHelper.DefaultBackoffDistance;

            var dimensions = CreateDefaultDimensions(LocalDimensions);

            // Only the stress and strain constants are set explicitly, so a new geometry reports
            // 1.0 for both; the other dimensions keep whatever CreateDefaultDimensions gives them.
            dimensions[RheologyScalarIds.StressConstant].SetValue(1.0);
            dimensions[RheologyScalarIds.StrainConstant].SetValue(1.0);

            SetDimensions(dimensions);

            // The AR scalars are added after SetDimensions; FastReadContent repeats this call
            // after the base content has been read.
            GeometryArHelper.AddArGeometryScalars(this);

            SetShowDefaults();
            }

        private void SetShowDefaults()
            {
            ShowDisposable = true;
            ShowMaterial = true;
            ShowSurfaceFinish = true;
            ShowSolventTrap = true;
            ShowGeometryThermalCompMode = true;
            // Compliance is hidden, which matches AllowCalibrateCompliance returning false below.
            ShowCompliance = false;
            SetMiscellaneous(ARScalarIds.ARShowBearingFriction, true);
            }

        protected override void UpdateShowDefaults()
        {
            // The base flags are applied first so that this class's own settings override them.
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        #endregion

        #region IGeometry Implementation
        /// <summary>
        /// Get a default name for a created geometry.
        /// </summary>
        /// <returns> the default name </returns>
        public override String GetDefaultName (IVariablesHandler variablesHandler, IVariablePreferences preferences)
            {
            lock(key)
                {
                return Resources.ManualGeometryNameFull;
                }
            }

        /// <summary>
        /// Whether or not a value can be edited during a run.
        /// </summary>
        /// <param name="guid">scalar identifier</param>
        /// <returns>true if the value can be edited during a run</returns>
        public override bool IsValueEditableUserModeExperiment (Guid guid)
            {
            // During a run, editability is decided entirely by the shared AR helper; the four
            // constants are not added here as they are for after-run edits.
            return GeometryArHelper.IsValueEditable(guid);
            }

        /// <summary>
        /// Determine if a scalar value within a geometry can be edited
        /// after a run.
        /// 
        /// </summary>
        /// <param name="guid">
        /// The value that is being edited.
        /// </param>
        /// <returns>
        /// True if the value can be edited, false if not.
        /// </returns>
        public override bool IsValueEditableAfterRun(Guid guid)
            {
            // After a run, the helper's editable set is widened to the four constants that
            // CalculateFactors copies into the geometry factors.
            return   GeometryArHelper.IsValueEditableAfterRun(guid) ||
                (RheologyGeometry.StressConstantDefinition.ScalarId == guid) ||
                (RheologyGeometry.StrainConstantDefinition.ScalarId == guid) ||
                (RheologyGeometry.FluidDensityFactorDefinition.ScalarId == guid) ||
                (RheologyGeometry.NormalForceFactorDefinition.ScalarId == guid);
            }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns> A deep copy of this object. </returns>
        public override object Clone()
            {
            lock (key)
                {
                // The new instance first gets its defaults from the constructor, and CopyFrom then
                // overwrites them with this object's values.
                var result = new ArManualGeometry();
                result.CopyFrom(this);

                return result;
                }
            }

        /// <summary>
        /// Copy data from another instance.
        /// </summary>
        /// <param name="o"> The ArManualGeometry instantiated object. </param>
        public override void CopyFrom(Object o)
            {
            lock (key)
                {
                // The argument must be non-null and an ArManualGeometry; both conditions are
                // checked before any data is copied.
                CheckParameter.ForNull(o, null);
                ArManualGeometry source = o as ArManualGeometry;
                CheckParameter.ForAsFailure(source, null);
                
                base.CopyFrom(source);

                // DHR data is copied after the base state, mirroring the order used in fast
                // serialization.
                GeometryArHelper.CopyDhrDataFrom(source, this);
                }
            }
        #endregion

        #region IGeometryDimensionRange

        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
            {
            lock (key)
                {
                // A new read-only wrapper is returned on each call, over the same shared static
                // array.
                return new ReadOnlyCollection<GeometryParameterDefinition>(LocalDimensions);
                }
            }

        #endregion

        #region IFastSerializableObject Support

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
            {
            lock (key)
                {
                // PreRead yields the stored version and block length; the content is read, and
                // PostRead called, only when PreRead succeeds, and the stored version is passed on
                // to FastReadContent.
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte version;
                int lengthOfBlock;
                bool returncode = helper.PreRead (out version, out lengthOfBlock);

                if (returncode)
                    {
                    returncode = FastReadContent(reader, log, version, o);
                    helper.PostRead ();
                    }

                return returncode;
                }
            }

        /// <summary>
        /// Writes this object's the fast serialized data
        /// </summary>
        /// <param name="writer">The interface used for writing</param>
        /// <param name="context">
        /// The context in which this writes should perform.  For instance,
        /// this context should be used to determine whether or not children
        /// should be fast written or not, as may be the case when doing 
        /// a design download or an upload sample.
        /// </param>
        /// <param name="entityIdToUse">The identifier to use for this entity. If this
        ///     is not provided, the appropriate value will be retrieved from the writer.
        /// </param>
        /// <returns>The identifier that was used to write this object</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
            {
            lock (key)
                {
                // WriteObject is given the type id, the current version and FastWriteContent as
                // the callback that writes the body.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
                }
            }
        /// <summary>
        /// Reads this object's the fast serialized data
        /// </summary>
        /// <param name="reader">The interface used for reading</param>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
            {
            // The base content is read first; the AR scalars and cached names are refreshed, and
            // the DHR data read, only if that succeeds. The order matches FastWriteContent, which
            // writes the base content and then the DHR data.
            bool returnValue = base.Read(reader, log, o);

            if (returnValue)
                {
                GeometryArHelper.AddArGeometryScalars(this);
                UpdateCachedNames();
                returnValue = GeometryArHelper.FastReadDhrData(this, thisVersion, MinDhrVersion, reader, log, o);
                }

            return returnValue;
            }
        private void FastWriteContent (IWriter writer, EntityId entityId, object context)
            {
            base.Write(writer, context, entityId);
            GeometryArHelper.FastWriteDhrData(this, writer, entityId, context);
            }

        #endregion

        #region Class Private Properties

        /// <summary>
        /// Version is defined as this value, so what this class writes is tagged with the same
        /// number that FastReadDhrData receives as its minimum version.
        /// </summary>
        private const int MinDhrVersion = 2;

        /// <summary>
        /// The same id is handed to both the read helper and WriteObject, so reading and writing
        /// agree on the object type.
        /// </summary>
        private short ObjectTypeId => 10781;

        private byte Version => MinDhrVersion;

        #endregion

        public override List<Guid> ScalarsMustNotPrint
            {
            get
            {
                // The base list is extended with the AR print helper's exclusions for this
                // geometry and its Type.
                List<Guid> result = base.ScalarsMustNotPrint;
                result.AddRange(new ArGeometryPrintHelper().GetScalarsMustNotPrint(this, Type));
                return result;
                }
            }

        public override List<ScalarNameReplacement> ScalarNameReplacements
            {
            get
            {
                // The AR print helper's replacements are appended to the base list each time the
                // property is read.
                List<ScalarNameReplacement> result = base.ScalarNameReplacements;
                result.AddRange(new ArGeometryPrintHelper().ScalarNameReplacements);
                return result;
                }
            }

        #region IGeometryWizardPageSupport Members

        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
            {
            lock (key)
                {
                // Wizard pages appear in a fixed order: dimensions, then constants, then name and
                // notes.
                List<GeometryPageDefinition> geometryPages =
                    new List<GeometryPageDefinition>
                    {
                        new GeometryPageDefinition(
                            GeometryArHelper.GetDimensionsPage(this),
                            Resources.WizardDimensionsTitle,
                            Resources.WizardManualDimensionsDescription),
                        GetConstantsPageDefinition(),
                        GetNameAndNotesPage()
                    };
                return new ReadOnlyCollection<GeometryPageDefinition>(geometryPages);
                }
            }

        /// <summary>
        /// The constants page comes from the shared AR helper instead of the base implementation.
        /// </summary>
        protected override IGeometryPage GetConstantsPage()
            {
            return GeometryArHelper.GetConstantsPage();
            }

        #endregion

        #region IGeometryCalibration Members

        /// <summary>
        /// Calibration capabilities are fixed per type: compliance, linear compliance and friction
        /// adjustment are refused, and the remaining calibrations and features are allowed.
        /// </summary>
        public bool AllowInvalidateZeroPoint => true;
        public ZeroGapStyle AllowZeroGap => ZeroGapStyle.Normal;
        public bool AllowCalibrateInertia => true;
        public bool AllowCalibrateBearingFriction => true;
        public bool AllowCalibrateFrictionAdjustment => false;
        public bool AllowCalibrateGapTemperatureCompensation => true;
        public bool AllowCalibrateCompliance => false;
        public bool AllowRotationalMapping => true;
        public bool ShowRotationalMappingInGeometry => GeometryArHelper.ShowRotationalMappingInGeometry;
        public bool AllowControlNormalForce => true;
        public bool AllowCalibrateLinearCompliance => false;

        #endregion

        /// <summary>
        /// A new list is built on each access, pairing scalar ids with Geometry fields; it includes
        /// the linear stress and strain constants, which LocalDimensions lacks, and maps
        /// BackoffDistance onto Geometry.LoadingGap.
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars => new List<GeometryDimensionInformation>
            {
            GeometryDimensionInformation.CreateDouble(RheologyScalarIds.StressConstant, Geometry.StressConstant),
            GeometryDimensionInformation.CreateDouble(RheologyScalarIds.StrainConstant, Geometry.StrainConstant),
            GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStressConstant, Geometry.LinearStressConstant),
            GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStrainConstant, Geometry.LinearStrainConstant),
            GeometryDimensionInformation.CreateDouble(RheologyScalarIds.NormalForceFactor, Geometry.NormalForceFactor),
            GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Gap, Geometry.Gap),
            GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, Geometry.LoadingGap),
            };
        }
    }
