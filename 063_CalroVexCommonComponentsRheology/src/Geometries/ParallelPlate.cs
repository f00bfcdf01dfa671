using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    /// <summary>
    /// Create a parallel plate geometry
    /// </summary>
    public abstract class ParallelPlate : GeometryWithMaterialFinishSolventTrap, IRequiresTrimGap
    {
        /// <summary>
        /// The diameter of the plates
        /// </summary>
        public static GeometryParameterDefinition DiameterDimension = new GeometryParameterDefinition(
            RheologyScalarIds.Diameter,
            0.002,
            0.100,
            0.025
            );

        /// <summary>
        /// The distance between the plates
        /// </summary>
        public static GeometryParameterDefinition GapDimension = new GeometryParameterDefinition(
            RheologyScalarIds.Gap,
            VariableConstants.Gap,
            0.0,
            0.050,
            0.001,
            ResultsHandler.InstrumentGeneral.LimitsRecord.LimitsFlags.LoErr | ResultsHandler.InstrumentGeneral.LimitsRecord.LimitsFlags.GreaterThan);

        /// <summary>
        /// The dimensions for this geometry
        /// </summary>
        private static readonly GeometryParameterDefinition[] Dimensions = new[]
            {
                DiameterDimension,
                GapDimension
            };

        /// <summary>
        /// Constructor
        /// </summary>
        protected ParallelPlate()
        {
            // Limits must be registered before SetDefaults writes the dimensions, so that the
            // default values are checked against them.
            AddLimits(Dimensions);
            Type = ResultsHandler.InstrumentGeneral.GeometryType.ParallelPlate;
            SetDefaults();
        }

        /// <summary>
        /// Gets the icon for the parallel plate.
        /// </summary>
        /// <value>The icon.</value>
        public static Icon Icon
        {
            get
            {
                return RheologyGeneral.Properties.Resources.ParallelPlate;
            }
        }

        #region Properties

        /// <summary>
        /// Gets whether the geometry requires fluid inertia correction.
        /// </summary>
        /// <value>
        /// <c>true</c> if [fluid inertia correction required]; otherwise, <c>false</c>.
        /// </value>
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
        /// Gets or sets the Gap, in meters.
        /// </summary>
        public override double Gap
        {
            get
            {
                lock (key)
                {
                    return this.GetDimension(RheologyScalarIds.Gap);
                }
            }

            set
            {
                lock (key)
                {
                    SetDimension(RheologyScalarIds.Gap, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the diameter of the plate, in meters.
        /// </summary>
        public double Diameter
        {
            get
            {
                lock (key)
                {
                    return this.GetDimension(DiameterDimension.ScalarId);
                }
            }

            set
            {
                lock (key)
                {
                    SetDimension(DiameterDimension.ScalarId, value);
                }
            }
        }

        /// <summary>
        /// Get a display formatted string indicating the minimum sample volume necessary for a reliable test.
        /// </summary>
        public override string SampleVolumeDisplayText
        {
            get
            {
                IVariableDisplay display = RheologyGeometry.VariablesHandler.GetVariable(RheologyVariableConstants.SampleVolume);
                var text = display.Format(this.SampleVolume, RheologyGeometry.VariablePreferences, null, false, 0, false);
                var units = display.GetCurrentUnits(RheologyGeometry.VariablePreferences, null);

                var format = RheologyGeneral.Properties.Resources.MinimumSampleVolume;
                return string.Format(CultureInfo.CurrentCulture, format, text, units);
            }
        }

        #endregion Properties

        /// <summary>
        /// Gets whether the various factors vary with the geometry's dimensions.
        /// </summary>
        public override bool FactorsVary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the type image.
        /// </summary>
        /// <value>The type image.</value>
        public override Icon TypeImage
        {
            get
            {
                return Icon;
            }
        }

        /// <summary>
        /// Gets the id of the gap dimension.
        /// </summary>
        public override Guid GapDimensionId
        {
            get
            {
                return GapDimension.ScalarId;
            }
        }

        /// <summary>
        /// The type of this geometry as a string.
        /// </summary>
        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return RheologyGeneral.Properties.Resources.ParallelPlateType;
                }
            }
        }

        /// <summary>
        /// Gets or sets the trim gap.
        /// </summary>
        /// <value>The trim gap.</value>
        public double TrimGap
        {
            // The trim gap is stored as a miscellaneous value, not as a dimension. Unlike the
            // dimensions, it is read and written without taking the lock.
            get
            {
                return GetMiscellaneous(RheologyScalarIds.TrimGap);
            }

            set
            {
                SetMiscellaneous(RheologyScalarIds.TrimGap, value);
            }
        }

        #region IGeometry Members

        /// <summary>
        /// Gets the pages associated with this geometry type.
        /// </summary>
        /// <returns></returns>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                var pages = new List<GeometryPageDefinition>();

                pages.Add(new GeometryPageDefinition(
                    new ParallelPlateDimensionsPage(),
                    RheologyGeneral.Properties.Resources.WizardDimensionsTitle,
                    RheologyGeneral.Properties.Resources.WizardDimensionsDescription));

                pages.Add(GetConstantsPageDefinition());
                pages.Add(GetNameAndNotesPage());

                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }

        /// <summary>
        /// Gets the dimension definitions for this geometry.
        /// </summary>
        /// <returns></returns>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                return new ReadOnlyCollection<GeometryParameterDefinition>(Dimensions);
            }
        }

        /// <summary>
        /// Get the name the geometry will get if Autoname is active
        /// </summary>
        /// <param name="variablesHandler"></param>
        /// <param name="preferences"></param>
        /// <returns>The new name</returns>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return GetDefaultName
                    (
                        RheologyGeneral.Properties.Resources.ParallelPlateNameFull,
                        variablesHandler,
                        preferences
                    );
            }
        }

        /// <summary>
        /// Get the name the geometry will get if Autoname is active
        /// </summary>
        /// <param name="format">The format for the name.  The values passed are:
        /// 0: Diameter
        /// 1: Units
        /// </param>
        /// <param name="variablesHandler"></param>
        /// <param name="preferences"></param>
        /// <returns>The new name</returns>
        public string GetDefaultName(string format, IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                // Both arguments are checked before the lock-held formatting uses them.
                CheckParameter.ForNull(variablesHandler, null);
                CheckParameter.ForNull(preferences, null);

                IVariableDisplay display = variablesHandler.GetVariable(DiameterDimension.VariableId);
                // A disposable geometry leaves the diameter and units blank. Trim removes the
                // spaces that are left around the blank fields.
                string name = string.Format(CultureInfo.CurrentCulture, format,
                                            Disposable ? "" : display.Format(Diameter, preferences, null, true, 0, false),
                                            Disposable ? "" : display.GetCurrentUnits(preferences, null),
                                            EnvironmentalSystemName,
                                            MaterialName,
                                            Disposable ? DisposableText : SolventTrapText,
                                            SerialNumberText);
                return name.Trim();
            }
        }

        /// <summary>
        /// Gets whether a given variable has an editable value in the geometry context.
        /// </summary>
        /// <param name="guid">The unique identifier for the variable.</param>
        /// <returns></returns>
        public override bool IsValueEditable(Guid guid)
        {
            lock (key)
            {
                // The trim gap is editable in addition to whatever the base class allows.
                return base.IsValueEditable(guid) || guid == RheologyGeometry.TrimGapDefinition.ScalarId;
            }
        }

        /// <summary>
        /// Gets whether the given variable is editable when in 'User Mode' for an experiment.
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            // No value of this geometry can be edited in user mode for an experiment.
            return false;
        }

        #endregion IGeometry Members

        /// <summary>
        /// Calculate the sample volume for this geometry
        /// </summary>
        /// <returns></returns>
        protected override double CalculateSampleVolume()
        {
            // The volume is that of a cylinder with the plate radius and the current gap. For
            // example, a 25 mm plate at a 1 mm gap gives π × 0.0125² × 0.001 ≈ 4.9e-7 m³, about
            // 0.49 mL.
            var R = Diameter / 2d;
            return Math.PI * R * R * Gap;
        }

        /// <summary>
        /// Do the actual work to calculate the various factors
        /// </summary>
        /// <param name="localDimensions">The dimensions to use</param>
        /// <returns>The new ScalarBucket</returns>
        protected override ScalarBucket CalculateFactors(ScalarBucket localDimensions)
        {
            //extract the values
            var localDiameter = localDimensions[DiameterDimension.ScalarId].GetDouble();
            var localGap = localDimensions[GapDimension.ScalarId].GetDouble();

            //local calculations
            var R = (localDiameter / 2d);
            var Area = Math.PI * R * R;

            var localInvalidReason = 0;
            // This fills the shared LocalFactors bucket in place and returns that same instance,
            // so it is not a fresh copy.
            ScalarBucket localFactorScalars = LocalFactors;
            double realStrainConstant;
            double realLinearStrainConstant;
            // A gap that is zero or negative leaves both strain factors as NaN, so they are never
            // infinite or of the wrong sign. The later factors are still worked out, so one bad
            // dimension does not stop the rest being stored.
            if (RheologyGeometry.ValueZero(localGap) || RheologyGeometry.ValueLessThan(localGap, 0))
            {
                realStrainConstant = Double.NaN;
                realLinearStrainConstant = Double.NaN;
                localInvalidReason = InvalidGeometryGapIsZero;
            }
            else
            {
                // Strain at the rim is R divided by the gap. For example, a 25 mm plate at a 1 mm
                // gap gives 0.0125 / 0.001 = 12.5.
                realStrainConstant = R / localGap;
                realLinearStrainConstant = 1d / localGap;
            }

            localFactorScalars[RheologyScalarIds.StrainConstant].SetValue(realStrainConstant);
            localFactorScalars[RheologyScalarIds.LinearStrainConstant].SetValue(realLinearStrainConstant);

            double localStrainverse3;
            double localLinearStrainverse3;
            double localNormalForceFactor;
            // A zero radius makes every area-based factor NaN instead of infinite.
            if (RheologyGeometry.ValueZero(R))
            {
                localStrainverse3 = Double.NaN;
                localLinearStrainverse3 = Double.NaN;
                localNormalForceFactor = Double.NaN;
                // A zero gap is reported ahead of a zero diameter. Only the first invalid reason
                // found is kept, and an unchanged value of zero means the geometry is valid.
                if (localInvalidReason == 0)
                {
                    localInvalidReason = InvalidGeometryDiameterIsZero;
                }
            }
            else
            {
                // 0.636619772 is 2/π, so this is the plate stress factor 2/(πR³). For example, a
                // 25 mm plate has R = 0.0125 m, R³ ≈ 1.953e-6 m³, and the factor comes to about
                // 3.26e5 per m³.
                localStrainverse3 = 0.636619772 / (R * R * R);
                // Linear stress is force over the plate area. Normal force uses twice that,
                // 2/(πR²).
                localLinearStrainverse3 = 1 / Area;
                localNormalForceFactor = 2 / Area;
            }

            localFactorScalars[RheologyScalarIds.StressConstant].SetValue(localStrainverse3);
            localFactorScalars[RheologyScalarIds.LinearStressConstant].SetValue(localLinearStrainverse3);
            localFactorScalars[RheologyScalarIds.NormalForceFactor].SetValue(localNormalForceFactor);

            // The gap is tested again rather than reusing the first branch. This means a zero or
            // negative gap stores NaN here instead of dividing by the NaN strain factor.
            if (RheologyGeometry.ValueGreaterThan(localGap, 0))
            {
                // This divides the stress factor by the strain factor, and both must be finite
                // here. When R is zero the stress factor is NaN, so the result is NaN even though
                // the gap is positive.
                var temp = (localGap * localGap) / (3d * (localStrainverse3 / realStrainConstant));
                localFactorScalars[RheologyScalarIds.FluidDensityFactor].SetValue(temp);
            }
            else
            {
                localFactorScalars[RheologyScalarIds.FluidDensityFactor].SetValue(Double.NaN);
            }

            localFactorScalars[RheologyScalarIds.Gap].SetValue(localGap);

            //set dielectric constant
            localFactorScalars[RheologyScalarIds.DielectricConstant].SetValue(RheologyGeometry.CalculateDielectricConstant(Area, localGap));

            //set invalid reason
            InvalidGeometryReason = localInvalidReason;

            return localFactorScalars;
        }

        /// <summary>
        /// Update the defaults
        /// </summary>
        /// <param name="version">The version of the data</param>
        protected override void UpdateDefaults(int version)
        {
            // Data saved without a trim gap gets the default value. A stored trim gap is never
            // overwritten.
            if (!ScalarPool.ContainsScalar(RheologyScalarIds.TrimGap))
            {
                this.TrimGap = DefaultTrimGap;
            }
        }

        /// <summary>
        /// Update defaults for whether to show the variable based on the geometry state
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            // The base defaults are applied first, and this class's show flags are then applied on
            // top of them.
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        /// <summary>
        /// Sets the defaults.
        /// </summary>
        private void SetDefaults()
        {
            Name = Properties.Resources.ParallelPlateType;
            Notes = string.Empty;

            TrimGap = DefaultTrimGap;

            var defaultDimensions = CreateDefaultDimensions(Dimensions);
            SetDimensions(defaultDimensions);
            // The default bucket is disposed once its values have been copied in by SetDimensions.
            defaultDimensions.Dispose();

            SetShowDefaults();
        }

        /// <summary>
        /// Sets the show defaults.
        /// </summary>
        private void SetShowDefaults()
        {
            ShowNormalForceFactor = true;
            ShowSolventTrap = false;
            ShowSurfaceFinish = false;
        }

        #region IExport Members

        /// <summary>
        /// This is the export list. It includes the loading gap and the disposable flag even though
        /// neither is one of this class's dimensions.
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                return new List<GeometryDimensionInformation>(
                    new[]{
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Diameter, CalroVex.Common.DataExportSchema.Geometry.Diameter),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Gap, CalroVex.Common.DataExportSchema.Geometry.Gap),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, CalroVex.Common.DataExportSchema.Geometry.LoadingGap),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.TrimGap, CalroVex.Common.DataExportSchema.Geometry.TrimGapOffset),
                        GeometryDimensionInformation.CreateBoolean(RheologyScalarIds.Disposable, CalroVex.Common.DataExportSchema.Geometry.Disposable)
                    });
            }
        }

        #endregion

    }
}
