#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

using Collections = System.Collections.ObjectModel;

using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

using Properties = CalroVex.Rheology.ARES.InstrumentAresG3.Properties;

#endregion

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// Describes characteristics of the clamped bending fixture.
    /// </summary>
    public class ClampedBendingFixture : AresG3SolidSample, IGeometryFormUpdate,IGeometryConstantsShowAresG3, IGeometryConstantsShow
    {

        /// <summary>
        /// Gets whether or not any dimension factors are GeometryAffecting Dependent.
        /// </summary>
        /// 
        public override bool FactorsVary
        {
            get
            {
                lock (key)
                {

                    // Frame and clamp choices change the length dimension itself rather than the
                    // factors, so no factor depends on them.
                    return false;

                }
            }
        }
        /// <summary>
        /// Sample height used in oscillation coefficient (for sinusoidal, step-strain)
        /// </summary>
        /// <remarks>
        /// 20240228-56601 : AG-G3 : Coertt Calculation
        /// </remarks>
        public override Guid GapDimensionId => Guid.Empty;

        /// <summary>
        /// Indexes in the dimensions array to the width, thickness and
        /// length dimensions
        /// </summary>
        private const int thicknessID = 0;

        /// <summary>
        /// According to ISL, rounds not used for clamped bending fixture.
        /// </summary>
        private const int roundRad = 0;

        /// <summary>
        /// Indexes in the dimensions array to the width, thickness and
        /// length dimensions
        /// </summary>
        private const int widthID = 1;
        /// <summary>
        /// Indexes in the dimensions array to the width, thickness and
        /// length dimensions
        /// </summary>
        private const int lengthID = 2;
        /// <summary>
        /// Defines the default length in the geometry
        /// </summary>
        private const double DefaultLength = 45E-3;
        /// <summary>
        /// Defines the default width in the geometry
        /// </summary>
        private const double DefaultWidth = 12.5E-3;
        /// <summary>
        /// Defines the default thickness in the geometry
        /// </summary>
        private const double DefaultThickness = 0.1E-3;

        /// <summary>
        /// Frame and clamp sizes in meters, indexed by frame type and
        /// clamp type.
        /// </summary>
        private static readonly double[] FrameSizes = { 0.0, 30e-3, 38e-3 },
            ClampSizes = { 6e-3 };

        /// <summary>
        /// Returns the icon to use for the clamped bending geometry class
        /// </summary>
        public static Icon Icon
        {
            get { return Properties.Resources.ClampedBendingDual; }
        }

        /// <summary>
        /// Gets an Icon to use in visual representation of the geometry
        /// </summary>
        public override Icon TypeImage
        {
            get
            {
                lock (key)
                {
                    // Anything other than single cantilever, including unexpected values, shows
                    // the dual icon.
                    if (BendingType == ClampedBendingType.SingleCantilever)
                        return Properties.Resources.ClampedBendingSingle;
                    else
                        return Properties.Resources.ClampedBendingDual;
                }
            }
        }

        /// <summary>
        /// Gets/sets the type of bending geometry on this object.
        /// </summary>
        public ClampedBendingType BendingType
        {
            get
            {
                lock (key)
                {
                    // The enum is stored as a double dimension and truncated back; a non-integral
                    // stored value maps to the enum member below it.
                    return
                        (ClampedBendingType)
                        GetDimension(
                        BendingTypeDimension.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(
                        BendingTypeDimension.ScalarId,
                        (double)value);
                }
            }
        }

        /// <summary>
        /// Gets/sets the type of frame on this geometry.
        /// </summary>
        public ClampedBendingFrameType FrameType
        {
            get
            {
                lock (key)
                {
                    return
                        (ClampedBendingFrameType)
                        GetDimension(
                        FrameTypeDimension.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(
                        FrameTypeDimension.ScalarId,
                        (double)value);
                }
            }
        }

        /// <summary>
        /// Gets/sets the type of clamp on this geometry.
        /// </summary>
        public ClampedBendingClampType ClampType
        {
            get
            {
                lock (key)
                {
                    return
                        (ClampedBendingClampType)
                        GetDimension(
                        ClampTypeDimension.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(
                        ClampTypeDimension.ScalarId,
                        (double)value);
                }
            }
        }

        /// <summary>
        /// Gets the geometry frame size in meters on this geometry.
        /// </summary>
        public double FrameSize
        {
            get
            {
                double r = 0.0;
                // Frame index 0 and out-of-range indexes give 0.0, which makes the computed
                // effective length negative if that frame is not Other.
                if (
                    (int)FrameType > 0
                    && (int)FrameType < FrameSizes.Length)
                {
                    r = FrameSizes[(int)FrameType];
                }
                return r;
            }
        }

        /// <summary>
        /// Gets the geometry clamp size in meters on this geometry.
        /// </summary>
        public double ClampSize
        {
            get
            {
                double r = 0.0;
                // Unlike FrameSize, index 0 is valid here; out-of-range clamp types give 0.0.
                if (
                    ((int)ClampType) >= 0
                    && (int)ClampType < ClampSizes.Length)
                {
                    r = ClampSizes[(int)ClampType];
                }
                return r;
            }
        }

        /// <summary>
        /// Gets whether or not the orientation angle should show up on the
        /// geometry constants wizard page.
        /// </summary>
        public bool ShowOrientationAngle
        {
            get
            {
                lock (key)
                    return
                        !RheologyGeometry.ValueZero(
                            GetMiscellaneous(
                            RheologyScalarIds.
                                ShowGeometryOrientationAngle));
            }
            set
            {
                lock (key)
                    this.SetMiscellaneous(
                        RheologyScalarIds.ShowGeometryOrientationAngle,
                        value);
            }
        }
        /// <summary>
        /// Gets/sets the orientation angle in degrees on this geometry.
        /// </summary>
        public double OrientationAngle
        {
            get
            {
                lock (key)
                    return
                        GetFactor(
                        RheologyScalarIds.GeometryOrientationAngle);
            }
            set
            {
                lock (key)
                    this.SetFactor(
                        RheologyScalarIds.GeometryOrientationAngle,
                        value);
            }
        }
        /// <summary>
        /// Returns the TART object type ID that represents this geometry.
        /// </summary>
        protected override short ObjectTypeId
        {
            get { return 11046; }
        }
        /// <summary>
        /// File for experiment XAML.
        /// </summary>
        override public string XAMLFileNameExperiment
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
        /// File for geometry XAML.
        /// </summary>
        override public string XAMLFileNameGeometry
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
        /// Reads the geometry dimensions from the given TeinAres geometry constants,
        /// converting from millimeters to meters.
        /// </summary>
        /// <param name="fg">The geometry shape constants to be read.</param>
        public override void FromArray(float[] fg)
        {
            lock (key)
            {
                // Thickness is read from index 0 and width from index 1, the reverse of the
                // parallel plate order.
                if (IsRectangular) // width and thickness switched like parallel plate
                {
                    // millimeters to meter conversion
                    Thickness = (double)fg[thicknessID] * .001;
                    Width = (double)fg[widthID] * .001;
                }
                else Diameter = (double)fg[thicknessID] * .001 * 2.0;//Diameter

                // Length is read for both shapes, for example 17.5 in the array gives 0.0175 m.
                Length = (double)fg[lengthID] * .001;
            }
        }

        /// <summary>
        /// Gets Teinaares geometry constants from C# GS Browser geom constants to TeinAres measurement units for writing to xProt file.
        /// Convert the Dimensions from meters to millimeters.
        /// </summary>
        /// <param name="fg">The geometry shape constants to be written.</param>
        /// 
        /// width == length, thickness == width
        /// length == length/backoffdistance, clamping effective length, same thing, no adj
        /// backoff or no backoff distance but it is stored as the same thing (length)
        public override void ToArray(float[] fg)
        {
            lock (key)
            {
                // Thickness and width are switched vs. parallel plate fixture
                // (since the bending beam in this case is graphically horizontal)
                // TEinAres takes in the TThickness as X6
                // Rectangular compiled code divides from current C# browser display by 1000 (to mm from m) before parse for xml. this must match
                if (IsRectangular)
                {
                    // Must mirror FromArray exactly: slot 0 is thickness and slot 1 is width, in
                    // millimetres, so 0.1E-3 m is written as 0.1.
                    fg[thicknessID] = (float)(Thickness * 1000.0);
                    fg[widthID] = (float)(Width * 1000.0);
                }
                else fg[thicknessID] = (float)((Diameter / 2.0) * 1000.0);//Diameter/2//20231125-56926 : Clamped fixture outofrange

                fg[lengthID] = (float)(Length * 1000.0);
            }
        }

        /// <summary>
        /// Construct default clamped bending geometry.
        /// </summary>
        public ClampedBendingFixture()
            : this(ClampedBendingType.SingleCantilever)
        {
        }
        public ClampedBendingFixture(ClampedBendingType bendingType)
        {
            InstrumentType = InstrumentType.AresG3;
            // BendingType must be set before SetType, which reads it, and before SetDefaults
            // computes the effective length from it.
            BendingType = bendingType;
            SetType();
            SetDefaults();
        }

        #region static interface
        /// <summary>
        /// Factory implementation.
        /// </summary>
        /// <param name="type">Desired geometry type.</param>
        /// <returns>The new IGeometry.</returns>
        public static IGeometry Create(GeometryType type)
        {
            // Every type other than single cantilever, including unrelated ones, produces a dual
            // cantilever.
            ClampedBendingType bendingType =
                type == GeometryType.ClampedBendingSingleCantilever ?
                    ClampedBendingType.SingleCantilever :
                    ClampedBendingType.DualCantilever;
            return new ClampedBendingFixture(bendingType);
        }
        #endregion
        /// <summary>
        /// Overrides the base class to calculate factors for this geometry.
        /// </summary>
        /// <param name="dimsBucket">Dimensions to use to
        /// perform the calculation.</param>
        /// <returns>A constants bucket.</returns>
        protected override ScalarBucket CalculateFactors(
            ScalarBucket dimsBucket)
        {
            double t = ((SuperValue)dimsBucket[SolidSample.ThicknessDimension.ScalarId]).GetDouble();
            double w = ((SuperValue)dimsBucket[SolidSample.WidthDimension.ScalarId]).GetDouble();
            // Length comes from the base helper rather than straight from the bucket, so it may
            // differ from the raw length dimension.
            double l = GetLengthFromDimensions(dimsBucket);
            // Zero means valid. Only the first problem found is kept: a zero length or thickness
            // is reported before a zero width.
            int reason = 0;

            ScalarBucket r = new ScalarBucket(
                ScalarBucketIdsInstrument.GeometryFactors);

            // Both constants stay NaN when their inputs are zero, so invalid results are never
            // reported as finite numbers.
            double stressConstant = double.NaN;
            double strainConstant = double.NaN;

            if (!RheologyGeometry.ValueZero(l) && !RheologyGeometry.ValueZero(t))
            {
                double shearCoeff = CalculateShearFactor(t, l);
                // Single cantilever example with t = 0.1 mm, l = 12 mm and shear factor about 1: 3
                // × 1e-4 / 1.44e-4 gives about 2.08 per metre.
                strainConstant = GetStrainConstantMultiplier() * t / (shearCoeff * l * l);
            }
            else
                reason = RheologyGeometry.ValueZero(l)
                    ? 7941
                    : 7943;
            
            ((SuperValue)r[RheologyScalarIds.LinearStrainConstant]).SetValue(strainConstant);

            // Single cantilever example with l = 12 mm, w = 12.5 mm and t = 0.1 mm: 3 × 0.012 /
            // (0.0125 × 1e-8) = 2.88e8.
            if (!RheologyGeometry.ValueZero(w) && !RheologyGeometry.ValueZero(t))
                stressConstant = GetStressConstantMultiplier() * l / (w * t * t);
            else if (reason == 0)
                reason = RheologyGeometry.ValueZero(w)
                    ? 7942
                    : 7943;
            ((SuperValue)r[RheologyScalarIds.LinearStressConstant]).SetValue(stressConstant);

            ((SuperValue)r[RheologyScalarIds.StressConstant]).SetValue(double.NaN);
            ((SuperValue)r[RheologyScalarIds.StrainConstant]).SetValue(double.NaN);
            ((SuperValue)r[RheologyScalarIds.NormalForceFactor]).SetValue(double.NaN);
            // Set on every call, so a later valid calculation clears an earlier error code.
            InvalidGeometryReason = reason;
            
            return r;
        }

        /// <summary>
        /// Calculates the shear correction factor.
        /// </summary>
        /// <param name="thickness">Sample thickness.</param>
        /// <param name="length">Sample length.</param>
        /// <returns>The shear correction factor.</returns>
        private double CalculateShearFactor(double thickness, double length)
        {
            //ticket-54573 : Loss modulus CBF dependency on length is wrong
            double thicknessTerm = BendingType == ClampedBendingType.SingleCantilever ? thickness : 2.0 * thickness;
            // Requires a non-zero length; CalculateFactors calls this only after that check.
            // Example with Poisson's ratio 0.35, t = 0.1 mm and l = 12 mm: 1 + 12 × 1.35 × 1e-8 /
            // 7.2e-4, about 1.000225.
            return
                1.0 + 12.0 * (1.0 + PoissonsRatio) * thicknessTerm * thicknessTerm
                / (length * length * 5.0);
        }

        /// <summary>
        /// Returns the strain constant multiplier for the bending type.
        /// </summary>
        /// <returns>The multiplier.</returns>
        private double GetStrainConstantMultiplier()
        {
            // Dual is four times single, so for the same inputs the dual strain constant is larger
            // by that factor.
            return BendingType == ClampedBendingType.SingleCantilever ? 3.0 : 12.0;
        }

        /// <summary>
        /// Returns the stress constant multiplier for the bending type.
        /// </summary>
        /// <returns>The multiplier.</returns>
        private double GetStressConstantMultiplier()
        {
            // Dual is a quarter of single, the inverse of the strain multiplier ratio.
            return BendingType == ClampedBendingType.SingleCantilever ? 3.0 : 0.75;
        }

        /// <summary>
        /// Sets default dims
        /// </summary>
        private void SetDefaults()
        {
            Name = Properties.Resources.ClampedBendingFixtureType;
            // These defaults are replaced by the effective length computed at the end, because the
            // default frame is not Other.
            Length = DefaultLength;
            Width = DefaultWidth;
            Thickness = DefaultThickness;
            FrameType = ClampedBendingFrameType.Size30;
            ClampType = ClampedBendingClampType.Size6;

            // The flag depends on InstrumentType, so the constructor must set the instrument type
            // before calling SetDefaults.
            bool ares = CalroVex.Rheology.ARES.Common.InstrumentAres.TartInstrumentHelper.IsAresInstrumentType(InstrumentType);

            ShowOrientationAngle = ares;
            ShowCompliance = !ares;
            OrientationAngle = 0.0;
            // Show defaults are applied after the flags above so that they reflect the current
            // instrument.
            SetShowDefaults();

            GeometryAresG3Helper.AddRSAGeometryScalars(this);
            // With the default 30 mm frame and 6 mm clamp on a single cantilever: (0.030 − 0.006)
            // / 2 = 0.012 m.
            UpdateEffectiveLength();
        }

        /// <summary>
        /// Sets up the default show values when showing the Length and
        /// Miscellaneous group on a plot.
        /// </summary>
        private void SetShowDefaults()
        {
            GeometryAresG3Helper.SetRSAShowDefaults(this, false, true);
        }

        /// <summary>
        /// Sets up the default show values when showing the Length and
        /// Miscellaneous group on a plot.
        /// </summary>
        override protected void UpdateShowDefaults()
        {
            // The base defaults are reset first, then the RSA settings are applied on top so they
            // win.
            base.UpdateShowDefaults();
            SetShowDefaults();
        }
        #region IGeometry Members

        /// <summary>
        /// String name of the specific geometry type.
        /// </summary>
        override public string TypeString
        {
            get
            {
                lock (key)
                    return Properties.Resources.ClampedBendingFixtureType;
            }
        }

        /// <summary>
        /// Called when a dimension changes on this object.
        /// </summary>
        /// <param name="e">Event info</param>
        override protected void OnDimensionChanged(MultipleEventArgs e)
        {
            using (Transaction.On(this))
            {
                foreach (SingleEventArgs sea in e)
                {
                    ScalarChangedInBucketEventArgs sci =
                        sea as ScalarChangedInBucketEventArgs;
                    if (sci != null)
                    {
                        if (sci.Id == FrameTypeDimension.ScalarId
                            || sci.Id == ClampTypeDimension.ScalarId
                            || sci.Id == BendingTypeDimension.ScalarId
                            || sci.Id == ClampSizeDimension.ScalarId)
                        {
                            // Clamp size and clamp type keep each other in step: the changed one
                            // drives the other. They must match before the effective length is
                            // recalculated.
                            if (sci.Id == ClampSizeDimension.ScalarId)
                                UpdateClampType();
                            else if (sci.Id == ClampTypeDimension.ScalarId)
                                UpdateClampSize();
                            UpdateEffectiveLength();
                            if (sci.Id == BendingTypeDimension.ScalarId)
                            {
                                // Only a bending-type change can change the geometry type; frame
                                // and clamp changes affect length alone.
                                SetType();


                            }

                        }
                        
                    }
                }
                // Runs after the length update so the base sees the recalculated length in the
                // same transaction.
                base.OnDimensionChanged(e);
            }
        }

        private void UpdateClampType()
        {
            // Despite its name, this holds the current clamp size in metres.
            double frameSize = GetDimension(ClampSizeDimension.ScalarId);
            int bestIndex = -1;
            double bestDiff = -1;
            for (int i = 0; i < ClampSizes.Length; ++i)
            {
                double diff = Math.Abs(frameSize - ClampSizes[i]);
                // The first entry always wins at first; after that only a strictly smaller
                // difference replaces it, so ties keep the lower index.
                if (bestIndex < 0 || diff < bestDiff)
                {
                    bestIndex = i;
                    bestDiff = diff;
                }
            }
            // Only reached if ClampSizes is empty.
            if (bestIndex < 0)
                bestIndex = 0;
            // Snaps a free-typed clamp size to the nearest known size, for example 7 mm becomes 6
            // mm.
            SetDimension(ClampSizeDimension.ScalarId, ClampSizes[bestIndex]);
            ClampType = (ClampedBendingClampType)bestIndex;
        }
        
        private void UpdateClampSize()
        {
            int idx = (int)ClampType;
            // Clamp types outside the table, such as Other, leave the clamp size as entered.
            if (idx >= 0 && idx < ClampSizes.Length)
            {
                SetDimension(ClampSizeDimension.ScalarId, ClampSizes[idx]);
            }
        }

        private void UpdateEffectiveLength()
        {
            // With frame Other the user-entered length is kept; IsValueEditable allows editing
            // length only in this case.
            if (FrameType != ClampedBendingFrameType.Other)
            {
                if (BendingType == ClampedBendingType.SingleCantilever)
                {
                    // Adjust for the clamp on two sides
                    Length = (FrameSize - ClampSize) / 2.0;
                }
                else // Dual cantilever
                {
                    // Dual cantilever example with a 30 mm frame and 6 mm clamp: 0.030 − 0.006 =
                    // 0.024 m.
                    Length = FrameSize - ClampSize;
                }
            }
        }

        /// <summary>
        /// Sets the type of this geometry.
        /// </summary>
        private void SetType()
        {
            Type =
                BendingType == ClampedBendingType.SingleCantilever ?
                    GeometryType.ClampedBendingSingleCantilever :
                    GeometryType.ClampedBendingDualCantilever;
        }
        /// <summary>
        /// Info on how to gather data for this geometry.
        /// </summary>
        /// <returns>List of pages.</returns>
        override public Collections.ReadOnlyCollection<GeometryPageDefinition>
            GetWizardPages()
        {
            lock (key)
            {
                List<GeometryPageDefinition> pages =
                    new List<GeometryPageDefinition>();

                ClampedBendingDimensionsPage page = new
                    ClampedBendingDimensionsPage();

                pages.Add(
                    new GeometryPageDefinition(
                        page,
                        Properties.Resources.SolidSampleDimensionsTitle,
                        Properties.Resources.SolidSampleDimensionsDescription));

                // Page order is dimensions, constants, then name and notes.
                pages.Add(GetConstantsPageDefinition());
                pages.Add(GetNameAndNotesPage());

                return
                        new Collections.ReadOnlyCollection<GeometryPageDefinition>(
                            pages);
            }
        }
        
        /// <summary>
        /// Return geometry factors (geometry constants)
        /// part of Auto-calculate wizard
        /// </summary>
        /// <returns>IGeometryPage for the geometry factors wizard part.</returns>
        override protected IGeometryPage GetConstantsPage()
        {
            // 20211210-47845 : AG-G3: New Formula for constants : implementation 
            return new RSAG3ConstantsPage();
        }

        /// <summary>
        /// Definitions for all dimensions
        /// </summary>
        /// <returns>Definitions for all dimensions</returns>
        public override Collections.ReadOnlyCollection<
            GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                return
                    new Collections.ReadOnlyCollection<
                        GeometryParameterDefinition>(dims);
            }
        }

        /// <summary>
        /// Creates and returns a duplicate of this object.
        /// </summary>
        /// <returns>A duplicate.</returns>
        override public object Clone()
        {
            lock (key)
            {
                ClampedBendingFixture g = new ClampedBendingFixture();
                g.CopyFrom(this);
                return g;
            }
        }

        /// <summary>
        /// Copies all settings from the given object.
        /// </summary>
        /// <param name="o">Must be a ClampedBendingFixture.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if null is passed.
        /// </exception>
        /// <exception cref="System.InvalidCastException">
        /// Thrown if the object is not a ClampedBendingFixture.
        /// </exception>
        override public void CopyFrom(object o)
        {
            lock (key)
            {
                CheckParameter.ForNull(o);
                ClampedBendingFixture r = o as ClampedBendingFixture;
                CheckParameter.ForAsFailure(r);
                base.CopyFrom(r);
            }
        }


        /// <summary>
        /// Returns the default name to be used when a new geometry
        /// of this type is created.
        /// </summary>
        /// <param name="variablesHandler">
        /// Variables handler to use for translation.
        /// </param>
        /// <param name="preferences">
        /// Unit preferences to use for translation.
        /// </param>
        /// <returns>
        /// The default name.
        /// </returns>
        override public string GetDefaultName(
            CalroVex.CommonComponents.Variables.IVariablesHandler
            variablesHandler,
            IVariablePreferences preferences)
        {
            lock (key)
                return BendingType == ClampedBendingType.SingleCantilever ?
                    Properties.Resources.ClampedBendingNameFullSingle :
                    Properties.Resources.ClampedBendingNameFullDual;
        }

        #endregion

        #region IGeometryClone Members
        // 20220926-53971 : Not editable in experiments
        /// <summary>
        /// Determines if the case value is editable in user mode experiments.
        /// </summary>
        /// <param name="guid">Dimension to verify.</param>
        /// <returns>True if yes, False otherwise.</returns>
        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            return false;
        }

        /// <summary>
        /// Determines if the case value is editable.
        /// Ticket-41499:User should not be able to enter length value when frame type is 30mm or 38mm
        /// </summary>
        /// <param name="guid">Dimension to verify.</param>
        /// <returns>True if yes, False otherwise.</returns>
        public override bool IsValueEditable(Guid guid)
        {
            lock (key)
            {
                bool ok = base.IsValueEditable(guid);
                if (ok)
                {
                    // Length becomes read-only unless the frame is Other, because the frame and
                    // clamp sizes fix it.
                    if (guid == SolidSample.LengthDimension.ScalarId)
                    {
                        ok = FrameType == ClampedBendingFrameType.Other;
                    }
                }
                else
                    ok = GeometryAresG3Helper.IsRSAValueEditable(guid);
                return ok;
                
            }
        }

        /// <summary>
        /// Determines if the case value is editable after a test has been run.
        /// </summary>
        /// <param name="guid">Dimension to verify.</param>
        /// <returns>True if yes, False otherwise.</returns>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // After a run only width and thickness may change; length, frame, clamp and bending
            // type stay fixed.
            return SolidSample.WidthDimension.ScalarId == guid ||
                SolidSample.ThicknessDimension.ScalarId == guid;
        }
        #endregion

        #region IAresGeometry Members

        override protected void OnFastReadComplete(byte thisVersion)
        {            
            // Stored data may lack the clamp size dimension; it is added before UpdateClampType
            // reads it.
            if (!DimensionsBucket.Contains(ClampSizeDimension.ScalarId))
            {
                DimensionsBucket.Add(ClampSizeDimension.ScalarId);
            }
            // Snaps the loaded clamp size to the table and derives the clamp type from it, then
            // recalculates the effective length.
            UpdateClampType();
            
            UpdateEffectiveLength();
        }

        #endregion

        #region IGeometryFormUpdate Members

        public bool RequiresFormUpdate(Guid scalarId)
        {
            // Only these two choices change which fields are editable, so only they need the form
            // redrawn.
            return scalarId == FrameTypeDimension.ScalarId
                || scalarId == ClampTypeDimension.ScalarId;
        }

        #endregion
        /// <summary>
        /// Bending type dimension definition.
        /// </summary>
        public static GeometryParameterDefinition BendingTypeDimension =
            new GeometryParameterDefinition(
                TartScalarIds.ClampedBendingType, 0.0, 1.0, (double)ClampedBendingType.SingleCantilever);
        /// <summary>
        /// Frame type dimension definition.
        /// </summary>
        public static GeometryParameterDefinition FrameTypeDimension =
            new GeometryParameterDefinition(
                TartScalarIds.ClampedBendingFrame,
                0.0, 2.0, (double)ClampedBendingFrameType.Size30);
        /// <summary>
        /// Clamp type dimension definition.
        /// </summary>
        public static GeometryParameterDefinition ClampTypeDimension =
            new GeometryParameterDefinition(
                TartScalarIds.ClampedBendingClamp,
                0.0, 0.0, (double)ClampedBendingClampType.Other);
        /// <summary>
        /// Clamp size dimension definition.
        /// </summary>
        public static GeometryParameterDefinition ClampSizeDimension =
            new GeometryParameterDefinition(
                TartScalarIds.ClampedBendingClampSize,
                0.0, double.MaxValue, 0);


        /// <summary>
        /// Dimension definitions.
        /// </summary>
        private static readonly GeometryParameterDefinition[] dims =
        {
            SolidSample.LengthDimension,
            SolidSample.WidthDimension,
            SolidSample.ThicknessDimension,
            BendingTypeDimension,
            FrameTypeDimension, 
            ClampTypeDimension,
            ClampSizeDimension
        };

        /// <summary>
        /// Dimensions that are saved in xpriv and protocol
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                List<GeometryDimensionInformation> info =
                new List<GeometryDimensionInformation>
                    {
                
                        GeometryDimensionInformation.CreateString(TartScalarIds.MixedClampBendingType,
                                                                  Geometry.MixedClampBendingType),
                        GeometryDimensionInformation.CreateString(TartScalarIds.ClampedBendingFrame,
                                                                  Geometry.ClampedBendingFrame),
                        GeometryDimensionInformation.CreateString(TartScalarIds.ClampedBendingClamp,
                                                                  Geometry.ClampedBendingClamp),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Length, Geometry.Length),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Width, Geometry.Width),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Thickness, Geometry.Thickness),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, Geometry.LoadingGap),
                    };

                return info;
            }
        }
    }
}
