/*
 * Holds a three-position DSC sample. It adds to the inherited thermal sample the names, pan
 * masses, pan numbers and sizes for positions B and C, plus a use flag for each of the three
 * positions. Every property reads or writes a typed value in the inherited Scalars store while
 * holding the Key lock, so concurrent callers see whole values. Cloning goes through CopyFrom.
 * Serialization wraps the base sample's read and write in an envelope tagged with this class's own
 * type id and version.
 */
using System;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.ThermalCommon;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    public class X3Sample : SampleThermal
    {
        #region Constructors
        public X3Sample()
        {
        }
        #endregion Constructors

        /// <summary>
        /// Unlike the use flags below, this getter indexes the scalar without first checking
        /// ContainsScalar.
        /// </summary>
        public string BName
        {
            get
            {
                lock (Key)
                {
                    return Scalars[ThermalScalarIds.BName].GetString();
                }
            }
            set
            {
                lock (Key)
                {
                    Scalars[ThermalScalarIds.BName].SetValue(value);
                }
            }
        }

        public string CName
        {
            get
            {
                lock (Key)
                {
                    return Scalars[ThermalScalarIds.CName].GetString();
                }
            }
            set
            {
                lock (Key)
                {
                    Scalars[ThermalScalarIds.CName].SetValue(value);
                }
            }
        }

        /// <summary>
        /// Pan mass and size are stored as raw doubles with no unit conversion here. The print
        /// helper scales them by 1e6 for display in mg.
        /// </summary>
        public double SampleBPanMass
        {
            get
            {
                lock (Key)
                {
                    return Scalars[ThermalScalarIds.ThermalSampleBPanMass].GetDouble();
                }
            }
            set
            {
                lock (Key)
                {
                    Scalars[ThermalScalarIds.ThermalSampleBPanMass].SetValue(value);
                }
            }
        }

        public int SampleBPanNumber
        {
            get
            {
                lock (Key)
                {
                    return Scalars[ThermalScalarIds.ThermalSampleBPanNumber].GetInt();
                }
            }
            set
            {
                lock (Key)
                {
                    Scalars[ThermalScalarIds.ThermalSampleBPanNumber].SetValue(value);
                }
            }
        }

        public double SampleBSize
        {
            get
            {
                lock (Key)
                {
                    return Scalars[ThermalScalarIds.ThermalSampleBSize].GetDouble();
                }
            }
            set
            {
                lock (Key)
                {
                    Scalars[ThermalScalarIds.ThermalSampleBSize].SetValue(value);
                }
            }
        }

        public double SampleCPanMass
        {
            get
            {
                lock (Key)
                {
                    return Scalars[ThermalScalarIds.ThermalSampleCPanMass].GetDouble();
                }
            }
            set
            {
                lock (Key)
                {
                    Scalars[ThermalScalarIds.ThermalSampleCPanMass].SetValue(value);
                }
            }
        }

        public int SampleCPanNumber
        {
            get
            {
                lock (Key)
                {
                    return Scalars[ThermalScalarIds.ThermalSampleCPanNumber].GetInt();
                }
            }
            set
            {
                lock (Key)
                {
                    Scalars[ThermalScalarIds.ThermalSampleCPanNumber].SetValue(value);
                }
            }
        }

        public double SampleCSize
        {
            get
            {
                lock (Key)
                {
                    return Scalars[ThermalScalarIds.ThermalSampleCSize].GetDouble();
                }
            }
            set
            {
                lock (Key)
                {
                    Scalars[ThermalScalarIds.ThermalSampleCSize].SetValue(value);
                }
            }
        }


        /// <summary>
        /// When the UseSampleA scalar is absent, the getter returns false instead of reading it, so
        /// data without the flag reads as not using position A. The setter writes the flag
        /// unconditionally.
        /// </summary>
        public bool UseSampleA
        {
            get
            {
                lock (Key)
                {
                    //Have this check so that old MercuryDSC Data can still open.
                    return Scalars.ContainsScalar(ThermalScalarIds.UseSampleA) ? Scalars[ThermalScalarIds.UseSampleA].GetBool() : false;
                }
            }
            set
            {
                lock (Key)
                {
                    Scalars[ThermalScalarIds.UseSampleA].SetValue(value);
                }
            }
        }

        public bool UseSampleB
        {
            get
            {
                lock (Key)
                {
                    //Have this check so that old MercuryDSC Data can still open.
                    return Scalars.ContainsScalar(ThermalScalarIds.UseSampleB) ? Scalars[ThermalScalarIds.UseSampleB].GetBool() : false;
                }
            }
            set
            {
                lock (Key)
                {
                    Scalars[ThermalScalarIds.UseSampleB].SetValue(value);
                }
            }
        }

        public bool UseSampleC
        {
            get
            {
                lock (Key)
                {
                    //Have this check so that old MercuryDSC Data can still open.
                    return Scalars.ContainsScalar(ThermalScalarIds.UseSampleC) ? Scalars[ThermalScalarIds.UseSampleC].GetBool() : false;
                }
            }
            set
            {
                lock (Key)
                {
                    Scalars[ThermalScalarIds.UseSampleC].SetValue(value);
                }
            }
        }

        /// <summary>
        /// CopyFrom fills the new instance while the source is locked, so the copy cannot see a
        /// half-updated source through these locked accessors.
        /// </summary>
        public override
            object Clone()
        {
            lock (Key)
            {
                X3Sample t = new X3Sample();
                t.CopyFrom(this);
                return t;
            }
        }

        /// <summary>
        /// Returns false without reading content when PreRead reports nothing to read. Otherwise it
        /// reads the base sample content, and PostRead then completes the envelope.
        /// </summary>
        public override
            bool Read(BinaryReader reader, Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                // PreRead outputs the stored custom version and byte count, which are passed on to
                // FastReadContent.
                byte version; // custom version
                int byteCount;
                bool didRead = helper.PreRead(out version, out byteCount);

                if (didRead)
                {
                    FastReadContent(reader, log, version, byteCount, o);

                    helper.PostRead();
                }

                return didRead;
            }
        }

        /// <summary>
        /// WriteObject writes the envelope with this type id and version. It then calls
        /// FastWriteContent back with the entity id it settled on, which writes the base content.
        /// </summary>
        public override
            EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default, Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                return Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId,
                    Version, FastWriteContent);
            }
        }

        #region Object Serialization Helper methods

        /// <summary>
        /// read content
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        private bool FastReadContent(BinaryReader reader,
            Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log,
            byte thisVersion, int thisByteCount, object o)
        {
            // Delegates all content reading to the base sample read, inside this class's envelope.
            return base.Read(reader, log, o);
        }
        /// <summary>
        /// write custom content
        /// </summary>
        /// <param name="writer"></param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Writes the base sample content under the entity id chosen by WriteObject.
            base.Write(writer, context, entityId);
        }

        #endregion Object Serialization Helper methods

        #region Private object serialization information

        /// <summary>
        /// The type id and version are passed to both the read helper and WriteObject, so Read and
        /// Write must agree on them.
        /// </summary>
        private const short ObjectTypeId = 12371;
        private const byte Version = 1;

        #endregion Private object serialization information
    }
}
