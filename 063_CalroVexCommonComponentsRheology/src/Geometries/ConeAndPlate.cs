/*
 * Models a cone-and-plate rheometer geometry whose diameter, cone angle and truncation are stored
 * as dimension scalars and read or written under the shared lock. CalculateFactors turns a bucket
 * of those dimensions into stress, normal force, strain and fluid density factors, and uses
 * InvalidGeometryReason to report a zero diameter or a zero angle. The angle is kept in seconds of
 * arc and converted to radians before any trigonometry or division. The constructor registers the
 * dimension limits, sets the geometry type and then applies defaults. The remaining members supply
 * sample volume text, default names, wizard pages and export mappings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.DataExportSchema;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    /// <summary>
    /// Class for CONE_AND_PLATE geometry
    /// </summary>
    public abstract class ConeAndPlate : GeometryWithMaterialFinishSolventTrap, IRequiresTrimGap
    {
        /// <summary>
        /// Gap has no scalar of its own: GapDimension returns the truncation definition, so reading
        /// or writing Gap reads or writes the truncation dimension.
        /// </summary>
        [DoNotCopyAttribute]  //if we copy a geometry which has been zeroed, do not propagate that zero value, but use the default
        public override double Gap
        {
            get
            {
                lock (key)
                {
                    return GetDimension(GapDimension.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(GapDimension.ScalarId, value);
                }
            }
        }

        /// <summary>
        /// Diameter of the C/P
        /// </summary>
        public double Diameter
        {
            get
            {
                lock (key)
                {
                    return GetDimension(DiameterDimension.ScalarId);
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
        /// Angle of the C/P
        /// </summary>
        public double Angle
        {
            get
            {
                lock (key)
                {
                    return GetDimension(AngleDimension.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(AngleDimension.ScalarId, value);
                }
            }
        }

        /// <summary>
        /// Diameter definition
        /// </summary>
        public static GeometryParameterDefinition DiameterDimension = new GeometryParameterDefinition(RheologyScalarIds.Diameter, 0.005, 0.070, 0.025);

        /// <summary>
        /// Angle definition
        /// </summary>
        public static GeometryParameterDefinition AngleDimension = new GeometryParameterDefinition(RheologyScalarIds.Angle, 0.1 * 3600, 51566.17946176368, 8250.5922499);

        /// <summary>
        /// Carries high and low warning flags, which the diameter and angle definitions do not
        /// pass.
        /// </summary>
        private static GeometryParameterDefinition _truncationDimension = new GeometryParameterDefinition(RheologyScalarIds.Truncation, 0, 0.020, 0.002, LimitsRecord.LimitsFlags.HiWarn | LimitsRecord.LimitsFlags.LoWarn);

        /// <summary>
        /// Gap definition
        /// </summary>
        public static GeometryParameterDefinition GapDimension
        {
            // The gap and the truncation share one definition, so limits and defaults set for
            // truncation also apply to Gap and GapDimensionId.
            get { return _truncationDimension; }
        }

        /// <summary>
        /// Static initializers run in textual order, so this array must stay below the three
        /// definitions it lists; moved above them, it would hold nulls. Its order (diameter, angle,
        /// truncation) is also the order that GetDimensionDefinitions returns.
        /// </summary>
        private static readonly GeometryParameterDefinition[] Dimensions = new[] { DiameterDimension, AngleDimension, _truncationDimension };


        public override string SampleVolumeDisplayText
        {
            get
            {
                // Formats SampleVolume with the geometry's variable preferences, so the value and
                // its unit string match the user's chosen units.
                IVariableDisplay variable = RheologyGeometry.VariablesHandler.GetVariable(RheologyVariableConstants.SampleVolume);
                string sampleVolumeText = variable.Format(SampleVolume, RheologyGeometry.VariablePreferences, null);
                string sampleVolumeUnits = variable.GetCurrentUnits(RheologyGeometry.VariablePreferences, null);
                string returnString = Resources.MinimumSampleVolume;
                // The MinimumSampleVolume resource is the format string, with the formatted value
                // as argument 0 and the units as argument 1.
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, returnString, sampleVolumeText, sampleVolumeUnits);
            }
        }

        public static Icon Icon => Resources.ConeAndPlate;

        public override Icon TypeImage
        {
            get
            {
                lock (key)
                {
                    return ConeAndPlate.Icon;
                }
            }
        }

        public override Guid GapDimensionId
        {
            get
            {
                // Returns the truncation id, consistent with Gap and GapDimension above.
                return _truncationDimension.ScalarId;
            }
        }

        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Resources.ConeAndPlateType;
                }
            }
        }

        /// <summary>
        /// Constructor for the CONE_AND_PLATE object, inherits from GeometryWithMaterialFinishSolventTrap
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected ConeAndPlate()
            : base()
        {
            // Limits are registered before SetDefaults, so the default dimensions are created and
            // applied against definitions that are already known.
            AddLimits(Dimensions);
            Type = GeometryType.ConeAndPlate;
            SetDefaults();
        }

        /// <summary>
        /// Calculates the geometry factors for this instance and returns them 
        /// </summary>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            // Reads from the supplied bucket rather than the current properties, so factors can be
            // computed for candidate dimensions. The angle is in seconds of arc and is converted
            // to radians here.
            double coneAngleRadians = RheologyGeometry.SecondsToRadians(((SuperValue)dimensions[AngleDimension.ScalarId]).GetDouble());
            double coneRadius = ((SuperValue)dimensions[DiameterDimension.ScalarId]).GetDouble() / 2.0;
            int messageCode = 0;
            // Starts from a copy of the current factors, so any factor this method does not set
            // keeps its existing value.
            ScalarBucket returnVal = GetFactorsCopy();
            // A zero radius sets both radius-based factors to NaN, which avoids dividing by zero
            // below.
            if (RheologyGeometry.ValueZero(coneRadius))
            {
                ((SuperValue)returnVal[RheologyScalarIds.StressConstant]).SetValue(double.NaN);
                ((SuperValue)returnVal[RheologyScalarIds.NormalForceFactor]).SetValue(double.NaN);
                messageCode = InvalidGeometryDiameterIsZero;
            }
            else
            {
                // Scales with the inverse cube of the radius: for a diameter of 0.025, r is
                // 0.0125, 1/r³ is 512000, and the constant is about 244462.
                double stressConstant = 0.477464829 / (coneRadius * coneRadius * coneRadius);
                ((SuperValue)returnVal[RheologyScalarIds.StressConstant]).SetValue(stressConstant);
                // Scales with the inverse square of the radius: for r of 0.0125, 1/r² is 6400 and
                // the factor is about 4074.4.
                double normalForceFactor = 0.6366197723 / (coneRadius * coneRadius);
                ((SuperValue)returnVal[RheologyScalarIds.NormalForceFactor]).SetValue(normalForceFactor);
            }
            double fluidDensityFactor = double.NaN;
            double strainConstant;
            if (RheologyGeometry.ValueZero(coneAngleRadians))
            {
                strainConstant = double.NaN;
                // A zero-diameter code is kept in preference to this one, so when both dimensions
                // are zero the reason reports the diameter and all four factors are NaN.
                if (messageCode == 0)
                {
                    messageCode = InvalidGeometryGapIsZero;
                }
            }
            else
            {
                // The strain constant is the reciprocal of the angle in radians, so halving the
                // cone angle doubles it.
                strainConstant= 1 / coneAngleRadians;
                if (!RheologyGeometry.ValueZero(coneRadius))
                {
                    // Reads the stress constant back from returnVal, so it must run after that
                    // value is stored. The radius check ensures the divisor is not the NaN set for
                    // a zero radius.
                    fluidDensityFactor = ((coneRadius * coneRadius) * coneAngleRadians) / 5.0 / ((SuperValue)returnVal[RheologyScalarIds.StressConstant]).GetDouble();
                }
            }
            ((SuperValue)returnVal[RheologyScalarIds.StrainConstant]).SetValue(strainConstant);
            ((SuperValue)returnVal[RheologyScalarIds.FluidDensityFactor]).SetValue(fluidDensityFactor);
            // Stays 0 when both the radius and the angle are non-zero, which clears any reason
            // left from an earlier calculation.
            InvalidGeometryReason = messageCode;
            return returnVal;
        }

        protected override double CalculateSampleVolume()
        {
            // Unlike CalculateFactors, this uses the current Angle and Diameter properties, not a
            // bucket.
            double angle = RheologyGeometry.SecondsToRadians(Angle);
            double radius = Diameter / 2;
            double sideLength = radius * Math.Tan(angle);
            // Returns 2π·r³·tan(angle)/3; a zero angle or a zero diameter gives a volume of zero.
            return Math.PI * radius * radius * sideLength * 2 / 3;
        }

        private void SetDefaults()
        {
            Name = Resources.ConeAndPlateType;
            Notes = string.Empty;
            TrimGap = DefaultTrimGap;

            // The default bucket is disposed once SetDimensions has applied it.
            ScalarBucket defaults = CreateDefaultDimensions(Dimensions);
            SetDimensions(defaults);
            defaults.Dispose();
            SetShowDefaults();
        }

        [ExcludeFromCodeCoverage]
        protected override void UpdateDefaults(int version)
        {
            // The version argument is not used. Trim gap is reset only when the scalar pool has no
            // trim gap, so a value that is already present is kept.
            if (!ScalarPool.ContainsScalar(RheologyScalarIds.TrimGap))
            {
                TrimGap = DefaultTrimGap;
            }
        }

        /// <summary>
        /// Override of this to handle extra scalars clipping file.
        /// </summary>
        public override bool IsValueEditable(Guid guid)
        {
            lock (key)
            {
                // Adds the trim gap to whatever the base class allows to be edited.
                if (base.IsValueEditable(guid) || guid == RheologyGeometry.TrimGapDefinition.ScalarId)
                {
                    return true;
                }

                return false;
            }
        }

        private void SetShowDefaults()
        {
            ShowNormalForceFactor = true;
            ShowSurfaceFinish = false;
            ShowSolventTrap = false;
        }

        protected override void UpdateShowDefaults()
        {
            // Base defaults run first, so these three flags override any values the base sets for
            // them.
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        /// <summary>
        /// Gets the geometry wizard pages.
        /// </summary>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                List<GeometryPageDefinition> results = new List<GeometryPageDefinition>();

                // The page order is dimensions, then constants, then name and notes. A new list is
                // built on each call.
                results.Add(new GeometryPageDefinition(new ConeAndPlateDimensionsPage(), Resources.WizardDimensionsTitle, Resources.WizardDimensionsDescription));
                results.Add(GetConstantsPageDefinition());
                results.Add(GetNameAndNotesPage());

                return new ReadOnlyCollection<GeometryPageDefinition>(results);
            }
        }

        /// <summary>
        /// Gets the dimensions list.
        /// </summary>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                // The read-only wrapper is a view over the shared static array, not a copy of it.
                return new ReadOnlyCollection<GeometryParameterDefinition>(Dimensions);
            }
        }

        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                // Uses the full cone-and-plate name format from resources.
                return GetDefaultName(Resources.ConeAndPlateNameFull, variablesHandler, preferences);
            }
        }

        public string GetDefaultName(string format, IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                // Both arguments are checked before any variable lookup or formatting.
                CheckParameter.ForNull(variablesHandler, null);
                CheckParameter.ForNull(preferences, null);

                IVariableDisplay diameterVariable = variablesHandler.GetVariable(DiameterDimension.VariableId);
                IVariableDisplay angleVariable = variablesHandler.GetVariable(AngleDimension.VariableId);
                IVariablePreferences modifiedPreferences = preferences;

                //Cone&Plate angle definition calls for only 1 significant figure for degrees mode
                //Whereas the other geometries include 3 significant figures on their angles
                //Per business rules, we have to look for the case that is degrees and modify it
                if (preferences["Angle"] == "degreesminutesseconds")
                {
                    // The preferences are cloned so that switching the angle to plain degrees
                    // affects only this name, not the caller's preferences.
                    modifiedPreferences = preferences.Clone();
                    modifiedPreferences["Angle"] = "degrees";
                }


                // Format arguments are diameter value and units ({0}, {1}), angle value and units
                // ({2}, {3}), environment system name, material name, disposable or solvent trap
                // text, and serial number ({4} to {7}). For a disposable geometry the four
                // dimension arguments are empty strings.
                string result = String.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    format,
                    Disposable ? "" : diameterVariable.Format(Diameter, modifiedPreferences, null, true),
                    Disposable ? "" : diameterVariable.GetCurrentUnits(modifiedPreferences, null),
                    Disposable ? "" : angleVariable.Format(Angle, modifiedPreferences, null, true),
                    Disposable ? "" : angleVariable.GetCurrentUnits(modifiedPreferences, null),
                    EnvironmentalSystemName,
                    MaterialName,
                    Disposable ? DisposableText : SolventTrapText,
                    SerialNumberText);

                // Trim removes leading or trailing spaces left when arguments at the ends of the
                // format are empty.
                return result.Trim();
            }
        }

        /// <summary>
        /// Gets/sets the trim gap
        /// </summary>
        public double TrimGap
        {
            get
            {
                // Trim gap is stored as a miscellaneous scalar rather than a dimension, so it is
                // not one of the Dimensions definitions.
                return GetMiscellaneous(RheologyScalarIds.TrimGap);
            }
            set
            {
                SetMiscellaneous(RheologyScalarIds.TrimGap, value);
            }
        }

        /// <summary> 
        /// Return the geometry attributes for the serializable dimensions 
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // Maps six scalar ids to export schema entries. The id names differ from the
                // schema names in two places: BackoffDistance is exported as LoadingGap, and
                // TrimGap as TrimGapOffset. Disposable is the only boolean.
                return new List<GeometryDimensionInformation>()
                {
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Diameter, Geometry.Diameter),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Angle, Geometry.Angle),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Truncation, Geometry.Truncation),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, Geometry.LoadingGap),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.TrimGap, Geometry.TrimGapOffset),
                    GeometryDimensionInformation.CreateBoolean(RheologyScalarIds.Disposable, Geometry.Disposable)
                };
            }
        }
    }
}
