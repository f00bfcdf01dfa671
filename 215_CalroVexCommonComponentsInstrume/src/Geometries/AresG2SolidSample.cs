/*
 * Defines the shared base for AresG2 solid-sample geometries: length, width, thickness, diameter
 * and the rectangular-or-cylindrical choice, with limits, defaults, wizard pages, validity and
 * binary serialization. The constructor registers the dimension limits, sets the shape flag and
 * then applies defaults, in that order. Read and Write wrap the base class's content in an
 * envelope keyed by the subclass's ObjectTypeId and a class version. Subclasses supply the type
 * id, can replace the first wizard page and can adjust state after loading through
 * OnFastReadComplete.
 */
using System;
using System.Collections.ObjectModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Utils;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    public abstract class AresG2SolidSample
        : SolidSample,
        ITartGeometry
    {
        /// <summary>
        /// Identifies the concrete subclass in the serialized envelope, so each subclass must
        /// return its own value (the three-point fixture uses 11043).
        /// </summary>
        protected abstract short ObjectTypeId { get; }

        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-SolidSample";
                }
            }
        }

        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-SolidSample";
                }
            }
        }

        /// <summary>
        /// Every value is read-only in user-mode experiment editing, whatever the guid.
        /// </summary>
        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            return false;
        }

        /// <summary>
        /// One static array shared by every instance; it feeds the limits, the default dimensions
        /// and GetDimensionDefinitions.
        /// </summary>
        static readonly GeometryParameterDefinition[] dims = new GeometryParameterDefinition[]
        {
            LengthDimension,
            WidthDimension,
            ThicknessDimension,
            DiameterDimension,
            RectangularOrCylindricalDimension,
        };

        /// <summary>
        /// Built from the values 0, 2π and 0; 2π is one full turn in radians.
        /// </summary>
        public static readonly GeometryParameterDefinition OrientationAngleDefinition =
            new GeometryParameterDefinition(
            RheologyScalarIds.GeometryOrientationAngle,
            0,
            2 * Math.PI,
            0,
            LimitsRecord.LimitsFlags.None);

        protected AresG2SolidSample()
            : this(true)
        {
        }

        /// <summary>
        /// Limits are added before the shape flag is set and defaults applied, so the default
        /// dimensions are created against registered limits.
        /// </summary>
        protected AresG2SolidSample(bool isRectangular)
        {
            InstrumentType = InstrumentType.AresG2;

            AddLimits(dims);
            IsRectangular = isRectangular;

            SetDefaults();
        }

        private void SetDefaults()
        {
            // The bucket is disposed as soon as its values are copied into the geometry.
            using (ScalarBucket bucket = CreateDefaultDimensions(dims))
            {
                SetDimensions(bucket);
            }

            GeometryAresG2Helper.SetTartDefaults(this);

            SetShowDefaults();
        }

        private void SetShowDefaults()
        {
            ShowGeometryThermalCompMode = true;
        }

        /// <summary>
        /// Runs the base reset first and then reapplies this class's show setting, so it takes
        /// precedence over anything the base sets.
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();

            SetShowDefaults();
        }

        protected override IGeometryPage GetConstantsPage()
        {
            return new AresG2ConstantsPage();
        }

        public override bool IsValid
        {
            get
            {
                // In linear mode only the two constants are checked and base.IsValid is skipped;
                // every other mode defers entirely to the base.
                if (CalcType == GeometryCalcType.Linear)
                {
                    // The NaN test is needed because NaN <= 0 is false, so a NaN constant would
                    // otherwise count as valid.
                    if (double.IsNaN(LinearStrainConstant) ||
                        LinearStrainConstant <= 0)
                        return false;

                    if (double.IsNaN(LinearStressConstant) ||
                        LinearStressConstant <= 0)
                        return false;
                }
                else
                    return base.IsValid;

                return true;
            }
        }

        /// <summary>
        /// Page order is dimensions, constants, then name and notes.
        /// </summary>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                System.Collections.Generic.List<GeometryPageDefinition> pages =
                    new System.Collections.Generic.List<GeometryPageDefinition>();

                pages.Add(GetDimensionsPage());

                pages.Add(GetConstantsPageDefinition());

                pages.Add(GetNameAndNotesPage());

                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }

        /// <summary>
        /// Virtual so a subclass can show a different dimensions page while keeping the other
        /// wizard pages.
        /// </summary>
        protected virtual GeometryPageDefinition GetDimensionsPage()
        {
            return new GeometryPageDefinition(
                new RectangleOrCylinderFixtureDimensionsPage(),
                Resources.SolidSampleDimensionsTitle,
                Resources.SolidSampleDimensionsDescription);
        }

        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                // The read-only wrapper keeps callers from altering the shared static array
                // through it.
                return new ReadOnlyCollection<GeometryParameterDefinition>(dims);
            }
        }

        public override bool Read(
            System.IO.BinaryReader reader,
            IFastSerializationLog log, object o)
        {
            lock (key)
            {
                FastSerializationReadHelper2 helper =
                     new FastSerializationReadHelper2(ObjectTypeId,
                     Version, reader, log, this);

                byte thisVersion;
                int thisBytes;
                // PreRead reports the stored version and byte count; content is read and closed
                // with PostRead only if the header was accepted, and a rejected header is returned
                // as false without touching the content.
                bool ret = helper.PreRead(out thisVersion, out thisBytes);

                if (ret)
                {
                    FastReadContent(reader, log, thisVersion, thisBytes, o);
                    helper.PostRead();
                }

                return ret;
            }
        }

        /// <summary>
        /// Content is written between the header and the closing step, so the recorded size matches
        /// what Read expects.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (key)
            {
                return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        bool FastReadContent(System.IO.BinaryReader reader,
             IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // The base content is read first; the subclass hook runs only when that read
            // succeeded, and it receives the stored version.
            bool ret = base.Read(reader, log, o);

            if (ret)
            {
                OnFastReadComplete(thisVersion);
            }

            return ret;
        }

        /// <summary>
        /// Empty by default; subclasses override it to fix up state after a successful load.
        /// </summary>
        protected virtual void OnFastReadComplete(byte thisVersion)
        {
        }

        /// <summary>
        /// Callback for WriteObject: the base content is written under the entity id the writer
        /// assigned.
        /// </summary>
        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        /// <summary>
        /// Envelope version written and passed to the read helper for this class.
        /// </summary>
        byte Version
        {
            get
            {
                return 1;
            }
        }

        public virtual void FromArray(float[] fg)
        {
            throw new System.NotImplementedException();
        }

        public virtual void ToArray(float[] fg)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns true and takes nothing from the instrument.
        /// </summary>
        public virtual bool UpdateFromInstrument(ITartInstrument instr)
        {
            return true;
        }

        public void SetInstrument(InstrumentType instrType)
        {
            InstrumentType = instrType;
        }

        public GapStartModeDef GapStartMode { get; set; }

        public override System.Collections.Generic.List<Guid> ScalarsMustNotPrint
        {
            get
            {
                // Extends the list the base returns with AresG2 ids chosen for this geometry's
                // Type.
                System.Collections.Generic.List<Guid> ret =
                    base.ScalarsMustNotPrint;

                ret.AddRange(new AresG2GeometryPrintHelper()
                    .GetScalarsMustNotPrint(this, Type));

                return ret;
            }
        }

        public override System.Collections.Generic.List<ScalarNameReplacement> ScalarNameReplacements
        {
            get
            {
                System.Collections.Generic.List<ScalarNameReplacement> ret =
                    base.ScalarNameReplacements;

                ret.AddRange(new AresG2GeometryPrintHelper()
                    .ScalarNameReplacements);

                return ret;
            }
        }
    }
}
