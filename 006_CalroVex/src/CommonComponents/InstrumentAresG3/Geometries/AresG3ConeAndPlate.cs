using System;
using System.IO;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitsRecord;
using CalroVex.Utils;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// Cone-and-plate fixture with its defaults, wizard-array conversion and binary save and load.
    /// Limits and material come from the base class and the shared helper.
    /// </summary>
    public class AresG3ConeAndPlate : ConeAndPlate, ITartGeometry
    {
        #region Reserved
        /// <summary>
        /// Slots in the wizard float array that FromArray and ToArray both index. They must stay in
        /// step with the wizard's layout.
        /// </summary>
        private const int diameterID = 0;
        private const int angleID = 1;
        private const int gapID = 2;

        /// <summary>
        /// These integer values are the stored material codes, so existing values must not be
        /// renumbered.
        /// </summary>
        protected enum ConeAndPlateMaterial
        {
            StainlessSteel = 0,
            Titanium = 1,
            Other = 2,
            PPS = 3,
        };

        #endregion
        #region Defaults
        // Default values - set on construction.
        private const double DefaultDiameter = 0.025;
        /// <summary>
        /// The angle is held in seconds of arc, since FromArray converts wizard radians with
        /// RadiansToSeconds.
        /// </summary>
        private const double DefaultAngle = 8250.5922499;
        private const double DefaultGap = 0.002;
        #endregion

        #region Material
        /// <summary>
        /// The material scalar runs from 0 to PPS (3). Adding a material past PPS means
        /// raising this upper bound too.
        /// </summary>
        public static GeometryParameterDefinition MaterialUpperDefinition = new GeometryParameterDefinition(
            TartScalarIds.AresG2ConePlateMaterialUpper, 0, (int)ConeAndPlateMaterial.PPS, 0, LimitsFlags.None);

        public override int Material
        {
            get
            {
                lock (key)
                {
                    // Material is kept as a miscellaneous scalar, so it is read and written
                    // through the same id that DimensionScalars lists.
                    return (int)GetMiscellaneous(MaterialUpperDefinition.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(MaterialUpperDefinition.ScalarId, value);
                    // The material name is refreshed while the lock is still held, so the name and
                    // the stored code cannot drift apart.
                    UpdateMaterialName();
                }
            }
        }

        public override GeometryParameterDefinition MaterialDefinition
        {
            get { return MaterialUpperDefinition; }
        }
        #endregion

        #region IsValueEditable Methods
        public override bool IsValueEditable(Guid guid)
        {
            lock (key)
            {
                bool b = base.IsValueEditable(guid);
                if (!b)
                {
                    // No mass for cone and plate.
                    b = (guid == MaterialDefinition.ScalarId);
                }
                return b;
            }
        }

        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // After a run, only the diameter may be edited.
            return (guid == DiameterDimension.ScalarId);
        }

        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            return false;
        }
        #endregion

        #region ScalarsMustNotPrint and ScalarNameReplacements
        public override List<Guid> ScalarsMustNotPrint
        {
            get
            {
                List<Guid> guidList = base.ScalarsMustNotPrint;
                // A fresh helper is built on each read, and its entries are appended to the list
                // the base returns.
                guidList.AddRange(new AresG3GeometryPrintHelper().GetScalarsMustNotPrint(this, Type));
                return guidList;
            }
        }

        public override List<ScalarNameReplacement> ScalarNameReplacements
        {
            get
            {
                List<ScalarNameReplacement> list = base.ScalarNameReplacements;
                list.AddRange(new AresG3GeometryPrintHelper().ScalarNameReplacements);
                return list;
            }
        }
        #endregion

        #region X A M L   Names
        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-ConeAndPlate";
                }
            }
        }

        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-ConeAndPlate";
                }
            }
        }
        #endregion

        #region Geometry IWizard Interface Implementation
        public void SetInstrument(InstrumentType instrType)
        {
            InstrumentType = instrType;
        }
        public void FromArray(float[] fg)
        {
            lock (key)
            {
                // Wizard lengths are in millimetres and are stored in metres. For example, 2.0
                // becomes 0.002.
                Gap = fg[gapID] * 0.001;
                // A zero or negative wizard angle leaves the stored angle unchanged.
                if (fg[angleID] > 0)
                    Angle = RadiansToSeconds(fg[angleID]);
                Diameter = fg[diameterID] * 0.001;
            }
        }

        public void ToArray(float[] fg)
        {
            lock (key)
            {
                // ToArray mirrors FromArray: metres go back to millimetres and the angle goes back
                // to radians, written as float, which can lose precision.
                fg[gapID] = (float)(Gap * 1000.0);
                fg[angleID] = (float)SecondsToRadians(Angle);
                fg[diameterID] = (float)(Diameter * 1000.0);
            }
        }
        #endregion
        #region ITartGeometry Interface Implementation
        public GapStartModeDef GapStartMode { get; set; }

        /// <summary>
        /// Called prior to run.  
        /// </summary>
        /// <param name="instr"></param>
        /// <returns></returns>
        public bool UpdateFromInstrument(ITartInstrument instr)
        {
            // Nothing is taken from the instrument for a cone, so this always reports success.
            return true;
        }
        #endregion

        public AresG3ConeAndPlate()
        {
            InstrumentType = InstrumentType.AresG2;
            // Limits are registered before SetDefaults, so the defaults are set with the limits
            // already in place.
            AddLimits();

            SetDefaults();
        }

        public static IGeometry Create(GeometryType type)
        {
            return new AresG3ConeAndPlate();
        }

        private void SetDefaults()
        {
            Diameter = DefaultDiameter;
            Angle = DefaultAngle;
            Gap = DefaultGap;
            // Material 0 is StainlessSteel.
            Material = 0;
            // The shared helper's defaults are applied after the dimensions, so any value it sets
            // wins over those above.
            GeometryAresG3Helper.SetTartDefaults(this);
            SetShowDefaults();
        }

        private void SetShowDefaults()
        {
            ShowDisposable = false;
            ShowGeometryThermalCompMode = true;
        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            // The base show flags are reset first, then this fixture's flags are reapplied over
            // them.
            SetShowDefaults();
        }

        private void AddLimits()
        {
        }

        protected override IGeometryPage GetConstantsPage()
        {
            return new AresG3ConstantsPage();
        }

        public override object Clone()
        {
            lock (key)
            {
                AresG3ConeAndPlate clone = new AresG3ConeAndPlate();
                clone.CopyFrom(this);
                return clone;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (key)
            {
                // Passing null or another geometry type fails here before any state is copied.
                CheckParameter.ForNull(o, null);
                AresG3ConeAndPlate g = o as AresG3ConeAndPlate;
                CheckParameter.ForAsFailure(g, null);

                base.CopyFrom(g);
            }
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(
                    ObjectTypeId,
                    Version,
                    reader,
                    log,
                    this);

                byte thisVersion;
                Int32 thisByteCount;
                // When the header does not match this type or version, the content is skipped and
                // false is returned.
                bool success = readHelper.PreRead(out thisVersion, out thisByteCount);

                if (success == true)
                {
                    success = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    // PostRead runs only after the content has been read, so it sees the stream
                    // position at the end of the content.
                    readHelper.PostRead();
                }

                return success;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (key)
            {
                return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log,
            byte thisVersion, Int32 thisByteCount, object o)
        {
            bool success = base.Read(reader, log, o);
            // After the base content loads, the cached names are rebuilt so that they match the
            // loaded values.
            UpdateCachedNames();
            return success;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        /// <summary>
        /// This type id and version are written into the stream header. Changing either stops
        /// earlier saved files from loading.
        /// </summary>
        private Int16 ObjectTypeId { get { return 11025; } }
        private Byte Version { get { return 2; } }

        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                List<GeometryDimensionInformation> geometryList = base.DimensionScalars;
                geometryList.AddRange(new List<GeometryDimensionInformation>
                {
                    GeometryDimensionInformation.CreateString(TartScalarIds.AresG2ConePlateMaterialUpper, Common.DataExportSchema.Geometry.ConePlateMaterial),
                    GeometryDimensionInformation.CreateString(RheologyScalarIds.SerialNumber, Common.DataExportSchema.Geometry.SerialNumber),
                });
                return geometryList;
            }
        }
    }
}
