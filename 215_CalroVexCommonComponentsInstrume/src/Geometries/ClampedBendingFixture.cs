using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    /// <summary>
    /// derived class for a ARES-G2 ClampedBendingFixture
    /// </summary>
    public class ClampedBendingFixture : AresG2SolidSample, IGeometryFormUpdate, IGeometryConstantsShowAresG2
    {
        /// <summary>
        /// Slots in the millimetre float array used by ToArray and FromArray; thickness and round
        /// radius share slot 0.
        /// </summary>
        private const int thicknessID = 0;
        private const int roundRad = 0;
        private const int widthID = 1;
        private const int lengthID = 2;

        /// <summary>
        /// Defaults are in metres: 45 mm long, 12.5 mm wide, 0.1 mm thick.
        /// </summary>
        private const double DefaultLength = 0.045;
        private const double DefaultWidth = 0.0125;
        private const double DefaultThickness = 0.0001;

        #region IGeometryConstantsShowAresG2 Members

        /// <summary>
        /// Calibration factor is off for this geometry
        /// </summary> 
        public override bool FactorsVary
        {
            get
            {
                lock (key)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// not used by this fixture type, return Guid.Empty
        /// </summary> 
        public override Guid GapDimensionId => Guid.Empty;

        #endregion        

        /// <summary>
        /// get the image to display for this fixture
        /// </summary> 
        public static new System.Drawing.Icon Icon => Resources.ClampedBendingDual;

        /// <summary>
        /// get the image to display for this fixture.
        /// </summary>
        public override System.Drawing.Icon TypeImage
        {
            get
            {
                lock (key)
                {
                    // The single cantilever image is the single cantilever fixture and the two points
                    // bending fixtures all others
                    if (BendingType == ClampedBendingType.SingleCantilever)
                        return Resources.ClampedBendingSingle;
                    else
                        return Resources.ClampedBendingDual;
                }
            }
        }

        /// <summary>
        /// the type of bending fixture 
        /// </summary>
        public ClampedBendingType BendingType
        {
            get
            {
                lock (key)
                {
                    // The enum is stored as a numeric dimension scalar, so the value is cast
                    // through int on the way in and out.
                    return (ClampedBendingType)(int)GetDimension(BendingTypeDimension.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(BendingTypeDimension.ScalarId, (int)value);
                }
            }
        }

        /// <summary>
        /// the type of frame for this fixture
        /// </summary>
        public ClampedBendingFrameType FrameType
        {
            get
            {
                lock (key)
                {
                    return (ClampedBendingFrameType)(int)GetDimension(FrameTypeDimension.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(FrameTypeDimension.ScalarId, (int)value);
                }
            }
        }

        /// <summary>
        /// the type of clamo for this fixture
        /// </summary>
        public ClampedBendingClampType ClampType
        {
            get
            {
                lock (key)
                {
                    return (ClampedBendingClampType)(int)GetDimension(ClampTypeDimension.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(ClampTypeDimension.ScalarId, (int)value);
                }
            }
        }

        /// <summary>
        /// Indexed by ClampedBendingFrameType; index 0 is Other and maps to 0 so that Length stays
        /// user-set, 1 is 30 mm and 2 is 38 mm, all in metres.
        /// </summary>
        private static readonly double[] FrameSizes = new double[] { 0, 30.0/1000, 38.0/1000 }; //0=Other, so can just set value (ugly, I know)

        /// <summary>
        /// frame width in meters
        /// </summary> 
        public double FrameSize
        {
            get
            {
                var result = 0.0;
                
                // Other (0) and any out-of-range frame type give 0 rather than throwing.
                if (FrameType > 0 && (int)FrameType < FrameSizes.Length)
                {
                    result = FrameSizes[(int)FrameType];
                }

                return result;
            }
        }
        /// <summary>
        /// Indexed by ClampedBendingClampType; the only entry is 6 mm, so index 0 maps to 0.006 m.
        /// </summary>
        private static readonly double[] ClampSizes = new [] { 6.0/1000 };

        /// <summary>
        /// clamp width in meters
        /// </summary> 
        public double ClampSize
        {
            get
            {
                var result = 0.0;

                // Unlike FrameSize, index 0 is a real clamp size here; values outside the table
                // give 0.
                if (ClampType >= 0 && (int)ClampType < ClampSizes.Length)
                {
                    result = ClampSizes[(int)ClampType];
                }

                return result;
            }
        }

        /// <summary>
        /// orientation angle used?
        /// </summary> 
        public bool ShowOrientationAngle
        {
            get
            {
                lock (key)
                {
                    // The flag is held as a numeric miscellaneous scalar, and any nonzero value
                    // counts as true.
                    return !RheologyGeometry.ValueZero(GetMiscellaneous(RheologyScalarIds.ShowGeometryOrientationAngle));
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowGeometryOrientationAngle, value);
                }
            }
        }

        /// <summary>
        /// orientation angle in radians
        /// </summary> 
        public double OrientationAngle
        {
            get
            {
                lock (key)
                {
                    return GetFactor(RheologyScalarIds.GeometryOrientationAngle);
                }
            }
            set
            {
                lock (key)
                {
                    SetFactor(RheologyScalarIds.GeometryOrientationAngle, value);
                }
            }
        }

        /// <summary>
        /// id saved to database
        /// </summary>
        protected override short ObjectTypeId => (short)ObjectTypeIds.GeometryAresG2ClampedBendingFixture;

        /// <summary>
        /// The xml file name defining gui for experiment file.
        /// </summary>
        public override string XAMLFileNameExperiment
        {
            get
            {
                lock(key)
                {
                    return "AresG2Geometry-ClampedBending";
                }
            }
        }



        /// <summary>
        /// The xml file name defining gui for geometry file.
        /// </summary>
        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-ClampedBending";
                }
            }
        }

        /// <summary>
        /// reverse operation of ToArray it creats dimensions from float array in mm
        /// </summary>
        /// <param name="fg"></param>
        public override void FromArray(float[] fg)
        {
            lock (key)
            {
                if (IsRectangular)
                {
                    // The array is in millimetres and properties are in metres; for a round sample
                    // slot 0 holds the radius, so the diameter is twice that value.
                    Thickness = fg[thicknessID] * 1e-3;
                    Width = fg[widthID] * 1e-3;
                }
                else
                    Diameter = fg[thicknessID] * 1e-3 * 2;

                Length = fg[lengthID] * 1e-3;
            }
        }

        /// <summary>
        /// create an array of floats for geometry calculations in mm (that's right, mm)
        /// </summary>
        /// <param name="fg"></param>
        public override void ToArray(float[] fg)
        {
            lock (key)
            {
                if (IsRectangular)
                {
                    // A 0.1 mm thickness is stored as 0.1f; for a round sample slot 0 receives the
                    // radius, so a 2 mm diameter gives 1.0f.
                    fg[thicknessID] = (float)(Thickness * 1000.0f);
                    fg[widthID] = (float)(Width * 1000.0f);
                }
                else
                    fg[thicknessID] = (float)(Diameter / 2.0f * 1000.0f);

                fg[lengthID] = (float)(Length * 1000.0f);
            }
        }

        /// <summary>
        /// default constructor
        /// </summary>
        public ClampedBendingFixture() : this(ClampedBendingType.SingleCantilever)
        { }

        /// <summary>
        /// creates a clamped bending fixture of the given bending type
        /// </summary>
        public ClampedBendingFixture(ClampedBendingType bendingType) : base()
        {
            InstrumentType = InstrumentTypes.AresG2Exp;
            // BendingType must be stored before SetType, which derives Type from it.
            BendingType = bendingType;
            SetType();
            SetDefaults();
        }

        /// <summary>
        /// Creates instance of this class using provided geometry type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static IGeometry Create(GeometryType type)
        {
            // Every geometry type other than single cantilever is built as two-point bending.
            var cfBendingType = type == GeometryType.RheologyAresG2SingleCantileverBendingFixture ? ClampedBendingType.SingleCantilever : ClampedBendingType.DualCantilever;
            return new ClampedBendingFixture(cfBendingType);
        }

        /// <summary>
        /// calculate all the factors for this geometry
        /// </summary>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimsBucket)
        {
            double thickness = ((SuperValue)dimsBucket[SolidSample.ThicknessDimension.ScalarId]).GetDouble();
            double width = ((SuperValue)dimsBucket[SolidSample.WidthDimension.ScalarId]).GetDouble();
            var length = GetLengthFromDimensions(dimsBucket);
            var geometryInvalid = 0;
            ScalarBucket result = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
           
            double strainConstant = double.NaN;
            // Zero length or thickness would divide by zero, so the strain constant stays NaN and
            // the reason is recorded.
            if (!RheologyGeometry.ValueZero(length) && !RheologyGeometry.ValueZero(thickness))
            {
                var iOverJ = CalculateShearFactor(thickness, length);
                // For example, single cantilever with thickness 0.1 mm and length 12 mm gives
                // about 3·1e-4/(1.44e-4·iOverJ), or roughly 2.08 per metre when iOverJ is close to
                // 1.
                strainConstant = GetStrainConstantMultiplier() * thickness / (iOverJ * length * length);
            }
            else
            {
                // A zero length is reported as the height-zero reason; a zero thickness is
                // reported as the generic reason.
                geometryInvalid = RheologyGeometry.ValueZero(length) 
                    ? (int) GeometryCheckResult.BAD_GEOMETRY_HEIGHT_ZERO
                    : (int) GeometryCheckResult.BAD_GEOMETRY_OTHER;
            }
            ((SuperValue)result[RheologyScalarIds.LinearStrainConstant]).SetValue(strainConstant);

            double stressConstant;
            if (!RheologyGeometry.ValueZero(width) && !RheologyGeometry.ValueZero(thickness))
            {
                // For example, single cantilever with length 12 mm, width 12.5 mm and thickness
                // 0.1 mm gives 3·0.012/(0.0125·1e-8) = 2.88e8.
                stressConstant = GetStressConstantMultiplier() * length / (width * thickness * thickness);
            }
            else
            {
                // Don't overwrite the previous reason if it is already set
                if (geometryInvalid == 0)
                {
                    geometryInvalid = RheologyGeometry.ValueZero(width)
                        ? (int) GeometryCheckResult.BAD_GEOMETRY_WIDTH_ZERO
                        : (int) GeometryCheckResult.BAD_GEOMETRY_OTHER;
                }

                stressConstant = double.NaN;
            }
            ((SuperValue)result[RheologyScalarIds.LinearStressConstant]).SetValue(stressConstant);
            
            ((SuperValue)result[RheologyScalarIds.StressConstant]).SetValue(double.NaN);
            ((SuperValue)result[RheologyScalarIds.StrainConstant]).SetValue(double.NaN);
            ((SuperValue)result[RheologyScalarIds.NormalForceFactor]).SetValue(double.NaN);

            // Zero means valid; when both checks fail, the length and thickness reason takes
            // priority over the width reason.
            InvalidGeometryReason = geometryInvalid;

            return result;
        }

        /// <summary>
        /// Calculation of shear correction factor based on shear displacement corrected beam theory. 
        /// </summary>
        /// <param name="thickness"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private double CalculateShearFactor(double thickness, double length)
        {
            // Two-point bending doubles the effective depth used in the shear term.
            var w = BendingType == ClampedBendingType.SingleCantilever ? thickness : 2 * thickness;
            // Reference: Rivlin &  Saunders Design and Use of Logarithmically Graded Specimens (Phil Trans. R. Soc. Lond, 1979 Vol 203)  P516    
            return 1 + 12 * (1 + PoissonsRatio) * w * w / (length * length * 5);
        }

        private double GetStrainConstantMultiplier()
        {
            // The two-point multiplier is 12 instead of 3 for single cantilever.
            return BendingType == ClampedBendingType.SingleCantilever ? 3 : 3 * 4;
        }

        private double GetStressConstantMultiplier()
        {
            // The two-point multiplier is 0.75 instead of 3 for single cantilever.
            return BendingType == ClampedBendingType.SingleCantilever ? 3 : 3 / 4.0;
        }

        private void SetDefaults()
        {
            Name = Resources.ClampedBendingFixtureType;
            Length = DefaultLength;
            Width = DefaultWidth;
            Thickness = DefaultThickness;
            FrameType = ClampedBendingFrameType.Size30;
            ClampType = ClampedBendingClampType.Size6;
            // The constructor has already set InstrumentType to AresG2Exp, so here the orientation
            // angle is shown and compliance is hidden.
            ShowOrientationAngle = InstrumentType == InstrumentTypes.AresG2Exp;
            ShowCompliance = InstrumentType != InstrumentTypes.AresG2Exp;
            OrientationAngle = 0.0;
            
            SetShowDefaults();
            // Extra scalars are added before UpdateEffectiveLength runs; with the 30 mm frame and
            // 6 mm clamp the default 45 mm length is replaced by 12 mm for single cantilever or 24
            // mm for two-point bending.
            GeometryAresG2Helper.AddRSAGeometryScalars( this );
            UpdateEffectiveLength();
        }

        private void SetShowDefaults()
        {                     
            GeometryAresG2Helper.SetRSAShowDefaults( this, false, true );
        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        /// <summary>
        /// coorep geometry type string
        /// </summary>
        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Resources.ClampedBendingFixtureType;
                }
            }
        }

        /// <summary>
        /// called when the length, width, or thickness are changed
        /// </summary><param name="e"></param>
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            using (var transaction = Transaction.On(this))
            {
                foreach (var singleArgs in e)
                {
                    if( singleArgs is ScalarChangedInBucketEventArgs args)
                    {
                        if (args.Id == FrameTypeDimension.ScalarId
                            || args.Id == ClampTypeDimension.ScalarId
                            || args.Id == BendingTypeDimension.ScalarId
                            || args.Id == ClampSizeDimension.ScalarId)
                        {
                            // Size and type are kept in step in both directions; each update goes
                            // through the size table, so a change echoed back settles on the same
                            // values.
                            if (args.Id == ClampSizeDimension.ScalarId)
                            {
                                UpdateClampType();
                            }
                            else if (args.Id == ClampTypeDimension.ScalarId)
                            {
                                UpdateClampSize();
                            }

                            // The effective length depends on frame, clamp and bending type, so
                            // any of these changes recomputes it before the base handling runs.
                            UpdateEffectiveLength();
                            
                            if (args.Id == BendingTypeDimension.ScalarId)
                            {
                                SetType();
                            }
                        }
                    }
                }
            
                base.OnDimensionChanged(e);
            }
        }

        private void UpdateClampType()
        {
            // The entered clamp size is snapped to the nearest table entry, and both the size and
            // the type are rewritten to match it.
            var clampSize = GetDimension(ClampSizeDimension.ScalarId);
            var closestIndex = -1;
            var closestDelta = -1.0;

            for (var i = 0; i < ClampSizes.Length; ++i)
            {
                var delta = Math.Abs(clampSize - ClampSizes[i]);

                if (closestIndex < 0 || delta < closestDelta)
                {
                    closestIndex = i;
                    closestDelta = delta;
                }
            }

            // This only applies if the table is empty, which would make the index below fail.
            if (closestIndex < 0)
            {
                closestIndex = 0;
            }

            SetDimension(ClampSizeDimension.ScalarId, ClampSizes[closestIndex]);
            ClampType = (ClampedBendingClampType)closestIndex;
        }

        private void UpdateClampSize()
        {
            var index = (int)ClampType;

            if (index >= 0 && index < ClampSizes.Length)
            {
                SetDimension(ClampSizeDimension.ScalarId, ClampSizes[index]);
            }
        }

        private void UpdateEffectiveLength()
        {
            // With frame Other, Length is left as entered; otherwise it is derived, for example
            // (30 − 6)/2 = 12 mm for single cantilever and 24 mm for two-point bending.
            if (FrameType != ClampedBendingFrameType.Other)
            {
                if (BendingType == ClampedBendingType.SingleCantilever)
                {
                    Length = (FrameSize - ClampSize) / 2.0;
                }
                else
                {
                    Length = FrameSize - ClampSize;
                }
            }
        }

        private void SetType()
        {
            Type = (BendingType == ClampedBendingType.SingleCantilever) ? GeometryType.RheologyAresG2SingleCantileverBendingFixture : GeometryType.RheologyAresG2TwoPointsBendingFixture;
        }

        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                var pages = new List<GeometryPageDefinition>();

                pages.Add(new GeometryPageDefinition(new ClampedBendingDimensionsPage(), Resources.SolidSampleDimensionsTitle, Resources.SolidSampleDimensionsDescription));
                pages.Add(GetConstantsPageDefinition());
                pages.Add(GetNameAndNotesPage());

                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }

        /// <summary>
        /// for built-in fixtures, base class returns a regular constants page
        /// for non-built-in fixtures, base class returns a constants page to edit custom variables
        /// </summary> 
        protected override IGeometryPage GetConstantsPage()
        {
            return new RSAG2ConstantsPage();
        }

        ////////////////////////////////////////////////////////////////////////
        //       INTERFACE METHODS                                            //
        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// returns the list of dimentions.  can be empty, but not null
        /// </summary>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                return new ReadOnlyCollection<GeometryParameterDefinition>(dims);
            }
        }

        /// <summary>
        /// easy cloning
        /// </summary>
        public override object Clone()
        {
            lock (key)
            {
                var other = new ClampedBendingFixture();
                other.CopyFrom(this);

                return other;
            }
        }
        /// <summary>
        /// easy copying
        /// </summary>
        public override void CopyFrom(object o)
        {
            lock (key)
            {
                CheckParameter.ForNull(o, nameof(o));

                var target = o as ClampedBendingFixture;
                CheckParameter.ForAsFailure(target, nameof(target));

                base.CopyFrom(target);
            }
        }
        /// <summary>
        /// User Interface name for this geometry based on assigned scalars
        /// </summary>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return BendingType == ClampedBendingType.SingleCantilever ? Resources.ClampedBendingNameFullSingle : Resources.ClampedBendingNameFullDual;
            }
        }

        /// <summary>
        /// check if value can be modified for experiment file
        /// </summary>
        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            return false; //User can not edit any data in user mode
        }

        /// <summary>
        /// check if value can be edited, overridden because length behaves differently for Clamped Bending Fixture
        /// </summary>
        public override bool IsValueEditable(Guid guid)
        {
            lock (key)
            {
                var result = base.IsValueEditable( guid );
                if( result )
                {
                    if ( guid == SolidSample.LengthDimension.ScalarId )
                    {
                        // Length was the only editable value in the base,
                        // add a special case for the ClampedBending.
                        result = ( FrameType == ClampedBendingFrameType.Other );
                    }
                }
                else
                {
                    // A value the base refuses can still be edited if it is one of the extra RSA
                    // scalars.
                    result = GeometryAresG2Helper.IsRSAValueEditable( guid );
                }
                return result;
            }
        }

        /// <summary>
        /// check if value can be edited, overridden because length behaves differently for Clamped Bending Fixture
        /// </summary>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // After a run only the width and thickness can change; all other values are fixed.
            return (SolidSample.WidthDimension.ScalarId == guid) || (SolidSample.ThicknessDimension.ScalarId == guid);
        }

        protected override void OnFastReadComplete(byte thisVersion)
        {
            // Stored data can lack the clamp size scalar, so it is added before UpdateClampType
            // reads it.
            if (!DimensionsBucket.Contains(ClampSizeDimension.ScalarId))
            {
                DimensionsBucket.Add(ClampSizeDimension.ScalarId);
            }

            // The clamp type and length are rebuilt from the loaded size so that they agree with
            // the tables.
            UpdateClampType();
            UpdateEffectiveLength();
        }
        #region IGeometryFormUpdate Members

        public bool RequiresFormUpdate(Guid scalarId)
        {
            // Frame and clamp changes alter which fields are editable, so the form has to be
            // refreshed.
            return scalarId == FrameTypeDimension.ScalarId
                   || scalarId == ClampTypeDimension.ScalarId;
        }

        #endregion

        /// <summary>
        /// List of dimensions assigned to this geometry type
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                return new List<GeometryDimensionInformation>
                          {
                              // This entry uses a different scalar id from
                              // BendingTypeDimension.
                              GeometryDimensionInformation.CreateString(TartScalarIds.MixedClampBendingType, Common.DataExportSchema.Geometry.MixedClampBendingType),
                              GeometryDimensionInformation.CreateString(TartScalarIds.ClampedBendingFrame, Common.DataExportSchema.Geometry.ClampedBendingFrame),
                              GeometryDimensionInformation.CreateString(TartScalarIds.ClampedBendingClamp, Common.DataExportSchema.Geometry.ClampedBendingClamp),
                              GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, Common.DataExportSchema.Geometry.Length),
                              GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Width, Common.DataExportSchema.Geometry.Width),
                              GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness, Common.DataExportSchema.Geometry.Thickness),
                              GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, Common.DataExportSchema.Geometry.LoadingGap)
                          };
            }
        }

        /// <summary>
        /// Enumeration of clamped bending types geometry supports.  enums must start at 0 and be consecutive integers
        /// Done this way to avoid using thing like the base geometryType enum and to preserve the order
        /// </summary>
        public static GeometryParameterDefinition BendingTypeDimension =
            new GeometryParameterDefinition(TartScalarIds.ClampedBendingType, 0, (int)ClampedBendingType.DualCantilever, 0);

        /// <summary>
        /// Enumeration of frame types geometry supports.  enums must start at 0 and be consecutive integers
        /// DONE this way to avoid using thing like the base geometryType enum and to preserve the order
        /// </summary>
        public static GeometryParameterDefinition FrameTypeDimension =
            new GeometryParameterDefinition(TartScalarIds.ClampedBendingFrame, 0, 2, (int)ClampedBendingFrameType.Size30);

        /// <summary>
        /// Enumeration of clamp types geometry supports.  enums must start at 0 and be consecutive integers
        /// DONE this way to avoid using thing like the base geometryType enum and to preserve the order
        /// </summary>
        public static GeometryParameterDefinition ClampTypeDimension =
            new GeometryParameterDefinition(TartScalarIds.ClampedBendingClamp, 0, (int)ClampedBendingClampType.Size6, 1);
        
        /// <summary>
        /// Any size from 0 upward is accepted, but OnDimensionChanged snaps it to the nearest size
        /// in the clamp table.
        /// </summary>
        public static GeometryParameterDefinition ClampSizeDimension =
            new GeometryParameterDefinition(TartScalarIds.ClampedBendingClampSize, 0.0, Double.MaxValue, 0);
                                       
        /// <summary>
        /// List of all the dimensions for a geometry
        /// </summary>
        private static readonly GeometryParameterDefinition[] dims = new []{ 
            SolidSample.LengthDimension,
            SolidSample.WidthDimension,
            SolidSample.ThicknessDimension,
            BendingTypeDimension, 
            FrameTypeDimension,
            ClampTypeDimension,
            ClampSizeDimension
        };
    }
}
