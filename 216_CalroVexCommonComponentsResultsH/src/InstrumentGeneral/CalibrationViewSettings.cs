using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Class to hold window settings for the calibration view
    /// </summary>
    public class CalibrationViewSettings : AppViewSettingsBase, ICalibrationViewSettings
    {
        private string _openSection;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Which display options object this represents</param>
        public CalibrationViewSettings(AppViewType type) : base((int)type)
        {
        }

        /// <summary>
        /// Name of section to open when the calibration view opens.  Null means use current display state.
        /// </summary>
        public string OpenSection
        {
            get { return _openSection; }
            set
            {
                // Store the value before refreshing, because the view reads it back from these
                // settings. With no connected view, only the value is stored.
                _openSection = value;
                if (PhysicalView != null)
                    PhysicalView.RefreshFromSettings();             //Open that section
            }
        }

        #region IVeryFastSerializable Members

        /// <summary>
        /// Fast read from stream.
        /// </summary>
        /// <param name="reader">The BinaryReader</param>
        /// <param name="log">The error log</param>
        /// <param name="o">Any other data</param>
        /// <returns>True if success</returns>
        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 helper =
                    new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                // PreRead fails on a header that does not match this type id and version. The
                // method then returns false and reads nothing further.
                if (helper.PreRead(out _, out _))
                {
                    //-------- read in order; never remove reads; only add new reads at end

                    helper.PostRead();
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Fast write to stream.
        /// </summary>
        /// <param name="writer">The BinaryWriter</param>
        /// <param name="o">Any other data</param>
        public override void FastWrite(BinaryWriter writer, object o)
        {
            lock (Key)
            {
                FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);

                helper.PreWrite();

                //------- write in order - never remove writes ; only add new writes at end

                helper.PostWrite();
            }
        }

        /// <summary>
        /// What object type id to use when read / writing to file.
        /// </summary>
        private short ObjectTypeId => 10500;


        /// <summary>
        /// What version to use when read / writing to file.
        /// </summary>
        private byte Version => 1;

        #endregion

        /// <summary>
        /// Only one view is held at a time, so connecting a new view replaces the previous one.
        /// </summary>
        public void ConnectView(IAppView tab)
        {
            PhysicalView = tab;
        }

        /// <summary>
        /// Disconnect from the AppView
        /// </summary>
        public void DisconnectView()
        {
            PhysicalView = null;
        }
    }
}
