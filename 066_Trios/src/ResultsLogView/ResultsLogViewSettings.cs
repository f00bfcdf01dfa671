/*
 * Saves the results log view settings as a legacy fast-serialization record that holds only a
 * header and a footer. Write emits the record tagged with ObjectTypeId and Version, and Read
 * checks that header through a read helper and then closes it. Both run under a lock on Key.
 */
using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;
using CalroVex.Utils;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.General.FastSerialization;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace Trios.ResultsLogView
{
    public sealed class ResultsLogViewSettings:AppViewSettingsBase
	{
	    #region Constructors

        public ResultsLogViewSettings():base(40)
		{
		}

		#endregion Constructors

        #region Private Properties

        /// <summary>
        /// Read and Write must use the same type id, or a stored record will not match when it is
        /// read back.
        /// </summary>
        short ObjectTypeId
        {
            get { return 9221; }
        }

        byte Version
        {
            get { return 1; }
        }

        #endregion Private Properties

        #region Overrides

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
            lock (this.Key)
            {
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte actualVersion;
                int dataLength;
                // PostRead runs only after PreRead accepts the header. The result of PreRead is
                // returned to the caller, and no payload fields are read between the two calls.
                bool ret = readHelper.PreRead(out actualVersion, out dataLength);
                if (ret)
                {
                    readHelper.PostRead();
                }

                return ret;
            }
		}

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?),
            Keyword elementKeyword = null)
		{
            lock (Key)
            {
                return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
            }
		}

        #endregion Overrides
    }
}
