using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of CalroVex IMercuryStatus for Ar Instrument
    /// </summary>
    internal class ArInstStatus : MercuryStatus
    {
        #region Public Readonly Properties
        /// <summary>
        /// Indicates OSP accessory buffer status, see InstrumentAR AccessoryState for
        /// possible values.
        /// </summary>
        public Int32 OspAccessoryStatus { get; private set; }

        /// <summary>
        /// Indicates Auto trimmer command state, see InstrumentAR TrimmerCommandState for
        /// the possible values.
        /// </summary>
        public Int32 AutoTrimmerCommandState { get; private set; }

        /// <summary>
        /// Indicates Auto triimer operating state, see InstrumentAR TrimmerOperatingState
        /// for the values.
        /// </summary>
        public Int32 AutoTrimmerOperatingState { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// ArInstStatus constructor
        /// </summary>
        public ArInstStatus() : 
            base(0x80200C9, ArInstStatusName)
        { }
        #endregion

        #region Public Methods

        /// <summary>
        /// Implementation of IInstrumentMessage interface method 
        /// ReadFromBinary(), reads binary data from the instrument.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Fill in excessive 71 bytes.
            reader.ReadBytes(71);

            // We are only reading in the first 2 bytes of status available to us from the instrument. Rest of the bytes are not required by the application.
            OspAccessoryStatus = reader.ReadByte();
            // The 73rd byte packs two 4-bit fields. For example, 0x35 gives command state 5 and
            // operating state 3.
            int data = reader.ReadByte();
            AutoTrimmerCommandState = (data & 0x0F);
            // The high nibble is shifted down 4 bits, so it ranges from 0 to 15.
            AutoTrimmerOperatingState = (int)((((uint)(data & 0xF0))) >> 4);
        }

        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            return string.Format("osp accessory status:{0}, auto trimmer command state:{1}, auto trimmer operating state:{2}",
                  OspAccessoryStatus, AutoTrimmerCommandState, AutoTrimmerOperatingState);
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method CopyFrom
        /// </summary>
        public override void CopyFrom(object o)
        {
            // Only the three decoded fields are copied; the skipped bytes are not kept.
            base.CopyFrom(o);
            General.CheckParameter.ForNull(o, "o");
            ArInstStatus instStatus = o as ArInstStatus;
            General.CheckParameter.ForAsFailure(instStatus, "instSstatus");
            OspAccessoryStatus = instStatus.OspAccessoryStatus;
            AutoTrimmerCommandState = instStatus.AutoTrimmerCommandState;
            AutoTrimmerOperatingState = instStatus.AutoTrimmerOperatingState;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone
        /// </summary>
        public override object Clone()
        {
            ArInstStatus instStatus = new ArInstStatus();
            instStatus.CopyFrom(this);
            return instStatus;
        }
        #endregion

        /// <summary>
        /// String constant
        /// </summary>
        public const string ArInstStatusName = "ArInstStatus";
    }
}
