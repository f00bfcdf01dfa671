namespace CalroVex.Mercury.CoinCellDSCUI.CalibrationDocuments.IsothermalKCell
{
    using System;
    using System.IO;
    using CalroVex.CommonComponents.General.FastSerialization;
    using CalroVex.Utils;
    using CalroVex.Common.General.EAVDataFormat;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using Immutable2;

    /// <summary>
    /// Custom settings that are persisted in the document state file 
    /// </summary>
    public sealed class IsothermalKCellCalSettings : AppViewSettingsBase
    {
        #region public

        /// <summary>
        /// Default Constructor
        /// </summary>
        public IsothermalKCellCalSettings()
            : base(((int)AppViewType.CellConstant))
        {
            // This id must equal the one CoinCellDSCAppViewFactory tests for, or persisted
            // settings will not map back to this tab.
            this._objTypeId = 13653;
        }


        #endregion // public


        #region private

        private readonly short _objTypeId;

        private short ObjectTypeId
        {
            get
            {
                return _objTypeId;
            }
        }

        /// <summary>
        /// Raise this when the stored layout changes; Read passes it to the helper as the expected
        /// version.
        /// </summary>
        private const byte CurrentVersion = 1;

        /// <summary>
        /// version of the object in settings file that we are currently creating
        /// </summary>
        private byte Version
        {
            get
            {
                return CurrentVersion;
            }
        }
        #endregion // private

        #region Public Instance Methods

        /// <summary>
        /// Let the object read it's elements in the binary settings we created on the way out.
        /// </summary>
        /// <param name="reader">the binary reader</param>
        /// <param name="log">pass in a log just in case somebody needs it</param>
        /// <param name="o">supplied state object</param>
        /// <returns></returns>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Reads and writes lock on Key, so one settings object is not serialised and
            // deserialised at the same time.
            lock (this.Key)
            {
                var helper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
                byte version; 
                int settingsLen;

                // Only the header is read; version and length are taken but unused, because this
                // object stores no fields of its own.
                bool retval = helper.PreRead(out version, out settingsLen);
                if (retval == true)
                {
                    // PostRead runs only after a successful PreRead, and the PreRead result is
                    // what the caller gets.
                    helper.PostRead();
                }

                return retval;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // Only a header and footer are written, matching Read, which consumes no body.
                return CalroVex.Common.General.EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, CurrentVersion, context);
            }

        }

        #endregion
    }
}
