using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.ThermalCommonUI;
using System.IO;

namespace CalroVex.ThermalCommonUI
{
    /// <summary>
    /// Parameter View Settings class.
    /// </summary>
    public class ParameterViewSettings : Utils.AppViewSettingsBase
    {
        #region Constructor

        /// <summary>
        /// Passes 22 to the base settings type; the meaning of that value lives in
        /// AppViewSettingsBase, not here.
        /// </summary>
        public ParameterViewSettings()
                    : base(22)
        {
        }


        #endregion

        #region Serializer Methods

        /// <summary>
        /// Reads the object from its binary representation.
        /// </summary>
        public override bool Read(BinaryReader reader, IFastSerializationLog? log, object? o)
        {
            // Reads and writes both lock on Key, so a read never interleaves with a write on the
            // same settings object.
            lock (Key)
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                // PreRead returns false when the stream header does not match this type and
                // version; then nothing is consumed as content and Read reports failure.
                if (helper.PreRead(out byte thisVersion, out int thisByteCount))
                {
                    // There are no content fields, so this only accepts the version and byte count
                    // the header gave; PostRead then finishes the object.
                    FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    helper.PostRead();
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Writes the state of this object to the given writer.
        /// </summary>
        public override Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? Write(IWriter writer, object context, Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? entityIdToUse = null, Immutable2.Keyword? elementKeyword = null)
        {
            lock (Key)
            {
                // Only a header and footer are written, with no body, which matches
                // FastReadContent reading nothing between them.
                return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
            }
        }

        /// <summary>
        /// Does the actual reading of content.
        /// </summary>
        /// <param name="reader">The open reader into the stream.</param>
        /// <param name="thisVersion">The version of this object that was written to the stream.</param>
        /// <param name="thisByteCount">The number of bytes for this object.</param>
        /// <param name="log">(Optional) A class with which errors can be logged to the APM log file.</param>
        /// <param name="o">Additional context.</param>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog? log, byte thisVersion, int thisByteCount, object? o)
        {
            // Always succeeds, because version 1 stores no content to validate.
            return true;
        }

        /// <summary>
        /// Actually writes the content to the underlying stream.
        /// </summary>
        /// <param name="writer">An open writer pointing to an open writer.</param>
        /// <param name="o">Additional context.</param>
        private void FastWriteContent(BinaryWriter writer, object? o)
        {
        }

        /// <summary>
        /// On Gets the Object Type Id.
        /// </summary>
        private const short ParameterViewSettings_ObjectTypeId = 13650;

        /// <summary>
        /// On Gets the Object Type Id.
        /// </summary>
        private short ObjectTypeId => ParameterViewSettings_ObjectTypeId;

        /// <summary>
        /// On Gets the Version.
        /// </summary>
        /// <value>The version.</value>
        private const byte ParameterViewSettings_Version = 1;

        /// <summary>
        /// On Gets the Version.
        /// </summary>
        /// <value>The version.</value>
        private byte Version => ParameterViewSettings_Version;

        #endregion

        public void ConnectView(Utils.IAppView tab)
        {
            // The settings hold the live tab only between ConnectView and DisconnectView; callers
            // must disconnect so a disposed tab is not kept reachable.
            PhysicalView = tab;
        }

        public void DisconnectView()
        {
            PhysicalView = null;
        }
    }
}
