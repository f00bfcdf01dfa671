/*
 * Keeps the sample's Poisson's ratio, fluid density and thermal expansion coefficient in the
 * instrument's scalar bucket and passes them on. Before a test, InitForTest writes them to the
 * instrument's TOC entries. When bucket scalars change, the selected geometry is told about each
 * changed id. CopyToGeometry and CopyToSample push all three ids to a geometry or sample on
 * request. The single scalarIds list defines which scalars are created, saved and copied.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;


using TartDBWrapper = CalroVex.AresLink.TartDBWrapper;
using TdbSaveDef = CalroVex.AresLink.Toc09Def;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Class to hold the scalars that belong to the sample that instrument "uses" during tests.
    /// </summary>
    public sealed class SampleScalars : InstrControlBase, ISampleScalars
    {
        public static Guid BucketGuid = new Guid("{5AEC068C-2264-4c04-AEBF-9260CA2AC94D}");
        /// <summary>
        /// This order is the order in which scalars are created and copied.
        /// </summary>
        readonly List<Guid> scalarIds = new List<Guid> { ScalarIds.SamplePoissonsRatio, ScalarIds.SampleFluidDensity, RheologyScalarIds.ThermalExpansionCoefficient };


        /// <summary>
        /// Scalars are created and the change handler attached before every bucket scalar is set
        /// visible.
        /// </summary>
        public SampleScalars(IInstrument instr)
            : base(instr, BucketGuid)
        {
            initScalars();
            Bucket.SetAllScalarsVisible(true);
        }

        protected override void initScalars()
        {
            base.initScalars();
            foreach (var id in scalarIds)
            {
                AddBucket(id);
            }

            Bucket.Events.OnChanged += Scalars_Changed;
        }

        public override List<Guid> SaveScalarSet
        {
            get { return scalarIds; }
        }

        /// <summary>
        /// Fluid density is scaled by 0.001 before sending, so a stored 1000 is pushed as 1.0; the
        /// other two values go unchanged. pushTartDouble results are ignored, so an entry whose
        /// server type is not FLOAT is skipped silently and only the base InitForTest result is
        /// returned.
        /// </summary>
        public override bool InitForTest()
        {
            double fluidDensity = (Bucket[ScalarIds.SampleFluidDensity] as SuperValue).GetDouble() * 0.001;
            double poisson = (Bucket[ScalarIds.SamplePoissonsRatio] as SuperValue).GetDouble();
            double expansionCoeff = (Bucket[RheologyScalarIds.ThermalExpansionCoefficient] as SuperValue).GetDouble();

            pushTartDouble(TdbSaveDef.TocDef.TAU_TOC_FLOG_FLUIDDENSITY, fluidDensity);
            pushTartDouble(TdbSaveDef.TocDef.TAU_TOC_FLOG_POISSON, poisson);
            pushTartDouble(TdbSaveDef.TocDef.TAU_TOC_FLOG_EXPANSIONCOEFF, expansionCoeff);

            return base.InitForTest();
        }

        /// <summary>
        /// Writes the value as a float and waits for that transmission before returning, so the
        /// three pushes in InitForTest run one after another. Returns false without writing when
        /// the entry's type is not FLOAT.
        /// </summary>
        private bool pushTartDouble(TdbSaveDef.TocDef td, double d)
        {
            TartDBWrapper.ISuperTartDB stb = (Instr as AresG2Instrument).SuperTart;
            TartDBWrapper.TartCast tc = stb.GetObjType(td);
            if (tc == TartDBWrapper.TartCast.FLOAT)
            {
                stb.SetObject(td, (float)d);
                stb.PushObjectToServer(td);
                stb.WaitTx(td);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// An event may carry ScalarChangedInBucketEventArgs or ScalarChangedEventArgs; the id is
        /// taken from whichever it is, and other kinds are skipped. Every id found is forwarded
        /// inside one Transaction on the sending bucket. Nothing happens when no geometry is
        /// selected.
        /// </summary>
        private void Scalars_Changed(object sender, MultipleEventArgs e)
        {
            ScalarBucket sb = sender as ScalarBucket;
            if (sb == null)
                return;
            IGeometryScalars geometry = GetSelectedGeometry();
            if (geometry == null)
                return;

            using (Transaction t = Transaction.On(sb))
            {
                for (int index = 0; index < e.Count; ++index)
                {
                    Guid scalarId = Guid.Empty;
                    ScalarChangedInBucketEventArgs evArgs = e[index] as ScalarChangedInBucketEventArgs;

                    if (evArgs != null)
                    {
                        scalarId = evArgs.Id;
                    }
                    else
                    {
                        ScalarChangedEventArgs scArgs = e[index] as ScalarChangedEventArgs;
                        if (scArgs != null)
                        {
                            scalarId = scArgs.ScalarId;
                        }
                    }

                    if (scalarId != Guid.Empty)
                    {
                        geometry.OnRelatedScalarChanged(scalarId, Scalars);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the instrument has no geometry manager or the selected geometry does
        /// not implement IGeometryScalars.
        /// </summary>
        private IGeometryScalars GetSelectedGeometry()
        {
            IGeometryScalars geometry = null;
            IInstrumentGeometry instrument = Instr as IInstrumentGeometry;
            if (instrument != null && instrument.GeometryManager != null)
            {
                geometry = instrument.GeometryManager.SelectedGeometry as IGeometryScalars;
            }
            return geometry;
        }

        public void SelectedGeometryChanged()
        {
            CopyToGeometry(GetSelectedGeometry());
        }

        /// <summary>
        /// Accepts any IGeometry; a geometry without IGeometryScalars is ignored.
        /// </summary>
        public void CopyToGeometry(IGeometry geometry)
        {
            CopyToGeometry(geometry as IGeometryScalars);
        }

        private void CopyToGeometry(IGeometryScalars geometry)
        {
            if (geometry != null)
            {
                foreach (Guid id in scalarIds)
                {
                    geometry.OnRelatedScalarChanged(id, Scalars);
                }
            }
        }

        /// <summary>
        /// Only samples implementing ISampleScalarUpdate receive the values, and each of the three
        /// ids is passed with the whole scalar set.
        /// </summary>
        public void CopyToSample(Sample sample)
        {
            ISampleScalarUpdate adjustableSample = sample as ISampleScalarUpdate;
            if (adjustableSample != null)
            {
                foreach (Guid id in scalarIds)
                {
                    adjustableSample.OnRelatedScalarChanged(id, Scalars);
                }
            }
        }
    }
}
