/*
 * Holds settings for the service calibration view: the name of the open section and a link to the
 * physical view showing it. Setting OpenSection refreshes the connected view, so a value set
 * before ConnectView is only stored. Write emits just a legacy header and footer with ObjectTypeId
 * 10792 and Version 1. Read runs the helper's pre-read step and, if that succeeds, its post-read
 * step, and restores no fields, so OpenSection is not persisted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Immutable2;
using CalroVex.Common.General;
using CalroVex.Common.PublicInterfaces.CommonComponents;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using EAVDataFormat = CalroVex.Common.General.EAVDataFormat;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    public class ServiceViewSettings : AppViewSettingsBase, ICalibrationViewSettings
    {
        private string _openSection;

        /// <summary>
        /// Passed to the base constructor; the temperature systems settings use 17.
        /// </summary>
        private const int ViewTypeSignature = 19;

        public ServiceViewSettings() : base( ViewTypeSignature )
        {
        }

        public string OpenSection
        {
            get
            {
                return _openSection;
            }
            set
            {
                _openSection = value;

                // With no view connected, the new value is kept without a refresh.
                if(PhysicalView != null)
                {
                    PhysicalView.RefreshFromSettings();
                }
            }
        }

        // \brief Write Legacy file header
        private static short ObjectTypeId { get { return 10792; } }
        /// <summary>
        /// Read and Write both build their records from this ObjectTypeId and Version pair.
        /// </summary>
        private static byte Version { get { return 1; } }

        /// <summary>
        /// PreRead needs the typeVersion and dataBytesRemaining out values, but they are not used
        /// afterwards.
        /// </summary>
        [SuppressMessage("ReSharper", "NotAccessedVariable")]
        public override bool Read( BinaryReader reader, IFastSerializationLog log, object o )
        {
            // Locking on Key keeps a read from overlapping another read or write that locks the
            // same object.
            lock( Key )
            {
                var helper = new FastSerializationReadHelper2( ObjectTypeId, Version, reader, log, this );

                byte typeVersion;
                int dataBytesRemaining;

                bool preReadSucceded = helper.PreRead( out typeVersion, out dataBytesRemaining );

                if( preReadSucceded )
                {
                    helper.PostRead();
                }

                // A failed pre-read returns false and skips PostRead.
                return preReadSucceded;
            }
        }

        public override EntityId? Write( IWriter writer, object context, EntityId? entityIdToUse = default, Keyword elementKeyword = null )
        {
            lock( Key )
            {
                return EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly
                (
                    writer,
                    ObjectTypeId,
                    Version,
                    context
                );
            }
        }

        //~ section:non-serializable
        public void ConnectView( IAppView tab )
        {
            // From here on, changes to OpenSection refresh this view until DisconnectView clears
            // it.
            PhysicalView = tab;
        }

        public void DisconnectView()
        {
            PhysicalView = null;
        }
        //~ endregion
    }
}
