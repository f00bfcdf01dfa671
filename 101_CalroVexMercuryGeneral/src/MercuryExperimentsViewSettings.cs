/*
 * Settings for the experiments view, which keeps only a link to its physical tab and no stored
 * content. Serialization writes just a legacy header and footer with the type id and version 1.
 * Reading consumes that envelope through FastSerializationReadHelper2, while FastReadContent reads
 * nothing. Both directions run under the base lock Key.
 */
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.Mercury.General
{
    public class MercuryExperimentsViewSettings : AppViewSettingsBase
    {
        public MercuryExperimentsViewSettings() : base((int)AppViewType.MercuryExperiments)
        {

        }

        /// <summary>
        /// ConnectView and DisconnectView only set or clear PhysicalView.
        /// </summary>
        public void ConnectView(IAppView tab)
        {
            PhysicalView = tab;
        }

        public void DisconnectView()
        {
            PhysicalView = null;
        }

        #region Serialization methods
        short ObjectTypeId { get { return (short)CalroVex.ThermalCommon.ObjectTypeIds.ExperimentsViewSettings;} }

        /// <summary>
        /// Given to both the read helper and the writer, so both sides use version 1.
        /// </summary>
        byte Version { get { return 1; } }


        public override bool Read(BinaryReader reader,
                                  IFastSerializationLog log,
                                  object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId,
                                                                                           Version,
                                                                                           reader,
                                                                                           log,
                                                                                           this);
                byte thisVersion;
                int thisByteCount;
                // PreRead yields the stored version and byte count; when it returns false, content
                // reading and PostRead are skipped and false is returned.
                bool ret = readHelper.PreRead(out thisVersion, out thisByteCount);
                if (ret)
                {
                    FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    readHelper.PostRead();
                }

                return ret;
            }
        }

        public override EntityId? Write(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer,
                                        object context,
                                        EntityId? entityIdToUse = default(EntityId?),
                                        Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {

                // No fields are written between header and footer, which matches FastReadContent
                // reading nothing.
                return CalroVex.Common.General.EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly(writer,
                                                                                    ObjectTypeId,
                                                                                    Version,
                                                                                    context);
            }
        }

        /// <summary>
        /// Receives the stored version and byte count but reads no bytes and always reports
        /// success.
        /// </summary>
        bool FastReadContent(BinaryReader reader,
                             IFastSerializationLog log,
                             byte thisVersion,
                             int thisByteCount,
                             object o)
        {
            
            return true;
        }
        #endregion Serialization methods
    }
}
