using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.Common.DataExportSchema;
using CalroVex.Utils;
using CalroVex.Common.General.EAVDataFormat;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// Starch cell implementation.
    /// </summary>
    [Serializable]
    public class ArStarchCell : GeometryWithMaterialFinish, IArGeometryCalibration, IDhrGeometry
    {
        #region Materials Enum

        /// <summary>
        /// Concentric Cylinders Material Enum.
        /// </summary>
        protected enum ConcentricCylindersMaterial
        {
            /// <summary>
            /// A Steel material.
            /// </summary>
            Steel = 0,
            /// <summary>
            /// An Acrylic material.
            /// </summary>
            Acrylic = 1,
            /// <summary>
            /// A High Temperature material.
            /// </summary>
            HighTemperature = 2,
            /// <summary>
            /// An Other material.
            /// </summary>
            Other = 3,
            /// <summary>
            /// An Aluminium material.
            /// </summary>
            Aluminium = 4
        }

        #endregion

        /// <summary>
        /// The Dhr data.
        /// </summary>
        private DhrGeometryData _dhrData;

        #region Public Properties

        /// <summary>
        /// Gets or sets the gap.
        /// </summary>
        /// <value>The gap.</value>
        public override double Gap
        {
            // The gap is stored as one of this geometry's dimensions, not as a miscellaneous
            // scalar, so it takes part in the factor calculation.
            get { return GetDimension(StarchCellHelper.GapDimension.ScalarId); }
            set { SetDimension(StarchCellHelper.GapDimension.ScalarId, value); }
        }

        /// <summary>
        /// Holds the geometry calibration factor
        /// </summary>
        /// <value>The calibration factor.</value>
        public double CalibrationFactor
        {
            get { return GetDimension(StarchCellHelper.CalibrationFactorDimension.ScalarId); }
            set { SetDimension(StarchCellHelper.CalibrationFactorDimension.ScalarId, value); }
        }

        /// <summary>
        /// Gets or sets the concentric cylinders material.
        /// </summary>
        /// <value>The concentric cylinders material.</value>
        public override int Material
        {
            get
            {
                lock (key)
                {
                    // The material is stored as a double and cast to int on read; any fractional
                    // part is dropped.
                    return (int)GetMiscellaneous(MaterialDefinition.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(MaterialDefinition.ScalarId, value);
                    // The material name is refreshed inside the same lock, so the cached name
                    // cannot go out of step with the stored value.
                    UpdateMaterialName();
                }
            }
        }


        #endregion
        /// <summary>
        /// Local immutable definition for the ConcentricCylinderMaterial enum.
        /// </summary>
        private static readonly GeometryParameterDefinition LocalMaterialDefinition = new GeometryParameterDefinition(ARScalarIds.ARConcentricCylindersMaterial, 0, 4, 2, LimitsRecord.LimitsFlags.None);


        #region Scalars

        /// <summary>
        /// Immutable list of dimensions
        /// </summary>
        private static readonly GeometryParameterDefinition[] LocalDimensions =
            {
                StarchCellHelper.GapDimension,
                StarchCellHelper.CalibrationFactorDimension
            };

        #endregion


        #region Public Methods

        /// <summary>
        /// Gets the object type id.
        /// </summary>
        /// <value>The object type id.</value>
        private short ObjectTypeId => 10780;

        #region Static Stuff to get at


        /// <summary>
        /// Gets the image for the type
        /// </summary>
        /// <value>The type image.</value>
        public static Icon Icon => Resources.StarchCell;

        /// <summary>
        /// Gets the image for the type
        /// </summary>
        /// <value>The type image.</value>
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
        #endregion

        /// <summary>
        /// This property specifies the file name of the experiment panel XAML for this geometry. If returns null or empty, the device has no XAML data for this geometry.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public override string XAMLFileNameExperiment => "ARGeometry-StarchCell";

        #region Editability callbacks



        #region IGeometry Members

        /// <summary>
        /// Specifies which geometry scalars may be edited in CTA applications.
        /// </summary>
        /// <returns>True if the scalar is editable in applications.</returns>
        public override bool IsValueEditable(Guid guid)
        {
            bool editable = base.IsValueEditable(guid);
            if (!editable)
            {
                // A scalar is editable if the base allows it, if the AR helper allows it, or if it
                // is the disposable flag. The helper and disposable checks run only when the base
                // refuses.
                editable = GeometryArHelper.IsValueEditable(guid) || (guid == RheologyGeometry.DisposableDefinition.ScalarId);
            }

            return editable;
        }

        /// <summary>
        /// Specifies which geometry scalars may be edited in CTA applications.
        /// </summary>
        /// <returns>True if the scalar is editable in applications.</returns>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // After a run, editability comes only from the AR helper. Gap and calibration factor
            // are not added here, unlike width and thickness on the solid sample.
            return GeometryArHelper.IsValueEditableAfterRun(guid);
        }
        #endregion
        #endregion

        /// <summary>
        /// This property specifies the file name of the experiment panel for this geometry. If returns null or empty, the device has no XAML data for this geometry.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public override string XAMLFileNameGeometry => "ARGeometry-StarchCell";


        /// <summary>
        /// Gets the gap dimension id.
        /// </summary>
        /// <value>The gap dimension id.</value>
        public override Guid GapDimensionId => StarchCellHelper.GapDimension.ScalarId;

        /// <summary>
        /// Gets the geometry type string
        /// </summary>
        /// <value>The type string.</value>
        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Resources.StarchCellType;
                }
            }
        }

        /// <summary>
        /// Gets or sets the miscellaneous value for the geometry environmental system.
        /// </summary>
        /// <value>The geometry environmental system.</value>
        public override int GeometryEnvironmentalSystem
        {
            get
            {
                lock (key)
                {
                    // This is also stored as a double, so the cast to int truncates any fractional
                    // part.
                    return (int)GetMiscellaneous(GeometryEnvironmentalSystemDefinition.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(GeometryEnvironmentalSystemDefinition.ScalarId, value);
                    // The cached environmental system name is refreshed so that GetDefaultName
                    // shows the new value.
                    UpdateEnvironmentalSystemName();
                }
            }
        }


        /// <summary>
        /// Gets the geometry environmental system definition.  This is in a virtual property
        /// since the path may be different for various geometries.
        /// </summary>
        /// <value>The geometry environmental system definition.</value>
        public override GeometryParameterDefinition GeometryEnvironmentalSystemDefinition => GeometryArHelper.StarchCellEnvironmentalSystemDefinition;

        /// <summary>
        /// Gets or sets the instrument environmental system.
        /// </summary>
        /// <value>The instrument environmental system.</value>
        public override int InstrumentEnvironmentalSystem
        {
            get
            {
                lock (key)
                {
                    // The instrument-level value is not stored; it is converted on each read from
                    // the starch-cell environmental system value.
                    return (int)GeometryArHelper.ConvertStarchCellGeometryToInstrumentEnvironmentalSystem(GeometryEnvironmentalSystem);
                }
            }
            set
            {
                lock (key)
                {
                    // Assigning through GeometryEnvironmentalSystem also refreshes the cached
                    // name. The nested lock on the same key is allowed because C# locks are
                    // re-entrant on the same thread.
                    GeometryEnvironmentalSystem = (int)GeometryArHelper.ConvertInstrumentToStarchCellGeometryEnvironmentalSystem(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the dhr data.
        /// </summary>
        /// <value>The dhr data.</value>
        public DhrGeometryData DhrData
        {
            get => _dhrData;
            set
            {
                // Assigning null is allowed. It makes HasDhrData false and still raises the
                // geometry-changed notification.
                _dhrData = value;
                OnGeometryChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating if is dhr data.
        /// </summary>
        /// <value><c>true</c> if DHR data is valid; otherwise, <c>false</c>.</value>
        public bool HasDhrData => DhrData != null;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArStarchCell"/> class.
        /// </summary>
        public ArStarchCell()
        {
            // The instrument and geometry type are set before limits and defaults, so the default
            // scalars are added for an AR starch cell.
            InstrumentType = InstrumentType.AR;
            Type = GeometryType.StarchCell;
            // Limits for gap and calibration factor must exist before SetDefaults writes those
            // dimensions.
            AddLimits(LocalDimensions);

            SetDefaults();
        }

        /// <summary>
        /// Creates a new ArStarchCell with the specified type.
        /// </summary>
        /// <param name="type">The geometry type to create.</param>
        /// <returns>Instance of new geometry.</returns>
        public static IGeometry Create(GeometryType type)
        {
            // The type argument is ignored; this factory always returns a starch cell.
            return new ArStarchCell();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Called when factors are required to be created.
        /// </summary>
        /// <param name="dimensionsToUse">The dimensions to use when creating the factors.</param>
        /// <returns>The factors that were calculated based on provided dimensions.</returns>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensionsToUse)
        {
            return StarchCellHelper.CalculateFactors(dimensionsToUse);
        }
        #endregion

        #region Private Methods

        private void SetDefaults()
        {
            Name = Resources.StarchCellType;
            // This backoff distance, stored on the same scale as the dimensions, becomes the
            // loading gap in the data export fields below.
            BackoffDistance = 0.125;

            // default dimensions
            var defaultDimensions = CreateDefaultDimensions(LocalDimensions);
            SetDimensions(defaultDimensions);
            // The default bucket is released right after it has been applied and is not reused.
            defaultDimensions.Dispose();

            Material = (int)ConcentricCylindersMaterial.HighTemperature;
            // The AR-specific scalars are added here and again after every read, so both new and
            // loaded geometries carry them.
            GeometryArHelper.AddArGeometryScalars(this);

            // Setting environmental system 0 also refreshes the cached environmental system name
            // used by GetDefaultName.
            GeometryEnvironmentalSystem = 0;

            // The visibility flags are set last, after all values exist. UpdateShowDefaults reuses
            // the same method.
            SetShowDefaults();
        }

        private void SetShowDefaults()
        {
            // this will turn on what the DHR would use in the geometry wizard
            ShowFluidDensityConstant = StarchCellHelper.DoShowFluidDensityConstant;
            ShowEnvironmentalSystem = StarchCellHelper.DoShowEnvironmentalSystem;
            ShowGapTemperatureCompensation = StarchCellHelper.DoShowGapTemperatureCompensation;
            ShowGeometryThermalCompMode = StarchCellHelper.DoShowGeometryThermalCompMode;
            ShowCompliance = StarchCellHelper.DoShowCompliance;
            // Bearing-friction visibility is written straight to its miscellaneous scalar, because
            // no property for it is used here.
            SetMiscellaneous(ARScalarIds.ARShowBearingFriction, StarchCellHelper.DoShowBearingFriction);
            ShowMaterial = true;
            ShowSurfaceFinish = true;
            ShowDisposable = true;
        }

        /// <summary>
        /// Override of a callback defined in a the base class.
        /// Resets the "Show" scalars to the factory default settings for this geometry type.
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            // The base resets its own flags first, then this geometry's choices override any flags
            // both of them set.
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        /// <summary>
        /// Gets the default name.
        /// </summary>
        /// <param name="variablesHandler">The variables handler.</param>
        /// <param name="preferences">The preferences.</param>
        /// <returns>Gets the default name.</returns>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                // The argument order (environmental system, material, serial number) must match
                // the placeholders in the StarchCellNameFull resource.
                return string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.StarchCellNameFull,
                    EnvironmentalSystemName,
                    MaterialName,
                    SerialNumberText);
            }
        }

        /// <summary>
        /// Gets the constants page.
        /// </summary>
        /// <returns>Constants page.</returns>
        protected override IGeometryPage GetConstantsPage()
        {
            return GeometryArHelper.GetConstantsPage();
        }
        #endregion

        #region IGeometry Members

        /// <summary>
        /// Called when a subclass should make a copy of itself
        /// </summary>
        /// <returns>New copy of the starch cell AR geometry.</returns>
        public override object Clone()
        {
            var geometry = new ArStarchCell();
            // The clone first gets fresh constructor defaults, then CopyFrom overwrites them from
            // this instance.
            geometry.CopyFrom(this);
            return geometry;
        }

        /// <summary>
        /// Called when the Geometry is required to copy its data from another geometry.  Note,
        /// no references should be held in this geometry due to the copy.
        /// </summary>
        /// <param name="o">The geometry to copy from.</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);

            var otherGeometry = o as ArStarchCell;
            // Only another ArStarchCell is accepted as a copy source.
            CheckParameter.ForAsFailure(otherGeometry, null);

            // Base data is copied before the DHR data; the DHR copy comes from the same source
            // geometry.
            base.CopyFrom(otherGeometry);

            // Copy the data members
            GeometryArHelper.CopyDhrDataFrom(otherGeometry, this);
        }

        /// <summary>
        /// Gets the wizard pages.
        /// </summary>
        /// <returns>Gets the wizard pages.</returns>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                // Page order is dimensions, constants, then name and notes, and the wizard shows
                // them in that order.
                var resultsList = new List<GeometryPageDefinition>
                {
                    new GeometryPageDefinition(
                        GeometryArHelper.GetDimensionsPage(this),
                        Resources.WizardDimensionsTitle,
                        Resources.WizardDimensionsDescription),
                    GetConstantsPageDefinition(),
                    GetNameAndNotesPage()
                };

                return new ReadOnlyCollection<GeometryPageDefinition> (resultsList);
            }
        }

        /// <summary>
        /// Callback used to retrieve all possible dimensions supported by a geometry.
        /// </summary>
        /// <returns>The collection of dimension definitions.</returns>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            return new ReadOnlyCollection<GeometryParameterDefinition>(LocalDimensions);
        }


        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log.</param>
        /// <param name="o">The context.</param>
        /// <returns>true if the read succeeded, false otherwise</returns>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                // The helper checks the stored object type id and version against this class
                // before any content is read.
                var readerHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int size;

                // PostRead runs only when PreRead succeeds. A failed header read returns false
                // without touching the content.
                bool success = readerHelper.PreRead(out thisVersion, out size);
                if (success)
                {
                    // The stored version, not the current one, is passed on so that the content
                    // reader can handle older saved layouts.
                    success = FastReadContent(reader, log, thisVersion, o);
                    readerHelper.PostRead();
                }

                return success;
            }
        }

        /// <summary>
        /// Writes the Standard Serialization format
        /// </summary>
        /// <param name="writer">        Writer </param>
        /// <param name="context">       Context </param>
        /// <param name="entityIdToUse"> Entity Id to use, or null. </param>
        /// <param name="elementKeyword"> Name of element keyword </param>
        /// <returns>The entity id that was written.</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (key)
            {
                // Writing always uses the current version (2), so anything saved here will later
                // be read back as version 2.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // The base content is read first because the write order puts it first. Later steps
            // run only if the base read succeeded.
            bool success = base.Read(reader, log, o);

            if (success)
            {
                // The AR scalars are added again in case the loaded data lacks them, and the
                // cached names are rebuilt from the loaded values before the DHR data is read.
                GeometryArHelper.AddArGeometryScalars(this);
                UpdateCachedNames();
                // The stored version and the value 2 are both passed to the helper, which decides
                // from them how to read the DHR data for the saved version.
                success = GeometryArHelper.FastReadDhrData(this, thisVersion, 2, reader, log, o);
            }

            return success;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Write the base
            base.Write(writer, context, entityId);
            // The DHR data must be written after the base content, matching the order
            // FastReadContent reads it in; changing either order breaks loading.
            GeometryArHelper.FastWriteDhrData(this, writer, entityId, context);
        }
        #region defensive functions

        /// <summary>
        /// Local private version for this geometry at this time - version 2 support version number dhr data.
        /// </summary>
        /// <value>The version.</value>
        private byte Version => 2;

        #endregion
        #endregion

        #region IArGeometryCalibration Members

        /// <summary>
        /// Gets a value indicating if we allow invalidating the zero point
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [allow invalidate zero point]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowInvalidateZeroPoint => true;

        /// <summary>
        /// Gets a value indicating if we allow zero gap calibrations
        /// </summary>
        /// <value>
        /// 	The zero gap style.
        /// </value>
        public ZeroGapStyle AllowZeroGap => ZeroGapStyle.Normal;

        /// <summary>
        /// Gets a value indicating if we allow InertiaCalibration
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [allow calibrate inertia]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowCalibrateInertia => true;

        /// <summary>
        /// Gets a value indicating if you allow BearingFrictionCalibration
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [allow calibrate bearing friction]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowCalibrateBearingFriction => true;

        /// <summary>
        /// Gets a value indicating if we allow FrictionAdjustment
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [allow calibrate friction adjustment]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowCalibrateFrictionAdjustment => false;

        /// <summary>
        /// Gets a value indicating if we allow GapTemperatureCompensation
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [allow calibrate gap temperature compensation]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowCalibrateGapTemperatureCompensation => false;

        /// <summary>
        /// Gets a value indicating if we allow Compliance
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [allow calibrate compliance]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowCalibrateCompliance => false;

        /// <summary>
        /// Gets a value indicating if we allow RotationalMapping
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [allow rotational mapping]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowRotationalMapping => true;

        /// <summary>
        /// Gets a value indicating if we should show rotational mapping
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [show rotational mapping in results]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowRotationalMappingInGeometry => GeometryArHelper.ShowRotationalMappingInGeometry;

        /// <summary>
        /// Gets a value indicating if we allow control normal force
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [allow control normal force]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowControlNormalForce => true;

        /// <summary>
        /// Gets a value indicating if we allow LinearComplianceCalibration
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [allow calibrate linear compliance]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowCalibrateLinearCompliance => AllowCalibrateCompliance;

        #endregion

        /// <summary>
        /// Scalars guaranteed to not be printed by DFA or DMA methods
        /// </summary>
        public override List<Guid> ScalarsMustNotPrint
        {
            get
            {
                List<Guid> result = base.ScalarsMustNotPrint;

                // The AR print helper's exclusions are added to those returned by the base.
                result.AddRange(new ArGeometryPrintHelper().GetScalarsMustNotPrint(this, Type));

                return result;
            }
        }

        /// <summary>
        /// Provides a list of replacements of the scalar name so the print method can be sure 
        /// the names a changed to be the "same" per application guidance. For example, in 
        /// torsional methods, probe geometry should be the same as geometry to be consistent.
        /// </summary>
        public override List<ScalarNameReplacement> ScalarNameReplacements
        {
            get
            {
                List<ScalarNameReplacement> result = base.ScalarNameReplacements;

                // The AR replacements are added after the base entries.
                result.AddRange(new ArGeometryPrintHelper().ScalarNameReplacements);

                return result;
            }
        }

        /// <summary>
        /// Return the dimensions and scalars associated with the geometry
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                List<GeometryDimensionInformation> result = base.DimensionScalars;

                // Each entry pairs a stored scalar with its data export field. The material and
                // environmental system are exported as strings, and the backoff distance is
                // exported as the loading gap.
                result.AddRange(new List<GeometryDimensionInformation>
                {
                  GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Gap, CalroVex.Common.DataExportSchema.Geometry.Gap),
                  GeometryDimensionInformation.CreateDouble(ARScalarIds.ARGeometryStarchCellCalibrationFactor, CalroVex.Common.DataExportSchema.Geometry.StarchCellCalibrationFactor),                  
                  GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, CalroVex.Common.DataExportSchema.Geometry.LoadingGap),
                  GeometryDimensionInformation.CreateString(ARScalarIds.ARConcentricCylindersMaterial, CalroVex.Common.DataExportSchema.Geometry.ConcentricCylindersMaterial),
                  GeometryDimensionInformation.CreateString(ARScalarIds.ARStarchCellEnvironmentalSystem, Resources.EnvironmentalSystem, CalroVex.Common.DataExportSchema.Geometry.StarchCellEnvironmentalSystem),
                  GeometryDimensionInformation.CreateBoolean(RheologyGeometry.DisposableDefinition.ScalarId, CalroVex.Common.DataExportSchema.Geometry.Disposable),
                  GeometryDimensionInformation.CreateString(RheologyScalarIds.SerialNumber, CalroVex.Common.DataExportSchema.Geometry.SerialNumber)
                });

                return result;
            }
        }
    }
}
