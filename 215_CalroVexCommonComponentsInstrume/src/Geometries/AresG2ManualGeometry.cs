/*
 * Models a manually entered geometry for the ARES-G2 instrument. It holds four user-supplied
 * conversion constants, a normal-force factor and a gap as dimension scalars, and copies them into
 * a geometry-factor bucket in CalculateFactors. The constructor registers the static dims table as
 * limits and then applies defaults. FromArray and ToArray move the four constants between the
 * dimension bucket and a float array, scaling each one. Property access, serialization, copying
 * and page building run under the inherited key lock. Reading and writing wrap the base class
 * content in this type's own object id and version.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis;
using System.Drawing;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Resources;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using System.IO;
using CalroVex.Utils;
using CalroVex.CommonComponents.General.FastSerialization;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    /// <summary>
    /// Geometry whose factors are typed in directly rather than derived from physical measurements.
    /// It also implements the ITartGeometry array and instrument hooks.
    /// </summary>
    public class AresG2ManualGeometry : RheologyGeometry, ITartGeometry, IGeometry
    {
        /// <summary>
        /// the default ctor
        /// </summary>
        public AresG2ManualGeometry()
        {
            InstrumentType = InstrumentType.AresG2;
            // dims is static, so it is already built here. AddLimits runs before SetDefaults, so
            // the default dimensions are created against registered limits.
            AddLimits(dims);
            Type = GeometryType.ManualAresG2;

            SetDefaults();
        }

        public static IGeometry Create(GeometryType type)
        {
            return new AresG2ManualGeometry();
        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        /// <summary>
        /// Each constant has a lower bound of 0 and an upper bound of double.MaxValue. The gap
        /// definition below also takes a variable constant and a much tighter upper range.
        /// </summary>
        public static GeometryParameterDefinition StressConstantDimension = new GeometryParameterDefinition(RheologyScalarIds.StressConstant, 0, double.MaxValue, 1);

        public static GeometryParameterDefinition StrainConstantDimension = new GeometryParameterDefinition(RheologyScalarIds.StrainConstant, 0, double.MaxValue, 10);

        public static GeometryParameterDefinition LinearStressConstantDimension = new GeometryParameterDefinition(RheologyScalarIds.LinearStressConstant, 0, double.MaxValue, 1);

        public static GeometryParameterDefinition LinearStrainConstantDimension = new GeometryParameterDefinition(RheologyScalarIds.LinearStrainConstant, 0, double.MaxValue, 10);

        public static GeometryParameterDefinition NormalStressConstantDimension = new GeometryParameterDefinition(RheologyScalarIds.NormalForceFactor, 0, double.MaxValue, 0);

        public static GeometryParameterDefinition GapDimension = new GeometryParameterDefinition(RheologyScalarIds.Gap, VariableConstants.Gap, 0, .05, 0.001);

        /// <summary>
        /// Static initializers run in textual order, so this array must stay below the six
        /// definitions it lists. If it moved above them, it would capture null entries.
        /// </summary>
        private static readonly GeometryParameterDefinition[] dims = new GeometryParameterDefinition[]
        {
            StressConstantDimension,
            StrainConstantDimension,
            LinearStressConstantDimension,
            LinearStrainConstantDimension,
            NormalStressConstantDimension,
            GapDimension
        };

        /// <summary>
        /// Reads and writes the gap through the dimension bucket under the lock, so a reader never
        /// sees a half-applied SetDimension.
        /// </summary>
        public override double Gap
        {
            get
            {
                lock (key)
                {
                    return GetDimension(RheologyScalarIds.Gap);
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
        /// Slot indices into the float array used by FromArray and ToArray. 0 is stress, 1 is
        /// strain, 2 is linear stress and 3 is linear strain. Any array passed in needs at least
        /// four elements.
        /// </summary>
        private const int ktID = 0;
        private const int ksID = 1;
        private const int knID = 2;
        private const int ksnID = 3;

        public static Icon Icon => Resources.manualFactor;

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

        #region IGeometry Members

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



        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-Manual";
                }
            }
        }

        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-Manual";
                }
            }
        }

        /// <summary>
        /// Supplies the ARES-G2 constants page. GetWizardPages reaches it through
        /// GetConstantsPageDefinition.
        /// </summary>
        protected override IGeometryPage GetConstantsPage()
        {
            return new AresG2ConstantsPage();
        }

        public void SetInstrument(InstrumentType instrType)
        {
            this.InstrumentType = instrType;
        }

        /// <summary>
        /// No value of this geometry can be edited in user-mode experiments, whatever the guid.
        /// </summary>
        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            return false;
        }

        /// <summary>
        /// Only the five constants can be edited after a run. The gap and any other guid return
        /// false.
        /// </summary>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            if (guid == StressConstantDimension.ScalarId
                || guid == StrainConstantDimension.ScalarId
                || guid == LinearStressConstantDimension.ScalarId
                || guid == LinearStrainConstantDimension.ScalarId
                || guid == NormalStressConstantDimension.ScalarId)
            {
                return true;
            }
            return false;
        }

        public override Guid GapDimensionId
        {
            get
            {
                return GapDimension.ScalarId;
            }
        }

        #region CreateConstant

        /// <summary>
        /// The calculated ( out ) bucket order should match the
        /// GeometryFactorIndex enum
        /// </summary>
        /// <param name="dimensions"></param>
        /// <returns>The created GeometryFactors.</returns>
        protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
        {
            // Builds a new factors bucket from the dimensions. The four constants and the normal
            // factor are copied one to one, and the gap is not carried over.
            ScalarBucket f = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
            f[StressConstantDimension.ScalarId].SetValue(dimensions[StressConstantDimension.ScalarId].GetDouble());
            f[StrainConstantDimension.ScalarId].SetValue(dimensions[StrainConstantDimension.ScalarId].GetDouble());
            f[LinearStressConstantDimension.ScalarId].SetValue(dimensions[LinearStressConstantDimension.ScalarId].GetDouble());
            f[LinearStrainConstantDimension.ScalarId].SetValue(dimensions[LinearStrainConstantDimension.ScalarId].GetDouble());
            // The source is read under NormalStressConstantDimension's id, which is
            // RheologyScalarIds.NormalForceFactor. The value therefore lands under the same id it
            // came from.
            f[RheologyScalarIds.NormalForceFactor].SetValue(dimensions[NormalStressConstantDimension.ScalarId].GetDouble());

            // A manual geometry has no dielectric constant, so the factor is set to NaN rather
            // than left at a number that could be taken as real.
            f[RheologyScalarIds.DielectricConstant].SetValue(Double.NaN);

            return f;
        }

        #endregion

        #region IGeometry defaults

        private void SetDefaults()
        {

            Name = Resources.ManualGeometryType;
            Notes = string.Empty;

            // Builds a bucket of the default values from dims and hands it to SetDimensions. The
            // temporary bucket is then disposed.
            ScalarBucket d = CreateDefaultDimensions(dims);
            SetDimensions(d);
            d.Dispose();

            // Tart defaults are applied after the dimensions are in place. The show flags are set
            // last.
            GeometryAresG2Helper.SetTartDefaults(this);
            SetShowDefaults();
        }

        /// <summary>
        /// Hides the rotational constants and shows the thermal-compensation mode and mass.
        /// UpdateShowDefaults reapplies these flags after the base defaults, so this override takes
        /// precedence over them.
        /// </summary>
        private void SetShowDefaults()
        {
            ShowRotationalConstants = false;
            ShowGeometryThermalCompMode = true;
            ShowMass = true;
        }

        #endregion

        #region copy, clone, et. al.

        public override bool Read(BinaryReader reader,
    IFastSerializationLog log, object o)
        {
            lock (key)
            {

                bool result = true;
                FastSerializationReadHelper2 helper =
                    new FastSerializationReadHelper2(ObjectTypeId,
                    Version, reader, log, this);

                byte serializedVersion;
                int serializedByteCount;
                // PreRead checks the stream header against ObjectTypeId and Version and reports
                // the stored version and byte count.
                result = helper.PreRead(out serializedVersion,
                    out serializedByteCount);

                // Content is read, and PostRead called, only when the header was accepted. On a
                // failed header the method returns false and reads nothing more.
                if (result)
                {
                    result = FastReadContent(reader, log, serializedVersion,
        serializedByteCount, o);

                    helper.PostRead();
                }
                helper = null;

                return result;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (key)
            {
                // Passes FastWriteContent as the callback, so the stream contains this type's id
                // and version wrapped around the base content.
                return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        /// <summary>
        /// The stored version and byte count are ignored. Version 1 content is exactly the base
        /// class content, so reading delegates to base.Read.
        /// </summary>
        private bool FastReadContent(BinaryReader reader,
            IFastSerializationLog log,
            byte thisVersion,
        int thisByteCount,
        object o)
        {
            bool result = true;
            if (result)
            {
                result = base.Read(reader, log, o);
            }
            return result;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        private const short OBJECT_TYPE_ID = 11035;

        private short ObjectTypeId
        {
            get
            {
                return OBJECT_TYPE_ID;
            }
        }

        /// <summary>
        /// Any time the stuff changes, increment this and make a differnet
        /// FastReadContentV&lt;VERSION&gt; method.
        /// </summary>
        private const byte OBJECT_VERSION = 1;

        private byte Version
        {
            get
            {
                return OBJECT_VERSION;
            }
        }

        #endregion

        /// <summary>
        /// GapStartMode is a plain auto-property. This file neither serializes nor copies it.
        /// </summary>
        public GapStartModeDef GapStartMode
        {
            get; set;
        }

        /// <summary>
        /// Scales the array values into the dimension bucket. ksID is stored as is. ktID is
        /// multiplied by 10197.162129779283 and divided by 10, so 2 becomes about 2039.43. knID is
        /// multiplied by 101.9716213 and divided by 10, so 5 becomes about 50.99. ksnID is
        /// multiplied by 1e3, so 0.5 becomes 500.
        /// </summary>
        public void FromArray(float[] fg)
        {
            lock (key)
            {
                DimensionsBucket[StrainConstantDimension.ScalarId].SetValue(fg[ksID]);
                DimensionsBucket[StressConstantDimension.ScalarId].SetValue((fg[ktID] * 10197.162129779283) / 10);

                double n = fg[knID] * 101.9716213 / 10;
                // The normal factor and the gap are not written here, so they keep their current
                // values.
                double m = fg[ksnID] * 1e3;

                DimensionsBucket[LinearStressConstantDimension.ScalarId].SetValue(n);
                DimensionsBucket[LinearStrainConstantDimension.ScalarId].SetValue(m);
            }
        }

        /// <summary>
        /// Applies the inverse of FromArray's scaling and narrows each value to float. 2039.43 ×
        /// 9.80665e-05 × 10 gives about 2 again, because 10197.162129779283 × 9.80665e-05 is about
        /// 1. A round trip can differ slightly because of float precision.
        /// </summary>
        public void ToArray(float[] fg)
        {
            lock (key)
            {
                fg[ksID] = (float)StrainConstant;
                fg[ktID] = (float)(StressConstant * 9.80665e-05 * 10.0);
                fg[knID] = (float)(LinearStressConstant / 101.9716213 * 10.0);
                fg[ksnID] = (float)(LinearStrainConstant / 1e3);
            }
        }

        #region ITartGeometry Members

        /// <summary>
        /// Manual geometries take nothing from the instrument, so this reports success without
        /// changing any state.
        /// </summary>
        public bool UpdateFromInstrument(ITartInstrument instr)
        {
            //for plan manual or taper we don't do anything.
            return true;
        }

        #endregion

        #region Copy, Clone, Etc

        public override object Clone()
        {
            lock (key)
            {
                // A fresh instance first gets the constructor defaults, and CopyFrom then
                // overwrites them from this one.
                AresG2ManualGeometry g = new AresG2ManualGeometry();
                g.CopyFrom(this);
                return g;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (key)
            {
                // A null argument, or an object that is not an AresG2ManualGeometry, is rejected
                // before anything is copied. This override adds no fields of its own beyond
                // base.CopyFrom.
                CheckParameter.ForNull(o, null);

                AresG2ManualGeometry rhs = o as AresG2ManualGeometry;
                CheckParameter.ForAsFailure(rhs);
                base.CopyFrom(rhs);

            }
        }

        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                // Wizard order is the manual constants entry page, then the constants page, then
                // name and notes.
                List<GeometryPageDefinition> pages = new List<GeometryPageDefinition>
                {
                    new GeometryPageDefinition(new ManualGeometryDimensionsPage(), Resources.WizardManualConstantsTitle, Resources.WizardManualConstantsDescription),

                    GetConstantsPageDefinition(),

                    GetNameAndNotesPage()
                };

                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }

        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                // Wraps the shared static array, so callers get a read-only view of the same six
                // definitions used for limits and defaults.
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

        public override List<Guid> ScalarsMustNotPrint
        {
            get
            {
                // Appends the ARES-G2 print helper's exclusions for this geometry type to the base
                // list.
                List<Guid> scalars = base.ScalarsMustNotPrint;
                scalars.AddRange(new AresG2GeometryPrintHelper().GetScalarsMustNotPrint(this, Type));
                return scalars;
            }
        }

        public override List<ScalarNameReplacement> ScalarNameReplacements
        {
            get
            {
                // Appends the ARES-G2 print helper's replacements to the base list.
                List<ScalarNameReplacement> scalarsNameReplace = base.ScalarNameReplacements;
                scalarsNameReplace.AddRange(new AresG2GeometryPrintHelper().ScalarNameReplacements);
                return scalarsNameReplace;
            }
        }

        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // Export mapping for seven scalars. It includes BackoffDistance, exported as
                // LoadingGap, which is not one of the six dims entries. The normal force factor is
                // exported under the NormalStressConstant name.
                return new List<GeometryDimensionInformation>()
                {
                   GeometryDimensionInformation.CreateDouble(RheologyScalarIds.StressConstant, Common.DataExportSchema.Geometry.StressConstant),
                   GeometryDimensionInformation.CreateDouble(RheologyScalarIds.StrainConstant, Common.DataExportSchema.Geometry.StrainConstant),
                   GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStressConstant, Common.DataExportSchema.Geometry.LinearStressConstant),
                   GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStrainConstant, Common.DataExportSchema.Geometry.LinearStrainConstant),
                   GeometryDimensionInformation.CreateDouble(RheologyScalarIds.NormalForceFactor, Common.DataExportSchema.Geometry.NormalStressConstant),
                   GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Gap, Common.DataExportSchema.Geometry.Gap),
                   GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance, Common.DataExportSchema.Geometry.LoadingGap)
                };
            }
        }

        #endregion
        /// <summary>
        /// A manual geometry takes part in no gap check.
        /// </summary>
        public override GapCheckType GapCheckType => GapCheckType.None;

        #endregion

    }
}
