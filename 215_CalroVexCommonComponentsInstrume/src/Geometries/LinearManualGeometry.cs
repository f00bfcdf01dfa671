/*
 * Holds a manual linear geometry, where the stress and strain constants are entered directly
 * instead of being worked out from physical sizes. The constructor registers limits for the three
 * parameters in dims, sets the geometry type, then writes defaults. CalculateFactors copies the
 * two constants straight into the factor bucket. FromArray and ToArray convert between the
 * instrument's float array and the stored units. Serialization wraps the base class content in
 * this type's own id and version. Most members run under a lock on the shared key object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    /// <summary>
    /// This class contains all the information needed to define a manual linear geometry
    /// </summary>
    public class LinearManualGeometry : RheologyGeometry, ITartGeometry, IRheologyGeometry
    {

        #region Object Variables

        private const int ktID =              0;
        private const int ksID =              1;

        public static GeometryParameterDefinition LinearStressConstantDimension  = new GeometryParameterDefinition(RheologyScalarIds.LinearStressConstant,    0.0, double.MaxValue,  1);
        public static GeometryParameterDefinition LinearStrainConstantDimension  = new GeometryParameterDefinition(RheologyScalarIds.LinearStrainConstant,   0.0, double.MaxValue, 10);
        public static GeometryParameterDefinition GapDimension                  = new GeometryParameterDefinition(RheologyScalarIds.Gap, CalroVex.CommonComponents.Variables.VariableConstants.Gap, 0.0, 50.0e-3, 1.0E-3);

        /// <summary>
        /// This single array feeds AddLimits, CreateDefaultDimensions and GetDimensionDefinitions,
        /// so the same three definitions drive the limits, the defaults and the reported dimension
        /// list.
        /// </summary>
        private static readonly GeometryParameterDefinition[] dims = new GeometryParameterDefinition[] {LinearStressConstantDimension, LinearStrainConstantDimension, GapDimension};

        #endregion

        #region Properties
        public override Double Gap
        {
            // The gap is kept as an ordinary dimension keyed by RheologyScalarIds.Gap, so reading
            // and writing it go through the dimensions bucket like the two constants.
            get { lock (key) { return GetDimension(RheologyScalarIds.Gap); } }
            set { lock (key) { SetDimension(RheologyScalarIds.Gap, value); } }
        }

        public static Icon Icon
        {
            // This is static so callers can get the icon without an instance; TypeImage returns
            // the same resource.
            get { return Resources.manualFactor; }
        }

        public override Icon TypeImage
        {
            get { lock (key) { return Icon; } }
        }

        /// <summary>
        /// Xaml file with geometry
        /// </summary>
        public override string XAMLFileNameExperiment
        {
            // The experiment view and the geometry dialog both return the same name, so they share
            // one layout.
            get { lock (key) { return "AresG2Geometry-LinearManual"; } }
        }

        /// <summary>
        /// Xaml file for geometry dialog
        /// </summary>
        public override string XAMLFileNameGeometry
        {
            get { lock (key) { return "AresG2Geometry-LinearManual"; } }
        }

        /// <summary>
        /// Sets the instrument type
        /// </summary>
        /// <param name="instrType"></param>
        public void SetInstrument(InstrumentType instrType)
        {
            // This replaces the AresG2 value the constructor sets.
            InstrumentType = instrType;
        }

        public override Guid GapDimensionId
        {
            get { return GapDimension.ScalarId; }
        }

        public override GapCheckType GapCheckType
        {
            // This is fixed whatever the current dimensions are.
            get { return GapCheckType.RotationalGapPositionCheck; }
        }

        #endregion

        #region Object Lifecycle

        public LinearManualGeometry()
        {
            InstrumentType = InstrumentType.AresG2;
            // Limits are registered before SetDefaults, which builds its default bucket from the
            // same dims array.
            AddLimits(dims);
            Type = GeometryType.LinearManual;
            SetDefaults();
        }


        public static IGeometry Create(GeometryType type)
        {
            // The type argument is ignored, and every call returns a fresh default instance; the
            // parameter is there only to fit the factory signature.
            return new LinearManualGeometry();
        }

        #endregion

        #region Calculation Methods


        /// <summary>
        /// Calculates the values for all the factors based on the current dimensions
        /// Note this method does not set anything, so the factors have not really been calculated
        /// </summary>
        /// <returns></returns>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            // Each factor is a one-for-one copy of the matching dimension, so a stress constant of
            // 1 becomes a stress factor of 1. The dielectric constant is set to NaN because this
            // geometry supplies no value for it.
            ScalarBucket sb = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);

            ((SuperValue) sb[LinearStressConstantDimension.ScalarId]).SetValue(((SuperValue) dimensions[LinearStressConstantDimension.ScalarId]).GetDouble());
            ((SuperValue) sb[LinearStrainConstantDimension.ScalarId]).SetValue(((SuperValue) dimensions[LinearStrainConstantDimension.ScalarId]).GetDouble());
            ((SuperValue) sb[RheologyScalarIds.DielectricConstant]).SetValue(double.NaN);
            return sb;
        }
        #endregion

        #region Scalars and Factors

        /// <summary>
        /// Set the default values in the DimensionBucket
        /// </summary>
        private void SetDefaults()
        {
            Name           = Resources.ManualGeometryType;
            Notes          = string.Empty;

            ScalarBucket multipliers = CreateDefaultDimensions(dims);

            SetDimensions(multipliers);
            // The temporary bucket is disposed right after its values are passed to SetDimensions.
            multipliers.Dispose();

            // The RSA scalars are added after the dimensions are set, and the show flags are set
            // last.
            GeometryAresG2Helper.AddRSAGeometryScalars(this);

            SetShowDefaults();

        }
        private void SetShowDefaults()
        {
            GeometryAresG2Helper.SetRSAShowDefaults(this, true, false);
            // This line runs after the helper call, so it overrides any value the helper set for
            // the linear constants.
            ShowLinearConstants = false;
        }
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            // Running after the base method lets this geometry's show settings win over the base
            // defaults.
            SetShowDefaults();
        }
        #endregion

        public override string TypeString
        {
            get { lock(key){ return Resources.ManualGeometryType; } }
        }

        protected override IGeometryPage GetConstantsPage()
        {
            return new RSAG2ConstantsPage();
        }

        public void FromArray(float[] fg)
        {
            lock(key)
            {
                //Units for strain in the array are per mm.
                //Here it is in meters, 1mm = 1/1000 m

                if (ExtensionMethods.IsZeroish(fg[1]))
                {
                    fg[1] = 1.0f;
                }
                // Zeroish entries are replaced with 1 in the caller's own array. This keeps both
                // constants positive, which IsValid requires.
                if (ExtensionMethods.IsZeroish(fg[0]))
                {
                    fg[0] = 1.0f;
                }
                // For example, fg[1] = 0.5 per mm gives 0.5 × 1000 = 500 per m.
                double fs2x = fg[1]*1000.0;	//Ares strain per mm -> Instrument strain per m. 
                // For example, fg[0] = 10 gives 10 × 101.9716213 / 10 = 101.9716213.
                double fs1x = fg[0]*101.9716213/10.0;

                ((SuperValue) DimensionsBucket[LinearStrainConstantDimension.ScalarId]).SetValue(fs2x);
                ((SuperValue) DimensionsBucket[LinearStressConstantDimension.ScalarId]).SetValue(fs1x);
            }
        }

        public void ToArray(float[] fg)
        {
            lock (key)
            {
                // This is the inverse of FromArray: a strain constant of 500 writes 0.5 and a
                // stress constant of 101.9716213 writes 10. Casting to float can drop precision,
                // so a round trip may not return the exact input.
                fg[1] = (float)(LinearStrainConstant / 1000.0);
                fg[0] = (float)(LinearStressConstant/101.9716213*10.0);
            }
        }

        public bool UpdateFromInstrument(ITartInstrument instr)
        {
            // This returns true without reading anything from the instrument.
            return true;
        }

        public GapStartModeDef GapStartMode { get; set; }

        #region Method Overrides

        public override object Clone()
        {
            lock (key)
            {
                // The new instance first gets its constructor defaults, and CopyFrom then
                // overwrites them with this geometry's values.
                LinearManualGeometry geom = new LinearManualGeometry();
                geom.CopyFrom(this);
                return geom;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (key)
            {
                // A null argument fails the first check. An object of any other type fails the
                // as-cast check, so copying only works between LinearManualGeometry instances.
                CheckParameter.ForNull(o, null);
                LinearManualGeometry geom = o as LinearManualGeometry;
                CheckParameter.ForAsFailure(geom, null);
                base.CopyFrom(geom);
            }
        }

        /// <summary>
        /// Gets all the pages
        /// </summary>
        /// <returns></returns>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                List<GeometryPageDefinition> pages = new List<GeometryPageDefinition>();
                // The wizard shows pages in this order: the manual constants page, the constants
                // page, then the name and notes page.
                pages.Add(new GeometryPageDefinition(new LinearManualGeometryDimensionsPage(), Resources.WizardManualConstantsTitle, Resources.WizardManualConstantsDescription));
                pages.Add(GetConstantsPageDefinition());

                pages.Add(GetNameAndNotesPage());

                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }

        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                // The wrapper is read-only, but it sits over the shared static array.
                return new ReadOnlyCollection<GeometryParameterDefinition>(dims);
            }
        }

        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return Resources.ManualGeometryNameFull;
            }
        }

        public override bool IsValid
        {
            get
            {
                // A valid geometry needs both constants to be numbers above zero. The gap is not
                // checked here.
                if (double.IsNaN(LinearStrainConstant) || (LinearStrainConstant <= 0.0))
                    return false;
                if (double.IsNaN(LinearStressConstant) || (LinearStressConstant <= 0.0))
                    return false;

                return true;
            }
        }
        #endregion Method Overrides

        #region Fast Serialize
        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int thisByteCount;
                // PreRead reads the header and returns the stored version and byte count. The
                // content is read only if the header is accepted, and PostRead runs after the
                // content.
                bool ok = readHelper.PreRead(out thisVersion, out thisByteCount);

                if (ok)
                {
                    // All content comes from base.Read; thisVersion and thisByteCount are passed
                    // in but not used.
                    ok = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    readHelper.PostRead();
                }

                return ok;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (key)
            {
                // FastWriteContent is handed over as a callback, so the writer wraps the base
                // content in this type's id and version.
                return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }
        private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            bool ok = base.Read(reader, log, o);
            return ok;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        private short ObjectTypeId
        {
            // The reader and the writer both use this id, so data written with it must be read
            // back with the same value.
            get { return 11047; }
        }

        private byte Version
        {
            // This version is passed to both PreRead and WriteObject.
            get { return 1; }
        }

        #endregion

        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            // No settings editable in user mode
            return false;
        }

        public override bool IsValueEditable(Guid guid)
        {
            lock(key)
            {
                // A value is editable if the base class allows it or, failing that, if the RSA
                // helper allows it.
                bool ok = base.IsValueEditable(guid);
                if (!ok)
                {
                    ok = GeometryAresG2Helper.IsRSAValueEditable(guid);
                }
                return ok;
            }
        }        

        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // After a run, only the two linear constants stay editable; every other value,
            // including the gap, is locked.
            if ((LinearStressConstantDimension.ScalarId == guid) || (LinearStrainConstantDimension.ScalarId == guid))
                return true;

            return false;
        }

        public override List<Guid> ScalarsMustNotPrint
        {
            get
            {
                List<Guid> guids = base.ScalarsMustNotPrint;
                // The helper's exclusions for this geometry type are appended to the base list.
                guids.AddRange(new AresG2GeometryPrintHelper().GetScalarsMustNotPrint(this, Type));
                return guids;
            }
        }

        public override List<ScalarNameReplacement> ScalarNameReplacements
        {
            get
            {
                List<ScalarNameReplacement> scalars = base.ScalarNameReplacements;

                // The helper's replacements are appended after the base class replacements.
                scalars.AddRange(new AresG2GeometryPrintHelper().ScalarNameReplacements);

                return scalars;
            }
        }

        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // The export list has four entries; the backoff distance, which is not one of the
                // three dims parameters, is exported under the loading gap field.
                return new List<GeometryDimensionInformation>()
                {
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStressConstant, Common.DataExportSchema.Geometry.LinearStressConstant),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStrainConstant, Common.DataExportSchema.Geometry.LinearStrainConstant),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Gap, Common.DataExportSchema.Geometry.Gap),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, Common.DataExportSchema.Geometry.LoadingGap)
                };
            }
        }
    }
}
