/*
 * Models a DMA clamp sample geometry. Its configuration (set, type, shape, preload and motor
 * direction, display flags) is kept as ints and bools in the miscellaneous scalar bucket, its
 * sample sizes in the dimensions bucket, and its compliances, spacer values and reference
 * displacements in the factors bucket. The shape chooses which dimensions are listed, formatted
 * into the size string and packed into the float array that ToArray and FromArray exchange in
 * millimetres. The type decides which values may be edited before and after a run. Factors and
 * sample volume come from a DMAClampCalculator that is created lazily by CalculateFactors and
 * reused by CalculateSampleVolume and ForceCalc, so a factor calculation must come first.
 * Instrument gaps feed length, thickness and the constant-volume reference volume, and calibrated
 * factors are range-checked before an experiment starts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using SimpleStepGeometry = CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    /// <summary>
    /// Class for DMA Clamps on the ares rheometer.
    /// </summary>

    public class DMAClampGeometry : AresG2SolidSample, IDmaClamp
    {
        /// <summary>
        /// Created on the first CalculateFactors call and kept for the life of the object.
        /// CalculateSampleVolume and ForceCalc use it without a null check, so they rely on
        /// CalculateFactors having run at least once before.
        /// </summary>
        private DMAClampCalculator clampCalc;

        /// <summary>
        /// Constants used by clamp plot and elsewhere to determine max/min values of hard stops.
        /// </summary>
        public const double MotorMidPoint = 0.01250;
        /// <summary>
        /// The full range is twice the midpoint, 0.025 against 0.0125, so the midpoint sits at the
        /// centre of the motor travel. The constructor uses the midpoint as the default clamp
        /// reference displacement, which is documented in metres.
        /// </summary>
        public const double MotorFullRange = 2.5E-2;

        /// <summary>
        /// Slot indices into the float array used by FromArray and ToArray. Slots 0 to 2 take the
        /// shape's dimension list, slot 8 the spacer, slot 9 the reference position, slot 10 the
        /// clamp shape and slot 11 the Q800 shape. The dimension list never holds more than three
        /// entries, so it cannot run into slot 8.
        /// </summary>
        private const int lengthID = 0;
        private const int widthID = 1;
        private const int thicknessID = 2;
        private const int refPosID = 9;
        private const int spacerID = 8;
        private const int DMAshapeID = 10;
        private const int Q800shapeID = 11;

        /// <summary>
        /// Scalars that stay editable when the base class refuses and no calibration rule applies.
        /// IsValueEditable and IsValueEditableAfterRun both check this list last, so a scalar
        /// placed here cannot override an earlier calibration or type decision.
        /// </summary>
        private readonly List<Guid> _editScalars = new List<Guid>
        {
            RheologyScalarIds.InnerDiameter,RheologyScalarIds.OuterDiameter, RheologyScalarIds.CrossSectionArea, RheologyScalarIds.ClampConstantVolume,
            RheologyScalarIds.FiberDenier, RheologyScalarIds.FiberTex, RheologyScalarIds.FiberMeasurementType, RheologyScalarIds.ProcedureSolidDensity,
            RheologyScalarIds.BendingMoment, RheologyScalarIds.ClampSpacerThickness, RheologyScalarIds.ClampPreloadDirection,RheologyScalarIds.ClampMotorDirection
        };

        /// <summary>
        /// Pairs a calibrated scalar with the miscellaneous scalar that holds its calibration date.
        /// IsCalibrationValueEditable lets the scalar be edited only while that date is still
        /// DateTime.MinValue, which means no calibration has been recorded.
        /// </summary>
        private struct ScalarDatePair
        {
            public Guid ScalarId { get; set; }
            public Guid CalibrationDateId { get; set; }
        }

        /// <summary>
        /// The clamp reference displacement is the one date-gated scalar, and it is tied to the DMA
        /// compliance calibration date. The constructor sets that date to DateTime.MinValue, so a
        /// new clamp starts with its reference displacement editable.
        /// </summary>
        private readonly List<ScalarDatePair> _editCalibrationScalars = new List<ScalarDatePair>
        {
            new ScalarDatePair(){ScalarId=RheologyScalarIds.ClampRefDisplacement,CalibrationDateId=TartScalarIds.GeometryDMAComplianceCalDate},
        };

        /// <summary>
        /// Builds a rectangular DMA clamp of type RD_Clamp with bidirectional preload. The set,
        /// type and shape are assigned before SetDefaults runs, so setShowDefaults evaluates the
        /// helpers against the final type and shape rather than whatever the buckets held before.
        /// </summary>
        public DMAClampGeometry()
        {
            GeomSet = SimpleStepGeometry.SimpleStepGeomSet.DMA;
            GeomType = SimpleStepGeometry.SimpleStepGeomType.RD_Clamp;
            GeomShape = SimpleStepGeometry.DMAClampShape.Rectangular;
            PreloadDir = SimpleStepGeometry.Preload.Bidirectional;

            InstrumentType = (InstrumentType)DMAshapeID;
            Type = GeometryType.DMASample;
            // Unidirectional is the default for every type. FastRead later turns it into
            // MatchPreload for Generic clamps after a load.
            ClampMotorDirection = MotorDirectionOverride.Unidirectional;

            // The reference displacement starts at the motor midpoint of 0.0125. Film
            // displacement, both compliances and the reference volume start at zero, and the zero
            // reference volume leaves the constant-volume lock in IsValueEditableAfterRun
            // inactive.
            ClampRefDisplacement = MotorMidPoint;
            FilmRefDisplacement = 0;
            BackoffDistance = 2.0E-3;
            SolidDensity = 1.0E3;
            ClampCompliance = 0.0D;
            FilmCompliance = 0.0D;
            UseConstantVolume = false;
            LinearStressConstDim = 1.0D;
            LinearStrainConstDim = 1.0D;
            CrossSectionArea = 1.0E-4;
            ReferenceVolume = 0.0D;
            
            // Applies the default values of every definition in LocalDimensions to the dimensions,
            // then recomputes the show flags.
            SetDefaults();

            // DateTime.MinValue marks each calibration as never done. IsCalibrationValueEditable
            // reads this state to keep the reference displacement editable.
            GeometryDMAComplianceCalDate = DateTime.MinValue;
            GeometryDMAFilmComplianceCalDate = DateTime.MinValue;
            GeometryToolMassCalDate = DateTime.MinValue;

            // Registers limits for the two diameter definitions and the two fiber count
            // definitions. The other entries of LocalDimensions are not passed to AddLimits here.
            AddLimits(new[] { InnerDiameterTypeDef, OuterDiameterTypeDef, FiberDenierDef, FiberTexDef });
        }

        private void SetDefaults()
        {
            // The temporary defaults bucket is disposed by the using block once its values have
            // been copied in by SetDimensions.
            using (ScalarBucket defaults = CreateDefaultDimensions(LocalDimensions))
            {
                SetDimensions(defaults);
            }

            setShowDefaults();
        }

        /// <summary>
        /// Linear constants are always shown and rotational constants never are. The compliance,
        /// zero offset, mass, film compliance, Poisson's ratio and film reference flags come from
        /// DMAClampHelpers: some are judged from GeomType alone, others from the whole clamp. This
        /// runs from SetDefaults, from UpdateShowDefaults and whenever the GeomType setter sees a
        /// new value.
        /// </summary>
        private void setShowDefaults()
        {
            ShowLinearConstants = true;
            ShowRotationalConstants = false;

            ShowCompliance = DMAClampHelpers.GetShowCompliance(this);
            ShowZeroOffset = DMAClampHelpers.GetShowZeroOffset(this);
            ShowMass = DMAClampHelpers.GetShowMass(GeomType);
            ShowFilmCompliance = DMAClampHelpers.GetShowFilmCompliance(GeomType);
            ShowPoissonsRatio = DMAClampHelpers.GetShowPoissonsRatio(GeomType);

            FilmShowRefDisplacement = DMAClampHelpers.GetShowFilmRefDisplacement(this);
            ShowFluidDensityConstant = false;
        }

        /// <summary>
        /// The base defaults run first, so the clamp-specific flags set afterwards win wherever
        /// both set the same flag.
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            setShowDefaults();
        }

        /// <summary>
        /// Editability is decided in priority order. A base yes wins. The linear stress and strain
        /// constants are editable only for the Generic type. CalibrateEnabled follows whether the
        /// application's instrument is online. Calibration-governed scalars follow their type or
        /// date rule. Anything else is editable only if it is in _editScalars. For example,
        /// ClampRefDisplacement is editable while its calibration date is MinValue and locked once
        /// a date is stored.
        /// </summary>
        public override bool IsValueEditable(Guid guid)
        {
            bool baseAns = base.IsValueEditable(guid);
            if (baseAns) return true;

            // Poisson's ratio can be editable with certain geom
            if (guid == RheologyScalarIds.LinearStressConstant || guid == RheologyScalarIds.LinearStrainConstant)
            {
                return GeomType == SimpleStepGeometry.SimpleStepGeomType.Generic;
            }

            if (guid == RheologyScalarIds.CalibrateEnabled)
            {
                // If the application has no IHasInstrument or no instrument, CalibrateEnabled
                // falls through. It is neither calibration-governed nor in _editScalars, so the
                // method then returns false.
                IHasInstrument hasInstrument = MainApp.App as IHasInstrument;
                if (hasInstrument != null && !ReferenceEquals(null, hasInstrument.Instrument))
                {
                    return hasInstrument.Instrument.IsOnline;
                }
            }

            // The found flag separates scalars governed by a calibration rule from all others. A
            // governed scalar's answer is returned directly, so a false from its rule is not
            // overturned by the _editScalars list.
            bool calGeomInstallDateBased;
            bool calValueEditable = IsCalibrationValueEditable(guid, out calGeomInstallDateBased);
            if (calGeomInstallDateBased) return calValueEditable;
            return _editScalars.Contains(guid);
        }

        public override GeometryCalcType CalcType => GeometryCalcType.Simple;

        public override string TypeString
        {
            get
            {
                // The clamp name is built by the helper from this clamp's current state, read
                // under the shared key lock.
                lock (key)
                {
                    return DMAClampHelpers.GetClampName(this);
                }
            }
        }

        /// <summary>
        /// Sandwich DMA clamps always report non-varying factors. Every other type defers to the
        /// base answer.
        /// </summary>
        public override bool FactorsVary => GeomType != SimpleStepGeometry.SimpleStepGeomType.SandwichDMA && base.FactorsVary;

        /// <summary>
        /// Overrides IsValueEditableAfterRun, and allow value to be edited/modified,
        /// which are dimensions/reference position parameters only.
        /// </summary>
        /// <param name="guid">Scalar ideitifier</param>
        /// <returns> Editable parameters after experiment is completed.</returns>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // The constant-volume switch can be changed after a run only if a reference volume
            // above zero was captured. Every other scalar is then locked while constant volume is
            // on with a nonzero reference volume, so the stored volume and its dimensions stay
            // consistent. The remaining checks mirror IsValueEditable, except that there is no
            // CalibrateEnabled rule and any defined dimension is also allowed.
            if (guid == RheologyScalarIds.ClampConstantVolume) return ReferenceVolume > 0;

            // if constant volume is set, and the correct data exists, we don't allow these to be edited anymore
            if (UseConstantVolume && ReferenceVolume != 0)
            {
                return false;
            }

            //allow parent scalars to be editable
            bool baseAnswer = base.IsValueEditableAfterRun(guid);
            if (baseAnswer) return true;

            // Poisson's ratio can be editable with certain geom
            if (guid == RheologyScalarIds.LinearStressConstant || guid == RheologyScalarIds.LinearStrainConstant)
            {
                return GeomType == SimpleStepGeometry.SimpleStepGeomType.Generic;
            }

            // The same calibration rule as in IsValueEditable applies: compliances and mass follow
            // the Generic type, and the reference displacement follows its calibration date.
            bool calGeomInstallDateBased;
            bool calValueEditable = IsCalibrationValueEditable(guid, out calGeomInstallDateBased);
            if (calGeomInstallDateBased) return calValueEditable;

            // check for specific scalar that are editable in the cal bucket
            if (IsDimension(guid, GetDimensionDefinitions())) return true;

            // Reached only for scalars that are neither calibration-governed nor listed in
            // GetDimensionDefinitions.
            return _editScalars.Contains(guid);
        }

        /// <summary>
        /// Clamp compliance, film compliance and geometry mass are governed by type: they are
        /// editable only for Generic clamps. Scalars in _editCalibrationScalars are governed by
        /// date: they are editable while the paired date is MinValue. For any other guid, found and
        /// the returned value both stay false.
        /// </summary>
        private bool IsCalibrationValueEditable(Guid guid, out bool found)
        {
            bool editable = false;
            found = false;

            if (guid == TartScalarIds.ClampCompliance || guid == TartScalarIds.FilmCompliance
                || guid == RheologyScalarIds.GeometryMass)
            {
                editable = GeomType == SimpleStepGeometry.SimpleStepGeomType.Generic;
                found = true;
            }
            else
            {
                foreach (ScalarDatePair pair in _editCalibrationScalars)
                {
                    if (pair.ScalarId == guid)
                    {
                        // The date is read live from the miscellaneous bucket, so storing a
                        // calibration date immediately locks the paired scalar. The break stops at
                        // the first matching pair.
                        DateTime installDate = MiscellaneousBucket[pair.CalibrationDateId].GetDateTime();
                        if (installDate == DateTime.MinValue)
                        {
                            editable = true;
                        }
                        found = true;
                        break;
                    }
                }
            }

            return editable;
        }

        /// <summary>
        /// The type argument is ignored; the result is always a fresh clamp with the constructor's
        /// defaults.
        /// </summary>
        static public IGeometry Create(GeometryType type)
        {
            return new DMAClampGeometry();
        }

        /// <summary>
        /// Converts millimetre values from the array into metres by multiplying by 0.001, so a slot
        /// 0 value of 35.0 gives a Length of 0.035. Slots 0 to 2 are always read as length, width
        /// and thickness, whatever the shape. The shape code in slot 10 is truncated to an int
        /// before it is cast to the enum.
        /// </summary>
        public override void FromArray(float[] fg)
        {
            lock (key)
            {
                GeomShape = (DMAClampShape)(int)fg[DMAshapeID];
                Length = fg[lengthID] * 0.001;
                Width = fg[widthID] * 0.001;
                Thickness = fg[thicknessID] * 0.001;
                ClampRefDisplacement = fg[refPosID] * 0.001;
                ClampSpacerThickness = fg[spacerID] * 0.001;
            }
        }

        /// <summary>
        /// Fills slots 0 to 2 from the shape's dimension list, then writes the two shape codes, the
        /// reference position and the spacer thickness in millimetres. Slots that neither step
        /// writes keep whatever the caller's array held, and the array must have at least twelve
        /// entries.
        /// </summary>
        public override void ToArray(float[] fg)
        {
            lock (key)
            {
                List<double> dimList = buildDimensionList();
                for (int i = 0; i < dimList.Count; i++)
                    fg[i] = (float)dimList[i];

                fg[DMAshapeID] = (int)GeomShape;
                fg[Q800shapeID] = (int)Q800Geom;
                // The reference slot takes the helper's gap offset rather than
                // ClampRefDisplacement times 1000. A FromArray followed by ToArray therefore need
                // not give back the same slot 9 value.
                fg[refPosID] = (float)(DMAClampFromTart.GetGapOffset(this));
                fg[spacerID] = (float)(ClampSpacerThickness * 1000.0);
            }
        }

        /// <summary>
        /// Builds the shape's values in array order and converts metres to millimetres. Sandwich
        /// DMA halves the thickness, so 0.002 m becomes 0.001 and then 1.0. Generic and
        /// GenericPoisson apply their own scale factors and skip the final multiply: a Generic
        /// length of 0.02 m gives 20, and an area of 1.0E-6 gives 1.0. FiberCS and any unlisted
        /// shape yield an empty list, which leaves slots 0 to 2 untouched.
        /// </summary>
        private List<double> buildDimensionList()
        {
            List<double> tmp;
            bool multiplyBy1000 = true;

            // The halved thickness is used by the Rectangular, Film and RoundFilm entries.
            // CircularFilm uses the full Thickness.
            double thick = (GeomType == SimpleStepGeomType.SandwichDMA) ? 0.5 * Thickness : Thickness;

            switch (GeomShape)
            {
                case DMAClampShape.Rectangular:
                    tmp = new List<double> { Length, Width, thick };
                    break;
                case DMAClampShape.RoundedRectangular:
                    tmp = new List<double> { Length, Diameter };
                    break;
                case DMAClampShape.Circular:
                    tmp = new List<double> { Length, InnerDiameter, OuterDiameter };
                    break;
                case DMAClampShape.Generic:
                    tmp = new List<double> { 1000.0 * Length, 1.0E6 * CrossSectionArea };
                    multiplyBy1000 = false;
                    break;
                case DMAClampShape.GenericPoisson:
                    tmp = new List<double> { 0.001 * LinearStrainConstDim, 1.0E-6 * LinearStressConstDim };
                    multiplyBy1000 = false;
                    break;
                case DMAClampShape.Film:
                    // Film writes Width into both slot 1 and slot 2.
                    tmp = new List<double> { thick, Width, Width };
                    break;
                case DMAClampShape.RoundFilm:
                    tmp = new List<double> { thick, Diameter };
                    break;
                case DMAClampShape.CircularFilm:
                    tmp = new List<double> { Thickness, InnerDiameter, OuterDiameter };
                    break;

                default:
                    tmp = new List<double>();
                    break;
            }

            // Only shapes whose values are still in metres reach this step. A width of 0.0125
            // becomes 12.5.
            if (multiplyBy1000)
            {
                for (int i = 0; i < tmp.Count; i++)
                    tmp[i] *= 1000;
            }

            return tmp;
        }

        /// <summary>
        /// Reads the stage gap. A NaN gap returns false and changes nothing. Otherwise the signed
        /// gap is stored as length for film-clamp and fiber types, and as both thickness and length
        /// for sandwich film. Factors are then recomputed, and a gap at or below zero sets an
        /// invalid-geometry reason after the values are stored. Sandwich DMA, RD clamps and any
        /// type without a case return true with no change.
        /// </summary>
        public override bool UpdateFromInstrument(ITartInstrument instr)
        {
            double gap = instr.StageControl.CurrentGap;

            if (double.IsNaN(gap))
                return false;

            gap *= DMAClampHelpers.GapDirection(this); // convert the instrument was always positive gap to the clamp geometry way of signed gap 

            // All writes and the factor recalculation happen inside one Transaction opened on this
            // geometry.
            using (var trans = Transaction.On(this))
            {
                switch (GeomType)
                {
                    case SimpleStepGeomType.DMAFilmclamp:
                    case SimpleStepGeomType.FiberCSt:
                        Length = gap;
                        CalculateAndStoreFactors();

                        // The factors have already been recomputed from the non-positive gap by
                        // this point; the reason code is added on top of them.
                        if (gap <= 0)
                        {
                            InvalidGeometryReason = 7946;
                        }
                        break;
                    case SimpleStepGeomType.SandwichFilm:
                        if (!double.IsNaN(gap))
                        {
                            Thickness = gap;
                            Length = gap;
                        }
                        CalculateAndStoreFactors();

                        if (gap <= 0)
                        {
                            InvalidGeometryReason = 7946;
                        }
                        break;
                    case SimpleStepGeomType.SandwichDMA:
                    case SimpleStepGeomType.RD_Clamp:
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Stored as an int in the miscellaneous bucket and cast back on read, with no range check
        /// on the stored value.
        /// </summary>
        public SimpleStepGeometry.SimpleStepGeomSet GeomSet
        {
            get
            {
                return (SimpleStepGeometry.SimpleStepGeomSet)MiscellaneousBucket[RheologyScalarIds.SimpleStepGeomSet].GetInt();
            }
            set
            {
                MiscellaneousBucket[RheologyScalarIds.SimpleStepGeomSet].SetValue((int)value);
            }
        }

        /// <summary>
        /// The old value is compared before writing, so show flags are recomputed only on a real
        /// change. Because setShowDefaults runs after the new value is stored, the helpers see the
        /// new type.
        /// </summary>
        public SimpleStepGeometry.SimpleStepGeomType GeomType
        {
            get
            {
                return (SimpleStepGeometry.SimpleStepGeomType)MiscellaneousBucket[RheologyScalarIds.SimpleStepGeomType].GetInt();
            }
            set
            {
                bool typeChanged = GeomType != value;
                MiscellaneousBucket[RheologyScalarIds.SimpleStepGeomType].SetValue((int)value);
                if (typeChanged)
                {
                    setShowDefaults();
                }
            }
        }

        /// <summary>
        /// The sample volume captured by UpdateGapVolume. Zero means none, which keeps the
        /// constant-volume switch locked and the constant-volume lock off after a run.
        /// </summary>
        public double ReferenceVolume
        {
            get
            {
                return MiscellaneousBucket[RheologyScalarIds.ReferenceVolume].GetNumericValue();
            }
            set
            {
                MiscellaneousBucket[RheologyScalarIds.ReferenceVolume].SetValue(value);
            }
        }

        public SimpleStepGeometry.DMAClampShape GeomShape
        {
            get
            {
                return (SimpleStepGeometry.DMAClampShape)MiscellaneousBucket[RheologyScalarIds.SimpleStepGeomShape].GetInt();
            }
            set
            {
                MiscellaneousBucket[RheologyScalarIds.SimpleStepGeomShape].SetValue((int)value);
            }
        }

        public bool ClampShowSpacer
        {
            get
            {
                return MiscellaneousBucket[RheologyScalarIds.ClampShowSpacer].GetBool();
            }
            set
            {
                MiscellaneousBucket[RheologyScalarIds.ClampShowSpacer].SetValue(value);
            }
        }

        /// <summary>
        /// Set by setShowDefaults from the helper and stored in the bucket, so the flag is saved
        /// and copied with the geometry.
        /// </summary>
        public bool ShowZeroOffset
        {
            get
            {
                return MiscellaneousBucket[RheologyScalarIds.ClampShowZeroOffset].GetBool();
            }
            set
            {
                MiscellaneousBucket[RheologyScalarIds.ClampShowZeroOffset].SetValue(value);
            }
        }

        public bool ShowFilmCompliance
        {
            get
            {
                return MiscellaneousBucket[RheologyScalarIds.ClampShowFilmCompliance].GetBool();
            }
            set
            {
                MiscellaneousBucket[RheologyScalarIds.ClampShowFilmCompliance].SetValue(value);
            }
        }

        public bool FilmShowRefDisplacement
        {
            get
            {
                return MiscellaneousBucket[RheologyScalarIds.FilmShowRefDisplacement].GetBool();
            }
            set
            {
                MiscellaneousBucket[RheologyScalarIds.FilmShowRefDisplacement].SetValue(value);
            }
        }

        /// <summary>
        /// The preload direction is stored as an int. The constructor default is bidirectional,
        /// while PreloadDefault gives the helper's preferred direction for this clamp.
        /// </summary>
        public Preload PreloadDir
        {
            get
            {
                return (Preload)MiscellaneousBucket[RheologyScalarIds.ClampPreloadDirection].GetInt();
            }
            set
            {
                MiscellaneousBucket[RheologyScalarIds.ClampPreloadDirection].SetValue((int)value);
            }
        }

        /// <summary>
        /// The motor direction is stored as an int. FastRead rewrites Unidirectional to
        /// MatchPreload for Generic clamps after loading.
        /// </summary>
        public MotorDirectionOverride ClampMotorDirection
        {
            get
            {
                return (MotorDirectionOverride)MiscellaneousBucket[RheologyScalarIds.ClampMotorDirection].GetInt();
            }
            set
            {
                MiscellaneousBucket[RheologyScalarIds.ClampMotorDirection].SetValue((int)value);
            }
        }

        /// <summary>
        /// When true, IsCalculated reports Length as calculated. With a nonzero reference volume,
        /// it also locks the other values after a run.
        /// </summary>
        public bool UseConstantVolume
        {
            get
            {
                return MiscellaneousBucket[RheologyScalarIds.ClampConstantVolume].GetBool();
            }
            set
            {
                MiscellaneousBucket[RheologyScalarIds.ClampConstantVolume].SetValue(value);
            }
        }

        public Preload PreloadDefault
        {
            get
            {
                return DMAClampHelpers.GetDMAPreloadDirDef(this);
            }
        }

        /// <summary>
        /// Derived from GeomType alone on every read; nothing is stored.
        /// </summary>
        public DMAShapeBits SampleShapeBits
        {
            get
            {
                return DMAClampHelpers.GetSampleShapes(GeomType);
            }
        }

        /// <summary>
        /// The helper sets the dimensions first, so the show flags recomputed afterwards reflect
        /// the new values.
        /// </summary>
        public void SetDefaultDimensions()
        {
            DMAClampHelpers.SetDefaultDimensions(this);
            UpdateShowDefaults();
        }

        public override List<ScalarNameReplacement> ScalarNameReplacements
        {
            get
            {
                // Adds a relabel of the spacer thickness scalar to whatever replacements the base
                // supplies.
                List<ScalarNameReplacement> replacements = base.ScalarNameReplacements;
                replacements.Add(new ScalarNameReplacement(RheologyScalarIds.ClampSpacerThickness, Resources.DMAGeometryConstants_Referenceposition_5));
                return replacements;
            }
        }

        /// <summary>
        /// The shape chooses the ordered dimension list that GetClampSize formats. Rectangular
        /// shapes delegate so sandwich clamps can reorder and relabel, Generic delegates to a
        /// type-driven list, and FiberCS delegates to a list driven by measurement type. Film lists
        /// only thickness and width, and an unknown shape gives an empty list.
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                switch (GeomShape)
                {
                    case DMAClampShape.Rectangular:
                        return GetRectangularDimensionScalars();
                    case DMAClampShape.RoundedRectangular:
                        return new List<GeometryDimensionInformation>
                        {
                            new GeometryDimensionInformation {ScalarId = RheologyScalarIds.Length},
                            new GeometryDimensionInformation {ScalarId = RheologyScalarIds.Diameter}
                        };
                    case DMAClampShape.Circular:
                        return new List<GeometryDimensionInformation>
                        {
                            new GeometryDimensionInformation {ScalarId = RheologyScalarIds.Length},
                            new GeometryDimensionInformation {ScalarId = RheologyScalarIds.InnerDiameter},
                            new GeometryDimensionInformation {ScalarId = RheologyScalarIds.OuterDiameter}
                        };
                    case DMAClampShape.GenericPoisson:
                        return new List<GeometryDimensionInformation>
                        {
                            new GeometryDimensionInformation {ScalarId = RheologyScalarIds.LinearStressConstant},
                            new GeometryDimensionInformation {ScalarId = RheologyScalarIds.LinearStrainConstant}
                        };
                    case DMAClampShape.Film:
                        return new List<GeometryDimensionInformation>
                        {
                            new GeometryDimensionInformation {ScalarId = RheologyScalarIds.Thickness},
                            new GeometryDimensionInformation {ScalarId = RheologyScalarIds.Width}
                        };
                    case DMAClampShape.RoundFilm:
                        return new List<GeometryDimensionInformation>
                        {
                            new GeometryDimensionInformation {ScalarId = RheologyScalarIds.Thickness},
                            new GeometryDimensionInformation {ScalarId = RheologyScalarIds.Diameter}
                        };
                    case DMAClampShape.CircularFilm:
                        return new List<GeometryDimensionInformation>
                        {
                            new GeometryDimensionInformation {ScalarId = RheologyScalarIds.Thickness},
                            new GeometryDimensionInformation {ScalarId = RheologyScalarIds.InnerDiameter},
                            new GeometryDimensionInformation {ScalarId = RheologyScalarIds.OuterDiameter}
                        };
                    case DMAClampShape.Generic:
                        return GetGenericDimensionScalars();
                    case DMAClampShape.FiberCS:
                        return GetFiberDimensionScalars();
                    default:
                        return new List<GeometryDimensionInformation>();
                }
            }
        }

        /// <summary>
        /// return dimension names (and may be renaming) for this class only.
        /// Length + width + thickness
        /// </summary>
        /// <returns>dimension list</returns>
        private List<GeometryDimensionInformation> GetRectangularDimensionScalars()
        {
            // Sandwich DMA lists thickness first and shows Length under a height label.
            if (GeomType == SimpleStepGeomType.SandwichDMA)
            {
                return new List<GeometryDimensionInformation>
                {
                    new GeometryDimensionInformation {ScalarId = RheologyScalarIds.Thickness},
                    new GeometryDimensionInformation {ScalarId = RheologyScalarIds.Width},
                    new GeometryDimensionInformation {ScalarId = RheologyScalarIds.Length, OverriddenName = Resources.DMAHeight}
                };
            }
            else
            {
                return new List<GeometryDimensionInformation>
                {
                    new GeometryDimensionInformation {ScalarId = RheologyScalarIds.Length},
                    new GeometryDimensionInformation {ScalarId = RheologyScalarIds.Width},
                    new GeometryDimensionInformation {ScalarId = RheologyScalarIds.Thickness}
                };
            }
        }

        /// <summary>
        /// The first entry depends on type: Length for RD, fiber, generic film, DMA film and metal
        /// film clamps, and Thickness for the sandwich and tension-close types. Bending moment is
        /// added for metal film, generic film and RD. Cross-section area is added for every type
        /// except Generic. For example, RD_Clamp gives Length, BendingMoment, CrossSectionArea, and
        /// Generic gives an empty list.
        /// </summary>
        private List<GeometryDimensionInformation> GetGenericDimensionScalars()
        {
            List<GeometryDimensionInformation> names = new List<GeometryDimensionInformation>();
            switch (GeomType)
            {
                case SimpleStepGeomType.RD_Clamp:
                case SimpleStepGeomType.FiberCSt:
                case SimpleStepGeomType.GenericFilm:
                case SimpleStepGeomType.DMAFilmclamp:
                case SimpleStepGeomType.MetalFilmClamp:
                    names.Add(new GeometryDimensionInformation { ScalarId = RheologyScalarIds.Length });
                    break;
                case SimpleStepGeomType.SandwichDMA:
                case SimpleStepGeomType.SandwichFilm:
                case SimpleStepGeomType.TensionCloseFilmClamp:
                    names.Add(new GeometryDimensionInformation { ScalarId = RheologyScalarIds.Thickness });
                    break;
            }

            if (GeomType == SimpleStepGeomType.MetalFilmClamp || GeomType == SimpleStepGeomType.GenericFilm || GeomType == SimpleStepGeomType.RD_Clamp)
            {
                names.Add(new GeometryDimensionInformation { ScalarId = RheologyScalarIds.BendingMoment });
            }
            if (GeomType != SimpleStepGeomType.Generic)
            {
                names.Add(new GeometryDimensionInformation { ScalarId = RheologyScalarIds.CrossSectionArea });
            }
            return names;
        }

        private List<GeometryDimensionInformation> GetFiberDimensionScalars()
        {
            // The measurement type is stored as a double dimension and compared exactly with 0, 1
            // and 2. Per FiberMeasurementType, 0 is the default.
            double measurementType = GetDimension(RheologyScalarIds.FiberMeasurementType);
            Guid guid = Guid.Empty;
            Guid solidDensityGuid = Guid.Empty;

            // Denier (0) and tex (1) also list the solid density under a sample-density label.
            // Area (2) lists no density. Any other value leaves the first entry as Guid.Empty and
            // adds no density.
            if (measurementType == 0)
            {
                guid = RheologyScalarIds.FiberDenier;
                solidDensityGuid = RheologyScalarIds.ProcedureSolidDensity;
            }
            else if (measurementType == 1)
            {
                guid = RheologyScalarIds.FiberTex;
                solidDensityGuid = RheologyScalarIds.ProcedureSolidDensity;
            }
            else if (measurementType == 2)
            {
                guid = RheologyScalarIds.CrossSectionArea;
            }

            List<GeometryDimensionInformation> names = new List<GeometryDimensionInformation>
            {
                new GeometryDimensionInformation { ScalarId = guid },
                new GeometryDimensionInformation { ScalarId = RheologyScalarIds.Length }
            };

            // Add sample density if applicable
            if (solidDensityGuid != Guid.Empty)
            {
                names.Add(new GeometryDimensionInformation { ScalarId = solidDensityGuid, OverriddenName = Resources.SampleDensity });
            }
            return names;
        }

        protected override List<OptionalParameter> AdditionalOptionalParameters
        {
            get
            {
                return new List<OptionalParameter>();
            }
        }

        /// <summary>
        /// Builds the clamp size string
        /// </summary>
        /// <returns>clamp size string</returns>
        public string GetClampSize()
        {
            List<GeometryDimensionInformation> dims = DimensionScalars;
            StringBuilder builder = new StringBuilder();
            string prevUnits = string.Empty;
            bool firstIteration = true;

            foreach (GeometryDimensionInformation geom in dims)
            {
                string units;
                string displayStr = GetDimensionText(geom.ScalarId, out units);

                bool appendWithX = false;
                if (firstIteration)
                {
                    appendWithX = true;
                    firstIteration = false;
                    prevUnits = units;
                }
                else
                {
                    // prevUnits is set only on the first pass, so every later entry is compared
                    // with the first entry's units, not with the previous entry's.
                    appendWithX = String.Compare(prevUnits, units) == 0;
                }

                if (appendWithX)
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(" x ");
                    }
                    builder.Append(displayStr);
                }
            }

            // Units are appended only if some text was written and the first entry had units.
            // String-valued first entries carry no units.
            if (builder.Length > 0 && prevUnits.Length > 0)
            {
                builder.Append(" ");
                builder.Append(prevUnits);
            }

            return builder.ToString();
        }

        /// <summary>
        /// String-stored scalars are returned as they are, with empty units. Numeric scalars are
        /// formatted through their variable display using the application's current preferences. A
        /// numeric scalar with no variable gives empty text and empty units.
        /// </summary>
        private string GetDimensionText(Guid scalarId, out string units)
        {
            Scalar scalar = DimensionsBucket[scalarId];
            IVariableDisplay varDisplay = null;
            if (scalar.VariableId != Guid.Empty)
            {
                varDisplay = VariablesManager.Instance.FindVariable(scalar.VariableId);
            }

            string displayStr = string.Empty;
            units = string.Empty;
            if (scalar.StorageType == ValueStorageType.String)
            {
                displayStr = scalar.GetString();
            }
            else
            {
                if (varDisplay != null)
                {
                    // MainApp.App must implement IVariablesApp for this cast to give a handler.
                    var varPrefs = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
                    displayStr = varDisplay.Format(scalar.GetDouble(), varPrefs, null);
                    units = varDisplay.GetCurrentUnits(varPrefs, null);
                }
            }

            return displayStr;
        }

        #region Props
        /// <summary>
        /// Get the Q800 geom shape
        /// </summary>
        public Q800GeomShape Q800Geom
        {
            // Computed by the helper from the clamp's state on every read; ToArray writes it into
            // slot 11.
            get
            {
                return DMAClampHelpers.GetQ800GeomShape(this);
            }
        }

        /// <summary>
        /// Inner diameter of a circular sample
        /// </summary>
        public static GeometryParameterDefinition InnerDiameterTypeDef = new GeometryParameterDefinition(RheologyScalarIds.InnerDiameter, 1.0E-3, 0.1, 29.0E-3, LimitsRecord.LimitsFlags.None);
        /// <summary>
        /// A dimension read and written under the key lock. ValidateDimensions requires it to be
        /// below OuterDiameter for circular shapes.
        /// </summary>
        public double InnerDiameter
        {
            get
            {
                lock (key)
                {
                    return GetDimension(RheologyScalarIds.InnerDiameter);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(RheologyScalarIds.InnerDiameter, value);
                }
            }
        }

        /// <summary>
        /// Outer diameter of a circular sample
        /// </summary>
        public static GeometryParameterDefinition OuterDiameterTypeDef = new GeometryParameterDefinition(RheologyScalarIds.OuterDiameter, 1.0E-3, 0.1, 32.0E-3, LimitsRecord.LimitsFlags.None);
        /// <summary>
        /// Used with the inner diameter by the Circular and CircularFilm shapes, both in the
        /// dimension list and in array slot 2.
        /// </summary>
        public double OuterDiameter
        {
            get
            {
                lock (key)
                {
                    return GetDimension(RheologyScalarIds.OuterDiameter);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(RheologyScalarIds.OuterDiameter, value);
                }
            }
        }

        /// <summary>
        /// Cross section area on geometry for generic fiber.
        /// </summary>
        private static readonly GeometryParameterDefinition CrossSectionAreaDef = new GeometryParameterDefinition(RheologyScalarIds.CrossSectionArea, 0, double.MaxValue, 1.0E-6, LimitsRecord.LimitsFlags.Editable | LimitsRecord.LimitsFlags.NotExperimentParameter);
        /// <summary>
        /// For the Generic shape it goes into array slot 1 multiplied by 1.0E6. It is also listed
        /// for fiber measurement type 2 and for every generic type except Generic.
        /// </summary>
        public double CrossSectionArea
        {
            get
            {
                lock (key)
                {
                    return GetDimension(RheologyScalarIds.CrossSectionArea);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(RheologyScalarIds.CrossSectionArea, value);
                }
            }
        }

        /// <summary>
        /// Measured bending moment of generic geom
        /// </summary>
        private static readonly GeometryParameterDefinition BendingMomentDef = new GeometryParameterDefinition(RheologyScalarIds.BendingMoment, 0.0, double.MaxValue, 1.0E-6, LimitsRecord.LimitsFlags.Editable | LimitsRecord.LimitsFlags.NotExperimentParameter);
        /// <summary>
        /// Listed as a dimension only for metal film, generic film and RD clamps of the Generic
        /// shape.
        /// </summary>
        public double BendingMoment
        {
            get
            {
                lock (key)
                {
                    return GetDimension(RheologyScalarIds.BendingMoment);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(RheologyScalarIds.BendingMoment, value);
                }
            }
        }

        /// <summary>
        /// A denier default of 1000 times 1.0E-3, that is 1.0, within a range of 0 to 100000.
        /// </summary>
        private static readonly GeometryParameterDefinition FiberDenierDef = new GeometryParameterDefinition(RheologyScalarIds.FiberDenier, 0.0, 100000.0, 1000.0 * 1.0E-3, LimitsRecord.LimitsFlags.Editable | LimitsRecord.LimitsFlags.Calculated);
        private static readonly GeometryParameterDefinition FiberTexDef = new GeometryParameterDefinition(RheologyScalarIds.FiberTex, 0.0, 100000.0, 1.0, LimitsRecord.LimitsFlags.Editable | LimitsRecord.LimitsFlags.Calculated);
        /// <summary>
        /// Range 0 to 2 with default 0. The three whole values pick denier, tex or area in
        /// GetFiberDimensionScalars.
        /// </summary>
        private static readonly GeometryParameterDefinition FiberMeasurementType = new GeometryParameterDefinition(RheologyScalarIds.FiberMeasurementType, 0.0, 2.0, 0.0, LimitsRecord.LimitsFlags.Editable | LimitsRecord.LimitsFlags.Calculated);
        /// <summary>
        /// Solid Density used to calculate fiber CSA.
        /// </summary>
        private static readonly GeometryParameterDefinition DensityDef = new GeometryParameterDefinition(RheologyScalarIds.ProcedureSolidDensity, 0.0, double.MaxValue, 1000.0, LimitsRecord.LimitsFlags.Editable | LimitsRecord.LimitsFlags.NotExperimentParameter);

        /// <summary>
        /// Solid sample density (if fiber CSA used) from the Proceudre
        /// </summary>
        public double SolidDensity
        {
            // Backed by the procedure solid density dimension. It is listed with a sample-density
            // label when the fiber measurement type is denier or tex.
            get
            {
                lock (key)
                {
                    return GetDimension(RheologyScalarIds.ProcedureSolidDensity);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(RheologyScalarIds.ProcedureSolidDensity, value);
                }
            }
        }

        /// <summary>
        /// Linear Strain const for a generic fixture
        /// </summary>
        public double LinearStrainConstDim
        {
            // For the GenericPoisson shape it goes into array slot 0 multiplied by 0.001. It is
            // editable only while GeomType is Generic.
            get
            {
                lock (key)
                {
                    return GetDimension(RheologyScalarIds.LinearStrainConstant);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(RheologyScalarIds.LinearStrainConstant, value);
                }
            }
        }

        /// <summary>
        /// Linear Stress const for a generic fixture
        /// </summary>
        public double LinearStressConstDim
        {
            // For the GenericPoisson shape it goes into array slot 1 multiplied by 1.0E-6.
            get
            {
                lock (key)
                {
                    return GetDimension(RheologyScalarIds.LinearStressConstant);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(RheologyScalarIds.LinearStressConstant, value);
                }
            }
        }

        /// <summary>
        /// Current clamp compliance.  This is used as a factor in radian stretch/static frc strain/stress computation.
        /// </summary>
        public double ClampCompliance
        {
            // Stored as a factor. It is editable only for the Generic type, and it is
            // range-checked before a run when ShowCompliance is set.
            get
            {
                lock (key)
                {
                    return GetFactor(TartScalarIds.ClampCompliance);
                }
            }
            set
            {
                lock (key)
                {
                    SetFactor(TartScalarIds.ClampCompliance, value);
                }
            }
        }

        /// <summary>
        /// Film compliance used when the film fixture set is installed.  This is used as a factor in radian stretch/static frc strain/stress computation.
        /// </summary>
        public double FilmCompliance
        {
            // Range-checked before a run when ShowFilmCompliance is set, and editable only for the
            // Generic type.
            get
            {
                lock (key)
                {
                    return GetFactor(TartScalarIds.FilmCompliance);
                }
            }
            set
            {
                lock (key)
                {
                    SetFactor(TartScalarIds.FilmCompliance, value);
                }
            }
        }

        /// <summary>
        /// Clamp spacer thickness used in calculations, units = meters
        /// </summary>
        public double ClampSpacerThickness
        {
            // Stored as a factor. It is exchanged through array slot 8 in millimetres and shown
            // under the reference-position label from ScalarNameReplacements.
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.ClampSpacerThickness);
                }
            }
            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.ClampSpacerThickness, value);
                }
            }
        }

        /// <summary>
        /// Clamp spacer width used in calculations, units = meters
        /// </summary>
        public double ClampSpacerWidth
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.ClampSpacerWidth);
                }
            }
            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.ClampSpacerWidth, value);
                }
            }
        }

        /// <summary>
        /// Clamp spacer length used in calculations, units = meters
        /// </summary>
        public double ClampSpacerLength
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.ClampSpacerLength);
                }
            }
            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.ClampSpacerLength, value);
                }
            }
        }

        /// <summary>
        /// Clamp spacer compliance used in calculations, radians per pascal of stress
        /// </summary>
        public double ClampSpacerCompliance
        {
            get
            {
                lock (key)
                {
                    return GetFactor(TartScalarIds.SpacerCompliance);
                }
            }
            set
            {
                lock (key)
                {
                    SetFactor(TartScalarIds.SpacerCompliance, value);
                }
            }
        }

        /// <summary>
        /// Film shim width used in calculations, units = meters
        /// </summary>
        public double FilmShimWidth
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.FilmShimWidth);
                }
            }
            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.FilmShimWidth, value);
                }
            }
        }

        /// <summary>
        /// Film shim thickness used in calculations, units = meters
        /// </summary>
        public double FilmShimThickness
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.FilmShimThickness);
                }
            }
            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.FilmShimThickness, value);
                }
            }
        }

        /// <summary>
        /// Current Clamp reference displacement, units = meters
        /// </summary>
        public double ClampRefDisplacement
        {
            // It starts at MotorMidPoint and is set from array slot 9 by FromArray. It stays
            // editable until a DMA compliance calibration date is stored.
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.ClampRefDisplacement);
                }
            }
            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.ClampRefDisplacement, value);
                }
            }
        }

        /// <summary>
        /// Current Film reference displacement, units = meters
        /// </summary>
        public double FilmRefDisplacement
        {
            get
            {
                lock(key)
                {
                    return GetFactor(RheologyScalarIds.FilmRefDisplacement);
                }
            }
            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.FilmRefDisplacement, value);
                }
            }
        }

        /// <summary>
        /// Get/set the last DMA calibration date
        /// </summary>
        public DateTime GeometryDMAComplianceCalDate
        {
            // DateTime.MinValue means no calibration. Storing any other date locks the reference
            // displacement against editing.
            get
            {
                lock(key)
                {
                    return MiscellaneousBucket[TartScalarIds.GeometryDMAComplianceCalDate].GetDateTime();
                }
            }
            set
            {
                lock(key)
                {
                    MiscellaneousBucket[TartScalarIds.GeometryDMAComplianceCalDate].SetValue(value);
                }
            }
        }

        /// <summary>
        /// Get/set the last film calibration date
        /// </summary>
        public DateTime GeometryDMAFilmComplianceCalDate
        {
            get
            {
                lock (key)
                {
                    return MiscellaneousBucket[TartScalarIds.GeometryDMAFilmComplianceCalDate].GetDateTime();
                }
            }
            set
            {
                lock (key)
                {
                    MiscellaneousBucket[TartScalarIds.GeometryDMAFilmComplianceCalDate].SetValue(value);
                }
            }
        }

        /// <summary>
        /// Get/set the last Tool Mass calibration date
        /// </summary>
        public DateTime GeometryToolMassCalDate
        {
            get
            {
                lock (key)
                {
                    return MiscellaneousBucket[TartScalarIds.GeometryToolMassCalDate].GetDateTime();
                }
            }
            set
            {
                lock (key)
                {
                    MiscellaneousBucket[TartScalarIds.GeometryToolMassCalDate].SetValue(value);
                }
            }
        }


        #endregion

        #region Class Methods
        /// <summary>
        /// A fixed resource icon for the class as a whole. TypeImage instead varies with the type
        /// and set of each instance.
        /// </summary>
        static public Icon Icon
        {
            get
            {
                return Properties.Resources.FreeBending3Point;
            }
        }

        public override Icon TypeImage
        {
            get
            {
                return SimpleStepGeometryImage.GetIcon(GeomType, GeomSet);
            }
        }

        /// <summary>
        /// Identifies this class in the fast-serialization header, together with Version, for both
        /// FastRead and FastWrite.
        /// </summary>
        protected override short ObjectTypeId
        {
            get
            {
                return 11063;
            }
        }

        /// <summary>
        /// The experiment view and the geometry view load the same layout file.
        /// </summary>
        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "DMAClampGeometry.taf";
                }
            }
        }

        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "DMAClampGeometry.taf";
                }
            }
        }

        /// <summary>
        /// Updates the clamp of the online document, if it has one, and then the geometry selected
        /// in the instrument's geometry manager. instr must implement IInstrumentGeometry, because
        /// its manager is read without a check.
        /// </summary>
        public static void UpdateRunningClampGapVolume(IInstrument instr)
        {
            var docViewApp = MainApp.App as IDocViewApp;
            if (docViewApp != null && docViewApp.OnlineDoc is IHasGeometry)
            {
                var clamp = (docViewApp.OnlineDoc as IHasGeometry).Geometry as IDmaClamp;
                if (!ReferenceEquals(null, clamp)) clamp.UpdateGapVolume(instr);
            }

            var instrGeometry = instr as IInstrumentGeometry;
            IGeometryManager geometryManager = instrGeometry.GeometryManager;
            if (geometryManager != null)
            {
                DMAClampGeometry geometry = geometryManager.SelectedGeometry as DMAClampGeometry;
                if (geometry != null) geometry.UpdateGapVolume(instr);
            }
        }

        /// <summary>
        /// Updates only the active document's clamp. Unlike the running variant, it does not touch
        /// the instrument's selected geometry.
        /// </summary>
        public static void UpdateMeasureClampGapVolume(IInstrument instr)
        {
            var docViewApp = MainApp.App as IDocViewApp;
            if (docViewApp != null && docViewApp.ActiveDoc is IHasGeometry)
            {
                var clamp = (docViewApp.ActiveDoc as IHasGeometry).Geometry as IDmaClamp;
                if (!ReferenceEquals(null, clamp)) clamp.UpdateGapVolume(instr);
            }
        }

        /// <summary>
        /// Refreshes the gap-based dimensions, then sets the reference volume from the calculator
        /// when the helper allows constant volume, or to zero when it does not. The result of
        /// UpdateFromInstrument is not checked, so a NaN gap still leads to a volume computed from
        /// the unchanged dimensions.
        /// </summary>
        public void UpdateGapVolume(IInstrument instr)
        {
            AresG2Instrument aresInstrument = instr as AresG2Instrument;

            UpdateFromInstrument(aresInstrument);

            ReferenceVolume = DMAClampHelpers.CanUseConstVolume(this) ? CalculateSampleVolume() : 0;
        }

        /// <summary>
        /// Builds a default clamp and copies this one into it inside a Transaction on the copy. The
        /// source is held under its key lock for the whole copy.
        /// </summary>
        public override object Clone()
        {
            lock (key)
            {
                DMAClampGeometry result = new DMAClampGeometry();
                using (Transaction trans = Transaction.On(result))
                {
                    result.CopyFrom(this);
                }
                return result;
            }
        }

        /// <summary>
        /// Writes into LocalFactors and returns that same bucket, not a new one. The dimensions
        /// argument is passed through to the calculator unchanged.
        /// </summary>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            if (clampCalc == null) clampCalc = new DMAClampCalculator(this);
            var factors = LocalFactors;
            clampCalc.CalculateFactors(factors, dimensions);
            return factors;
        }

        /// <summary>
        /// Recalculates the local factors with null dimensions, leaving the calculator to decide
        /// which dimensions to use. The calculator must already exist.
        /// </summary>
        public void ForceCalc()
        {
            clampCalc.CalculateFactors(LocalFactors, null);
        }

        /// <summary>
        /// Builds a resource key from the set and the numeric type. For example, the DMA set with a
        /// type value of 3 gives DMAClampGeom_3, and other sets use the submersion prefix.
        /// ResourceManager.GetString returns null when no such key exists.
        /// </summary>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                string name = GeomSet != SimpleStepGeomSet.DMA ? "DMAClampGeomSubmersion_" : "DMAClampGeom_";
                name += ((int)GeomType).ToString();
                return Properties.Resources.ResourceManager.GetString(name);
            }
        }

        /// <summary>
        /// The helper reads and checks the header first. Content is read and the helper finished
        /// only when that succeeds. Afterwards, a Generic clamp saved with a unidirectional motor
        /// is switched to MatchPreload, so every load of such data gives the matched setting.
        /// </summary>
        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte version; int byteCount;
                bool b = readHelper.PreRead(out version, out byteCount);

                if (b)
                {
                    FastReadContent(reader, log, version, byteCount, o);
                    readHelper.PostRead();

                    if (GeomType == SimpleStepGeomType.Generic && ClampMotorDirection == MotorDirectionOverride.Unidirectional)
                        ClampMotorDirection = MotorDirectionOverride.MatchPreload;
                }

                return b;
            }
        }

        /// <summary>
        /// Writes in the same order that FastRead expects: the header through the helper, the base
        /// content, then the helper's closing step.
        /// </summary>
        public override void FastWrite(BinaryWriter writer, object o)
        {
            lock (key)
            {
                FastSerializationWriteHelper2 writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
                writeHelper.PreWrite();
                FastWriteContent(writer, o);
                writeHelper.PostWrite();
            }
        }

        /// <summary>
        /// The completion hook receives the version read from this object's own header, and it runs
        /// only if the base read succeeded.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            bool b = base.FastRead(reader, log, o);
            if (b)
                OnFastReadComplete(thisVersion);

            return b;
        }

        private void FastWriteContent(BinaryWriter writer, object o)
        {
            base.FastWrite(writer, o);
        }

        /// <summary>
        /// Written into the header by FastWrite and passed to the read helper when loading.
        /// </summary>
        private byte Version
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Call this method to determine if a particular set of
        /// dimensions is legal given a particular geometry.
        /// </summary>
        /// <param name="dimensions"> dimensions that need validating</param>
        /// <param name="errorMessage"> the error message if return value false</param>
        /// <returns>true = valid, false = invalid dimension</returns>
        public override bool ValidateDimensions(ScalarBucket dimensions, out string errorMessage)
        {
            // Checks the bucket passed in, not the geometry's current values. Only circular shapes
            // are tested: an inner diameter equal to or above the outer one, such as 0.005 and
            // 0.005, fails with the outer-diameter message. Nothing is checked when
            // IgnoreValidateDimension is set.
            lock (key)
            {
                CheckParameter.ForNull(dimensions, null);
                bool isValid = true;
                errorMessage = string.Empty;

                if (!IgnoreValidateDimension)
                {
                    if (GeomShape == DMAClampShape.Circular || GeomShape == DMAClampShape.CircularFilm)
                    {
                        double innerDia = dimensions[InnerDiameterTypeDef.ScalarId].GetDouble();
                        double outerDia = dimensions[OuterDiameterTypeDef.ScalarId].GetDouble();
                        if (innerDia >= outerDia)
                        {
                            isValid = false;
                            errorMessage = Resources.OuterDiameterWrong;
                        }
                    }
                }
                return isValid;
            }
        }

        public override bool IsCalculated(Guid scalarId)
        {
            // In constant-volume mode Length is reported as calculated, so it can be derived from
            // the reference volume.
            if (UseConstantVolume && scalarId == LengthDimension.ScalarId)
                return true;

            return base.IsCalculated(scalarId);
        }

        public override bool IsValid
        {
            get
            {
                // Sandwich DMA clamps are always valid, whatever the base answer.
                if (GeomType == SimpleStepGeomType.SandwichDMA)
                    return true;
                else
                    return base.IsValid;
            }
        }

        protected override double CalculateSampleVolume()
        {
            // Delegates to the calculator, so CalculateFactors must have created it first.
            return clampCalc.CalculateVolume();
        }

        /// <summary>
        /// Get a collection of the geometry's definitions.  Each definiton
        /// describes the dimensions of the geometry, what other sub-calculations
        /// are based off of the dimension.
        /// </summary>
        /// <returns> Dimension/geometry definitions. </returns>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            // The same twelve definitions are returned for every shape. Shape filtering is done by
            // DimensionScalars, and IsValueEditableAfterRun treats every entry here as editable
            // after a run.
            return new ReadOnlyCollection<GeometryParameterDefinition>(LocalDimensions);
        }
        
        #endregion

        #region IDmaClamp Members

        double IDmaClamp.BackoffDistance
        {
            // The explicit interface member forwards to the inherited BackoffDistance, which the
            // constructor sets to 2.0E-3.
            get { return BackoffDistance; }
            set { BackoffDistance = value; }
        }

        #endregion

        /// <summary>
        /// Declared after the local definitions it lists. Static initializers run in textual order,
        /// so moving this array above them would capture null entries.
        /// </summary>
        static private readonly GeometryParameterDefinition[] LocalDimensions = new GeometryParameterDefinition[]
        {
            LengthDimension, 
            WidthDimension, 
            ThicknessDimension,
            DiameterDimension,
            InnerDiameterTypeDef,
            OuterDiameterTypeDef,
            BendingMomentDef,
            CrossSectionAreaDef,
            FiberTexDef,
            FiberDenierDef,
            FiberMeasurementType,
            DensityDef
        };

        /// <summary>
        /// If we are calibrated, check the range of certain factors once again before starting an experiment.
        /// If they are out of range, prompt for starting.
        /// </summary>
        /// <returns>If exp. should start</returns>
        public bool CheckCalibratedValues()
        {
            // Only values whose show flag is set are checked, and the name of each out-of-range
            // value is collected. If none fail, this returns true without a prompt. Otherwise the
            // user's yes or no decides whether the experiment starts.
            string failedParams = string.Empty;

            if (ShowCompliance)
            {
                if (CheckOutOfRange(TartScalarIds.ClampCompliance))
                {
                    AppendParameter(Resources.ClampCompliance, ref failedParams);
                }
            }

            if (ShowFilmCompliance)
            {
                if (CheckOutOfRange(TartScalarIds.FilmCompliance))
                {
                    AppendParameter(Resources.ClampCompliance, ref failedParams);
                }
            }

            if (ShowMass)
            {
                if (CheckOutOfRange(RheologyScalarIds.GeometryMass))
                {
                    AppendParameter(Resources.ClampMass, ref failedParams);
                }
            }

            if (!string.IsNullOrEmpty(failedParams))
            {
                // The prompt is owned by the main form and lists the failed names in the
                // out-of-range warning text.
                DialogResult response = TAMessageBox.Show(
                    MainApp.App.MainForm,
                    Resources.StartExperimentTitle,
                    String.Format(Resources.TestValuesOutOfRangeWarning,
                                  failedParams),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    null);

                return response == DialogResult.Yes;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when the scalar has a definition, a range id and a variable display,
        /// and the range check reports a bad value. Any missing piece counts as in range. The
        /// limits pool comes from the application's instrument, which must be an AresG2Instrument.
        /// </summary>
        private bool CheckOutOfRange(Guid scalarId)
        {
            bool badFactor = false; // assume it's good

            Scalar factor = FactorsBucket[scalarId];
            ScalarDefinition scalarDef = ScalarManager2.Instance.GetScalarDefinition(scalarId);

            if (scalarDef != null)
            {
                if (scalarDef.RangeId != Guid.Empty) // if there is an actual range to test
                {
                    IVariableDisplay varDisplay =
                        ApplicationHelper.VariablesHandler.GetVariable(scalarDef.VariableId);
                    if (varDisplay != null)
                    {
                        ILimitsPool poolDim = ((AresG2Instrument)(MainApp.App as IHasInstrument).Instrument).Limits;

                        double invalidLower;
                        var preferences = ApplicationHelper.VariablePreferences;
                        // A non-empty result string means the value lies outside the instrument's
                        // limits. The lower-bound output is not used here.
                        string badValue = LimitsPool.CheckValueInRange(
                            factor.GetDouble(),
                            factor,
                            varDisplay,
                            preferences, 
                            new List<ILimitsPool> { poolDim },
                            "{0}",
                            out invalidLower);

                        if (!string.IsNullOrEmpty(badValue))
                        {
                            badFactor = true;
                        }
                    }
                }
            }
            return badFactor;
        }

        private void AppendParameter(string name, ref string outOfRangeParameters)
        {
            // A separator is added only between names. With "," as the culture's list separator,
            // two names A and B give "A,B".
            if (outOfRangeParameters.Length > 0)
            {
                outOfRangeParameters = outOfRangeParameters + CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            }
            outOfRangeParameters = outOfRangeParameters + name;
        }
    }
}
