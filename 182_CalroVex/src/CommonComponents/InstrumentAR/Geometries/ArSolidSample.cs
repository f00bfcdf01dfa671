/*
 * Defines the shared behaviour of AR solid-sample geometries, keeping each setting as a
 * miscellaneous or dimension scalar keyed by an ARScalarIds id. The constructor sets defaults,
 * adds the AR geometry scalars through GeometryArHelper and applies the show flags. Serialization
 * wraps the base geometry content plus DHR data in a record tagged with the subclass's
 * ObjectTypeId and Version 2. Reading re-adds the AR scalars and refreshes cached names before
 * reading DHR data and calling the UpdateScalars hook. The print, export and optional-parameter
 * members each take the base list and append AR-specific entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Immutable2;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// Base class for Solid Sample geometries
    /// </summary>
    public abstract class ArSolidSample : SolidSample, IArGeometryCalibration, IDhrGeometry
    {
        /// <summary>
        /// Each concrete subclass supplies this id; Read and Write both pass it, together with
        /// Version, to the serialization helpers, so the same value tags a written record and is
        /// given to the reader.
        /// </summary>
        protected abstract short ObjectTypeId { get; }

        /// <summary>
        ///     Whether break-off protection is enabled.
        /// </summary>
        public bool BreakProtectionEnabled
        {
            // The flag is stored as a double miscellaneous scalar, 1.0 or 0. The getter treats any
            // non-zero stored value as true.
            get => !GetMiscellaneousIsZero(ARScalarIds.ARBreakProtectionEnabled);
            set => SetMiscellaneous(ARScalarIds.ARBreakProtectionEnabled, value ? 1.0 : 0);
        }

        /// <summary>
        ///     The gap offset to add to the nominal geometry gap for this geometry.
        /// </summary>
        public double GapOffset
        {
            get
            {
                // The dimension is read under the shared lock key so it cannot interleave with
                // writes that take the same lock, such as serialization.
                lock (key)
                {
                    var geomValue = GapOffsetDimension;
                    return GetDimension(geomValue.ScalarId);
                }
            }

            set
            {
                lock (key)
                {
                    SetDimension(GapOffsetDimension.ScalarId, value);
                }
            }
        }

        /// <summary>
        ///     Whether to show gap offset or not.
        /// </summary>
        public bool ShowGapOffset
        {
            get => !GetMiscellaneousIsZero(ARScalarIds.ArShowGapOffset);
            set => SetMiscellaneous(ARScalarIds.ArShowGapOffset, value ? 1.0 : 0.0);
        }

        /// <summary>
        /// Static and shared by all instances; its ScalarId is the dimension key that GapOffset
        /// reads and writes.
        /// </summary>
        private static readonly GeometryParameterDefinition LocalGapOffsetDimension = new(
            ARScalarIds.ArGapOffset, 0, double.MaxValue, 0.083);

        /// <summary>
        ///     Gap offset
        /// </summary>
        public static GeometryParameterDefinition GapOffsetDimension => LocalGapOffsetDimension;

        /// <summary>
        ///     XAML file name used to create the wizard pages for an experiment.
        /// </summary>
        [Localizable(false)]
        public override string XAMLFileNameExperiment => "ARGeometry-SolidSample";

        /// <summary>
        ///     XAML file name used to create the wizard pages for a geometry.
        /// </summary>
        [Localizable(false)]
        public override string XAMLFileNameGeometry => "ARGeometry-SolidSample";

        /// <summary>
        ///     The environmental system in the constants area of geometry.
        /// </summary>
        public override int GeometryEnvironmentalSystem
        {
            get
            {
                lock (key)
                {
                    var geomScalar = GeometryEnvironmentalSystemDefinition;
                    // The value is held as a double miscellaneous scalar, so the cast truncates it
                    // back to an int id.
                    return (int)GetMiscellaneous(geomScalar.ScalarId);
                }
            }

            set
            {
                lock (key)
                {
                    var geomScalar = GeometryEnvironmentalSystemDefinition;
                    SetMiscellaneous(geomScalar.ScalarId, value);
                    // Refreshes the environmental system name inside the same lock, immediately
                    // after the id changes, so the two stay in step.
                    UpdateEnvironmentalSystemName();
                }
            }
        }

        /// <summary>
        ///     Geometry environmental system Id
        /// </summary>
        public override GeometryParameterDefinition GeometryEnvironmentalSystemDefinition
            => GeometryArHelper.SolidSampleEnvironmentalSystemDefinition;

        /// <summary>
        ///     The environmental system from the test setup of the instrument.
        /// </summary>
        public override int InstrumentEnvironmentalSystem
        {
            get
            {
                lock (key)
                {
                    var geomValue = GeometryEnvironmentalSystem;
                    // Not stored separately: it is the geometry value mapped to the instrument
                    // numbering by the helper. The setter maps back and goes through
                    // GeometryEnvironmentalSystem, so the name update also happens.
                    return (int)GeometryArHelper.ConvertSolidSampleGeometryToInstrumentEnvironmentalSystem(geomValue);
                }
            }
            set
            {
                lock (key)
                {
                    GeometryEnvironmentalSystem =
                        GeometryArHelper.ConvertInstrumentToSolidSampleGeometryEnvironmentalSystem(value);
                }
            }
        }

        #region IDhrGeometry Members
        DhrGeometryData _dhrData;
        public DhrGeometryData DhrData
        {
            get => _dhrData;
            set
            {
                _dhrData = value;
                // Any assignment, including null, raises OnGeometryChanged; after a null
                // assignment HasDhrData is false.
                OnGeometryChanged();
            }
        }

        public bool HasDhrData => DhrData != null;

        #endregion IDhrGeometry Members

        /// <summary>
        /// Constructor
        /// </summary>
        protected ArSolidSample()
        {
            // InstrumentType is set before SetDefaults, so the instrument type is already set
            // while the defaults and AR scalars are applied.
            InstrumentType = InstrumentType.AR2000;
            SetDefaults();
        }

        private void SetDefaults()
        {
            BreakProtectionEnabled = false;
            BackoffDistance = 0.055;
            NormalForceFactor = 1.0;
            GeometryEnvironmentalSystem = 0;
            // Registers the AR-specific scalars. FastReadContent makes the same call after reading
            // the base content.
            GeometryArHelper.AddArGeometryScalars(this);
            SetShowDefaults();
        }

        private void SetShowDefaults()
        {
            ShowFluidDensityConstant = true;
            ShowGapOffset = false;
            ShowEnvironmentalSystem = true;
            ShowGeometryThermalCompMode = true;
            ShowSampleDensity = false;
            ShowPoissonsRatio = false;
            // Uses the bool overload rather than the 1.0/0 form used by the flag properties.
            SetMiscellaneous(ARScalarIds.ARShowBearingFriction, true);
        }

        /// <summary>
        /// The base defaults run first, so the AR show flags set afterwards take precedence
        /// wherever the two overlap.
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        /// <summary>
        ///     Overrides can update their own scalars here.  Called whenever we need to refresh
        ///     scalars for any reason like setting panel state readings from reading device.
        /// </summary>
        protected virtual void UpdateScalars()
        {
        }
        /// <summary>
        ///     Return true if the value is editable based on our current state.  If false, editable value
        ///     should be shown as grayed-out in geometry panel constants page.
        /// </summary>
        public override bool IsValueEditable(Guid guid)
        {
            // Can only widen the base answer: a value the base reports as not editable becomes
            // editable if it is break protection or GeometryArHelper accepts it.
            var retVal = base.IsValueEditable(guid);
            if (!retVal)
            {
                retVal = guid == ARScalarIds.ARBreakProtectionEnabled ||
                         GeometryArHelper.IsValueEditable(guid);
            }
            return retVal;
        }

        /// <summary>
        ///     Return true if the value is editable in user mode experiment wizard.  Values are never
        ///     editable in user mode experiment wizard, so just return false.
        /// </summary>
        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            return false;
        }

        /// <summary>
        ///     Returns a constants page populated with our constants based on our type.
        /// </summary>
        protected override IGeometryPage GetConstantsPage()
        {
            return GeometryArHelper.GetConstantsPage();
        }

        /// <summary>
        /// Returns the wizard definition pages for show/hide and other geometry wizard options.
        /// </summary>
        /// <returns>Returns a scalar meta data list of wizard pages used for show/hide.</returns>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            // The page order is dimensions, then constants, then name and notes.
            var geomPages = new List<GeometryPageDefinition>
            {
                new GeometryPageDefinition(GeometryArHelper.GetDimensionsPage(this),
                    Properties.Resources.WizardDimensionsTitle,
                    Properties.Resources.WizardSampleDimensionsDescription),
                GetConstantsPageDefinition(),
                GetNameAndNotesPage()
            };

            return new ReadOnlyCollection<GeometryPageDefinition>(geomPages);
        }

        #region ISerialization Members
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                // PreRead returns the stored object version. Only when it returns true is the
                // content read, and PostRead is then called whatever FastReadContent returned.
                var fastReadHelper = new FastSerializationReadHelper2(
                    ObjectTypeId, Version, reader, log, this);
                var retVal = fastReadHelper.PreRead(out var objVersion, out _);
                if (retVal)
                {
                    retVal = FastReadContent(reader, log, objVersion, o);
                    fastReadHelper.PostRead();
                }
                return retVal;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Keyword elementKeyword = null)
        {
            lock (key)
            {
                // Functions.WriteObject writes the header with the type id and Version and calls
                // FastWriteContent back for the body.
                return Functions.WriteObject(
                    writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // Base geometry fields come first. The AR scalars and cached names are set up only
            // after a successful base read, and before the DHR data, which is read using the
            // stored object version.
            var retVal = base.Read(reader, log, o);
            if (retVal)
            {
                GeometryArHelper.AddArGeometryScalars(this);
                this.UpdateCachedNames();

                retVal = GeometryArHelper.FastReadDhrData(
                    this, thisVersion, 2, reader, log, o);
                // Runs whether or not the DHR read succeeded, provided the base read did.
                UpdateScalars();
            }

            return retVal;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The base content is written first and the DHR data second, the same order
            // FastReadContent reads them in.
            base.Write(writer, context, entityId, elementKeyword: null);
            GeometryArHelper.FastWriteDhrData(this, writer, entityId, context);
        }

        #endregion ISerialization Members
        #region FastSerialization version Members
        /// <summary>
        /// Written into every record and handed to the read helper; FastReadContent receives the
        /// stored version for the DHR step.
        /// </summary>
        private byte Version => 2;

        #endregion FastSerialization version Members

        #region IArGeometryCalibration Members

        /// <summary>
        /// Whether or not we allow invalidating the zero point.
        /// </summary>
        public bool AllowInvalidateZeroPoint => true;

        /// <summary>
        /// Virtual calibration options let subclasses turn them off; ArSolidSampleCylindrical
        /// overrides AllowCalibrateBearingFriction to false.
        /// </summary>
        public virtual ZeroGapStyle AllowZeroGap => ZeroGapStyle.Normal;

        /// <summary>
        /// Whether or not we allow Inertia.
        /// </summary>
        public virtual bool AllowCalibrateInertia => true;

        public virtual bool AllowCalibrateBearingFriction => true;

        public bool AllowCalibrateFrictionAdjustment => false;

        public bool AllowCalibrateGapTemperatureCompensation => true;

        public virtual bool AllowCalibrateCompliance => true;

        public virtual bool AllowRotationalMapping => true;

        public bool ShowRotationalMappingInGeometry => GeometryArHelper.ShowRotationalMappingInGeometry;

        public bool AllowControlNormalForce => true;

        public bool AllowCalibrateLinearCompliance => false;

        #endregion IArGeometryCalibration Members

        #region IPrintableObject Members
        public override List<Guid> ScalarsMustNotPrint
        {
            get
            {
                // Appends the AR helper's scalars for this geometry Type to the list returned by
                // the base.
                var guids = base.ScalarsMustNotPrint;
                var printHelper = new ArGeometryPrintHelper();
                guids.AddRange(printHelper.GetScalarsMustNotPrint(this, Type));
                return guids;
            }
        }

        public override List<ScalarNameReplacement> ScalarNameReplacements
        {
            get
            {
                // Appends the AR helper's name replacements to the list returned by the base.
                var guids = base.ScalarNameReplacements;
                var printHelper = new ArGeometryPrintHelper();
                guids.AddRange(printHelper.ScalarNameReplacements);
                return guids;
            }
        }
        #endregion IPrintableObject Members

        #region IBridgeExportableObject Members
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // Adds AR entries to the base export list, taking each value from Geometry. Both
                // the solid-sample and concentric-cylinders environmental systems are exported.
                var scalars = base.DimensionScalars;
                scalars.AddRange(new List<GeometryDimensionInformation>
                {
                    GeometryDimensionInformation.CreateBoolean(ARScalarIds.ARBreakProtectionEnabled,
                        Geometry.BreakProtectionEnabled),
                    GeometryDimensionInformation.CreateDouble(ARScalarIds.ArGapOffset, Geometry.GapOffset),
                    GeometryDimensionInformation.CreateDouble(ARScalarIds.ARGeometryClampFace, Geometry.ClampFace),
                    GeometryDimensionInformation.CreateDouble(ARScalarIds.ARGeometrySpacer, Geometry.Spacer),
                    GeometryDimensionInformation.CreateString(ARScalarIds.ARSolidSampleEnvironmentalSystem,
                        Properties.Resources.EnvironmentalSystem, Geometry.SolidSampleEnvironmentalSystem),
                    GeometryDimensionInformation.CreateString(
                        ARScalarIds.ARConcentricCylindersEnvironmentalSystem,
                        Properties.Resources.EnvironmentalSystem,
                        Geometry.ConcentricCylindersEnvironmentalSystem),
                    GeometryDimensionInformation.CreateString(RheologyScalarIds.SerialNumber,
                        Geometry.SerialNumber),
                });
                return scalars;
            }
        }
        #endregion IBridgeExportableObject Members

        #region OptionalParameters
        protected override List<OptionalParameter> AdditionalOptionalParameters
        {
            get
            {
                // Each entry pairs a parameter with the scalar that controls its visibility. Gap
                // offset and both environmental systems use ArShowGapOffset, and the solid-sample
                // environmental system is the only entry with Invert set. Clamp face and spacer
                // use ARShowGeometrySpacer.
                var parameters = base.AdditionalOptionalParameters;
                parameters.AddRange(new List<OptionalParameter>
                {
                    new()
                    {
                        ParameterId = ARScalarIds.ArGapOffset,
                        ShowParameterId = ARScalarIds.ArShowGapOffset
                    },
                    new()
                    {
                        ParameterId = ARScalarIds.ARSolidSampleEnvironmentalSystem,
                        ShowParameterId = ARScalarIds.ArShowGapOffset,
                        Invert = true
                    },
                    new()
                    {
                        ParameterId = ARScalarIds.ARConcentricCylindersEnvironmentalSystem,
                        ShowParameterId = ARScalarIds.ArShowGapOffset
                    },
                    new()
                    {
                        ParameterId = ARScalarIds.ARGeometryClampFace,
                        ShowParameterId = ARScalarIds.ARShowGeometrySpacer
                    },
                    new()
                    {
                        ParameterId = ARScalarIds.ARGeometrySpacer,
                        ShowParameterId = ARScalarIds.ARShowGeometrySpacer
                    }
                });
                return parameters;
            }
        }
        #endregion OptionalParameters
    }
}
