/*
 * Serves as the stored settings record for an experiment run view, which carries no data of its
 * own beyond an object type id of 9216 and version 1. Writing emits only the legacy object header
 * and footer, and reading accepts the record when the header check passes; both lock on Key.
 * ConnectView and DisconnectView set and clear the tab that PhysicalView points to.
 */
using System;
using System.IO;
using System.Windows.Forms;

using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.Utils;
using Keyword = Immutable2.Keyword;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Stores the container object with the state of a thermal run view.
    /// </summary>
    public class ThermalRunViewSettings : CalroVex.Utils.AppViewSettingsBase
    {
        #region constructors

        /// <summary>
        /// Initializes an instance of ThermalRunViewSettings.
        /// </summary>
        public ThermalRunViewSettings() : base((int)Utils.AppViewType.Experiment)
        {
        }

        #endregion

        #region private methods

        /// <summary>
        /// Reads in the thermal run view settings from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log.</param>
        /// <param name="o">The object.</param>
        /// <returns>True if succeeds.</returns>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (this.Key) {
                FastSerializationReadHelper2 rh = new FastSerializationReadHelper2(
                    this.ObjectTypeId, this.Version, reader, log, this);

                // PreRead's two out values are discarded. When PreRead succeeds, PostRead finishes
                // the record and true is returned; otherwise false is returned without calling
                // PostRead.
                if (rh.PreRead(out _, out _)) {
                    rh.PostRead();

                    return true;
                }

                return false;
            }
        }

        public override EntityId? Write(Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)

        {

            lock (Key)

            {

                // No content sits between header and footer, which matches Read calling PostRead
                // right after PreRead.
                return Common.General.EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);

            }

        }

        private short ObjectTypeId
        {
            get
            {
                return 9216;
            }
        }

        private byte Version
        {
            get
            {
                return 1;
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// ThermalRunTab calls this from its constructor; DisconnectView clears the reference
        /// again.
        /// </summary>
        public void ConnectView(IAppView tab)
        {
            PhysicalView = tab;
        }

        public void DisconnectView()
        {
            PhysicalView = null;
        }

        #endregion
    }
}
