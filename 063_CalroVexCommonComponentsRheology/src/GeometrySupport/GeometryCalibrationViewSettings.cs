/*
 * Holds the state for a geometry calibration view: the name of the open section, plus an optional
 * attached view that ConnectView sets and DisconnectView clears. Setting OpenSection asks any
 * attached view to refresh from these settings. Read and Write each lock on Key and pass only a
 * fixed object type id, a version and the reader, writer or context to the serialization helpers,
 * so the OpenSection value is not carried through either of them.
 */
using Immutable2;
using System.IO;

using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport {
    public class GeometryCalibrationViewSettings : AppViewSettingsBase {
        private string _openSection;
        public GeometryCalibrationViewSettings() : base(14) {

        }
        public string OpenSection {
            get {
                return _openSection;
            }
            set {
                // The refresh only happens while a view is connected, so setting the value before
                // ConnectView just stores it.
                _openSection = value;
                if (PhysicalView != null) {
                    PhysicalView.RefreshFromSettings();
                }
            }
        }
        private short ObjectTypeId {
            get {
                return 0x2508;
            }
        }
        private byte Version {
            get {
                return 0x1;
            }
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o) {
            lock (Key) {
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
                byte objectVersion;
                int objectLength;
                // PostRead runs only when PreRead succeeds, and its result is returned either way.
                // The objectVersion and objectLength that PreRead reads are not used afterwards.
                bool success = readHelper.PreRead(out objectVersion, out objectLength);
                if (success) {
                    readHelper.PostRead();
                }
                return success;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null) {
            lock (Key) {
                return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, this.ObjectTypeId, this.Version, context);
            }
        }
        public void ConnectView(IAppView tab) {
            PhysicalView = tab;
        }
        public void DisconnectView() {
            PhysicalView = null;
        }
    }
}
