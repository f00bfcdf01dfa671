using System;
using System.IO;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    /// <summary>
    /// Double-wall concentric cylinder geometry that adds an axial stress constant factor, a bottom
    /// gap and an inner plug to the base couette, and derives its own linear stress and strain
    /// constants and sample volume.
    /// </summary>
    public class AresG2OSPDblWallCouette : AresG2DoubleWallCouette
    {
        /// <summary>
        /// Default for the axial stress factor; it lies within the 0.1 to 10 range declared by
        /// LinearStressConstantFactorDefinition.
        /// </summary>
        private double DefaultAxialStressFactor = 1.04;
        /// <summary>
        /// Axial stress factor.
        /// </summary>
        public double AxialStressConstantFactor
        {
            get
            {
                lock (key)
                {
                    return GetMiscellaneous(TartScalarIds.GeometryLinearStressConstantFactor);///11291001
                }
            }
            protected set///11290101
            {
                lock (key)
                {
                    SetMiscellaneous(TartScalarIds.GeometryLinearStressConstantFactor, value);
                }
            }
        }

        /// <summary>
        /// Constructor. Initializes default geometry dimensions.
        /// </summary>
        public AresG2OSPDblWallCouette()
        {
            InstrumentType = InstrumentType.AresG2;
            Type = GeometryType.DoubleWallCouetteOSP;
            SetDefaults();
        }

        /// <summary>
        /// Creates new instance of this geometry.
        /// Used by the GeometryFactory to create the correct object.
        /// </summary>
        /// <param name="type">Type to be created. Not used in this implementation.</param>
        /// <returns>New geometry.</returns>
        public static IGeometry Create(GeometryType type)///11014101
        {
            return new AresG2OSPDblWallCouette();
        }

        /// <summary>
        /// Brief description of geometry.
        /// </summary>
        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Resources.DoubleWallCouetteOSPType;
                }
            }
        }

        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-DoubleConcentricCylinders";
                }
            }
        }

        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-DoubleConcentricCylinders";
                }
            }
        }

        /// <summary>
        /// Reads values from an instrument parameter array.
        /// </summary>
        /// <param name="fg">Parameter array</param>
        public override void FromArray(float[] fg)
        {
            // Base fills the shared slots first; slots 6 and 7 are then overwritten with this
            // geometry's gap and axial factor.
            base.FromArray(fg);
            lock (key)
            {
                // Array slots hold millimetres while the model holds metres, so the gap is scaled
                // by 0.001 here and by 1000 in ToArray.
                Gap = fg[6] * 0.001;
                AxialStressConstantFactor = fg[7];
            }
        }

        /// <summary>
        /// Writes values to an instrument parameter array.
        /// </summary>
        /// <param name="fg">Parameter array</param>
        public override void ToArray(float[] fg)
        {
            // Base writes first so slots 6 and 7 end up with this geometry's values, mirroring
            // FromArray.
            base.ToArray(fg);
            lock (key)
            {
                fg[6] = (float)(Gap * 1000.0);
                fg[7] = (float)AxialStressConstantFactor;
            }
        }

        /// <summary>
        /// Calculates constants from geometry dimensions.
        /// Stress calculation.
        /// </summary>
        /// <param name="dimensions">Bucket with available geometry dimensions.</param>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)///11014502 + 11014901
        {
            ScalarBucket transientFactors = base.CalculateFactors(dimensions);
            // Mean of the inside and outside bob radii, i.e. the bob wall centre line; with
            // defaults (0.0294 + 0.032) / 4 = 0.01535 m.
            double rPlugAndGap = (InsideBobDiameter + OutsideBobDiameter) / 4.0;
            // Shifts the bob centre line by the mean of the two wall gaps; with defaults (0.034 -
            // 0.032 + 0.0294 - 0.0277) / 4 = 0.000925, giving 0.014425 m.
            double rCylWallCentroid = rPlugAndGap - (OutsideCupDiameter - OutsideBobDiameter + InsideBobDiameter - InsideCupDiameter) / 4.0;
            // Effective height excludes the bottom gap; defaults give 0.06 - 0.008 = 0.052 m.
            double h = InnerCylinderHeight - Gap;
            // Scales by the editable axial stress factor, so changing that factor must recompute
            // this constant; a zero height or radius divides by zero.
            double linStressConstFactor = AxialStressConstantFactor / (4.0 * Math.PI * h * rPlugAndGap);
            // Log of the radius ratio goes to zero when both radii match, which makes this
            // constant infinite; defaults give ln(0.01535 / 0.014425), about 0.062.
            double linStrainConstFactor = 1.0 / (rPlugAndGap * Math.Log(rPlugAndGap / rCylWallCentroid));

            (transientFactors[RheologyScalarIds.LinearStressConstant] as SuperValue).SetValue(linStressConstFactor);
            (transientFactors[RheologyScalarIds.LinearStrainConstant] as SuperValue).SetValue(linStrainConstFactor);

            return transientFactors;
        }


        /// <summary>
        /// Return the default geometry name
        /// This name can be translate by client
        /// </summary>
        /// <param name="variablesHandler">not used</param>
        /// <param name="preferences">not used</param>
        /// <returns>geometry name</returns>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return Resources.DoubleWallCouetteOSPNameFull;
            }
        }

        private const double DefaultOutsideCupDiameter = 0.034;
        private const double DefaultOutsideBobDiameter = 0.032;
        private const double DefaultInsideBobDiameter = 0.0294;
        private const double DefaultInsideCupDiameter = 0.0277;
        private const double DefaultInnerCylinderHeight = 0.06;
        private const double DefaultGap = 0.008;
        /// <summary>
        /// Wall thickness of the inner plug in metres, subtracted from the inside cup radius in
        /// CalculateSampleVolume.
        /// </summary>
        private const double innerPlugThickness = 0.00275;

        /// <summary>
        /// Sets default dimensions.
        /// </summary>
        private void SetDefaults()
        {
            // Dimension slots must exist before the default values below can be assigned to them.
            ScalarBucket dimensions = CreateDefaultDimensions(dims);
            SetDimensions(dimensions);
            dimensions.Dispose();

            // set default dimension values
            OutsideCupDiameter = DefaultOutsideCupDiameter;
            OutsideBobDiameter = DefaultOutsideBobDiameter;
            InsideBobDiameter = DefaultInsideBobDiameter;
            InsideCupDiameter = DefaultInsideCupDiameter;
            InnerCylinderHeight = DefaultInnerCylinderHeight;
            Gap = DefaultGap;
            AxialStressConstantFactor = DefaultAxialStressFactor;

            // Instrument defaults are applied after the dimensions, so any dimension they touch
            // overrides the values above.
            GeometryAresG2Helper.SetTartDefaults(this);
            SetShowDefaults();

            Name = Resources.DoubleWallCouetteOSPNameFull;
        }

        private void SetShowDefaults()
        {
            ShowGap = true;
            ShowMaterial = false;
            ShowOutsideCupDiameter = true;
            ShowGapTemperatureCompensation = true;
            ShowGeometryThermalCompMode = true;
            ShowCompliance = true;
            ShowMass = true;
            ShowFluidDensityConstant = false;
            ShowLinearConstants = true;
            ShowLinearStressConstantFactor = true;
            ShowOrthogonalStressConstantFactor = true;
            EnableLinearStressConstantFactor = true;
        }

        /// <summary>
        /// Updates which values are shown.
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            // Reapplies this geometry's visibility flags after the base resets them, so these
            // choices always win.
            SetShowDefaults();
        }

        /// <summary>
        /// Local array implementation of dimensions for this geometry.
        /// </summary>
        private static readonly GeometryParameterDefinition[] dims =
            new[] 
			{
                DoubleConcentricCylinders.InsideCupDiameterDimension,
                DoubleConcentricCylinders.InsideBobDiameterDimension,
                DoubleConcentricCylinders.OutsideBobDiameterDimension,
                DoubleConcentricCylinders.OutsideCupDiameterDimension,
                DoubleConcentricCylinders.BobLengthDimension,
                DoubleConcentricCylinders.InnerCylinderHeightDimension,
                DoubleConcentricCylinders.GapDimension
			};

        /// <summary>
        /// Validates dimensions. Ensures nothing less than zero and no major geometry problems.
        /// </summary>
        /// <param name="dimensions">ScalarBucket with current dimensions.</param>
        /// <param name="errorMessage">Output error message.</param>
        /// <returns>True if dimensions are valid. False otherwise.</returns>
        public override bool ValidateDimensions(ScalarBucket dimensions, out string errorMessage)///11014201
        {
            lock (key)
            {
                CheckParameter.ForNull(dimensions, null);

                if (!base.ValidateDimensions(dimensions, out errorMessage))
                    return false;

                // No checks beyond the base ones yet, so a pass from the base is the result.
                bool isGoodSoFar = true;
                return isGoodSoFar;
            }
        }

        /// <summary>
        /// Used to check if value of the given scalar id is allowed to be changed
        /// </summary>
        /// <param name="guid">Scalar identifier</param>
        /// <returns>true if the value can be changed</returns>
        public override bool IsValueEditable(Guid guid)///11014401
        {
            bool isEditable = base.IsValueEditable(guid);

            if (!isEditable)
                isEditable = guid == RheologyScalarIds.GeometryMass ||
                             guid == TartScalarIds.GeometryLinearStressConstantFactor;

            return isEditable;
        }

        /// <summary>
        /// Used to check whether a value is allowed be changed after geometry has been run
        /// </summary>
        /// <param name="guid">scalar identifier</param>
        /// <returns>true if editable</returns>
        public override bool IsValueEditableAfterRun(Guid guid)///11014402
        {
            // Both stress factors remain editable after a run because they only rescale stress and
            // do not change the physical fixture.
            if (guid == TartScalarIds.GeometryLinearStressConstantFactor ||
                guid == RheologyScalarIds.GeometryStressConstantFactor)
                return true;
            else
                return base.IsValueEditableAfterRun(guid);
        }

        /// <summary>
        /// OnMiscellaneousChanged is called after any miscellaneous parameter value is changed.
        /// </summary>
        /// <param name="scalarId">miscellaneous parameter ID</param>
        protected override void OnMiscellaneousChanged(Guid scalarId)
        {
            base.OnMiscellaneousChanged(scalarId);

            // Changing the axial factor feeds into the linear stress constant, so the stored
            // factors are recalculated.
            if (scalarId == LinearStressConstantFactorDefinition.ScalarId)
                CalculateAndStoreFactors();
        }

        /// <summary>
        /// Calculates the approximate amount of sample required for a test
        /// </summary>
        /// <returns>Required sample volume in cubic meters</returns>
        protected override double CalculateSampleVolume()///11014501
        {
            double outerCupRadius = 0.5 * OutsideCupDiameter;
            double outerBobRadius = 0.5 * OutsideBobDiameter;
            double innerCupRadius = 0.5 * InsideCupDiameter;
            double innerBobRadius = 0.5 * InsideBobDiameter;
            // Plug radius is the inside cup radius less its wall thickness; with defaults 0.01385
            // - 0.00275 = 0.0111 m.
            double plugRadius = innerCupRadius - innerPlugThickness;

            // Full cup bore filled up to the bob height plus half the bottom gap; bob and plug
            // volumes are then removed from it.
            double outerCylVolume = Math.PI * outerCupRadius * outerCupRadius * (InnerCylinderHeight + 0.5 * Gap);
            double innerPlugVolume = Math.PI * (innerCupRadius * innerCupRadius - plugRadius * plugRadius) * BobLength;
            double innerBobVolume = Math.PI * (outerBobRadius * outerBobRadius - innerBobRadius * innerBobRadius) * BobLength;

            double volume = outerCylVolume - innerBobVolume - innerPlugVolume;

            return volume;
        }
        /// <summary>
        /// Clone implementation for this geometry
        /// </summary>
        /// <returns>New deep copy of geometry.</returns>
        ///11015001
        public override object Clone()
        {
            lock (key)
            {
                AresG2OSPDblWallCouette copy = new AresG2OSPDblWallCouette();

                copy.CopyFrom(this);
                return copy;
            }
        }

        /// <summary>
        /// Duplicates object values from a given source.
        /// </summary>
        /// <param name="o">Object to copy from</param>
        ///11007601
        public override void CopyFrom(object o)
        {
            lock (key)
            {
                CheckParameter.ForNull(o, null);

                // Only another double-wall geometry of this type is accepted; any other type fails
                // the check before anything is copied.
                AresG2OSPDblWallCouette cylinder = o as AresG2OSPDblWallCouette;
                CheckParameter.ForAsFailure(cylinder, null);

                base.CopyFrom(cylinder);
            }
        }

        /// <summary>
        /// Cuette Stress Constant Factor.
        /// </summary>
        public double LinearStressConstantFactor///11291001
        {
            get
            {
                lock (key)
                {
                    return GetMiscellaneous(LinearStressConstantFactorDefinition.ScalarId);
                }
            }
            protected set///11290101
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
                    // Flag is stored as a number, so any non-zero value reads as shown.
                    return !RheologyGeometry.ValueZero(GetMiscellaneous(TartScalarIds.ShowLinearStressConstantFactor));
                }
            }
            protected set
            {
                lock (key)
                {
                    SetMiscellaneous(TartScalarIds.ShowLinearStressConstantFactor, value);
                }
            }
        }

        public bool EnableLinearStressConstantFactor
        {
            get
            {
                lock (key)
                {
                    return !RheologyGeometry.ValueZero(GetMiscellaneous(EnableLinearStressConstantFactorDefinition.ScalarId));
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

        public static readonly GeometryParameterDefinition LinearStressConstantFactorDefinition =
            new GeometryParameterDefinition(TartScalarIds.GeometryLinearStressConstantFactor, .1, 10.0, 1.0);

        public static readonly GeometryParameterDefinition EnableLinearStressConstantFactorDefinition =
            new GeometryParameterDefinition(TartScalarIds.EnableLinearStressConstantFactor, 0.0, 1.0, 0.0);

        /// <summary>
        /// Type id and version tag this object's block in saved files; changing them breaks reading
        /// files already written.
        /// </summary>
        private short ObjectTypeId { get { return 11057; } }
        private byte Version { get { return 1; } }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            lock (key)
            {
                FastSerializationReadHelper2 fsrh = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion = 0;
                int thisByteCount = 0;
                Boolean retVal = fsrh.PreRead(out thisVersion, out thisByteCount);
                if (retVal)
                {
                    retVal = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    fsrh.PostRead();
                }
                return retVal;
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, Object o)
        {
            // Gap and height are only backfilled when the base read succeeded.
            bool returnVal = base.Read(reader, log, o);

            // The following reset of gap and H are necessary for backwards compatibility.

            if (returnVal) // doesn't need to be set if read didn't succeed.
            {
                // Height presence is captured before the gap is added, because the height default
                // depends on the gap.
                bool hasH = this.DimensionsBucket.Contains(DoubleConcentricCylinders.InnerCylinderHeightDimension.ScalarId);
                // Unlikely, but it could somehow have H and not gap. 
                if (!this.DimensionsBucket.Contains(DoubleConcentricCylinders.GapDimension.ScalarId))
                {
                    // Was not in old .sav but is called for to do the calculations below.
                    (this.DimensionsBucket[DoubleConcentricCylinders.GapDimension.ScalarId] as SuperValue).SetNumericValue(DefaultGap);
                }

                if (!hasH)
                {
                    // Was not there in old .sav but is called for to do the calculations below.
                    (this.DimensionsBucket[DoubleConcentricCylinders.InnerCylinderHeightDimension.ScalarId] as SuperValue).SetNumericValue(BobLength + this.Gap);
                }
                // Names are refreshed after dimensions may have been added.
                this.UpdateCachedNames();
            }
            return returnVal;
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (key)
            {
                return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }
    }
}
