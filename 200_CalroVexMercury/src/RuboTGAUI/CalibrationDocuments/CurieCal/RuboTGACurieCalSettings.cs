/*
 * Settings object that serializes as a legacy header with no body, using a fixed object type id
 * and version. Read lets a helper consume the header, and Write emits only the header and footer.
 * Both lock on the base class's Key, so a read and a write on the same instance cannot interleave.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.Mercury.RuboTGAUI.CalibrationDocuments.CurieCal
{
    public sealed class RuboTGACurieCalSettings : AppViewSettingsBase
    {
        #region Constructor

        /// <summary>
        /// The base receives 39, and objTypeId is set to 13640; this value becomes the type id that
        /// Read and Write pass on.
        /// </summary>
        public RuboTGACurieCalSettings()
            : base(39)
        {
            objTypeId = 13640;
        }
        #endregion Constructor

        #region Public Methods

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte version;
                int numberOfCompoundChildren;

                // PreRead reports whether the object was read, and PostRead runs only in that
                // case. The version and child count it outputs are discarded.
                bool isRead = helper.PreRead(out version, out numberOfCompoundChildren);
                if (isRead)
                {
                    helper.PostRead();
                }
                return isRead;
            }
        }

        /// <summary>
        /// entityIdToUse and elementKeyword are ignored; only the type id, version and context
        /// reach the writer.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
            }
        }
        #endregion Public Methods

        #region Private Methods

        private short ObjectTypeId
        {
            get
            {
                return objTypeId;
            }
        }

        /// <summary>
        /// Both Read and Write pass this fixed version of 1.
        /// </summary>
        private Byte Version
        {
            get
            {
                return (1);
            }
        }
        #endregion Private Methods

        #region Private Data Members

        private readonly short objTypeId;
        #endregion Private Data Members
    }
}
