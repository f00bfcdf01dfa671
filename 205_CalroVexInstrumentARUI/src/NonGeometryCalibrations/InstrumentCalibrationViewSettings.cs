using System;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    /// <summary>
    /// <para>
    /// The settings stored for an instrument view.
    /// </para>
    /// </summary>
    public class InstrumentCalibrationViewSettings : CalibrationViewSettings
    {
        #region Public Interface

        /// <summary>
        /// Constructor.
        /// </summary>
        public InstrumentCalibrationViewSettings()
            : base(CalroVex.Utils.AppViewType.InstrumentCalibration)
        {
            // Do nothing
        }

        /// <summary>
        /// Create the original settings frm a stream
        /// </summary>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Reading and writing lock on the same Key, so they cannot interleave on the same
            // object.
            lock (this.Key)
            {
                // The settings carry no fields of their own, so only the header and footer are
                // checked.
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                byte readVersion;
                int versionError;
                bool validHeader = helper.PreRead(out readVersion, out versionError);

                if (validHeader == true)
                {
                    // PostRead runs only after a valid header; an invalid one returns false and
                    // skips it.
                    helper.PostRead();
                }

                return validHeader;
            }
        }// Read

        /// <summary>
        /// For backward compatibility we need this to be the same as old legacy.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (this.Key)
            {
                // Only the legacy header and footer are written, which matches what Read expects.
                return CalroVex.Common.General.EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
            }
        }

        /// <summary>
        /// Get the object type id
        /// </summary>
        private static short ObjectTypeId
        {
            get
            {
                // The type id and version are written into the stream and checked on read, so
                // changing either one breaks files that already exist.
                return 10789;
            }
        }// ObjectTypeId

        /// <summary>
        /// Get the object version
        /// </summary>
        private static byte Version
        {
            get
            {
                return 1;
            }
        }// Version
        #endregion
    }// InstrumentCalibrationViewSettings


}
