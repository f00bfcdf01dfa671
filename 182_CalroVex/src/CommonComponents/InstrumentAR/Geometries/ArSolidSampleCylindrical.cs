/*
 * Implements the cylindrical-rod solid sample, with diameter and length as its only dimensions and
 * 10783 as its serialization type id. CalculateFactors turns those dimensions into strain, stress
 * and fluid-density factors. Clone and CopyFrom copy the base state and then the DHR data.
 */
using System;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using System.Collections.ObjectModel;
using System.Drawing;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using static CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ScalarBucketIdsInstrument;
using static CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// Solid sample of type cylindrical.
    /// </summary>
    public class ArSolidSampleCylindrical : ArSolidSample
    {
        #region ObjectTypeId
        /// <summary>
        /// Used by the inherited Read and Write to tag this class's records.
        /// </summary>
        protected override short ObjectTypeId => 10783;
        #endregion ObjectTypeId

        #region Icon
        public static Icon Icon => Properties.Resources.solidSample_cylinder1;
        #endregion Icon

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

        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Properties.Resources.SolidSampleCylindricalType;
                }
            }
        }

        /// <summary>
        /// The only calibration option this class changes from the base.
        /// </summary>
        public override bool AllowCalibrateBearingFriction => false;

        /// <summary>
        /// A 5 mm x 25 mm solid sample rod.
        /// </summary>
        public ArSolidSampleCylindrical()
        {
            // The base constructor has already applied its own defaults; this constructor then
            // sets the type, adds limits for the two dimensions and applies the rod defaults.
            Type = GeometryType.SolidSampleCylindrical;
            AddLimits(LocalDimensions);
            SetDefaults();
        }

        /// <summary>
        /// Ignores the type argument and always returns a new cylindrical sample.
        /// </summary>
        public static IGeometry Create(GeometryType type)
        {
            return new ArSolidSampleCylindrical();
        }

        /// <summary>
        /// Return the factors that need calculated given the diameter and length
        /// </summary>
        /// <param name="dimensionsToUse">Dimensions to use in calculating the factors.  Sample width is not used.</param>
        /// <returns>The factors dependent on sample opening (strain, stress, etc.)</returns>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensionsToUse)
        {
            // Example: diameter 0.005 and length 0.025 give radius 0.0025 and strain constant 0.1.
            // volG is 2·0.025/(π·0.0025⁴), about 4.07e8, so the stress constant is about 4.07e7.
            var radius = ((SuperValue)dimensionsToUse[DiameterDimension.ScalarId]).GetDouble() / 2;
            var length = ((SuperValue)dimensionsToUse[LengthDimension.ScalarId]).GetDouble();

            var factors = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);

            // If ValueZero reports either the length or the radius as zero, both constants become
            // NaN instead of dividing by zero. The fluid density factor is still computed and
            // comes out as 0 in that case.
            if (!ValueZero(length) && !ValueZero(radius))
            {
                var strainConstant = radius / length;
                var volG = 2 * length / (Math.PI * radius * radius * radius * radius);
                ((SuperValue)factors[RheologyGeneral.RheologyScalarIds.StrainConstant]).SetValue(strainConstant);
                ((SuperValue)factors[RheologyGeneral.RheologyScalarIds.StressConstant]).SetValue(strainConstant * volG);
            }
            else
            {
                ((SuperValue)factors[RheologyGeneral.RheologyScalarIds.StrainConstant]).SetValue(double.NaN);
                ((SuperValue)factors[RheologyGeneral.RheologyScalarIds.StressConstant]).SetValue(double.NaN);
            }

            ((SuperValue)factors[RheologyGeneral.RheologyScalarIds.FluidDensityFactor]).SetValue(Math.PI * radius * radius * radius * radius * length / 4);
            return factors;
        }

        /// <summary>
        /// This one array drives AddLimits, CreateDefaultDimensions and GetDimensionDefinitions, so
        /// adding a dimension here affects all three.
        /// </summary>
        private static readonly GeometryParameterDefinition[] LocalDimensions =
        {
            DiameterDimension,
            LengthDimension
        };

        private const double DefaultLength = 0.025;
        private const double DefaultDiameter = 0.005;

        private void SetDefaults()
        {
            Name = Properties.Resources.SolidSampleCylindricalType;
            BackoffDistance = 0.055;
            // The default dimension bucket is applied and then disposed. Length and Diameter are
            // assigned afterwards, so they replace whatever defaults it held.
            var dims = CreateDefaultDimensions(LocalDimensions);
            SetDimensions(dims);
            dims.Dispose();
            Length = DefaultLength;
            Diameter = DefaultDiameter;
            IsRectangular = false;
        }

        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return string.Format(CultureInfo.CurrentCulture, Properties.Resources.SolidSampleCylindricalNameFull,
                    SerialNumberText);
            }
        }

        /// <summary>
        /// Most geometry attributes can't be edited after a run has been done for consistency.
        /// </summary>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // After a run, only the helper's editable values and the diameter can be changed.
            return GeometryArHelper.IsValueEditableAfterRun(guid) || DiameterDimension.ScalarId == guid;
        }

        public override object Clone()
        {
            // Builds a fresh instance, whose constructor applies defaults, and then overwrites its
            // state with CopyFrom.
            var obj = new ArSolidSampleCylindrical();
            obj.CopyFrom(this);
            return obj;
        }

        public override void CopyFrom(object o)
        {
            // Only another ArSolidSampleCylindrical is accepted; null and other types go to the
            // CheckParameter checks. DHR data is copied after the base state.
            CheckParameter.ForNull(o, null);
            var geom = o as ArSolidSampleCylindrical;
            CheckParameter.ForAsFailure(geom, null);
            base.CopyFrom(geom);
            GeometryArHelper.CopyDhrDataFrom(geom, this);
        }

        #region IGeometryDimensions Members

        /// <summary>
        /// The dimensions for this type of geometry.
        /// </summary>
        /// <returns>Returns the dimensions for this geometry type.</returns>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            // The ReadOnlyCollection wraps the shared static array instead of copying it.
            return new ReadOnlyCollection<GeometryParameterDefinition>(LocalDimensions);
        }

        #endregion IGeometryDimensions Members
    }
}
