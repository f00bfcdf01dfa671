using System;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;

using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;
using CalroVex.CommonComponents.General.FastSerialization;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class OptionsAresG2 : Options
    {
        public override object Clone()
        {
            // Clone and CopyFrom both lock on the same key, and C# locks are reentrant, so the
            // nested CopyFrom does not deadlock.
            lock (key)
            {
                OptionsAresG2 opt = new OptionsAresG2();
                opt.CopyFrom(this);
                return opt;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (key)
            {
                CheckParameter.ForNull(o);
                // Only OptionsAresG2 is accepted; any other type fails the as-cast check before
                // base.CopyFrom runs.
                OptionsAresG2 opt = o as OptionsAresG2;
                CheckParameter.ForAsFailure(opt);
                base.CopyFrom(opt);
            }
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                FastSerializationReadHelper2 h = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                byte thisVersion;
                int thisByteCount;
                // The content is read only when the header check succeeds.
                bool r = h.PreRead(out thisVersion, out thisByteCount);
                if (r)
                {
                    FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    h.PostRead();
                }

                // Runs even when PreRead fails, so Visible is reset from OptionsHelper whether or
                // not any content was read.
                tweakVersion(thisVersion);

                return r;
            }
        }

        /// <summary>
        /// Each Visible flag is set from OptionsHelper.IsValidScalar rather than kept from the
        /// file, so the saved Visible values have no effect. readVersion is not used.
        /// </summary>
        private void tweakVersion(byte readVersion)
        {
            // This call whack on the Visible flags from what's saved in the file. Instead,
            // we'll meet in the middle. PLEASE, in the future, try to keep the DP and file Visible
            // values the same

            foreach (Scalar opt in this.ScalarPool.MainBucket)
                opt.Visible = OptionsHelper.IsValidScalar(opt);
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (key)
            {
                return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            bool r = base.Read(reader, log, o);
            return r;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        /// <summary>
        /// The type id and version must match between Write and Read, since the read helper checks
        /// the header against them.
        /// </summary>
        private short ObjectTypeId { get { return (short)ObjectTypeIds.OptionsAresG2; } }

        private byte Version { get { return 2; } }

    }

}
