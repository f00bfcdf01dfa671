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
    /// Parallel-plate fixture. Besides the shared behaviour, it derives a dielectric constant from
    /// the plate area and the gap, and it takes the actual gap from the instrument before a run.
    /// </summary>
    public class AresG3ParallelPlate : ParallelPlate, ITartGeometry
    {
        #region Reserved
        private const int diameterID = 0;
        private const int gapID = 1;

        /// <summary>
        /// These integer values are the stored material codes, so existing values must not be
        /// renumbered.
        /// </summary>
        protected enum ParallelPlateMaterial
        {
            StainlessSteel = 0,
            StainlessSteelSerrated = 1,
            StainlessSteelDisposable = 2,
            Titanium = 3,
            PPS = 4,
            AluminumDisposable = 5,
            AluminumSerratedDisposable = 6,
            Other = 7
        };
        #endregion
        #region Defaults
        // Default values - set on construction.
        private const double DefaultDiameter = 0.025;
        private const double MinDiameter = 0.002;
        private const double MaxDiameter = 0.1;

        /// <summary>
        /// The gap and diameter limits are in metres. For example, the maximum gap of 0.050 is 50
        /// mm.
        /// </summary>
        private const Double DefaultGap = 0.001;    // Default gap must not be zero.
        private const Double MinGap = 0.0;
        private const Double MaxGap = 0.050;        // ARES's Gap Goal max.


        #endregion

        #region Material
        /// <summary>
        /// The material scalar runs from 0 to AluminumSerratedDisposable (6). Other (7) lies
        /// outside this range.
        /// </summary>
        private static GeometryParameterDefinition materialUpperDefinition = new GeometryParameterDefinition(
            TartScalarIds.AresG2ParallelPlateMaterialUpper, 0, (int)ParallelPlateMaterial.AluminumSerratedDisposable, 0, LimitsFlags.None);

        public override int Material
        {
            get
            {
                lock (key)
                {
                    return (int)GetMiscellaneous(materialUpperDefinition.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    // The setter writes through MaterialDefinition and the getter reads the field
                    // directly. Both resolve to the same definition.
                    SetMiscellaneous(MaterialDefinition.ScalarId, value);
                    UpdateMaterialName();
                }
            }
        }

        public override GeometryParameterDefinition MaterialDefinition
        {
            get { return materialUpperDefinition; }
        }
        #endregion

        public override bool IsValueEditable(Guid guid)
        {
            bool b = base.IsValueEditable(guid);

            // Both material and mass are made editable on top of the base rules.
            if (!b) b = (guid == MaterialDefinition.ScalarId || guid == MassDefinition.ScalarId);

            return b;
        }

        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            return false;
        }

        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // After a run, only the diameter may be edited.
            return guid == DiameterDimension.ScalarId;
        }

        #region ScalarsMustNotPrint and ScalarNameReplacements
        public override List<Guid> ScalarsMustNotPrint
        {
            get
            {
                List<Guid> guidList = base.ScalarsMustNotPrint;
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
                    return "AresG2Geometry-ParallelPlate";
                }
            }
        }

        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-ParallelPlate";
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
                // Wizard values are in millimetres and are stored in metres.
                Gap = fg[gapID] * 0.001;
                Diameter = fg[diameterID] * 0.001;
            }
        }

        public void ToArray(float[] fg)
        {
            lock (key)
            {
                // The array receives the measured CurrentGap, not the set Gap. Before
                // UpdateFromInstrument has run, this writes 0.
                fg[gapID] = (float)(CurrentGap * 1000.0);
                fg[diameterID] = (float)(Diameter * 1000.0);
            }
        }
        #endregion
        #region ITartGeometry Interface Implementation
        /// <summary>
        /// Get/Set the gap start mode
        /// </summary>
        public GapStartModeDef GapStartMode { get; set; }

        /// <summary>
        /// Get/Set the current actual gap of the movement
        /// </summary>
        public double CurrentGap { get; set; }

        /// <summary>
        /// Called prior to run.  
        /// </summary>
        /// <param name="instr"></param>
        /// <returns></returns>
        public bool UpdateFromInstrument(ITartInstrument instr)
        {
            // The measured gap comes from the stage. It fills Gap only when Gap is NaN, so a set
            // gap is kept.
            CurrentGap = instr.StageControl.CurrentGap;

            if (double.IsNaN(Gap)) Gap = CurrentGap;

            // The factors are computed after Gap may have been filled, so they use that value.
            CalculateAndStoreFactors();

            // A measured gap of zero or less marks the geometry invalid, yet the method still
            // returns true.
            if (CurrentGap <= 0) InvalidGeometryReason = 7946;

            return true;
        }


        #endregion

        public AresG3ParallelPlate()
        {
            InstrumentType = InstrumentType.AresG2;

            // Limits are registered before SetDefaults, so the defaults are set with the limits
            // already in place.
            AddLimits();
            SetDefaults();
        }

        public static IGeometry Create(GeometryType type)
        {
            return new AresG3ParallelPlate();
        }

        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            ScalarBucket factors = base.CalculateFactors(dimensions);

            // Dielectric constant
            double diameter = dimensions[DiameterDimension.ScalarId].GetDouble();
            double gap = dimensions[GapDimension.ScalarId].GetDouble();
            // The plate area is pi times r squared. For a 25 mm plate, r is 0.0125 m and the area
            // is about 4.909e-4 square metres.
            double radius = diameter / 2;
            double area = Math.PI * radius * radius;
            // The gap comes straight from the dimensions. Whether a zero gap is accepted depends
            // on CalculateDielectricConstant.
            factors[RheologyScalarIds.DielectricConstant].SetValue(GeometryAresG3Helper.CalculateDielectricConstant(area, gap));

            return factors;
        }

        private void SetDefaults()
        {
            Diameter = DefaultDiameter;
            Gap = DefaultGap;
            // Material 0 is StainlessSteel.
            Material = 0;
            GeometryAresG3Helper.SetTartDefaults(this);
            SetShowDefaults();
        }

        private void SetShowDefaults()
        {
            ShowDisposable = false;
            ShowLinearConstants = true;
            ShowGeometryThermalCompMode = true;
            ShowMass = true;
        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        private void AddLimits()
        {
            // Diameter must stay between 2 mm and 100 mm. Gap must stay between 0 and 50 mm.
            SetLimitMin(DiameterDimension, MinDiameter);

            SetLimitMax(DiameterDimension, MaxDiameter);
            SetLimitMin(GapDimension, MinGap);
            SetLimitMax(GapDimension, MaxGap);
        }

        protected override IGeometryPage GetConstantsPage()
        {
            return new AresG3ConstantsPage();
        }

        public override bool IsCalculated(Guid scalarId)
        {
            // The dielectric constant is reported as calculated because CalculateFactors derives
            // it.
            return base.IsCalculated(scalarId) || (scalarId == RheologyScalarIds.DielectricConstant);
        }

        public override object Clone()
        {
            lock (key)
            {
                AresG3ParallelPlate clone = new AresG3ParallelPlate();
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
                AresG3ParallelPlate g = o as AresG3ParallelPlate;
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
        private Int16 ObjectTypeId { get { return 11026; } }
        private Byte Version { get { return 2; } }

        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                List<GeometryDimensionInformation> geometryList = base.DimensionScalars;

                geometryList.AddRange(new List<GeometryDimensionInformation>
                {
                    GeometryDimensionInformation.CreateString(TartScalarIds.AresG2ParallelPlateMaterialUpper, Common.DataExportSchema.Geometry.UpperParallelPlateMaterial),
                });
                return geometryList;
            }
        }
    }
}
