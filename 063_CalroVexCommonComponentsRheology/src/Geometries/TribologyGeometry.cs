/*
 * Defines an abstract rheometer geometry for tribology fixtures. It keeps the fixture type and
 * dimensions in scalar buckets and turns them into stress and friction constants. Every public
 * property reads or writes its bucket entry under the shared lock key: dimensions go through
 * GetDimension and SetDimension, and friction values go through GetFactor and SetFactor.
 * CalculateFactors picks one of four per-fixture formulas from the current Fixture and fills a new
 * factor bucket, leaving NaN where a fixture has no formula or a guard fails. The remaining
 * overrides supply defaults, icons, show flags, validity checks, wizard pages and the export and
 * visibility lists keyed on the fixture type value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using static CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryParameterDefinition;
using static CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitsRecord;
using static CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ScalarBucketIdsInstrument;
using Geometry = CalroVex.Common.DataExportSchema.Geometry;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    /// <summary>
    /// For use with the CalroVex fixtures equivalent to the Tribology fixtures.
    /// </summary>
    public abstract class TribologyGeometry : GeometryWithMaterialFinish
    {
        #region Type Definitions
        //Currently this type is overkill as we don't have any way of specifying the size of
        //each surface plate or if there is an a surface plate to begin with.  I've written the
        //code as such such that modifying the constants via the configuration editor would be fairly
        //easy to do.
        public enum FixtureType { RingOnPlate = 0, SphereOnThreePlates, ThreeSpheresOnPlate, FourSpheres, Ring, CupCone, UpperAndLowerSphere }
        /// <summary>
        /// The range 0 to 6 matches the seven FixtureType values.
        /// </summary>
        public static GeometryParameterDefinition FixtureTypeDef = new GeometryParameterDefinition(RheologyScalarIds.TribologyGeometryType, 0.0, 6.0, 0.0, LimitsFlags.None);
        /// <summary>
        /// The diameter limits run from 1e-3 to 1e-1, with defaults of 0.029 for the inner and
        /// 0.032 for the outer diameter. The ring-on-plate formulas halve these to radii, so the
        /// defaults give 0.0145 and 0.016.
        /// </summary>
        public static GeometryParameterDefinition InnerDiameterTypeDef = new GeometryParameterDefinition(RheologyScalarIds.TribologyInnerDiameter, 1e-3, 1e-1, 0.029, LimitsFlags.None);
        public static GeometryParameterDefinition OuterDiameterTypeDef = new GeometryParameterDefinition(RheologyScalarIds.TribologyOuterDiameter, 1e-3, 1e-1, 0.032, LimitsFlags.None);
        /// <summary>
        /// Only the stored value 1 changes the ring-on-plate math, making N 1.0. A value of 0, or
        /// any other value, leaves N at 0.5.
        /// </summary>
        public static GeometryParameterDefinition RingTypeDef = new GeometryParameterDefinition(RheologyScalarIds.TribologyRingType, 0.0, 1.0, 0.0, LimitsFlags.None);
        /// <summary>
        /// The angle is in radians because it is passed to Math.Sin and Math.Cos. The limits allow
        /// 0 and π/2, but the sphere-on-three-plates formula uses strict comparisons, so both ends
        /// give NaN there.
        /// </summary>
        public static GeometryParameterDefinition CupConeAngleTypeDef = new GeometryParameterDefinition(RheologyScalarIds.TribologyCupConeAngle, 0.0, Math.PI / 2.0, Math.PI / 4.0, LimitsFlags.None);
        /// <summary>
        /// The sphere-on-three-plates formula halves this to a radius; the default 0.0079 gives r =
        /// 0.00395.
        /// </summary>
        public static GeometryParameterDefinition SphereDiameterTypeDef = new GeometryParameterDefinition(RheologyScalarIds.TribologySphereDiameter, 0.0, 1e-1, 0.0079, LimitsFlags.None);
        /// <summary>
        /// Read only by the four-spheres formula, which halves it to a; the default 0.0127 gives a
        /// = 0.00635.
        /// </summary>
        public static GeometryParameterDefinition AltSphereDiameterTypeDef = new GeometryParameterDefinition(RheologyScalarIds.TribologyAltSphereDiameter, 0.0, 1e-1, 0.0127, LimitsFlags.None);
        /// <summary>
        /// Public static and not readonly, so a change here is seen by every instance.
        /// </summary>
        public static double SphereOn3PlatesDefaultDiameter = 0.0127;
        public static double ThreeSpheresOnPlateDefaultDiameter = 0.0079;
        public static GeometryParameterDefinition SurfacePlateCntTypeDef = new GeometryParameterDefinition(RheologyScalarIds.TribologySurfacePlateCnt, 0.0, 10.0, 3.0, LimitsFlags.None);
        /// <summary>
        /// The range is 0 to 10 with a default of 3; ContactPointsCount reads it back through an
        /// int cast.
        /// </summary>
        public static GeometryParameterDefinition ContactPointsTypeDef = new GeometryParameterDefinition(RheologyScalarIds.TribologyContactPoints, 0.0, 10.0, 3.0, LimitsFlags.None);
        /// <summary>
        /// Used unhalved as the radius r in the three-spheres-on-plate formula.
        /// </summary>
        public static GeometryParameterDefinition DistanceFromCenterTypeDef = new GeometryParameterDefinition(RheologyScalarIds.TribologyDistanceFromCenter, 0.0, 1e-1, 0.015, LimitsFlags.None);
        /// <summary>
        /// Read only by the ring-on-plate formula, where it scales kgu linearly.
        /// </summary>
        public static GeometryParameterDefinition LubricantViscosityTypeDef = new GeometryParameterDefinition(RheologyScalarIds.TribologyLubricantViscosity, 0.0, 1e8, 0.01, LimitsFlags.None);
        //Friction Constants
        //Friction Force Constant  [N-s/m]
        public static GeometryParameterDefinition FrictionForceConstantTypeDef = new GeometryParameterDefinition(RheologyScalarIds.FrictionForceConstant, 0.0, 1e-1, 0.015, LimitsFlags.None);
        //Friction Load Constant [m/s]
        public static GeometryParameterDefinition FrictionLoadForceConstantTypeDef = new GeometryParameterDefinition(RheologyScalarIds.FrictionLoadForceConstant, 0.0, 1e-1, 0.015, LimitsFlags.None);
        //Friction SlidingSpeed Constant [m * Pa^-1]
        public static GeometryParameterDefinition FrictionSlidingSpeedConstantTypeDef = new GeometryParameterDefinition(RheologyScalarIds.FrictionSlidingSpeedConstant, 0.0, 1e-1, 0.015, LimitsFlags.None);
        //Friction Coefficient Factor
        public static GeometryParameterDefinition FrictionCoefficientFactorTypeDef = new GeometryParameterDefinition(RheologyScalarIds.FrictionCoefficientFactor, 0.0, 1e-1, 0.015, LimitsFlags.None);
        //Gumbel Factor
        public static GeometryParameterDefinition FrictionGumbelFactorTypeDef = new GeometryParameterDefinition(RheologyScalarIds.FrictionGumbelFactor, 0.0, 1e-1, 0.015, LimitsFlags.None);

        /// <summary>
        /// These ten dimension definitions are shared by all instances. The constructor registers
        /// their limits, SetDefaults builds default values from them and GetDimensionDefinitions
        /// exposes them. The fixture type and friction definitions are not in this array.
        /// </summary>
        private static readonly GeometryParameterDefinition[] Dimensions = new GeometryParameterDefinition[]
        {
            InnerDiameterTypeDef,
            OuterDiameterTypeDef,
            RingTypeDef,
            CupConeAngleTypeDef,
            SphereDiameterTypeDef,
            AltSphereDiameterTypeDef,
            SurfacePlateCntTypeDef,
            ContactPointsTypeDef,
            DistanceFromCenterTypeDef,
            LubricantViscosityTypeDef
        };
        #endregion Type Definitions

        #region Properties

        /// <summary>
        /// Type of the tribology fixture
        /// </summary>
        public FixtureType Fixture
        {
            // The stored value is read as an int and cast to the enum. A value outside 0 to 6
            // yields an unnamed FixtureType, which every switch in this class sends to its
            // fallback branch.
            get
            {
                // Every accessor in this class locks the same key object, so bucket reads and
                // writes made through these members are serialized against each other.
                lock( key )
                {
                    return (FixtureType)MiscellaneousBucket[RheologyScalarIds.TribologyGeometryType].GetInt();
                }
            }
            set
            {
                lock( key )
                {
                    // The enum is stored as its int value, the same number that ValuesToCheck in
                    // AdditionalOptionalParameters compares against.
                    MiscellaneousBucket[RheologyScalarIds.TribologyGeometryType].SetValue( ( int )value);
                }
            }
        }

        /// <summary>
        /// This dimension feeds CalculateFactors, which reads it from the dimension bucket it is
        /// given rather than through this property.
        /// </summary>
        public double InnerDiameter
        {
            get
            {
                lock( key )
                {
                    return GetDimension(RheologyScalarIds.TribologyInnerDiameter );
                }
            }
            set
            {
                lock( key )
                {
                    SetDimension(RheologyScalarIds.TribologyInnerDiameter, value );
                }
            }
        }

        public double OuterDiameter
        {
            get
            {
                lock( key )
                {
                    return GetDimension(RheologyScalarIds.TribologyOuterDiameter );
                }
            }
            set
            {
                lock( key )
                {
                    SetDimension(RheologyScalarIds.TribologyOuterDiameter, value );
                }
            }
        }
        public int RingType
        {
            get
            {
                lock( key )
                {
                    // The cast to int truncates any fractional stored value, so 1.9 reads back as
                    // 1 and then selects N = 1.0 in the ring-on-plate formula.
                    return (int)GetDimension(RheologyScalarIds.TribologyRingType);
                }
            }
            set
            {
                lock( key )
                {
                    // The int widens to double on its way into SetDimension.
                    SetDimension(RheologyScalarIds.TribologyRingType, value );
                }
            }
        }
        public double CupConeAngle
        {
            get
            {
                lock( key )
                {
                    return GetDimension(RheologyScalarIds.TribologyCupConeAngle );
                }
            }
            set
            {
                lock( key )
                {
                    SetDimension(RheologyScalarIds.TribologyCupConeAngle, value );
                }
            }
        }
        public double SphereDiameter
        {
            get
            {
                lock( key )
                {
                    return GetDimension(RheologyScalarIds.TribologySphereDiameter );
                }
            }
            set
            {
                lock( key )
                {
                    SetDimension(RheologyScalarIds.TribologySphereDiameter, value );
                }
            }
        }
        public double AltSphereDiameter
        {
            get
            {
                lock( key )
                {
                    return GetDimension(RheologyScalarIds.TribologyAltSphereDiameter );
                }
            }
            set
            {
                lock( key )
                {
                    SetDimension(RheologyScalarIds.TribologyAltSphereDiameter, value );
                }
            }
        }
        public double DistanceFromCenter
        {
            get
            {
                lock( key )
                {
                    return GetDimension(RheologyScalarIds.TribologyDistanceFromCenter );
                }
            }
            set
            {
                lock( key )
                {
                    SetDimension(RheologyScalarIds.TribologyDistanceFromCenter, value );
                }
            }
        }

        public double LubricantViscosity
        {
            get
            {
                lock( key )
                {
                    return GetDimension(RheologyScalarIds.TribologyLubricantViscosity );
                }
            }
            set
            {
                lock( key )
                {
                    SetDimension(RheologyScalarIds.TribologyLubricantViscosity, value );
                }
            }
        }
        public int SurfacePlateCount
        {
            get
            {
                lock( key )
                {
                    // Truncated to int like RingType; the limits allow 0 to 10 with a default of
                    // 3.
                    return (int)GetDimension(RheologyScalarIds.TribologySurfacePlateCnt);
                }
            }
            set
            {
                lock( key )
                {
                    SetDimension(RheologyScalarIds.TribologySurfacePlateCnt, value );
                }
            }
        }
        public int ContactPointsCount
        {
            get
            {
                lock( key )
                {
                    return (int)GetDimension(RheologyScalarIds.TribologyContactPoints);
                }
            }
            set
            {
                lock( key )
                {
                    SetDimension(RheologyScalarIds.TribologyContactPoints, value );
                }
            }
        }


        /// <summary>
        /// The gap for this geometry
        /// </summary>
        public override double Gap
        {
            // No gap applies to these fixtures. The getter returns NaN, and the setter discards
            // its value, in line with GapDimensionId being Guid.Empty and GapCheckType being None.
            get
            {
                lock( key )
                {
                    return double.NaN;
                }
            }
            set { }
        }

        /// <summary>
        /// The friction values are outputs of CalculateFactors and are stored as factors, not
        /// dimensions. IsCalculated lists all five friction ids.
        /// </summary>
        public double FrictionForceConstant
        {
            get
            {
                lock( key )
                {
                    // Uses the definition's ScalarId, which is the same id CalculateFactors writes
                    // to.
                    return GetFactor(FrictionForceConstantTypeDef.ScalarId );
                }
            }
            set
            {
                lock( key )
                {
                    SetFactor(FrictionForceConstantTypeDef.ScalarId, value );
                }
            }
        }
        public double FrictionLoadForceConstant
        {
            get
            {
                lock( key )
                {
                    return GetFactor(FrictionLoadForceConstantTypeDef.ScalarId );
                }
            }
            set
            {
                lock( key )
                {
                    SetFactor(FrictionLoadForceConstantTypeDef.ScalarId, value );
                }
            }
        }
        public double FrictionSlidingSpeedConstant
        {
            get
            {
                lock( key )
                {
                    return GetFactor(FrictionSlidingSpeedConstantTypeDef.ScalarId );
                }
            }
            set
            {
                lock( key )
                {
                    SetFactor(FrictionSlidingSpeedConstantTypeDef.ScalarId, value );
                }
            }
        }
        public double FrictionCoefficientFactor
        {
            get
            {
                lock( key )
                {
                    return GetFactor(FrictionCoefficientFactorTypeDef.ScalarId );
                }
            }
            set
            {
                lock( key )
                {
                    SetFactor(FrictionCoefficientFactorTypeDef.ScalarId, value );
                }
            }
        }
        public double FrictionGumbelFactor
        {
            get
            {
                lock( key )
                {
                    return GetFactor(FrictionGumbelFactorTypeDef.ScalarId );
                }
            }
            set
            {
                lock( key )
                {
                    SetFactor(FrictionGumbelFactorTypeDef.ScalarId, value );
                }
            }
        }
        #endregion Properties

        #region Abstract Properties

        /// <summary>
        /// Static and without a lock because it returns a fixed resource that does not depend on
        /// any instance; TypeImage falls back to it.
        /// </summary>
        public static Icon Icon
        {
            get
            {
                return Resources.RingOnPlates;
            }
        }
        public override Icon TypeImage
        {
            get
            {
                lock( key )
                {
                    // Only four fixtures have their own icon. Ring, CupCone, UpperAndLowerSphere
                    // and any out-of-range value fall through to the static Icon, the
                    // ring-on-plates image.
                    switch (Fixture)
                    {
                        case FixtureType.RingOnPlate:
                            return Resources.RingOnPlates;
                        case FixtureType.SphereOnThreePlates:
                            return Resources.SpherePlates;
                        case FixtureType.FourSpheres:
                            return Resources._4Spheres;
                        case FixtureType.ThreeSpheresOnPlate:
                            return Resources._3SpheresOnPlate;
                    }
                    return Icon;
                }
            }
        }

        #endregion Abstract Properties

        #region Constructor / Initialization
        /// <summary>
        /// Construction runs in order: mark the type, pick ring-on-plate, and register limits for
        /// the ten dimensions. SetDefaults then sets the name, notes, fixture, backoff distance,
        /// dimensions and show flags.
        /// </summary>
        protected TribologyGeometry()
        {
            this.Type = GeometryType.Tribology;
            this.Fixture = FixtureType.RingOnPlate;

            AddLimits(Dimensions);

            //apply defaults
            SetDefaults();
        }

        #endregion Constructor / Initialization

        /// <summary>
        /// Adds the five friction ids to the base's answer: a matching id returns true, and any
        /// other id returns whatever the base reports.
        /// </summary>
        public override bool IsCalculated( Guid scalarId )
        {
            return (
                       base.IsCalculated(scalarId) ||
                       ( scalarId == RheologyScalarIds.FrictionForceConstant ) ||
                       ( scalarId == RheologyScalarIds.FrictionLoadForceConstant ) ||
                       ( scalarId == RheologyScalarIds.FrictionSlidingSpeedConstant ) ||
                       ( scalarId == RheologyScalarIds.FrictionCoefficientFactor ) ||
                       ( scalarId == RheologyScalarIds.FrictionGumbelFactor ) );
        }

        protected override ScalarBucket CalculateFactors( ScalarBucket dimensionBucket )
        {
            // The new bucket starts from GeometryFactors, and each constant below is then
            // overwritten.
            var bucket = new ScalarBucket( GeometryFactors );
            double Kff; //Friction Force Constant  [N-s/m]
            double Kfl; //Friction Load Constant [m/s]
            double Kfslip; //Friction SlidingSpeed Constant [m * Pa^-1]
            double Kco; //Stress Constant [N/m2]
            double Klin; //Linear Stress Constant [m]
            double Kmu; //Friction Coefficient Factor
            double Kgu; //Gumbel Factor
            // Each helper returns its values by position: kf, kl, kv, ks, kn, kmu and kgu land in
            // Kff, Kfl, Kfslip, Kco, Klin, Kmu and Kgu. The helper's ks therefore becomes
            // StressConstant and its kn becomes LinearStressConstant.
            switch( Fixture )
            {
                case FixtureType.RingOnPlate:
                    calculateFactorsRingOnPlate( dimensionBucket, out Kff, out Kfl, out Kfslip, out Kco, out Klin, out Kmu, out Kgu );
                    break;
                case FixtureType.SphereOnThreePlates:
                    calculateFactorsSphereOn3Plate( dimensionBucket, out Kff, out Kfl, out Kfslip, out Kco, out Klin, out Kmu, out Kgu );
                    break;
                case FixtureType.ThreeSpheresOnPlate:
                    calculateFactorsThreeSpheresOnPlate( dimensionBucket, out Kff, out Kfl, out Kfslip, out Kco, out Klin, out Kmu, out Kgu );
                    break;
                case FixtureType.FourSpheres:
                    calculateFactorsFourSpheres( dimensionBucket, out Kff, out Kfl, out Kfslip, out Kco, out Klin, out Kmu, out Kgu );
                    break;
                // Ring, CupCone, UpperAndLowerSphere and out-of-range values have no formula, so
                // all seven constants become NaN.
                default:
                    Kff = Kfl = Kfslip = Kco = Klin = Kmu = Kgu = double.NaN;
                    break;
            }
            // The strain constants are fixed at 1.0 for every fixture, even when the other
            // constants are NaN.
            bucket[RheologyScalarIds.StrainConstant].SetValue( 1.0 );
            bucket[RheologyScalarIds.LinearStrainConstant].SetValue( 1.0 );
            // Kco and Klin are NaN for every fixture except ring-on-plate, whose helper is the
            // only one that can produce finite ks and kn.
            bucket[RheologyScalarIds.StressConstant].SetValue( Kco );
            bucket[RheologyScalarIds.LinearStressConstant].SetValue( Klin );
            bucket[RheologyScalarIds.FrictionForceConstant].SetValue( Kff );
            bucket[RheologyScalarIds.FrictionLoadForceConstant].SetValue( Kfl );
            bucket[RheologyScalarIds.FrictionSlidingSpeedConstant].SetValue( Kfslip );
            bucket[RheologyScalarIds.FrictionGumbelFactor].SetValue( Kgu );
            bucket[RheologyScalarIds.FrictionCoefficientFactor].SetValue( Kmu );
            return bucket;
        }

        /// <summary>
        /// Worked example with the defaults (diameters 0.029 and 0.032, ring type 0, viscosity
        /// 0.01): ri = 0.0145, ro = 0.016 and rit = 0.0305. From these, kf = 0.0305 / 4.6625e-4 ≈
        /// 65.4, kv = 0.01525, kn = 1 / (0.5π × 4.575e-5) ≈ 1.39e4, ks ≈ 9.1e5 and kgu ≈ 7.19e-7.
        /// </summary>
        private void calculateFactorsRingOnPlate( ScalarBucket dimensionBucket, out double kf, out double kl, out double kv, out double ks, out double kn, out double kmu, out double kgu )
        {
            double ri = 0.5 * dimensionBucket[RheologyScalarIds.TribologyInnerDiameter].GetDouble();
            double ro = 0.5 * dimensionBucket[RheologyScalarIds.TribologyOuterDiameter].GetDouble();
            double n = dimensionBucket[RheologyScalarIds.TribologyLubricantViscosity].GetDouble();
            double N = 0.5;
            // A ring type of exactly 1 selects N = 1.0, which halves ks and kn and doubles kgu
            // compared with N = 0.5.
            if( dimensionBucket[RheologyScalarIds.TribologyRingType].GetInt() == 1 )
                N = 1.0;
            double riSq = ri * ri;
            double roSq = ro * ro;
            double rit = ri + ro;
            // This flag requires both radii to pass NotZeroish. It guards kf and therefore also
            // kmu, which copies kf.
            bool r0NotEqualsRi = CalroVex.CommonComponents.General.ExtensionMethods.NotZeroish( ri ) && CalroVex.CommonComponents.General.ExtensionMethods.NotZeroish( ro );
            // Guards ks and kn. Their denominators contain roSq − riSq, directly or multiplied by
            // roSq + riSq, and that difference is zero when the radii are equal. With equal radii,
            // kgu evaluates to 0 rather than NaN.
            bool r0IsNotEqualsRi = !CalroVex.CommonComponents.General.ExtensionMethods.EqualishTo( ri, ro );
            kf = ( r0NotEqualsRi ) ? rit / ( riSq + roSq ) : double.NaN;
            kl = 1.0;
            // kv is the mean radius, (ri + ro) / 2, computed without a guard.
            kv = rit / 2.0;
            ks = ( r0IsNotEqualsRi ) ? rit / ( N * Math.PI * ( roSq * roSq - riSq * riSq ) ) : double.NaN;
            kn = ( r0IsNotEqualsRi ) ? 1.0 / ( N * Math.PI * ( roSq - riSq ) ) : double.NaN;
            kmu = kf;
            // kgu scales with viscosity n, the annulus area π(ro² − ri²) and N.
            kgu = n * Math.PI * ( roSq - riSq ) * N;
        }

        /// <summary>
        /// Worked example with the defaults (angle π/4, sphere diameter 0.0079): r = 0.00395 and
        /// sin = cos ≈ 0.7071. That gives kf ≈ 358, kl ≈ 1.414, kv ≈ 0.00279 and kmu = 1/r ≈ 253.
        /// For this fixture ks, kn and kgu are always NaN.
        /// </summary>
        private void calculateFactorsSphereOn3Plate( ScalarBucket dimensionBucket, out double kf, out double kl, out double kv, out double ks, out double kn, out double kmu, out double kgu )
        {
            double alpha = dimensionBucket[RheologyScalarIds.TribologyCupConeAngle].GetDouble();
            double r = 0.5 * dimensionBucket[RheologyScalarIds.TribologySphereDiameter].GetDouble();
            int M = dimensionBucket[RheologyScalarIds.TribologySurfacePlateCnt].GetInt();
            // The strict comparisons exclude both limits of the 0 to π/2 definition, so an angle
            // of exactly 0 or π/2 yields NaN for kf, kl and kmu.
            bool alphaIsValid = ( alpha > 0 && alpha < Math.PI / 2.0 );
            kf = ( alphaIsValid ) ? 1.0 / ( r * Math.Sin( alpha ) ) : double.NaN; // Order matters to preserve near NaN results
            kl = ( alphaIsValid ) ? 1.0 / Math.Cos( alpha ) : double.NaN; // Order matters to preserve near NaN results
            // kv has no guard, so at alpha = 0 it is 0 while kf is NaN.
            kv = r * Math.Sin( alpha );
            ks = double.NaN;
            kn = double.NaN;
            kmu = ( alphaIsValid ) ? ( Math.Cos( alpha ) / ( r * Math.Sin( alpha ) ) ) : double.NaN; // Order matters to preserve near NaN results
            kgu = double.NaN;
        }

        /// <summary>
        /// With the default distance 0.015, kf = kmu ≈ 66.7, kl = 1 and kv = 0.015; the other three
        /// constants are NaN.
        /// </summary>
        private void calculateFactorsThreeSpheresOnPlate( ScalarBucket dimensionBucket, out double kf, out double kl, out double kv, out double ks, out double kn, out double kmu, out double kgu )
        {
            double r = dimensionBucket[RheologyScalarIds.TribologyDistanceFromCenter].GetDouble();
            // When r fails NotZeroish, kf is NaN, and kmu follows it because it copies kf.
            kf = (CalroVex.CommonComponents.General.ExtensionMethods.NotZeroish( r )) ? 1.0 / r : double.NaN;
            kl = 1.0;
            kv = r;
            ks = double.NaN;
            kn = double.NaN;
            kmu = kf;
            kgu = double.NaN;
        }

        /// <summary>
        /// With the default alternate diameter 0.0127, a = 0.00635 and kv = 0.57735 × a ≈ 0.003666.
        /// That gives kf = 1 / kv ≈ 272.8 and kmu = √2 / a ≈ 222.7, while kl is the fixed 1.22474.
        /// </summary>
        private void calculateFactorsFourSpheres( ScalarBucket dimensionBucket, out double kf, out double kl, out double kv, out double ks, out double kn, out double kmu, out double kgu )
        {
            double a = 0.5 * dimensionBucket[RheologyScalarIds.TribologyAltSphereDiameter].GetDouble();
            // kf and kmu share the NotZeroish guard on a; kv stays 0.57735 × a even when a is
            // zero.
            kf = (CalroVex.CommonComponents.General.ExtensionMethods.NotZeroish( a )) ? 1.0 / ( 0.57735 * a ) : double.NaN;
            kl = 1.22474;
            kv = 0.57735 * a;
            ks = double.NaN;
            kn = double.NaN;
            kmu = ( CalroVex.CommonComponents.General.ExtensionMethods.NotZeroish(a) ) ? Math.Sqrt(2.0) / a : double.NaN;
            kgu = double.NaN;
        }


        #region GeometryBase Abstract/Virtual Members

        /// <summary>
        /// Sets all values to their default prior to reading an Rsc file or Alpha prior to changing
        /// the mode (Direct Geometry Key).
        /// </summary>
        private void SetDefaults()
        {
            //Set Type
            this.Name = Resources.TribologyGeometryType;
            // Notes are emptied, the fixture returns to ring-on-plate and the backoff distance
            // takes the base's DefaultBackoffDistance.
            this.Notes = string.Empty;
            this.Fixture = FixtureType.RingOnPlate;

            this.BackoffDistance = DefaultBackoffDistance;

            //Dimensions
            var bucket = CreateDefaultDimensions( Dimensions );
            // The default bucket is used only for this call and is disposed right after it.
            this.SetDimensions( bucket );
            bucket.Dispose();

            // UpdateShowDefaults calls the same method, so construction and a later refresh leave
            // identical flag values.
            SetShowDefaults();
        }

        /// <summary>
        /// Sets the show settings to as follows:
        ///              <para>
        /// Members that should be shown by default.  If this class displays
        /// something other than the values below, set the values in the derived class.
        /// </para> 
        /// <para>
        /// ShowRotationalConstants     = true  (Constants Always Get Calculated)
        /// ShowLinearConstants         = true  (Constants Always Get Calculated)
        /// ShowTribologyConstants      = true
        /// ShowGapTemperatureCompensation = false
        /// ShowGeometryThermalCompMode    = false
        /// ShowCompliance              = false
        /// ShowInertia                 = false
        /// ShowMass                    = false
        /// ShowMaterial                = false
        /// ShowSurfaceFinish           = false
        /// </para>        
        /// </summary>
        private void SetShowDefaults()
        {
            ShowRotationalConstants = true;
            ShowGapTemperatureCompensation = false;
            ShowGeometryThermalCompMode = false;
            ShowCompliance = false;
            ShowInertia = false;
            ShowMass = false;
            ShowLinearConstants = true;
            ShowTribologyConstants = true;
            ShowMaterial = false;
            ShowSurfaceFinish = false;
        }

        protected override void UpdateShowDefaults()
        {
            // The base runs first so that these tribology flags overwrite whatever it sets.
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        public override string TypeString
        {
            get
            {
                lock( key )
                {
                    // Returns the same resource string used as the default Name in SetDefaults.
                    return Resources.TribologyGeometryType;
                }
            }
        }
        [Obsolete( "May be removed before version 10. Use the two-parameter version.", false )]
        public override bool IsValueEditableUserModeExperiment( Guid guid )
        {
            // Returns false for every guid, so no value counts as editable through this overload.
            return false;
        }
        /// <summary>
        /// An empty id means no dimension acts as the gap, consistent with Gap returning NaN.
        /// </summary>
        public override Guid GapDimensionId => Guid.Empty;
        public override GapCheckType GapCheckType => GapCheckType.None;
        /// <summary>
        /// True if the geometry is valid
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // The checks run in order, and the first failure sets InvalidGeometryReason before
                // returning false. A geometry failing both checks therefore reports the
                // stress-constant reason. The getter writes that property even though it is a
                // read.
                if( StressConstant <= 0 )
                {
                    InvalidGeometryReason = InvalidGeometryStressConstant;
                    return false;
                }

                // StrainConstant gets an explicit NaN test in addition to the non-positive test.
                if( double.IsNaN( StrainConstant ) || StrainConstant <= 0 )
                {
                    InvalidGeometryReason = InvalidGeometryStrainConstant;
                    return false;
                }

                return true;
            }
        }

        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock( key )
            {
                // Page order is fixed: the constants page comes first, then the name and notes
                // page.
                List<GeometryPageDefinition> list = new List<GeometryPageDefinition>();
                list.Add( GetConstantsPageDefinition() );
                list.Add( GetNameAndNotesPage() );
                return new ReadOnlyCollection<GeometryPageDefinition>( list );
            }
        }

        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock( key )
            {
                // Wraps the shared static array in a read-only view, so callers cannot assign
                // elements through it. The definition objects themselves are still the shared
                // instances.
                return new ReadOnlyCollection<GeometryParameterDefinition>( Dimensions );
            }
        }

        public override string GetDefaultName( IVariablesHandler variablesHandler, IVariablePreferences preferences )
        {
            lock( key )
            {
                // The fixture type variable is found by FixtureTypeDef's VariableId and formats
                // the enum's numeric value according to preferences. The result is that text, a
                // space, then the full name resource.
                var fix = variablesHandler.GetVariable( FixtureTypeDef.VariableId );
                string cGeo = fix.Format( ( double )Fixture, preferences );
                string defaultName = string.Format( "{0} {1}", cGeo, Resources.TribologyGeometryNameFull);
                return defaultName;
            }
        }

        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // The tribology entries are inserted at index 0, so they come before everything in
                // the base list. The fixture type and ring type are exported as strings, the plate
                // count and contact points as Int32, and BackoffDistance under the LoadingGap
                // name.
                List<GeometryDimensionInformation> dims = base.DimensionScalars;
                dims.InsertRange( 0, new List<GeometryDimensionInformation>(){
                                GeometryDimensionInformation.CreateString( RheologyScalarIds.TribologyGeometryType, Geometry.TribologyType ),
                                GeometryDimensionInformation.CreateDouble( RheologyScalarIds.TribologyInnerDiameter, Geometry.TribologyInnerDiameter ),
                                GeometryDimensionInformation.CreateDouble( RheologyScalarIds.TribologyOuterDiameter, Geometry.TribologyOuterDiameter ),
                                GeometryDimensionInformation.CreateString( RheologyScalarIds.TribologyRingType, Geometry.TribologyRingType ),
                                GeometryDimensionInformation.CreateDouble( RheologyScalarIds.TribologyLubricantViscosity, Geometry.TribologyLubricantViscosity ),
                                GeometryDimensionInformation.CreateDouble( RheologyScalarIds.TribologyCupConeAngle, Geometry.TribologyCupConeAngle ),
                                GeometryDimensionInformation.CreateDouble( RheologyScalarIds.TribologySphereDiameter, Geometry.TribologySphereDiameter ),
                                GeometryDimensionInformation.CreateInt32( RheologyScalarIds.TribologySurfacePlateCnt, Geometry.TribologySurfacePlateCount ),
                                GeometryDimensionInformation.CreateDouble( RheologyScalarIds.TribologyDistanceFromCenter, Geometry.TribologyDistanceFromCenter ),
                                GeometryDimensionInformation.CreateInt32( RheologyScalarIds.TribologyContactPoints, Geometry.TribologyContactPoints ),
                                GeometryDimensionInformation.CreateDouble( RheologyScalarIds.TribologyAltSphereDiameter, Geometry.TribologyAlternateSphereDiameter ),
                                GeometryDimensionInformation.CreateDouble( RheologyScalarIds.BackoffDistance, Geometry.LoadingGap ),
                            } );
                return dims;
            }
        }

        protected override List<OptionalParameter> AdditionalOptionalParameters
        {
            get
            {
                List<OptionalParameter> parentParameters = base.AdditionalOptionalParameters;
                // ValuesToCheck holds FixtureType int values (0 RingOnPlate, 1
                // SphereOnThreePlates, 2 ThreeSpheresOnPlate, 3 FourSpheres), compared against the
                // stored fixture type. For example, sphere diameter is listed for 1 and 2, and
                // contact points for 2 and 3.
                parentParameters.AddRange( new List<OptionalParameter>(){
                                                        //Ring on Plate
                                       new OptionalParameter{ ParameterId = RheologyScalarIds.TribologyInnerDiameter, ShowParameterId = RheologyScalarIds.TribologyGeometryType, IsNumeric = true, ValuesToCheck = new int[]{0} },
                                       new OptionalParameter{ ParameterId = RheologyScalarIds.TribologyOuterDiameter, ShowParameterId = RheologyScalarIds.TribologyGeometryType, IsNumeric = true, ValuesToCheck = new int[]{0} },
                                       new OptionalParameter{ ParameterId = RheologyScalarIds.TribologyRingType, ShowParameterId = RheologyScalarIds.TribologyGeometryType, IsNumeric = true, ValuesToCheck = new int[]{0} },
                                       new OptionalParameter{ ParameterId = RheologyScalarIds.TribologyLubricantViscosity, ShowParameterId = RheologyScalarIds.TribologyGeometryType, IsNumeric = true, ValuesToCheck = new int[]{0} },
                                                                                //Sphere on three Plates
                                       new OptionalParameter{ ParameterId = RheologyScalarIds.TribologyCupConeAngle, ShowParameterId = RheologyScalarIds.TribologyGeometryType, IsNumeric = true, ValuesToCheck = new int[]{1} },
                                       new OptionalParameter{ ParameterId = RheologyScalarIds.TribologySphereDiameter, ShowParameterId = RheologyScalarIds.TribologyGeometryType, IsNumeric = true, ValuesToCheck = new int[]{1,2} },
                                       new OptionalParameter{ ParameterId = RheologyScalarIds.TribologySurfacePlateCnt, ShowParameterId = RheologyScalarIds.TribologyGeometryType, IsNumeric = true, ValuesToCheck = new int[]{1} },
                                                                                //Three Spheres on surface
                                       new OptionalParameter{ ParameterId = RheologyScalarIds.TribologyDistanceFromCenter, ShowParameterId = RheologyScalarIds.TribologyGeometryType, IsNumeric = true, ValuesToCheck = new int[]{2} },
                                       new OptionalParameter{ ParameterId = RheologyScalarIds.TribologyContactPoints, ShowParameterId = RheologyScalarIds.TribologyGeometryType, IsNumeric = true, ValuesToCheck = new int[]{2,3} },
                                                                                //Four spheres
                                       new OptionalParameter{ ParameterId = RheologyScalarIds.TribologyAltSphereDiameter, ShowParameterId = RheologyScalarIds.TribologyGeometryType, IsNumeric = true, ValuesToCheck = new int[]{3} },
                                    } );
                return parentParameters;
            }
        }

        protected override List<GeometryDimensionInformation> AdditionalConstants
        {
            get
            {
                // Builds a new list on each get without calling the base, naming three of the
                // friction constants: force, load force and sliding speed.
                return new List<GeometryDimensionInformation>(){
                                GeometryDimensionInformation.CreateDouble( RheologyScalarIds.FrictionForceConstant, Geometry.FrictionForceConstant ),
                                GeometryDimensionInformation.CreateDouble( RheologyScalarIds.FrictionLoadForceConstant, Geometry.FrictionLoadForceConstant ),
                                GeometryDimensionInformation.CreateDouble( RheologyScalarIds.FrictionSlidingSpeedConstant, Geometry.FrictionSlidingSpeedConstant ),
                            };
            }
        }

        #endregion GeometryBase Abstract/Virtual Members
    }
}
