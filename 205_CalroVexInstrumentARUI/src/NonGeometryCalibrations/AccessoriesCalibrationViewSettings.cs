/*
 * Holds view settings for the accessories calibration tab, chiefly the name of the open section,
 * and refreshes the connected view when that name changes. Serialization writes only a legacy
 * header and footer with this type's id and version. OpenSection is therefore not part of the
 * stored data, and reading back only checks the header.
 */
using System;
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    public class AccessoriesCalibrationViewSettings : AppViewSettingsBase, ICalibrationViewSettings
    {
        private string _openSection;

        public AccessoriesCalibrationViewSettings() : base(18)
        {
        }

        public string OpenSection
        {
            get => _openSection;
            // The view is refreshed only while one is attached through ConnectView; otherwise the
            // value is just stored.
            set
            {
                _openSection = value;
                if (PhysicalView != null)
                {
                    PhysicalView.RefreshFromSettings();
                }
            }
        }

        /// <summary>
        /// Locks on Key, the same object Write locks on. Returns true only when PreRead accepts the
        /// header, and both of its out values are discarded.
        /// </summary>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                if (helper.PreRead(out _, out _))
                {
                    helper.PostRead();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Under the same lock as Read, writes the object type id and version with no field data.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
            }
        }

        private static short ObjectTypeId =>  10791;
        private static byte Version => 1;

        /// <summary>
        /// Until DisconnectView clears it, assigning OpenSection calls RefreshFromSettings on this
        /// view.
        /// </summary>
        public void ConnectView(IAppView tab)
        {
            PhysicalView = tab;
        }

        public void DisconnectView()
        {
            PhysicalView = null;
        }

    }
}
