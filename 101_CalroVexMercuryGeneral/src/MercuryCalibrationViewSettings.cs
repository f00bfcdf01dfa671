/*
 * View settings for the calibration tab that hold no data beyond the view link. Write emits only a
 * legacy object header and footer carrying this type's object id and version 1. Read checks that
 * header through FastSerializationReadHelper2 and finds no content to read. ConnectView and
 * DisconnectView set and clear PhysicalView.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CalroVex.Utils;
using System.Runtime;
using System.Security.AccessControl;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Thermal.Common.ThermalResources;       //ThermalUIResX
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.Mercury.General
{
    #region MercuryViewSettings

    #region MercuryCalibrationViewSettings
    /// <summary>
    /// AppViewSettings class for holding the one and only Calibration tab (the results handler related calibration tab).
    /// </summary>
    public class MercuryCalibrationViewSettings : AppViewSettingsBase
    {
        public MercuryCalibrationViewSettings() : base( ( int )AppViewType.MercuryCalibration )
        {
        }

        /// <summary>
        /// ConnectView points both the Tab and this AppViewSetting class to each other.
        /// </summary>
        /// <param name="tab">Tab to bind to the AppViewSetting class</param>
        public void ConnectView( IAppView tab )
        {
            PhysicalView = tab;
        }

        /// <summary>
        /// DisconnectView breaks the connection between the Tab and this AppViewSetting class.
        /// </summary>
        public void DisconnectView()
        {
            PhysicalView = null;
        }

        private short ObjectTypeId
        {
            get { return ( short )CalroVex.ThermalCommon.ObjectTypeIds.MercuryCalibrationViewSettings; }
        }

        private byte Version => 1;

        /// <summary>
        /// PreRead reports the stored version and byte count. When it returns false, the content
        /// read and PostRead are skipped and Read returns false; otherwise FastReadContent runs
        /// before PostRead.
        /// </summary>
        public override bool Read( BinaryReader reader, IFastSerializationLog log, object o )
        {
            lock ( Key )
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2( ObjectTypeId, Version, reader, log, this );
                byte containedVersion;
                int containedByteCount;
                bool continueToRead = helper.PreRead( out containedVersion, out containedByteCount );

                if ( continueToRead )
                {
                    FastReadContent( reader, log, containedVersion, containedByteCount, o );
                    helper.PostRead();
                }
                return continueToRead;
            }
        }

        /// <summary>
        /// Writes only the header and footer under the lock. entityIdToUse and elementKeyword play
        /// no part in the result.
        /// </summary>
        public override EntityId? Write( IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock ( Key )
            {
                return Functions.WriteLegacyObjectHeaderAndFooterOnly( writer, ObjectTypeId, Version, context );
            }
        }

        /// <summary>
        /// Reads no bytes and always returns true, because Write stores no content between the
        /// header and footer.
        /// </summary>
        private bool FastReadContent( BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o )
        {
            return true;
        }
    }
    #endregion MercuryCalibrationViewSettings

    #endregion MercuryViewSettings
}
