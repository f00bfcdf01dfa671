using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of CalroVex IMercuryStatus for ArInstEventStatus.
    /// </summary>
    internal class ArInstEventStatus : MercuryStatus
    {
        #region Private Readonly Fields
        /// <summary>
        /// Event records are tab-separated.
        /// </summary>
        private const char _separator = '\t';
        #endregion 

        #region Constructors
        /// <summary>
        /// ArInstEventStatus constructor
        /// </summary>
        public ArInstEventStatus()
            : base(0x80200CC, ArInstEventStatusName)
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Implementation of IInstrumentMessage interface method 
        /// ReadFromBinary(), reads binary data from the instrument.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader,
           int instrumentVersion)
        {
            // The whole remaining payload is read as characters using the reader's encoding until
            // PeekChar reports the end.
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // PeekChar returns -1 at the end of the stream, which ends the loop.
            while (reader.PeekChar() >= 0)
            {
                builder.Append(reader.ReadChar());
            }

            _statusString = builder.ToString().Trim();
            // At least five tab-separated fields are needed, because field 4 holds the timestamp.
            // Fields 0 to 3 are not kept.
            string[] sections = _statusString.Split(_separator);
            // DateTime.Parse uses the current culture and throws if the field does not parse.
            _dateTime = DateTime.Parse(sections[4]);
            builder = new System.Text.StringBuilder();
            // Fields from index 5 onward are joined with single spaces, so tabs inside the content
            // become spaces. For example, "a\tb" becomes "a b".
            for (int i = 5; i < sections.Length; i++)
            {
                builder.Append(sections[i]);
                builder.Append(" ");
            }
            _eventContent = builder.ToString().Trim();
        }

        /// <summary>
        /// Overrides Object.ToString() method
        /// </summary>
        public override string ToString()
        {
            return _statusString;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method CopyFrom
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            General.CheckParameter.ForNull(o, "o");
            ArInstEventStatus instStatus = o as ArInstEventStatus;
            General.CheckParameter.ForAsFailure(instStatus, "instStatus");
            // The three fields are copied through the public getters.
            _statusString = instStatus.StatusString;
            _dateTime = instStatus.DateTime;
            _eventContent = instStatus.EventContent;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone
        /// </summary>
        public override object Clone()
        {
            ArInstEventStatus instStatus = new ArInstEventStatus();
            instStatus.CopyFrom(this);
            return instStatus;
        }
        #endregion

        #region Public Readonly Properties

        /// <summary>
        /// Status Event String get.
        /// </summary>
        public string StatusString
        {
            get
            {
                return _statusString;
            }
        }

        /// <summary>
        /// Date Time String get.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                return _dateTime;
            }
        }

        /// <summary>
        /// Event Content String get.
        /// </summary>
        public string EventContent
        {
            get
            {
                return _eventContent;
            }
        }
        #endregion

        #region Private Fields
        //Private string to retrieve the status
        private string _statusString;

        //Date Time
        private DateTime _dateTime;

        //Event String, which was logged.
        private string _eventContent;
        #endregion Private Fields

        #region Succesion Events Setup
        /// <summary>
        /// String constant
        /// </summary>
        public const string ArInstEventStatusName = "ArInstEventStatus";
        #endregion
    }
}
