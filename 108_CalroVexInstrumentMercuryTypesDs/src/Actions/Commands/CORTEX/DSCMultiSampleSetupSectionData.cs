/*
 * Extends the DSC setup section with settings for samples B and C (size, pan mass and pan number
 * to load) and flags saying which of samples A, B and C are used. Read, write, copy and the
 * parameter list run the base DSCSetupSectionData step first and then handle the extra fields, so
 * the extra values follow the base data. The use flags are read and written only for instrument
 * versions above 8; otherwise they keep their constructor default of true. The string indexer gets
 * or sets the six numeric settings by name as floats, falling back to the base for other names.
 */
using System;
using System.Collections;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using System.IO;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    public class DSCMultiSampleSetupSectionData : DSCSetupSectionData
    {
        /// <summary>
        /// The extra bytes are four floats and three uint-sized values, the two pan numbers plus
        /// the 4-byte usage bit field, so 16 + 12 = 28 bytes over the base length.
        /// </summary>
        protected override uint _length { get { return base._length + sizeof(float) * 4 + sizeof(uint) * 3; } }

        public DSCMultiSampleSetupSectionData()
        {
            // All samples default to in use, which is what instances read from versions 8 and
            // below keep, since those carry no usage bits.
            UseSampleA = true;
            UseSampleB = true;
            UseSampleC = true;
        }

        public float SampleBSize { get; set; }

        public float SampleCSize { get; set; }

        public float SampleBPanMass { get; set; }

        public float SampleCPanMass { get; set; }

        public uint SampleBPanNumberToLoad { get; set; }

        public uint SampleCPanNumberToLoad { get; set; }

        public bool UseSampleA { get; set; }

        public bool UseSampleB { get; set; }

        public bool UseSampleC { get; set; }

        #region ParmCalibrationData

        public override List<string> Parms
        {
            get
            {
                // Adds the six B and C setting names to the base list; the use flags are not
                // exposed as parameters.
                var parms = base.Parms;
                parms.AddRange(new List<string>
                {
                    "SampleBSize",
                    "SampleCSize",
                    "SampleBPanMass",
                    "SampleCPanMass",
                    "SampleBPanNumberToLoad",
                    "SampleCPanNumberToLoad",
                });
                return parms;
            }

        }

        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "SampleBSize":
                        return SampleBSize;
                    case "SampleCSize":
                        return SampleCSize;
                    case "SampleBPanMass":
                        return SampleBPanMass;
                    case "SampleCPanMass":
                        return SampleCPanMass;
                    case "SampleBPanNumberToLoad":
                        // The uint pan numbers are returned widened to float.
                        return SampleBPanNumberToLoad;
                    case "SampleCPanNumberToLoad":
                        return SampleCPanNumberToLoad;
                    default:
                        return base[index];
                }

            }
            set
            {
                switch (index)
                {
                    case "SampleBSize":
                        SampleBSize = value;
                        return;
                    case "SampleCSize":
                        SampleCSize = value;
                        return;
                    case "SampleBPanMass":
                        SampleBPanMass = value;
                        return;
                    case "SampleCPanMass":
                        SampleCPanMass = value;
                        return;
                    case "SampleBPanNumberToLoad":
                        // The float is cast to uint, dropping any fraction, so 2.9 stores 2.
                        SampleBPanNumberToLoad = (uint)value;
                        return;
                    case "SampleCPanNumberToLoad":
                        SampleCPanNumberToLoad = (uint)value;
                        return;
                    default:
                        base[index] = value;
                        return;
                }
            }
        }

        #endregion ParmCalibrationData

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Base fields come first in the stream, followed by the six values in the order read
            // here.
            base.ReadFromBinary(reader,instrumentVersion);

            SampleBSize = reader.ReadSingle();
            SampleCSize = reader.ReadSingle();
            SampleBPanMass = reader.ReadSingle();
            SampleCPanMass = reader.ReadSingle();
            SampleBPanNumberToLoad = reader.ReadUInt32();
            SampleCPanNumberToLoad = reader.ReadUInt32();

            if (instrumentVersion > 8)
            {
                // Four bytes become a 32-bit BitArray whose bit 0 is the lowest bit of the first
                // byte, so a first byte of 5 marks A and C as used and B as not.
                var bits = new BitArray(reader.ReadBytes(sizeof(uint)));
                UseSampleA = bits[0];
                UseSampleB = bits[1];
                UseSampleC = bits[2];
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            var e = writer.GetNextEntityId(entityIdToUse);
            // The base writes its fields onto the same entity, so base and extra fields share one
            // entity.
            base.Write(writer, context, e);

            writer.WriteField(e, Fields.SampleBSize, SampleBSize);
            writer.WriteField(e, Fields.SampleCSize, SampleCSize);
            writer.WriteField(e, Fields.SampleBPanMass, SampleBPanMass);
            writer.WriteField(e, Fields.SampleCPanMass, SampleCPanMass);
            writer.WriteField(e, Fields.SampleBPanNumberToLoad, SampleBPanNumberToLoad);
            writer.WriteField(e, Fields.SampleCPanNumberToLoad, SampleCPanNumberToLoad);

            // The context must be a boxed int instrument version, the same gate as the read path
            // uses.
            var version = (int) context;
            if (version > 8)
            {
                // Each used sample ORs its SampleUsageBits flag into one uint, which is written as
                // a single field.
                uint sampleUsageBits = 0;
                if(UseSampleA)
                    sampleUsageBits |= (uint)SampleUsageBits.A;
                if (UseSampleB)
                    sampleUsageBits |= (uint)SampleUsageBits.B;
                if (UseSampleC)
                    sampleUsageBits |= (uint)SampleUsageBits.C;

                writer.WriteField(e, Fields.SampleUsageBits, sampleUsageBits);
            }

            return e;
        }

        #region ICloneable

        public override object Clone()
        {
            // Built through the parameterless constructor, then CopyFrom fills in the base and
            // extra fields.
            var setupSectionData = new DSCMultiSampleSetupSectionData();
            setupSectionData.CopyFrom(this);
            return setupSectionData;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            // The source must be a DSCMultiSampleSetupSectionData; a plain DSCSetupSectionData
            // reaches the ForAsFailure check only after the base copy has already run.
            CheckParameter.ForNull(o, "releasing object");
            var setupSeg = o as DSCMultiSampleSetupSectionData;
            CheckParameter.ForAsFailure(setupSeg, "type should be set");
            this.SampleBSize = setupSeg.SampleBSize;
            this.SampleCSize = setupSeg.SampleCSize;
            this.SampleBPanMass = setupSeg.SampleBPanMass;
            this.SampleCPanMass = setupSeg.SampleCPanMass;
            this.SampleBPanNumberToLoad = setupSeg.SampleBPanNumberToLoad;
            this.SampleCPanNumberToLoad = setupSeg.SampleCPanNumberToLoad;
            this.UseSampleA = setupSeg.UseSampleA;
            this.UseSampleB = setupSeg.UseSampleB;
            this.UseSampleC = setupSeg.UseSampleC;

        }
        #endregion ICloneable
    }
}
