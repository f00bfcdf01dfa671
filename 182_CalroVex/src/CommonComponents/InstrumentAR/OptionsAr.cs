/*
 * Keeps a scalar pool of general options that always has child buckets for instrument options and
 * experiment options, adding them after construction, after copying and after deserialization.
 * Read and Write wrap the inherited serialization in an envelope carrying this class's type id and
 * version, and both hold the lock on key while they run.
 */
using System;
using System.IO;

using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public class OptionsAr : ResultsHandler.InstrumentGeneral.Options
    {
        public OptionsAr() 
        {
            CreateSubBuckets();
        }

        /// <summary>
        /// Each bucket is added only when GetChildBucket returns null, so calling this repeatedly
        /// never adds a second bucket with the same id.
        /// </summary>
        public void CreateSubBuckets()
        {
            if(ScalarPool.GetChildBucket(ArOptions.InstrumentOptionsBucketId)==null)
            {
                ScalarPool.AddBucket(ArOptions.InstrumentOptionsBucketId);
            }
            if(ScalarPool.GetChildBucket(ArOptions.ExperimentOptionsBucketId)==null)
            {
                ScalarPool.AddBucket(ArOptions.ExperimentOptionsBucketId);
            }        
        }  


        public override object Clone()
        {
            OptionsAr result = new OptionsAr();
            result.CopyFrom(this);
            return result;
        }

        public override void CopyFrom(object o)
        {
            
            CheckParameter.ForNull(o);
            OptionsAr source = o as OptionsAr;

            // The source must be an OptionsAr; this check is on the cast result, before any state
            // is copied.
            CheckParameter.ForAsFailure(source);

            base.CopyFrom(source);

            // Runs after the base copy so the buckets exist even if the copied data lacked them.
            CreateSubBuckets();
        }

        public override bool Read(BinaryReader reader,IFastSerializationLog log, object o)
        {
            lock (key)
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte readVersion;
                int readSize;
                // The content is read, and PostRead called, only when PreRead reports success;
                // otherwise false is returned.
                bool success = helper.PreRead(out readVersion, out readSize);
                if (success == true)
                {
                    success = FastReadContent(reader, log, o);
                    helper.PostRead();
                }
                return success;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (key)
            {
                // FastWriteContent is passed as a handler so Functions.WriteObject can write the
                // base content inside the envelope.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version,
                    new WriteContentHandler(FastWriteContent));
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool success = base.Read(reader, log, o);
            CreateSubBuckets();
            return success;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context )
        {
            base.Write(writer, context, entityId);
        }

        #region Serialization

        /// <summary>
        /// Read and Write take the type id and version from these same properties.
        /// </summary>
        private short ObjectTypeId
        {
            get
            {
                return 10755;
            }
        }

        private byte Version
        {
            get
            {
                return 1;
            }
        }

        #endregion
    }
}
