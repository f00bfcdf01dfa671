/*
 * Keeps the calibration view's open-section setting, pushing each change to the connected view,
 * and stores the object in files as a bare header and footer. Read and Write both lock on Key and
 * use the same type id and version, so no field, OpenSection included, is saved or restored.
 * ConnectView and DisconnectView set the PhysicalView that the OpenSection setter refreshes.
 */
using System;
using System.IO;
using System.Linq;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{   
    public class CalibrationViewSettings : AppViewSettingsBase, ICalibrationViewSettings
    {
        string _openSection;

        public CalibrationViewSettings(AppViewType type)
            : base((int)type)
        {
        }

        public string OpenSection
        {
            get { return _openSection; }
            set
            {
                // The value is stored before the refresh so the view reads the new section; with
                // no view connected it is only kept.
                _openSection = value;
                if (PhysicalView != null) // Could not be set.
                {
                    PhysicalView.RefreshFromSettings();
                }
            }
        }

        #region implement ILegacyFormatReadable

        /// <summary>
        /// Read a Calibration View from file. 
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                var helper2 = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                int sizeByte;
                byte fileVersion;
                // PreRead checks the header; on failure false is returned at once and PostRead is
                // skipped. No content is read between the two calls.
                bool read = helper2.PreRead(out fileVersion, out sizeByte);
                if (!read) return false;

                helper2.PostRead();
                return read;
            }
        }
        /// <summary>
        /// Write a Calibration View to file. 
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        /// <param name="entityIdToUse"></param>
        /// <returns></returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
            }
        }

        /// <summary>
        /// This id and version go to both the read helper and the writer, so a change to one must
        /// match the other.
        /// </summary>
        private short ObjectTypeId { get { return 10500; } }
        private byte Version { get { return 1; } }

        #endregion

        #region Implement IAppViewSettingsApp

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
