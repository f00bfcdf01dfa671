using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// Double concentric cylinder geometry with a linear stress factor and linear compliance;
    /// dimensions are stored in metres.
    /// </summary>
    public class ArOspDoubleConcentricCylinders : ArDoubleConcentricCylinders, IHasLinearCompliance
    {
        /// <summary>
        /// Defaults are given in millimetres and divided by 1000; for example 32.58 mm becomes
        /// 0.03258 m.
        /// </summary>
        private const double DefaultOutsideCupDiameter = 32.58 / 1000;
        private const double DefaultOutsideBobDiameter = 30.73 / 1000;
        private const double DefaultInsideBobDiameter = 29.40 / 1000;
        private const double DefaultInsideCupDiameter = 27.73 / 1000;
        private const double DefaultInnerCylinderHeight = 44.0 / 1000;
        private const double DefaultGap = 8.0 / 1000;
        private const double DefaultLinearStressFactor = 1.04;

        /// <summary>
        /// Factor range 0.1 to 10 with 1.0 as the parameter default; SetDefaults stores 1.04 for
        /// this geometry.
        /// </summary>
        public static readonly GeometryParameterDefinition
            LinearStressConstantFactorDefinition = new GeometryParameterDefinition(
                                   RheologyScalarIds.GeometryLinearStressConstantFactor, 0.1, 10.0, 1.0);

        /// <summary>
        /// Stored as a number from 0 to 1; any non-zero value reads back as enabled.
        /// </summary>
        public static readonly GeometryParameterDefinition
            EnableLinearStressConstantFactorDefinition = new GeometryParameterDefinition(
                                   RheologyScalarIds.EnableLinearStressConstantFactor, 0, 1.0, 0);

        /// <summary>
        /// Compliance may be any value from zero upward.
        /// </summary>
        public static readonly GeometryParameterDefinition
            LinearComplianceDefinition = new GeometryParameterDefinition(
                                   ARScalarIds.GeometryLinearCompliance, 0, double.MaxValue, 0);

        /// <summary>
        /// Gets or sets the Linear Stress Constant Factor.
        /// </summary>
        /// <value>
        /// The linear stress factor.
        /// </value>
        public double LinearStressConstantFactor
        {
            get
            {
                // All geometry values are read and written under the shared key so copies and
                // factor recalculation see consistent values.
                lock (key)
                {
                    return GetMiscellaneous(LinearStressConstantFactorDefinition.ScalarId);
                }
            }

            protected set
            {
                lock (key)
                {
                    SetMiscellaneous(LinearStressConstantFactorDefinition.ScalarId, value);
                }
            }
        }

        public bool ShowLinearStressConstantFactor
        {
            get
            {
                lock (key)
                {
                    return
                         !ValueZero(GetMiscellaneous(RheologyScalarIds.ShowLinearStressConstantFactor));
                }
            }

            protected set
            {
                lock (key)
                {
                    SetMiscellaneous(RheologyScalarIds.ShowLinearStressConstantFactor, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the Linear Stress Constant Factor is being used.
        /// </summary>
        /// <value>
        /// <c>true</c> if enable linear stress factor; otherwise, <c>false</c>.
        /// </value>
        public bool EnableLinearStressConstantFactor
        {
            get
            {
                lock (key)
                {
                    return
                        !ValueZero(GetMiscellaneous(EnableLinearStressConstantFactorDefinition.ScalarId));
                }
            }

            protected set
            {
                lock (key)
                {
                    SetMiscellaneous(EnableLinearStressConstantFactorDefinition.ScalarId, value);
                }
            }
        }

        /// <summary>
        /// Gets the Linear Compliance.
        /// </summary>
        /// <value>
        /// The linear compliance.
        /// </value>
        public double LinearCompliance
        {
            get
            {
                lock (key)
                {
                    return GetMiscellaneous(LinearComplianceDefinition.ScalarId);
                }
            }

            set {
                lock (key)
                {
                    SetMiscellaneous(LinearComplianceDefinition.ScalarId, value);
                }
            }
        }

        public bool ShowLinearCompliance
        {
            get
            {
                lock (key)
                {
                    return !ValueZero(GetMiscellaneous(ARScalarIds.ShowGeometryLinearCompliance));
                }
            }

            set
            {
                lock (key)
                {
                    SetMiscellaneous(ARScalarIds.ShowGeometryLinearCompliance, value);
                }
            }
        }

        /// <summary>
        /// Linear compliance can be calibrated on this geometry, but gap temperature compensation
        /// cannot.
        /// </summary>
        public override bool AllowCalibrateLinearCompliance
        {
            get
            {
                return true;
            }
        }

        public override bool AllowCalibrateGapTemperatureCompensation
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the geometry environmental system definition.
        /// </summary>
        /// <value>
        /// The geometry environmental system definition.
        /// </value>
        public override GeometryParameterDefinition
            GeometryEnvironmentalSystemDefinition
        {
            get
            {
                return GeometryArHelper.OspDWCCEnvironmentalSystemDefinition;
            }
        }

        /// <summary>
        /// Gets or sets the type of the instrument geometry.
        /// </summary>
        /// <remarks>
        /// This should not be used except that MinVisc requires it
        /// </remarks>
        /// <value>
        /// The geometry.
        /// </value>
        public override int InstrumentEnvironmentalSystem
        {
            get
            {
                // Maps between the geometry's own environmental system value and the instrument's
                // enumeration in both directions.
                lock (key)
                {
                    return
                        (int)GeometryArHelper.ConvertOspDWCCGeometryToInstrumentEnvironmentalSystem(GeometryEnvironmentalSystem);
                }
            }

            set
            {
                lock (key)
                {
                    GeometryEnvironmentalSystem =
                        GeometryArHelper.ConvertInstrumentToOspDWCCGeometryEnvironmentalSystem(value);
                }
            }
        }

        /// <summary>
        /// Gets the string that represents the type.
        /// </summary>
        /// <value>
        /// The type string.
        /// </value>
        public override String TypeString
        {
            get
            {
                lock (key)
                {
                    return Properties.Resources.OspDoubleConcentricCylindersType;
                }
            }
        }

        /// <summary>
        /// Gets a string that contains the file path and name for the experiment, without the .xaml extension.
        /// </summary>
        /// <value>
        /// A string that contains the file path and name for the experiment.
        /// </value>
        [System.ComponentModel.Localizable(false)]
        public override String XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "ARGeometry-OspDoubleConcentricCylinders";
                }
            }
        }

        /// <summary>
        /// DOL-6236 The XAML Geometry needs its own display. The base class, ArDoubleConcentricCylinders,
        /// uses a display that contains a superset of the geometry data, but doesn't work
        /// well driven from the Experiment screen because it is missing controls to create new bobs.
        ///
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    // Uses the same XAML file as the experiment view because the base class
                    // display lacks controls to create new bobs.
                    return "ARGeometry-OspDoubleConcentricCylinders";
                }
            }
        }

        /// <summary>
        /// Gets the gap scalar identifier.
        /// </summary>
        /// <value>
        /// The gap scalar identifier.
        /// </value>
        public override Guid GapDimensionId
        {
            get
            {
                // The gap is identified by the DoubleConcentricCylinders gap dimension.
                return DoubleConcentricCylinders.GapDimension.ScalarId;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArOspDoubleConcentricCylinders"/> class.
        /// </summary>
        public ArOspDoubleConcentricCylinders()
        {
            Type = GeometryType.ArOspDwcc;
            // Type is set first so defaults and scalars are added for the right geometry type.
            SetDefaults();
        }

        /// <summary>
        /// Creates the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>An OSP Double Concentric Cylinder Geometry</returns>
        public static IGeometry Create(GeometryType type)
        {
            return new ArOspDoubleConcentricCylinders();
        }

        /// <summary>
        /// Gets the default name.
        /// </summary>
        /// <param name="variablesHandler">The variables handler.</param>
        /// <param name="preferences">The preferences.</param>
        /// <returns>Name of the geometry</returns>
        public override String GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return String.Format(System.Globalization.CultureInfo.CurrentCulture,
                    Properties.Resources.OspDoubleConcentricCylindersNameFull, MaterialName, SerialNumberText);
            }
        }
        
        /// <summary>
        /// Sets the defaults.
        /// </summary>
        private void SetDefaults()
        {
            //UI status
            BackoffDistance = DefaultConcentricBackoffDistance;

            // Default dimensions are set first, then overwritten with this geometry's own sizes
            // below; the temporary bucket is disposed once copied.
            var defs = CreateDefaultDimensions(LocalDimensions);
            this.SetDimensions(defs);
            defs.Dispose();

            OutsideCupDiameter = DefaultOutsideCupDiameter;
            OutsideBobDiameter = DefaultOutsideBobDiameter;
            InsideBobDiameter = DefaultInsideBobDiameter;
            InsideCupDiameter = DefaultInsideCupDiameter;
            InnerCylinderHeight = DefaultInnerCylinderHeight;
            
            Gap = DefaultGap;

            Material = (int)RheometerGeometryMaterials.Steel;
            // AR scalars are added before the stress factor is set so its storage entry exists.
            GeometryArHelper.AddArGeometryScalars(this);
            // Setting this after the dimensions makes OnMiscellaneousChanged recompute the factors
            // with the final sizes.
            LinearStressConstantFactor = DefaultLinearStressFactor;

            SetShowDefaults();
        }

        protected override void SetShowDefaults()
        {
            base.SetShowDefaults();
            ShowOrthogonalStressConstantFactor = true;
            EnableLinearStressConstantFactor = true;

            ShowLinearConstants = true;
            ShowLinearCompliance = true;
            ShowLinearStressConstantFactor = true;
        }

        /// <summary>
        /// Tells us if this geometry's values are editable
        /// </summary>
        public override bool IsValueEditable(Guid guid)
        {
            // The stress factor and compliance stay editable even where the base class would lock
            // values.
            if (guid == RheologyScalarIds.GeometryLinearStressConstantFactor
                || guid == ARScalarIds.GeometryLinearCompliance)
                return true;

            return base.IsValueEditable(guid);
        }

        protected override void OnMiscellaneousChanged(Guid scalarId)
        {
            base.OnMiscellaneousChanged(scalarId);

            // Only a change to the stress factor triggers recalculation here; other changes rely
            // on the base class.
            if (scalarId == LinearStressConstantFactorDefinition.ScalarId)
            {
                CalculateAndStoreFactors();
            }
        }

        /// <summary>
        /// Clones the class
        /// </summary>
        public override object Clone()
        {
            lock (key)
            {
                var o = new ArOspDoubleConcentricCylinders();
                o.CopyFrom(this);
                return o;
            }
        }

        /// <summary>
        /// Copies valus from another instance of the same class
        /// </summary>
        public override void CopyFrom(object o)
        {
            lock (key)
            {
                CheckParameter.ForNull(o, null);
                var geom = o as ArOspDoubleConcentricCylinders;
                // A source of another geometry class fails this check instead of copying partial
                // data.
                CheckParameter.ForAsFailure(geom, null);
                base.CopyFrom(geom);
                GeometryArHelper.CopyDhrDataFrom(geom, this);
            }
        }

        protected override short ObjectTypeId { get { return (short)ObjectTypeIds.GeometryArOspDoubleConcentricCylinders; } }

        protected override CommonComponents.General.ScalarBucket CalculateFactors(CommonComponents.General.ScalarBucket dimensions)
        {
            var result = base.CalculateFactors(dimensions);

            // Sum of the two bob diameters over four is their mean radius; with defaults
            // (29.40+30.73)/4 = 15.03 mm.
            var bobDiameter = (InsideBobDiameter + OutsideBobDiameter)/4.0;
            // Subtracts the mean of the outer and inner gaps, halved; with defaults
            // ((1.85)+(1.67))/4 = 0.88 mm, giving 14.15 mm.
            var cupDiameter = bobDiameter - (((OutsideCupDiameter - OutsideBobDiameter) + (InsideBobDiameter - InsideCupDiameter)) / 4.0);

            // With defaults 44 - 8 = 36 mm; a gap equal to the height gives zero length and an
            // infinite stress constant.
            var effectiveCylinderLength =
                InnerCylinderHeight - Gap;

            // With defaults 1.04 / (4π·0.036·0.01503) ≈ 153 per cubic metre.
            var linearStressConstant = LinearStressConstantFactor/
                                       (4.0 * Math.PI * effectiveCylinderLength * bobDiameter);


            // With defaults 1/(0.01503·ln(15.03/14.15)) ≈ 1100 per metre; equal radii would divide
            // by zero.
            var linearStrainConstant = 1/(bobDiameter * Math.Log(bobDiameter/cupDiameter));

            ((CommonComponents.General.SuperValue)result[RheologyScalarIds.LinearStressConstant]).SetValue(linearStressConstant);
            ((CommonComponents.General.SuperValue)result[RheologyScalarIds.LinearStrainConstant]).SetValue(linearStrainConstant);

            return result;
        }
        /// <summary>
        /// Calculates the sample volume.
        /// </summary>
        /// <returns>Sample volume for DWCC</returns>
        protected override double CalculateSampleVolume()
        {
            // Volume between the bob's inner and outer walls over BobLength, taken from a fixed
            // 29.5 cubic centimetre inner cylinder volume.
            var innerRadius = InsideBobDiameter / 2.0;
            var outerRadius = OutsideBobDiameter / 2.0;
            var outerCylinderMinusInnerCylinderVolume =
                (outerRadius * outerRadius - innerRadius * innerRadius) * Math.PI * BobLength;
            var innerCylinderVolume = 29.5E-6;
            return innerCylinderVolume - outerCylinderMinusInnerCylinderVolume;
        }
    }
}
