/*
 * Holds one results log entry, covering its type, message code, message text, timestamp, step
 * name, user, optional additional data and analysis id, and reads, writes and deep-copies it.
 * Message, user and step name stay non-null: their setters check for null and the parameterless
 * constructor seeds them with empty strings. AdditionalData and AnalysisId accept null. Writing
 * emits named fields through IWriter, and reading takes the same values in the same order from a
 * BinaryReader, with version checks for older layouts.
 */
using System;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.Properties;

namespace CalroVex.CommonComponents.ResultsHandler.ResultsLog
{
    public class ResultsLogItem : IResultsLogItem, IWritable, IDeepCopyableFrom, ILegacyFormatReadable, IVersionable
    {

        private string _message;
        private string _userID;
        private string _stepName;

        /// <summary>
        /// Leaves AdditionalData and AnalysisId null, whereas the overload taking additionalData
        /// defaults AnalysisId to an empty string.
        /// </summary>
        public ResultsLogItem(ResultsLogItemType itemType, ushort messageCode, string message, DateTime time, string stepName, 
                                string userID)
        {
            CheckParameter.ForNull(message, null);
            CheckParameter.ForNull(userID, null);
            CheckParameter.ForNull(stepName, null);

            ItemType = itemType;
            MessageCode = messageCode;
            Message = message;
            Time = time;
            UserID = userID;
            StepName = stepName;
        }

        public ResultsLogItem(ResultsLogItemType itemType, ushort messageCode, string message, DateTime time, string stepName,
                                string userID, string additionalData)
            : this(itemType, messageCode, message, time, stepName, userID, additionalData, string.Empty)
        {
            
        }

        public ResultsLogItem(ResultsLogItemType itemType, ushort messageCode, string message, DateTime time, string stepName, 
                                string userID, string additionalData, string analysisId)
        {
            CheckParameter.ForNull(message, null);
            CheckParameter.ForNull(userID, null);
            CheckParameter.ForNull(stepName, null);

            ItemType = itemType;
            MessageCode = messageCode;
            Message = message;
            Time = time;
            UserID = userID;
            StepName = stepName;
            AdditionalData = additionalData;
            AnalysisId = analysisId;
        }

        /// <summary>
        /// Overloads without a time parameter use DateTime.Now, the local clock at construction.
        /// </summary>
        public ResultsLogItem(ResultsLogItemType itemType, ushort messageCode, string message, string stepName,
                                string userID)
            : this(itemType, messageCode, message, DateTime.Now, stepName, userID)
        {
        }

        public ResultsLogItem(ResultsLogItemType itemType, ushort messageCode, string message, string stepName, string userID, string additionalData)
            : this(itemType, messageCode, message, DateTime.Now, stepName, userID, additionalData)
        {
        }

        public ResultsLogItem(ResultsLogItemType itemType, ushort messageCode, string message, string stepName, string userID, string additionalData, string analysisId)
            : this(itemType, messageCode, message, DateTime.Now, stepName, userID, additionalData, analysisId)
        {
        }

        /// <summary>
        /// Empty-string defaults keep the non-null rule for entries created blank before Read or
        /// CopyFrom fills them.
        /// </summary>
        public ResultsLogItem()
        {
            _message = string.Empty;
            _userID = string.Empty;
            _stepName = string.Empty;
        }

        /// <summary>
        /// Accepts IResultsLogItem, but CopyFrom only accepts a ResultsLogItem, so other
        /// implementations fail its type check.
        /// </summary>
        public ResultsLogItem(IResultsLogItem source) : this()
        {
            CopyFrom(source);
        }

        #region IResultsLogItem Members

        // properties
        public ResultsLogItemType ItemType { get; set; }

        public ushort MessageCode { get; set; }

        public string Message
        {
            get { return _message; }
            set
            {
                CheckParameter.ForNull(value, null);

                _message = value;
            }
        }

        public DateTime Time { get; set; }

        public string UserID
        {
            get { return _userID; }
            set
            {
                CheckParameter.ForNull(value, null);

                _userID = value;
            }
        }

        public string StepName
        {
            get { return _stepName; }
            set
            {
                CheckParameter.ForNull(value, null);

                _stepName = value;
            }
        }

        public string AdditionalData { get; set; }

        /// <summary>
        /// Null and empty both count as absent, so an empty string is written as no data and reads
        /// back as null.
        /// </summary>
        private bool AdditionalDataPresent
        {
            get { return !string.IsNullOrEmpty(AdditionalData); }
        }

        public string AnalysisId { get; set; }

        #endregion

        public override string ToString()
        {
            return string.Format(Properties.ExceptionResources.ResultsLogItem_ToString_, ItemType,
                                 Message);
        }

        #region IDeepCopyableFrom Members

        /// <summary>
        /// Copies every field; the strings are immutable, so the copy shares no mutable state with
        /// the source.
        /// </summary>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);

            ResultsLogItem source = o as ResultsLogItem;

            CheckParameter.ForAsFailure(source, null);

            ItemType = source.ItemType;
            MessageCode = source.MessageCode;
            Message = source.Message;
            Time = source.Time;
            UserID = source.UserID;
            StepName = source.StepName;
            AdditionalData = source.AdditionalData;
            AnalysisId = source.AnalysisId;
        }

        #endregion

        #region IFastSerializable Members

        public short ObjectTypeId
        {
            get { return 8674; }
        }

        public byte Version
        {
            get { return 3; }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
                // Unlike ResultsLog.Write, this takes no lock.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version,
                             FastWriteContent);
         }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper helper = new FastSerializationReadHelper(
                ObjectTypeId, Version, FastReadContent);

            bool returnResult = helper.Read(reader, log, this);

            return returnResult;
        }

        public void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The item type goes out as an enum field mapped between this library's
            // ResultsLogItemType and the legacy format's enum of the same name, using the byte
            // value; FastReadContent reads it back as one byte.
            writer.WriteEnumField(entityId, Fields.ResultsLogItemType,
                                  typeof(ResultsLogItemType),
                                  typeof(CalroVex.Common.LegacyTriFileFormat.ResultsLogItemType),
                                  (byte)ItemType);
            writer.WriteField(entityId, Fields.MessageCode, MessageCode);
            writer.WriteField(entityId, Fields.Message, Message);
            // Stored as ticks; reading rebuilds it with new DateTime(ticks), whose Kind is
            // Unspecified, so a local or UTC Kind does not survive.
            writer.WriteFieldAsTicks(entityId, Fields.LocalTimestamp, Time);
            writer.WriteField(entityId, Fields.UserName, UserID);
            writer.WriteField(entityId, Fields.StepName, StepName);
            bool additionalDataPresent = AdditionalDataPresent;
            // The presence flag exists only in the legacy layout and comes before the optional
            // value, matching ReadBoolean in FastReadContent.
            writer.WriteLegacyFormatOnly(additionalDataPresent);
            if (additionalDataPresent)
            {
                writer.WriteField(entityId, Fields.AdditionalData, AdditionalData);
            }
            // A null AnalysisId is written as an empty string so the field is always present.
            string analysisId = AnalysisId;
            if(string.IsNullOrEmpty(analysisId))
            {
                analysisId = string.Empty;
            }
            writer.WriteField(entityId, Fields.AnalysisId, analysisId);
        }

        public bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // Fields are read in exactly the order FastWriteContent emits them; changing the order
            // on either side breaks reading of data already written.
            ItemType = (ResultsLogItemType)reader.ReadByte();
            MessageCode = reader.ReadUInt16();
            //
            // if dealing with a old note convert it to a new note.
            if(thisVersion < 3)
            {
                // Example: a version 2 entry with message code 12019 (ResultsLogUserNote) becomes
                // ItemType Note whatever type byte was stored; version 3 entries keep their stored
                // type.
                if (MessageCode == ResultsLogNotificationNumber.ResultsLogUserNote)
                {
                    ItemType = ResultsLogItemType.Note;
                }
            }
            Message = reader.ReadString();
            Time = new DateTime(reader.ReadInt64());
            // Assigned to the fields directly, bypassing the setters' null checks; ReadString does
            // not return null.
            _userID = reader.ReadString();
            _stepName = reader.ReadString();
            bool hasAdditionalData = reader.ReadBoolean();
            // Without the flag, AdditionalData becomes null, not empty.
            AdditionalData = hasAdditionalData ? reader.ReadString() : null;
            // Version 1 data ends after the additional data, so AnalysisId defaults to empty; from
            // version 2 on it is read.
            AnalysisId = (thisVersion > 1) ? reader.ReadString() : string.Empty;
            // Always true here; truncated input shows up as an exception from BinaryReader, such
            // as EndOfStreamException.
            return true;
        }

        #endregion
    }
}
