using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// Represents a log message (info, warn, error)
    /// </summary>
    public class MessageInfo : ICloneable
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the list of message parameter data types.
        /// </summary>
        public List<string> MessageParameters { get; set; }
        /// <summary>
        /// Gets or sets the level of the message.
        /// </summary>
        public SystemLogLevelEnum Level { get; set; }
        /// <summary>
        /// Gets or sets the instrument that the message is associated with.
        /// </summary>
        public InstrumentIdEnum InstrumentId { get; set; }
        /// <summary>
        /// Gets or sets the group ID name associated with this message.
        /// </summary>
        public string GroupIdName { get; set; }
        /// <summary>
        /// Gets or sets the group ID number associated with this message.
        /// </summary>
        public UInt32 GroupIdNumber { get; set; }
        /// <summary>
        /// Gets or sets the message ID name associated with this message.
        /// </summary>
        public string MessageIdName { get; set; }
        /// <summary>
        /// Gets or sets the message ID number associated with this message.
        /// </summary>
        public UInt32 MessageIdNumber { get; set; }
        /// <summary>
        /// Gets or sets the user event number associated with this message.
        /// </summary>
        public UInt16 UserNumber { get; set; }
        /// <summary>
        /// Gets the unique event ID for this message.
        /// </summary>
        public string UniqueId { get; set; }
        /// <summary>
        /// Gets or sets the formatted string of the log message
        /// </summary>
        public string FormattedMessage { get; set; }
        /// <summary>
        /// Gets or sets the unformatted string of the log message
        /// </summary>
        public string UnFormattedMessage { get; set; }
        /// <summary>
        /// Gets or sets the help message that contains more details about the alert.
        /// </summary>
        public string HelpMessage { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageInfo"/> class.
        /// </summary>
        /// <param name="message">The log message</param>
        /// <param name="level">The level of the message.</param>
        /// <param name="instrumentId">The ID of the instrument associated with these messages.</param>
        /// <param name="groupIdName">The ID name of the group associated with the message..</param>
        /// <param name="groupIdNumber">The ID number of the group associated with the message.</param>
        /// <param name="messageIdName">The ID name of the message.</param>
        /// <param name="messageIdNumber">The ID number of the message.</param>
        /// <param name="userNumber">A user specific event number (0 if not neded).</param>
        /// <param name="helpMessage">The help message that contains more details about the alert.</param>
        public MessageInfo(string message,
            SystemLogLevelEnum level,
            InstrumentIdEnum instrumentId,
            string groupIdName,
            UInt32 groupIdNumber,
            string messageIdName,
            UInt32 messageIdNumber,
            UInt16 userNumber,
            string helpMessage)
        {
            var myMessage = message;
            MessageParameters = new List<string>();

            // Search for parameters {#:xx} with '#' being the parameter number and 'xx' being the
            // parameter data type.
            var regex = new Regex("\\{.*?\\}");
            // The lazy pattern makes each match stop at the first closing brace, so "{0:int} and
            // {1:str}" gives two matches rather than one.
            var matches = regex.Matches(message);
            var parameterNumber = 0;
            // Placeholders are renumbered by their order in the text, not by the number written
            // inside them.
            foreach (var match in matches)
            {
                // Save the type 
                MessageParameters.Add(GetArgumentType(match.ToString()));

                // Strip off the type from the log message string when saving the term.
                myMessage = myMessage.Replace(match.ToString(), "{" + parameterNumber + "}");

                parameterNumber++;
            }

            // Save the results
            this.FormattedMessage = myMessage;
            this.UnFormattedMessage = message;
            this.Level = level;
            this.InstrumentId = instrumentId;
            this.GroupIdName = groupIdName;
            this.GroupIdNumber = groupIdNumber;
            this.MessageIdNumber = messageIdNumber;
            this.MessageIdName = messageIdName;
            this.UserNumber = userNumber;
            UInt32 eventId = 0;
            // The id packs fields into bit ranges: level from bit 24, instrument from bit 20,
            // group from bit 12 and message in the low 12 bits; for example MajorError, Tga, group
            // 3 and message 5 give 0x1203005.
            eventId += Convert.ToUInt32(this.Level) << 24;
            eventId += Convert.ToUInt32(this.InstrumentId) << 20;
            eventId += Convert.ToUInt32(groupIdNumber) << 12;
            // Addition instead of OR means a group above 0xFF or a message above 0xFFF carries
            // into the next field and can collide with another id.
            eventId += Convert.ToUInt32(messageIdNumber);
            // The id is shown as at least seven uppercase hex digits with leading zeros.
            this.UniqueId = string.Format("{0:X7}", eventId);
            this.HelpMessage = helpMessage;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageInfo"/> class.
        /// </summary>
        public MessageInfo()
        {
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Returns a log message argument type.
        /// </summary>
        /// <param name="argument">The log message argument.</param>
        /// <returns>The type for the log message argument.</returns>
        public string GetArgumentType(string argument)
        {
            // The type is the text after the first colon with the brace removed, so "{0:int}"
            // gives "int"; an argument without a colon throws IndexOutOfRangeException.
            return argument.Split(':')[1].Replace("}", "");
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Duplicate this object
        /// </summary>
        /// <returns>The cloned object (caller must destroy).</returns>
        public object Clone()
        {
            var result = new MessageInfo();
            result.CopyFrom(this);
            return result;
        }

        #endregion

        #region IDeepCopyableFrom Members

        /// <summary>
        /// Copy another object of the same type to this object
        /// </summary>
        /// <param name="o">Object to copy from</param>
        /// <exception cref="NullReferenceException">Attempt to copy from a null object</exception>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            var other = o as MessageInfo;
            CheckParameter.ForAsFailure(other);

            // The parameter list is copied, so a change to one object's list does not show in the
            // other.
            MessageParameters = other.MessageParameters == null ? null : new List<string>(other.MessageParameters);
            Level = other.Level;
            InstrumentId = other.InstrumentId;
            GroupIdName = other.GroupIdName;
            GroupIdNumber = other.GroupIdNumber;
            MessageIdName = other.MessageIdName;
            MessageIdNumber = other.MessageIdNumber;
            UserNumber = other.UserNumber;
            UniqueId = other.UniqueId;
            FormattedMessage = other.FormattedMessage;
            UnFormattedMessage = other.UnFormattedMessage;
            HelpMessage = other.HelpMessage;
        }

        #endregion

    }
}
