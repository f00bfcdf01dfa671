using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Math = System.Math;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using System;
using System.Globalization;
using CalroVex.CommonComponents.Variables;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Utils;
using System.IO;
using System.Collections.ObjectModel;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    public class AresG3Couette : ConcentricCylinders, ITartGeometry
    {
        /*                          Standard Couette Diagram
        |  recessed end    |    Cup/Bob diameter  |         DIN end      |
        |                  |------------------------<  D1:  Couette DIN Normal Stress Bob
        |                  |                        |
        |----------<  D2:  Couette Recessed End Bob |----------<  D3:  Couette DIN Couette Bob
                 always positive                      |                        always negative
        -                                             |                         -
        :         [-]   z-axis distance positive down in :direction of arrow below          :[+]
        *                  <           <           < |     <           <           <         *
        :                                             |                                       :
        0-<  Bob Length                               |                            Cup Length>: 
        :                                             |                                       :
        *                  >           >           > |     >           >           >         *
        -                                             |                         -
        :         [-]                                 |                                       :[+] 
        |                  |------------------------<  D4:  Vane Bob
        |                  |                        |
        |----------<  D2:  Couette Recessed End Bob |----------<  D3:  Couette DIN Couette Bob
                 always positive                      |                        always negative
        |
        |---<  -0.012    
        */

        #region Bob Type

        public enum AresG3BobType
        {
            DIN = 0,
            Recessed = 1,
            Vane = 2,
            PressureCellDin = 3,
            PressureCellVane = 4
        }

        protected override CommonBobType BobType
        {
            get
            {
                // Both pressure-cell types, and any value outside the enum, are reported as DIN.
                switch (LocalBobType)
                {
                    case AresG3BobType.Recessed:
                        return CommonBobType.RecessedEnd;
                    case AresG3BobType.Vane:
                        return CommonBobType.Vane;
                    default:
                        return CommonBobType.DIN;
                }
            }
        }

        /// <summary>
        /// Gets the display name of the bob type.
        /// </summary>
        /// <returns>The string for the bob type.</returns>
        protected override string BobTypeName
        {
            get
            {
                string type = string.Empty;
                // When no variables handler is available, an empty name is returned.
                IVariablesHandler variablesHandler = (MainApp.App as IVariablesApp).VariablesHandler;
                if (variablesHandler != null)
                {
                    IVariableDisplay display = variablesHandler.GetVariable(bobTypeDimension.VariableId);
                    CheckParameter.ForNull(display);
                    type = display.Format((double)LocalBobType, variablesHandler.VariablePreferences, null, false, 0, false);
                }
                return type;
            }
        }
        #endregion

        #region GeometryParameterDefinition

        public static GeometryParameterDefinition CupLengthDimension = new GeometryParameterDefinition(
          RheologyScalarIds.GeometryCupLength,
          .001, /* Minimum (m) (1mm) */
          .1, /* Maximum (m) (10cm) */
          .025 /* Default (m) (25mm) */);

        public static GeometryParameterDefinition bobTypeDimension =
            new GeometryParameterDefinition(
                TartScalarIds.AresG2ConcentricCylinderBobType,
                TartVariableConstants.AresG2ConcentricCylinderBobType,
                (double)AresG3BobType.DIN, /* Minimum (enum) */
                (double)AresG3BobType.PressureCellVane, /* Maximum (enum) */
                (double)AresG3BobType.DIN); /* Default (enum) */

        #endregion
        #region Materials Stuff
        /// <summary>
        /// For now, we will hard code three materials.
        /// NOTE: The numbers on the enumeration are important. They
        /// correspond to the constant in the tif file. i.e. 0 is stainless 
        /// stell, etc.
        /// </summary>
        public enum ConcentricCylindersMaterial
        {
            /// <summary>
            /// These values are stored as the material number and must keep matching the constants
            /// used elsewhere.
            /// </summary>
            StainlessSteel = 0,
            Titanium = 1,
            Other = 2
        }
        #endregion

        #region Private Vars

        /// <summary>
        /// Limited to 0 to 1, so Other (2) falls outside the allowed range.
        /// </summary>
        private static readonly GeometryParameterDefinition materialUpperDefinition = 
            new GeometryParameterDefinition(
                TartScalarIds.AresG2CylinderMaterialUpper,
                0.0,
                1.0,
                0.0,
                LimitsRecord.LimitsFlags.None);

        private static readonly GeometryParameterDefinition[] dimensions =
        {
            CupDiameterDimension,
            CupLengthDimension,
            BobDiameterDimension, 
            BobLengthDimension,
            GapDimension,
            bobTypeDimension
        };

        #endregion Private Vars

        #region Private Static Constants

        /// <summary>
        /// Indices into the firmware constants array shared by FromArray and ToArray; changing them
        /// changes the exchange layout.
        /// </summary>
        private const int cupDiameterID = 0;
        private const int bobDiameterID = 1;
        private const int bobLengthID = 2;
        private const int stressConstID = 3;

        /// <summary>
        /// Converts a normal force into a pressure by dividing by the area of a circle of radius
        /// 3.463 and scaling by 10^6.
        /// </summary>
        private static double PressureScalingFactor {get;} = Math.Pow(10, 6) / (Math.PI * Math.Pow(3.463, 2));

        private const double DefaultCupDiameter = 30.0/1000.0; // 3cm = 30 millimeters
        private const double DefaultBobDiameter = 27.66 / 1000.0;  // 27.66mm = 2.766cm
        private const double DefaultBobLength = 41.5/1000.0;
        private const double DefaultGap = 3.6 / 1000.0; // 3.6mm = .36cm = .0036m
        private const double DefaultNonDINBackoffDistance = .1; // 10cm

        private const double DefaultDINCupDiameter = 30.0 / 1000.0; // 3cm = 30 millimeters
        private const double DefaultDINBobDiameter = 28.0 / 1000.0;  // 28.0mm = 2.8cm
        private const double DefaultDINBobLength = 42.0 / 1000.0;
        private const double DefaultDINBackoffDistance = .1; // 10cm

        private const double DefaultPressureCellCupDiameter = 27.0 / 1000.0;
        private const double DefaultPressureCellBobDiameter = 25.0 / 1000.0;
        private const double DefaultPressureCellBobLength = 37.5 / 1000.0;
        private const double DefaultPressureCellGap = 4.0 / 1000.0;
        private const double DefaultPressureCellBackoffDistance = 4.0 / 1000.0;
        /// <summary>
        /// The acceptable range shown alongside the pressure-cell sample volume in the display
        /// text.
        /// </summary>
        private const double DefaultSampleVolumeRange = 0.0000005d;

        #endregion Private Static Constants

        #region ITartGeometry Interface

        public override bool FluidInertiaCorrectionRequired
        {
            get
            {
                lock (key)
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// This reads and writes the cup length dimension.
        /// </summary>
        public double CupLength
        {
            get
            {
                lock (key)
                {
                    return GetDimension(CupLengthDimension.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(CupLengthDimension.ScalarId, value);
                }
            }
        }

        public override int Material
        {
            get
            {
                lock (key)
                {
                    return (int)GetMiscellaneous(MaterialDefinition.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(MaterialDefinition.ScalarId, (double)value);
                    UpdateMaterialName();
                }
            }
        }

        public override CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryParameterDefinition MaterialDefinition { get { return materialUpperDefinition; } }

        /// <summary>
        /// Gets the bob type dimension.
        /// </summary>
        public override GeometryParameterDefinition BobTypeDimension { get { return bobTypeDimension; } }

        /// <summary>
        /// Whether or not to display the Read Gap dialog at the start of a test.
        /// true if should.  false otherwise.
        /// </summary>
        public bool DoDisplayReadGapAtStartOfTest {get{lock (key){return false;}}}

        /// <summary>
        /// The XMLX file name for Experiment view.
        /// </summary>
        /// <value>The name of the XAM l file.</value>
        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    if (IsPressureCell)
                        return "AresG2Geometry-Couette-PressureCell";
                    else
                        return "AresG2Geometry-Couette";
                }
            }
        }

        /// <summary>
        /// The XMLX file name for Geometry Browser
        /// </summary>
        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    if (IsPressureCell)
                        return "AresG2Geometry-Couette-PressureCell";
                    else
                        return "AresG2Geometry-Couette";
                }
            }
        }
        #endregion ITartGeometry

        public void SetInstrument (InstrumentType instrType)
        {
            this.InstrumentType = instrType;
        }

        public bool IsPressureCell 
        {
            get
            {
                return LocalBobType == AresG3BobType.PressureCellDin || LocalBobType == AresG3BobType.PressureCellVane;
            }
        }

        /// <summary>
        /// Multiplies by PressureScalingFactor only; the caller's force unit decides the unit of
        /// the result.
        /// </summary>
        public static double ConvertNormalForceToPressure(double normalForce)
        {
            return normalForce * PressureScalingFactor;
        }

        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            // The couette geometry currently doesn't have editable values on the geometry
            // view under Experiment setup in user mode
            return false;
        }

        #region Private Properties

        /// <summary>
        /// Gets the LocalBobType property. 
        /// </summary>
        public AresG3BobType LocalBobType
        {
            get
            {
                lock (key)
                {
                    // The bob type is stored as a double dimension and truncated to int, so it
                    // must hold a whole enum value.
                    return (AresG3BobType)(int)GetDimension(bobTypeDimension.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(bobTypeDimension.ScalarId, (double)value);
                    // Every assignment, including the same value, resets dimensions and gap to the
                    // defaults for the bob type.
                    OnBobTypeChanged();
                }
            }
        }

        protected bool IsVane
        {
            get
            {
                return LocalBobType == AresG3BobType.Vane;
            }
        }
        #endregion Private Properties

        #region ITartInstrument Interface
        /// <summary>
        /// Conversion methods for firmware constants.
        /// </summary>
        /// <param name="fg">The fg.</param>
        public void FromArray(float[] fg)
        {
            lock (key)
            {
                // From mm to meter
                this.CupDiameter = fg[cupDiameterID] * 0.001;
                // From mm to meter
                this.BobDiameter = fg[bobDiameterID] * 0.001;
                // From mm to meter
                this.BobLength = fg[bobLengthID] * 0.001;
                this.StressConstantFactor = (double)fg[stressConstID];    // No Unit conversion is necessary
            }
        }

        /// <summary>
        /// Inverse of FromArray. Values go from m to mm and are narrowed to float, so precision
        /// beyond float is lost on a round trip.
        /// </summary>
        public void ToArray(float[] fg)
        {
            lock (key)
            {
                // From meter to mm
                fg[cupDiameterID] = (float)(this.CupDiameter * 1000);
                // From meter to mm
                fg[bobDiameterID] = (float)(this.BobDiameter * 1000);
                // From meter to mm
                fg[bobLengthID] = (float)(this.BobLength * 1000);
                fg[stressConstID] = (float)this.StressConstantFactor;    // No Unit conversion is necessary
            }
        }
                
        // Only should have READ_AFTER_STABLE or SET_GAP_ON_RUN
        public GapStartModeDef GapStartMode { get; set; }

        /// <summary>
        /// Updates the geometry from the instrument.
        /// </summary>
        /// <param name="instr">The instr.</param>
        /// <returns>Always true.</returns>
        public bool UpdateFromInstrument(ITartInstrument instr)
        {
            // Nothing is read from the instrument; the method reports success unconditionally.
            return true;
        }
        #endregion

        public AresG3Couette() : this(AresG3BobType.DIN)
        {
        }

        public AresG3Couette(AresG3BobType bobType)
        {
            this.InstrumentType = InstrumentType.AresG3;
            AddLimits(dimensions);
            this.Type = GeometryType.ConcentricCylinder;
            SetDefaults();
            // Set after SetDefaults so that OnBobTypeChanged replaces the DIN defaults with the
            // sizes and gap for the requested bob type.
            LocalBobType = bobType;
        }

        /// <summary>
        /// Maps the generic geometry type to a bob type. ConcentricCylinder gives Recessed,
        /// CCPressureCell gives PressureCellDin, and every other type falls back to DIN.
        /// </summary>
        public static IGeometry Create(GeometryType type)
        {
            AresG3BobType bobType = AresG3BobType.DIN;
            if (type == GeometryType.ConcentricCylinder)
                bobType = AresG3BobType.Recessed;
            else if (type == GeometryType.CCPressureCell)
                bobType = AresG3BobType.PressureCellDin;
            return new AresG3Couette(bobType);
        }

        protected override ScalarBucket CalculateFactors(ScalarBucket dims)
        {
            double cupRadius = dims[CupDiameterDimension.ScalarId].GetDouble() / 2.0;
            double bobRadius = dims[BobDiameterDimension.ScalarId].GetDouble() / 2.0;
            double bobLength = dims[BobLengthDimension.ScalarId].GetDouble();

            // I'll create the scalars I need for the factors.
            ScalarBucket factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);

            // These are instrument rotation factors for
            // fluid inertia correction or analysis.
            // These are specific to the couette
            if (IsPressureCell)
                CalculatePressureCellFactors(bobRadius, cupRadius, bobLength, factors);
            else
                CalculateConcentricCylinderFactors(bobRadius, cupRadius, bobLength, factors);

            // Normal force factor does not apply to this geometry.
            factors[RheologyScalarIds.NormalForceFactor].SetValue(Double.NaN);

            // Calculate the dielectric constant.
            double bobSurfaceArea = 2.0 * Math.PI * bobRadius * bobLength;
            // Radial spacing between cup and bob. It is used for the dielectric constant and is
            // stored as the Gap factor below.
            double spacing = cupRadius - bobRadius;
            factors[RheologyScalarIds.DielectricConstant].SetValue(GeometryAresG3Helper.CalculateDielectricConstant(bobSurfaceArea, spacing));

            // Add the gap that was calculated using the normal values
            factors[RheologyScalarIds.Gap].SetValue(cupRadius - bobRadius);

            // Return the bucket, i.e. these values can be retrieved later
            return factors;
        }

        private void CalculatePressureCellFactors(double bobRadius, double cupRadius, double bobLength, ScalarBucket factors)
        {
            // The validity status is recorded before the factors are computed. A zero radius or
            // length, or a bob not smaller than the cup, still goes through the formulas below and
            // can yield NaN or infinity.
            base.InvalidGeometryReason = GetBobAndCupValidityStatus(bobRadius, cupRadius, bobLength);

            // cup radius² - bob radius². It is zero or negative whenever
            // GetBobAndCupValidityStatus reports InvalidGeometryBobBiggerThanCup.
            double difRadius = (cupRadius * cupRadius) - (bobRadius * bobRadius);
            double denom = 4 * (Math.PI * bobLength * cupRadius * cupRadius * bobRadius * bobRadius);

            double topEquation = -1 * (bobRadius * bobRadius) * ((3.0 * (cupRadius * cupRadius) - (bobRadius * bobRadius)) / (4.0 * (cupRadius * cupRadius)) + (cupRadius * cupRadius) * Math.Log(bobRadius / cupRadius) / difRadius) / 2.0;

            // The fluid density factor equals topEquation * denom / difRadius.
            factors[RheologyScalarIds.FluidDensityFactor].SetValue(topEquation / (difRadius / denom));

            // Compliance, inertia and stress constant factor are fixed per pressure-cell bob type
            // and overwrite any values already on the geometry each time the factors are
            // calculated.
            if (LocalBobType == AresG3BobType.PressureCellDin)
            {
                this.Compliance = 0.001928;
                this.Inertia = 0.0000050468;
                this.StressConstantFactor = 1.048;
            }
            else if (LocalBobType == AresG3BobType.PressureCellVane)
            {
                this.Compliance = 0.00641;
                this.Inertia = 0.000003061;
                this.StressConstantFactor = 1.0;
            }

            // These constants are applied to both pressure-cell bob types.
            this.LowerCompliance = 0.0008736;
            this.StressConstant = 24080.4;
            this.StrainConstant = 13.0192;
        }

        int GetBobAndCupValidityStatus(double bobRadius, double cupRadius, double bobLength)
        {
            // The checks run in order, so only the first problem found is reported. The bob radius
            // is checked first, then the bob length, then the cup radius, then the bob-against-cup
            // size.
            if (RheologyGeometry.ValueZero(bobRadius))
                return InvalidGeometryBobDiameterIsZero;
            else if (RheologyGeometry.ValueZero(bobLength))
                return InvalidGeometryBobLengthIsZero;
            else if (RheologyGeometry.ValueZero(cupRadius))
                return InvalidGeometryCupDiameterIsZero;
            else if (RheologyGeometry.ValuesEqual(cupRadius, bobRadius) || bobRadius > cupRadius)
                return InvalidGeometryBobBiggerThanCup;
            else
                return 0;
        }

        private void SetDefaults()
        {
            using (Transaction t = Transaction.On(DimensionsBucket))
            {
                this.Name = Resources.CouetteType;
                this.Notes = string.Empty;
                using (ScalarBucket defaultDimensions = CreateDefaultDimensions(dimensions))
                {
                    SetDimensions(defaultDimensions);
                }
                // Setting LocalBobType runs OnBobTypeChanged, which already applies dimension and
                // gap defaults and the geometry type. The explicit calls that follow repeat that
                // work inside the same transaction.
                LocalBobType = AresG3BobType.DIN;
                SetDefaultDimensions();
                SetDefaultGap();
                this.Material = (int)ConcentricCylindersMaterial.StainlessSteel;

                GeometryAresG3Helper.SetTartDefaults(this);
            }

            SetShowDefaults();
        }

        private void SetDefaultDimensions()
        {
            // Can't make a geometry unless the dudes are different dimensions
            IgnoreValidateDimension = true;
            try
            {
                if (LocalBobType == AresG3BobType.DIN)
                {
                    BobDiameter = DefaultDINBobDiameter;
                    CupDiameter = DefaultCupDiameter;
                    BobLength = DefaultDINBobLength;
                    BackoffDistance = DefaultDINBackoffDistance;
                }
                else if (IsPressureCell)
                {
                    BobDiameter = DefaultPressureCellBobDiameter;
                    CupDiameter = DefaultPressureCellCupDiameter;
                    BobLength = DefaultPressureCellBobLength;
                    BackoffDistance = DefaultPressureCellBackoffDistance;
                }
                else
                {
                    BobDiameter = DefaultBobDiameter;
                    CupDiameter = DefaultCupDiameter;
                    BobLength = DefaultBobLength;
                    BackoffDistance = DefaultNonDINBackoffDistance;
                }
            }
            finally
            {
                // Restored in finally so that an exception while assigning cannot leave validation
                // switched off.
                IgnoreValidateDimension = false;
            }
            using (ScalarBucket dimensions = GetDimensions())
            {
                string reason;
                // The reason text is discarded; this call only re-evaluates the defaults just set.
                ValidateDimensions(dimensions, out reason);
            }
        }

        private void SetDefaultGap()
        {
            if (LocalBobType == AresG3BobType.DIN)
            {
                // Gap for the DIN bob is the bob radius less radius * tan(30°). For the 28 mm
                // default bob, radius 14 mm gives 14 - 14 * 0.5774, about 5.92 mm.
                double din60Gap = BobRadius - Math.Tan(Math.PI / 180 * 30) * BobRadius;
                this.Gap = din60Gap;
            }
            else if (LocalBobType == AresG3BobType.PressureCellDin)
            {
                this.Gap = DefaultPressureCellGap;
            }
            else
            {
                this.Gap = DefaultGap;
            }
        }

        private void SetShowDefaults()
        {
            this.ShowGap = true;
            this.ShowCompliance = true;
        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        protected override void OnBobTypeChanged()
        {
            // While a clone is being filled in, the copied dimensions must not be overwritten by
            // bob-type defaults, so the reset is skipped.
            if (!Cloning)
            {
                base.OnBobTypeChanged();
                SetDefaultDimensions();
                SetDefaultGap();
                // DIN maps to DoubleConcentricCylinder, both pressure-cell bobs map to
                // CCPressureCell, and Recessed and Vane map to ConcentricCylinder.
                this.Type = GetGeometryFromLocalBobType();
            }
        }

        private GeometryType GetGeometryFromLocalBobType()
        {
            if (IsPressureCell)
            {
                return GeometryType.CCPressureCell;
            }
            else if (LocalBobType == AresG3BobType.DIN)
            {
                return GeometryType.DoubleConcentricCylinder;
            }
            return GeometryType.ConcentricCylinder;
        }

        #region IGeometry Interface
        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Resources.CouetteType;
                }
            }
        }

        protected override IGeometryPage GetConstantsPage()
        {
            return new AresG3ConstantsPage();
        }

        protected override IGeometryPage GetDimensionsPage()
        {
            if (IsPressureCell) {
                return new AresG3HSDPCDimensionsPage();
            } else
            return new AresG3ConcentricCylindersDimensionsPage();
        }
		#endregion

		#region Shared Operations (for Spectrums App)

        /// <summary>
        /// Gets an indicator if this is a DIN bob
        /// </summary>
        /// <param name="dims">The dims.</param>
        /// <returns>true if it is, false otherwise.</returns>
        protected override bool IsDINBob(ScalarBucket dims)
        {
            return dims[bobTypeDimension.ScalarId].GetInt() == (int)AresG3BobType.DIN;
        }

        /// <summary>
        /// Gets an indicator if this is a recessed end bob
        /// </summary>
        /// <param name="dims">The dims.</param>
        /// <returns>true if it is, false otherwise.</returns>
        protected override bool IsRecessedEndBob(ScalarBucket dims)
        {
            return dims[bobTypeDimension.ScalarId].GetInt() == (int)AresG3BobType.Recessed;
        }

        /// <summary>
        /// Gets an indicator if this is a vane bob
        /// </summary>
        /// <param name="dims">The dims.</param>
        /// <returns>true if it is, false otherwise.</returns>
        protected override bool IsVaneBob(ScalarBucket dims)
        {
            return dims[bobTypeDimension.ScalarId].GetInt() == (int)AresG3BobType.Vane;
        }

        protected override double CalculateSampleVolume()
        {
            if (IsPressureCell) {
                return CalculatePressureCellSampleVolume();
            } else {
                return base.CalculateSampleVolume();
            }
        }

        /// <summary>
        /// The pressure cell uses a fixed sample volume of 1.3e-5 regardless of its dimensions.
        /// </summary>
        private double CalculatePressureCellSampleVolume() {
            const double sampleVolume = 1.3e-5;
            return sampleVolume;
        }

        protected override void OnDimensionChanged(Guid scalarId)
        {
            base.OnDimensionChanged(scalarId);
            // re-evaluate gap
            if (scalarId == BobDiameterDimension.ScalarId)
            {
                // Only the DIN bob derives its gap from the bob diameter, so only it needs a new
                // gap when that diameter changes.
                if (LocalBobType == AresG3BobType.DIN)
                {
                    SetDefaultGap();
                }
            }
        }

        #endregion
		
        #region ITartGeometry Methods

        /// <summary>
		/// Indication that the parameter with the given ID is actually calculated by the geometry and should not be available
		/// for user input.
		/// </summary>
        /// <param name="scalarId">The scalar id.</param>
		/// <returns>true if the geometry calcuates the parameter itself, false otherwise.</returns>
		public override bool IsCalculated(Guid scalarId)
		{
			// The dielectric constant is computed in CalculateFactors, so it is also marked
			// calculated and kept out of user input.
			return base.IsCalculated(scalarId) || scalarId == RheologyScalarIds.DielectricConstant;
		}

        /// <summary>
        /// Gets the sample volume range if pressure cell
        /// or just sample volume otherwise
        /// </summary>
        /// <returns>The sample volume range or sample volume.</returns>
        public override string SampleVolumeDisplayText {
            get {
                IVariableDisplay variableDisplay = RheologyGeometry.VariablesHandler.GetVariable(RheologyVariableConstants.SampleVolume);
                string template = GetSampleVolumeDisplayTemplate(IsPressureCell);
                IEnumerable<string> parameters = GetSampleVolumeDisplayParameters(IsPressureCell, variableDisplay, RheologyGeometry.VariablePreferences);                
                return string.Format(CultureInfo.CurrentCulture, template, parameters.ToArray());
            }
        }

        private string GetSampleVolumeDisplayTemplate(bool isPressureCell) {
            return isPressureCell ? Resources.AcceptableSampleVolumeRange : Resources.MinimumSampleVolume;
        }

        /// <summary>
        /// Order matters because it fills the positional placeholders of the resource template. For
        /// a pressure cell the list is volume, range, units; otherwise it is volume, units.
        /// </summary>
        private IEnumerable<string> GetSampleVolumeDisplayParameters(bool isPressureCell, IVariableDisplay variableDisplay, IVariablePreferences variablePreferences) {
            List<string> parameters = new List<string>();

            // First parameter is always sample volume
            string min = variableDisplay.Format(this.SampleVolume, variablePreferences);
            parameters.Add(min);
            // Second parameter for pressure cell is sample volume range, otherwise nothing extra
            if (isPressureCell) {
                parameters.Add(variableDisplay.Format(DefaultSampleVolumeRange, variablePreferences));
            }
            // Last parameter is always the display units for the sample volume variable
            string units = variableDisplay.GetCurrentUnits(variablePreferences);
            parameters.Add(units);

            return parameters;
        }

        private string GetDefaultNameStringByBobType(bool isPressureCell) {
            return isPressureCell ? Resources.DPCCouetteNameFull : Resources.CouetteNameFull;
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            lock (key)
            {
                // A new instance first gets DIN defaults, which CopyFrom then overwrites.
                AresG3Couette clone = new AresG3Couette();
                clone.CopyFrom(this);
                return clone;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (key)
            {
                CheckParameter.ForNull(o);
                AresG3Couette tocopy = o as AresG3Couette;
                // Copying from any type other than AresG3Couette fails here instead of copying
                // partially.
                CheckParameter.ForAsFailure(tocopy);
                base.CopyFrom(tocopy);
            }
        }

        #endregion  // ICloneable Members

        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                return new ReadOnlyCollection<GeometryParameterDefinition>(dimensions);
            }
        }

        #region INameableItem Members

        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return base.GetDefaultName(GetDefaultNameStringByBobType(IsPressureCell));
            }
        }

        #endregion  // INameableItem Members

        #region IFast methods

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int thisByteCount;
                bool success = helper.PreRead(out thisVersion, out thisByteCount);
                // Content is read and PostRead called only when the header check passes; otherwise
                // false is returned with nothing read.
                if (success)
                {
                    success = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    helper.PostRead();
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

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            bool ok = base.Read(reader, log, o);
            if (ok)
            {
                // In normal purposes already has written out the gap and reads it back in, but
                // just in case
                if (DoubleRange.IsValueZero(this.Gap))
                {
                    this.Gap = (this.CupDiameter - this.BobDiameter) / 2;
                }
                this.UpdateCachedNames();
            }
            return ok;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }
        private Int16 ObjectTypeId
        {
            get
            {
                // Identifies this type in the binary stream; it must stay unique and unchanged for
                // stored files to load.
                return 11027;
            }
        }
        private byte Version
        {
            get
            {
                // First version
                return 1;
            }
        }

        #endregion FastSerialization

        #region Transfer File Writing
        public override List<Guid> ScalarsMustNotPrint
        {
            get
            {
                List<Guid> list = base.ScalarsMustNotPrint;
                list.AddRange(new AresG3GeometryPrintHelper().GetScalarsMustNotPrint(this, this.Type));
                return list;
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

        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // The bob type comes first and the upper material last, around the base
                // dimensions, which fixes their order in the transfer output.
                List<GeometryDimensionInformation> dimensions = new List<GeometryDimensionInformation> {
                    GeometryDimensionInformation.CreateString(TartScalarIds.AresG2ConcentricCylinderBobType, Common.DataExportSchema.Geometry.ConcentricCylindersBobType),
                };
                dimensions.AddRange(base.DimensionScalars);
                dimensions.AddRange(new List<GeometryDimensionInformation> {
                    GeometryDimensionInformation.CreateString(TartScalarIds.AresG2CylinderMaterialUpper, Common.DataExportSchema.Geometry.CylinderMaterialUpper)
                });
                return dimensions;
            }
        }

        #endregion
    }

}
