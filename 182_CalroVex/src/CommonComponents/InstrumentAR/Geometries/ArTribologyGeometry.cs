/*
 * Defines the AR tribology geometry, extending the general tribology geometry with AR calibration
 * capability flags, optional DHR data and its own fast-serialization wrapper. The capability flags
 * are fixed: inertia and bearing friction calibration, zero point invalidation, rotational mapping
 * and normal force control are allowed, and the compliance and gap-temperature calibrations are
 * not. Clone and CopyFrom copy the base state and then the DHR data. Read and Write frame the base
 * content with this class's type id and version. Printing and dimension lists extend the base
 * lists, adding the disposable flag to the dimensions. Reads and writes of shared state run under
 * the inherited lock key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    public class ArTribologyGeometry : TribologyGeometry, IArGeometryCalibration, IDhrGeometry
    {
        /// <summary>
        /// Null until set; HasDhrData reports whether it is present.
        /// </summary>
        private DhrGeometryData _dhrData;
        public ArTribologyGeometry()
        {
            InstrumentType = InstrumentType.eAR;
            // The instrument type starts as eAR; SetInstrument can change it after construction.
            SetShowDefaults();
        }

        #region Show
        [Localizable(false)]
        public override string XAMLFileNameExperiment
        {
            get { lock (key) { return "ArGeometry-Tribology"; } }
        }

        [Localizable(false)]
        public override string XAMLFileNameGeometry
        {
            get { lock (key) { return "ArGeometry-Tribology"; } }
        }

        public void SetInstrument(InstrumentType instrType)
        {
            InstrumentType = instrType;
        }

        /// <summary>
        /// No scalar of this geometry can be edited after a run, whatever the guid.
        /// </summary>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            return false;
        }

        public bool AllowInvalidateZeroPoint => true;
        public ZeroGapStyle AllowZeroGap => ZeroGapStyle.Normal;
        public bool AllowCalibrateInertia => true;
        public bool AllowCalibrateBearingFriction => true;
        /// <summary>
        /// The only virtual flag, so derived geometries can enable friction adjustment calibration.
        /// </summary>
        public virtual bool AllowCalibrateFrictionAdjustment => false;
        public bool AllowCalibrateGapTemperatureCompensation => false;
        public bool AllowCalibrateCompliance => false;
        public bool AllowRotationalMapping => true;
        public bool ShowRotationalMappingInGeometry => GeometryArHelper.ShowRotationalMappingInGeometry;
        public bool AllowControlNormalForce => true;
        public bool AllowCalibrateLinearCompliance => false;
        #endregion Show

        #region Dhr Data
        public DhrGeometryData DhrData
        {
            get { return _dhrData; }
            // Every assignment, including null or the same object again, raises OnGeometryChanged.
            set
            {
                _dhrData = value;
                OnGeometryChanged();
            }
        }

        public bool HasDhrData => (DhrData != null);
        #endregion Dhr Data

        /// <summary>
        /// The type argument is ignored; every call returns a new default geometry.
        /// </summary>
        public static IGeometry Create(GeometryType type)
        {
            return new ArTribologyGeometry();
        }

        /// <summary>
        /// Uses the shared AR constants page instead of the tribology base page.
        /// </summary>
        protected override IGeometryPage GetConstantsPage()
        {
            return GeometryArHelper.GetConstantsPage();
        }

        #region Cloneable implementation

        public override object Clone()
        {
            lock (key)
            {
                var result = new ArTribologyGeometry();
                result.CopyFrom(this);
                return result;
            }
        }

        // <summary>
        //  Sets the contents of this object to be equal to the
        //  given object
        // </summary>
        // <param name="o">the object to copy</param>
        public override void CopyFrom(object o)
        {
            lock (key)
            {
                // Rejects null and any object that is not an ArTribologyGeometry. The base copy
                // runs first, then the DHR data, which the base does not handle.
                CheckParameter.ForNull(o, null);

                var tribology = o as ArTribologyGeometry;

                CheckParameter.ForAsFailure(tribology, null);

                base.CopyFrom(tribology);

                GeometryArHelper.CopyDhrDataFrom(tribology, this);
            }
        }
        #endregion Cloneable implementation

        /// <summary>
        /// Three pages in a fixed order: tribology dimensions, calibration constants, name and
        /// notes.
        /// </summary>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                var pages = new List<GeometryPageDefinition>
                {
                    new GeometryPageDefinition(new TribologyDimensionsPage(), Resources.WizardTribologyConstantsTitle, Resources.WizardTribologyConstantsDescription),
                    GetConstantsPageDefinition(),
                    GetNameAndNotesPage()
                };

                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            // Reapplied after the base so that material, surface finish and disposable stay shown
            // whatever the base sets.
            SetShowDefaults();
        }

        private void SetShowDefaults()
        {
            ShowMaterial = true;
            ShowSurfaceFinish = true;
            ShowDisposable = true;
        }

        #region FastSerializedObject methods
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                // PreRead checks the header against this class's type id and version. The content
                // is read only if it succeeds, and PostRead follows the content read. A rejected
                // header returns false with nothing read.
                var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte objectVersion;
                int objectLength;

                var result = helper.PreRead(out objectVersion, out objectLength);

                if (result)
                {
                    result = FastReadContent(reader, log, o);
                    helper.PostRead();
                }
                return result;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Keyword elementKeyword = null)
        {
            lock (key)
            {
                // Functions.WriteObject writes the type id and version and calls FastWriteContent
                // for the body.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        /// <summary>
        /// The content is exactly what the base serializes; this class adds no fields of its own to
        /// the stream.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            return base.Read(reader, log, o);
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        #region FSObject ObjectTypeId and Version

        /// <summary>
        /// Used by both Read and Write, so a change here changes how existing data is recognised.
        /// </summary>
        private short ObjectTypeId => 0x2A2F;

        private byte Version => 1;
        #endregion FSObject ObjectTypeId and versions

        #endregion

        #region Printing
        public override List<Guid> ScalarsMustNotPrint
        {
            get
            {
                // The base list is extended with the AR-specific exclusions for this geometry's
                // Type.
                var scalarsMustNotPrint = base.ScalarsMustNotPrint;
                scalarsMustNotPrint.AddRange(new ArGeometryPrintHelper().GetScalarsMustNotPrint(this, Type));
                return scalarsMustNotPrint;
            }
        }

        public override List<ScalarNameReplacement> ScalarNameReplacements
        {
            get
            {
                var scalarNameReplacements = base.ScalarNameReplacements;
                scalarNameReplacements.AddRange(new ArGeometryPrintHelper().ScalarNameReplacements);
                return scalarNameReplacements;
            }
        }

        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // Adds the disposable flag to the base dimension list, the opposite of the HSPC
                // geometry, which removes it.
                var dims = base.DimensionScalars;
                dims.AddRange(new[]
                {
                        GeometryDimensionInformation.CreateBoolean(RheologyGeometry.DisposableDefinition.ScalarId, Geometry.Disposable),
                });

                return dims;
            }
        }
        #endregion

    }
}
