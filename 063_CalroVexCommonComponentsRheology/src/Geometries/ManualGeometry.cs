/*
 * An abstract rheology geometry for manual instruments, where the user enters stress, strain,
 * fluid density and normal force constants directly. The constructor registers the six constant
 * definitions as limits, sets the instrument type and geometry type, then applies defaults.
 * CalculateFactors copies each constant unchanged into a new geometry-factor bucket. There is no
 * gap: Gap is NaN and GapDimensionId is Guid.Empty. No value is editable in experiment user mode.
 * The wizard shows a constants page followed by a name-and-notes page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public abstract class ManualGeometry : RheologyGeometry
    {
        /// <summary>
        /// These definitions are static and shared by every manual geometry; the Dimensions array
        /// below holds the same references.
        /// </summary>
        public static GeometryParameterDefinition StressConstantDimension = new GeometryParameterDefinition(RheologyScalarIds.StressConstant, 0.0, double.MaxValue, 1.0);
        public static GeometryParameterDefinition StrainConstantDimension = new GeometryParameterDefinition(RheologyScalarIds.StrainConstant, 0.0, double.MaxValue, 10.0);
        public static GeometryParameterDefinition FluidDensityFactorDimension = new GeometryParameterDefinition(RheologyScalarIds.FluidDensityFactor, 0.0, double.MaxValue, 0.0);
        public static GeometryParameterDefinition LinearStressConstantDimension = new GeometryParameterDefinition(RheologyScalarIds.LinearStressConstant, 0.0, double.MaxValue, 1.0);
        public static GeometryParameterDefinition LinearStrainConstantDimension = new GeometryParameterDefinition(RheologyScalarIds.LinearStrainConstant, 0.0, double.MaxValue, 10.0);
        public static GeometryParameterDefinition NormalStressConstantDimension = new GeometryParameterDefinition(RheologyScalarIds.NormalForceFactor, 0.0, double.MaxValue, 0.0);

        /// <summary>
        /// The order here is the order used for limits, default dimensions and
        /// GetDimensionDefinitions.
        /// </summary>
        private static readonly GeometryParameterDefinition[] Dimensions = { StressConstantDimension, StrainConstantDimension, FluidDensityFactorDimension, LinearStressConstantDimension, LinearStrainConstantDimension, NormalStressConstantDimension };

        protected ManualGeometry()
        {
            InstrumentType = InstrumentType.Manual;
            // AddLimits runs before SetDefaults, so the limits are already registered when the
            // default dimensions are set.
            AddLimits(Dimensions);
            Type = GeometryType.ShearManual;
            SetDefaults();
        }

        protected override ScalarBucket CalculateFactors(ScalarBucket dimensionstoUse)
        {
            // Each factor equals its constant unchanged; for example, a stress constant of 2.5
            // gives a stress factor of 2.5.
            var bucket = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);

            bucket[StressConstantDimension.ScalarId].SetValue(dimensionstoUse[StressConstantDimension.ScalarId].GetDouble());
            bucket[StrainConstantDimension.ScalarId].SetValue(dimensionstoUse[StrainConstantDimension.ScalarId].GetDouble());
            bucket[LinearStressConstantDimension.ScalarId].SetValue(dimensionstoUse[LinearStressConstantDimension.ScalarId].GetDouble());
            bucket[LinearStrainConstantDimension.ScalarId].SetValue(dimensionstoUse[LinearStrainConstantDimension.ScalarId].GetDouble());
            bucket[FluidDensityFactorDimension.ScalarId].SetValue(dimensionstoUse[FluidDensityFactorDimension.ScalarId].GetDouble());

            // The trace lines cover only stress, strain and fluid density; the linear and normal
            // constants are not traced.
            Trace.WriteLine("Manual factors - CalculateFactors");
            Trace.WriteLine("Stress dim " + dimensionstoUse[StressConstantDimension.ScalarId].GetDouble().ToString() + " factor " + bucket[StressConstantDimension.ScalarId].GetDouble().ToString());
            Trace.WriteLine("Strain dim " + dimensionstoUse[StrainConstantDimension.ScalarId].GetDouble().ToString() + " factor " + bucket[StrainConstantDimension.ScalarId].GetDouble().ToString());
            Trace.WriteLine("Fluid density dim " + dimensionstoUse[FluidDensityFactorDimension.ScalarId].GetDouble().ToString() + " factor " + bucket[FluidDensityFactorDimension.ScalarId].GetDouble().ToString());
            

            // NormalStressConstantDimension.ScalarId is RheologyScalarIds.NormalForceFactor, so
            // this copies the value under the same id, like the lines above.
            bucket[RheologyScalarIds.NormalForceFactor].SetValue(dimensionstoUse[NormalStressConstantDimension.ScalarId].GetDouble());
            return bucket;
        }

        private void SetDefaults()
        {
            this.Name = Properties.Resources.ManualGeometryType;
            this.Notes = string.Empty;
            ScalarBucket values = CreateDefaultDimensions(Dimensions);
            SetDimensions(values);
            // The temporary default bucket is disposed once SetDimensions has used it.
            values.Dispose();
            SetShowDefaults();
        }

        /// <summary>
        /// Empty, so UpdateShowDefaults adds nothing to the base's show defaults.
        /// </summary>
        private void SetShowDefaults()
        {

        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Resources.ManualGeometryType;
                }
            }
        }

        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                var pages = new List<GeometryPageDefinition>();
                pages.Add(GetConstantsPageDefinition());
                pages.Add(GetNameAndNotesPage());
                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }

        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                // The read-only wrapper is a view over the shared static array, not a copy.
                return new ReadOnlyCollection<GeometryParameterDefinition>(Dimensions);
            }
        }

        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                // The same full name is returned whatever handler and preferences are passed.
                return Resources.ManualGeometryNameFull;
            }
        }

        public override double Gap
        {
            get
            {
                lock (key)
                {
                    // NaN marks the absent gap, and the setter discards any value.
                    return double.NaN;
                }
            }
            set { }
        }

        public static Icon Icon
        {
            get { return Resources.manualFactor; }
        }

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

        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            // Returns false for every scalar id.
            return false;
        }

        public override Guid GapDimensionId
        {
            // Returns Guid.Empty, consistent with the NaN gap.
            get { return Guid.Empty; }
        }
    }
}
