/*
 * Turns a notification record into a flat little-endian byte array and back, and moves that array
 * over UDP or through an append-only file. SerializeDataToByteArray always writes layout version
 * 4: a fixed header, two string lengths, the machine and user IDs as UTF-16 code units, then
 * either a nonzero messageID or a length-prefixed message, an optional time offset for files, and
 * a trailing checksum over every earlier byte. DeserializeFromByteArray reads the version byte and
 * hands the same reader to a per-version reader. That reader checks the embedded byte count
 * against the array length, pulls out the fields and finally compares the checksum.
 * ReadDataFromFileStream cuts one record at a time out of a file built by SaveData and passes
 * fromFile so the extra time offset is expected. Because DEBUG is defined at the top of this file,
 * its Debug.Assert calls are compiled in under any build configuration.
 */
#define TRACE
#define DEBUG

using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace CalroVex.XmlRpc.Notify
{
    /// <summary>
    /// Notification data record
    /// </summary>
    [CLSCompliant(false)]
    public class NotifyData
    {
        private const byte Version = 4;        // update this if the notify data record is changed
        /// <summary>
        /// Total length of the serialized record in bytes, from the version byte through the
        /// trailing checksum; SerializeDataToByteArray recomputes it, and every reader requires it
        /// to equal the array length.
        /// </summary>
        public ulong byteCount;
        public byte notificationType;
        public ushort notificationNumber;
        public Guid senderID;
        /// <summary>
        /// Always written and read as eight bytes, although NotifyRecord packs only four address
        /// bytes into it.
        /// </summary>
        public long ipAddress;
        public ulong messageCounter;
        /// <summary>
        /// Timestamp in DateTime ticks as the sender supplied it; the byte-array constructor
        /// subtracts it from the current UTC ticks.
        /// </summary>
        public long timeSent;
        public string machineID;
        public string userID;
        public uint checksum;
        /// <summary>
        /// A nonzero value is serialized in place of message, so setting both leaves the message
        /// text out of the byte array.
        /// </summary>
        public uint messageID;
        public string message;

        // the offset between the time sent and received (approximates)
        public long timeOffset;

        // indicates if this data is valid
        public bool validData;

        /// <summary>
        /// default constructor for NotifyData class
        /// </summary>
        public NotifyData()
        {
            // An all-default record serializes to the 64 required bytes, or 72 when the file time
            // offset is added.
            byteCount = 0;
            notificationType = 0;
            notificationNumber = 0;
            senderID = Guid.Empty;
            ipAddress = 0;
            messageCounter = 0;
            timeSent = 0;
            checksum = 0;
            machineID = "";
            userID = "";
            messageID = 0;
            message = "";
            timeOffset = 0;
            validData = false;
        }

        /// <summary>
        /// constructor for NotifyData class
        /// </summary>
        /// <param name="data">the data to deserialize</param>
        public NotifyData(byte[] data)
        {
            // Validity and the receive-time offset are set only when deserialization succeeds;
            // string fields that the data never supplies stay null, because the default
            // constructor is not chained here.
            if (DeserializeFromByteArray(data, false))
            {
                validData = true;
                // Example: a record sent at tick 1,000 and received when UtcNow.Ticks is 1,250
                // gets an offset of 250; the value is negative if timeSent lies ahead of the
                // receiving clock.
                timeOffset = DateTime.UtcNow.Ticks - timeSent;
            }
        }

        /// <summary>
        /// Fixed size of a version 1 record with no optional data: 1+8+1+2+16+8+8+8+4 = 56 bytes,
        /// with no ID strings at all.
        /// </summary>
        private static ulong ByteCountRequiredMembersVersionOne()
        {
            ulong byteCount = 0;

            byteCount += sizeof(byte);           // Serialized Version
            byteCount += sizeof(ulong);          // byteCount
            byteCount += sizeof(byte);           // notificationType
            byteCount += sizeof(ushort);         // notificationNumber
            byteCount += 16;                    // senderID
            byteCount += sizeof(long);           // ipAddress
            byteCount += sizeof(ulong);          // messageCounter
            byteCount += sizeof(long);           // timeSent
            byteCount += sizeof(uint);           // checksum
            return byteCount;
        }

        /// <summary>
        /// Version 2 inserts one length prefix for machineID before the checksum, giving 60 bytes.
        /// </summary>
        private static ulong ByteCountRequiredMembersVersionTwo()
        {
            ulong byteCount = 0;

            byteCount += sizeof(byte);           // Serialized Version
            byteCount += sizeof(ulong);          // byteCount
            byteCount += sizeof(byte);           // notificationType
            byteCount += sizeof(ushort);         // notificationNumber
            byteCount += 16;                    // senderID
            byteCount += sizeof(long);           // ipAddress
            byteCount += sizeof(ulong);          // messageCounter
            byteCount += sizeof(long);           // timeSent
            byteCount += sizeof(uint);           // length of the machineID
            byteCount += sizeof(uint);           // checksum
            return byteCount;
        }

        /// <summary>
        /// The 52 bytes that lead every version up to and including timeSent; StreamDataIsValid
        /// seeks to this offset to find the two string lengths.
        /// </summary>
        private static ulong ByteCountHeader()
        {
            ulong byteCount = 0;

            byteCount += sizeof(byte);           // Serialized Version
            byteCount += sizeof(ulong);          // byteCount
            byteCount += sizeof(byte);           // notificationType
            byteCount += sizeof(ushort);         // notificationNumber
            byteCount += 16;                    // senderID
            byteCount += sizeof(long);           // ipAddress
            byteCount += sizeof(ulong);          // messageCounter
            byteCount += sizeof(long);           // timeSent
            return byteCount;
        }

        /// <summary>
        /// Versions 3 and 4 add both string lengths and the checksum to the header, 52 + 4 + 4 + 4
        /// = 64 bytes; the eight-byte time offset is not included, so callers add it themselves
        /// when fromFile or toFile is set.
        /// </summary>
        private static ulong ByteCountRequiredMembers()
        {
            ulong byteCount = ByteCountHeader();

            byteCount += sizeof(uint);           // length of the machineID
            byteCount += sizeof(uint);           // length of the userID
            byteCount += sizeof(uint);           // checksum
            return byteCount;
        }

        /// <summary>
        /// The number of bytes to serialize all of the record is dependent on all of the data members
        /// </summary>
        private ulong ByteCountOptionalMembers()
        {
            // Each string costs two bytes per char because the serializer writes chars as UInt16;
            // the ID length prefixes are already counted in ByteCountRequiredMembers, but the
            // message prefix is counted here. Example: machineID "AB", userID "C", message "Hi"
            // and messageID 0 give 4 + 2 + 4 + 4 = 14.
            ulong byteCount = 0;

            // add the sizes of all of the strings
            if (!string.IsNullOrEmpty(machineID))
                byteCount += (ulong)(machineID.Length * 2);     // string length times sizeof(char)

            if (!string.IsNullOrEmpty(userID))
                byteCount += (ulong)(userID.Length * 2);        // string length times sizeof(char)

            // These branches must match the writes in SerializeDataToByteArray exactly, since the
            // output buffer is allocated from this count; a nonzero messageID costs four bytes and
            // suppresses the message entirely.
            if (0 != messageID)
                byteCount += sizeof(uint);
            else
                if (!string.IsNullOrEmpty(message))
                {
                    byteCount += sizeof(uint);                     // message string Length
                    byteCount += (ulong)(message.Length * 2);      // string length times sizeof(char)
                }

            return byteCount;
        }

        /// <summary>
        /// Compute checksum for the serialized data. 
        /// </summary>
        /// <param name="flatData">the data previously serialized</param>
        /// <param name="bytes">the number of bytes in the serialized data</param>
        /// <returns>the checksum</returns>
        private uint ComputeChecksum(byte[] flatData, ulong bytes)
        {
            // Adds each byte value plus its own index into a uint. Example: bytes {4, 7} give (4 +
            // 0) + (7 + 1) = 12. Callers pass the length without the trailing four checksum bytes,
            // so the stored checksum never feeds into itself.
            uint sum = 0;
            for (ulong i = 0; i < bytes; ++i)
                sum += (uint)flatData[i] + (uint)i;
            return sum;
        }

        #region Deserialize
        /// <summary>
        /// Reads length chars written as UInt16 values; value is empty, not null, whenever it
        /// returns false, and a false result makes every caller abandon the record.
        /// </summary>
        private static bool ReadChars(BinaryReader reader, uint length, out string value)
        {
            value = "";
            long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
            // A length prefix claiming more chars than bytes remain is refused before allocating,
            // so a corrupt prefix yields false instead of a huge array or an end-of-stream
            // exception; the cast to long keeps length * 2 from overflowing uint.
            if ((long)length * sizeof(char) > remaining)
                return false;
            char[] chars = new char[length];
            for (uint i = 0; i < length; ++i)
                chars[i] = (char)reader.ReadUInt16();
            value = new string(chars);
            return true;
        }

        private bool ReadVersionOneData(BinaryReader reader, byte[] data, bool fromFile)
        {
            bool validData = false;
            byteCount = reader.ReadUInt64();
            Debug.Assert((long)byteCount == data.Length);
            // A byteCount that differs from the array length skips every further read and returns
            // false, leaving only byteCount changed.
            if ((long)byteCount == data.Length)
            {
                notificationType = reader.ReadByte();
                notificationNumber = reader.ReadUInt16();
                byte[] senderGuidByteArray = reader.ReadBytes(16);
                senderID = new Guid(senderGuidByteArray);
                ipAddress = reader.ReadInt64();
                messageCounter = reader.ReadUInt64();
                timeSent = reader.ReadInt64();

                // required member sizes for version one
                ulong requiredSize = ByteCountRequiredMembersVersionOne();

                // adjust it if it contains the appended data:  The data size increased with the time offset
                if (fromFile)
                    requiredSize += sizeof(long);

                // requiredSize already includes the checksum, so the difference is exactly the
                // optional tail: four bytes can only be a messageID, anything longer is taken as a
                // length-prefixed message. Example: message "Hi" adds 4 + 2*2 = 8 bytes.
                if (byteCount > requiredSize)
                {
                    if (byteCount - requiredSize == sizeof(uint))
                        messageID = reader.ReadUInt32();
                    else
                    {
                        // read the right length of string
                        uint length = reader.ReadUInt32();
                        if (!ReadChars(reader, length, out message))
                            return false;
                    }
                }

                // read back the time offset
                if (fromFile)
                    timeOffset = reader.ReadInt64();

                // verify the checksum value
                checksum = reader.ReadUInt32();
                // The checksum covers every byte before the last four, including the version byte,
                // byteCount and any time offset.
                uint computedSum = ComputeChecksum(data, (ulong)(data.Length - sizeof(uint)));
                Debug.Assert(checksum == computedSum);
                if (checksum == computedSum)
                    validData = true;
            }
            return validData;
        }

        private bool ReadVersionTwoData(BinaryReader reader, byte[] data, bool fromFile)
        {
            bool validData = false;
            byteCount = reader.ReadUInt64();
            Debug.Assert((long)byteCount == data.Length);
            if ((long)byteCount == data.Length)
            {
                notificationType = reader.ReadByte();
                notificationNumber = reader.ReadUInt16();
                byte[] senderGuidByteArray = reader.ReadBytes(16);
                senderID = new Guid(senderGuidByteArray);
                ipAddress = reader.ReadInt64();
                messageCounter = reader.ReadUInt64();
                timeSent = reader.ReadInt64();
                // Version 2 stores the machineID length right after timeSent, ahead of the string
                // itself.
                uint machineIdLength = reader.ReadUInt32();

                // required member sizes for version two
                ulong requiredSize = ByteCountRequiredMembersVersionTwo();

                // adjust it if the data is appended:  The data size increased with the time offset
                if (fromFile)
                    requiredSize += sizeof(long);

                // machineID is read only when the record is longer than its fixed size; the bytes
                // left after the string then decide between a messageID (exactly four) and a
                // message (more than four).
                if (byteCount > requiredSize)
                {
                    if (!ReadChars(reader, machineIdLength, out machineID))
                        return false;

                    ulong stringBytes = (ulong)machineIdLength * sizeof(char);
                    // Example: machineID "PC" takes 4 bytes, so an excess of exactly 8 means a
                    // messageID follows and an excess above 8 means a message.
                    if (byteCount - requiredSize == stringBytes + sizeof(uint))
                        messageID = reader.ReadUInt32();
                    else if (byteCount - requiredSize > stringBytes + sizeof(uint))
                    {
                        // read the right length of string
                        uint length = reader.ReadUInt32();
                        if (!ReadChars(reader, length, out message))
                            return false;
                    }
                }

                // read back the time offset
                if (fromFile)
                    timeOffset = reader.ReadInt64();

                // verify the checksum value
                checksum = reader.ReadUInt32();
                // Same rule as the other readers: the stored checksum must equal the sum over all
                // earlier bytes.
                uint computedSum = ComputeChecksum(data, (ulong)(data.Length - sizeof(uint)));
                Debug.Assert(checksum == computedSum);
                if (checksum == computedSum)
                    validData = true;
            }
            return validData;
        }

        /// <summary>
        /// Precheck for versions 3 and 4 that confirms the internal lengths add up before any field
        /// is trusted. It expects the reader just past the version byte, reads byteCount there,
        /// then jumps to offset 52 for the two string lengths and leaves the position wherever it
        /// stopped, so callers seek back afterwards.
        /// </summary>
        private bool StreamDataIsValid(BinaryReader reader, bool fromFile)
        {
            // there may be various amounts of optional data appended to the end
            // of the byte stream. Determine if this data was serialized from a
            // file and if there is optional data present.

            ulong minByteCount = ByteCountRequiredMembers();
            if (fromFile)
                minByteCount += sizeof(long);

            // A stream shorter than the fixed part (64 bytes, 72 from a file) fails before
            // anything is read.
            bool validData = (reader.BaseStream.Length >= (long)minByteCount);
            if (validData)
            {
                ulong totalBytes = reader.ReadUInt64();         // total bytes in this data record
                // The embedded count must equal the stream length exactly, so both trailing and
                // missing bytes reject the record.
                validData = (reader.BaseStream.Length == (long)totalBytes);
                if (validData)
                {
                    // compute the bytes needed for required data without strings
                    reader.BaseStream.Position = (long)ByteCountHeader();
                    uint length_machid = reader.ReadUInt32();
                    uint length_userid = reader.ReadUInt32();

                    // When nothing follows the fixed part, the record is consistent only if both
                    // string lengths are zero. Example with a tail: machineID "AB", userID "C",
                    // message "Hi", not from a file: total 78, optional 14, stringSize 6, extra 8;
                    // since 8 > 4 the message length 2 is read, and 4 + 2*2 = 8 passes.
                    if (totalBytes > minByteCount)
                    {
                        ulong optionalBytes = totalBytes - minByteCount;

                        // strings are stored with two bytes per character
                        ulong stringSize = ((ulong)length_machid + (ulong)length_userid) * sizeof(char);

                        validData = (optionalBytes >= stringSize);
                        if (validData)
                        {
                            // the message ID or the message follows the strings
                            ulong extraBytes = optionalBytes - stringSize;
                            // More than four extra bytes must be a length-prefixed message whose
                            // size is then checked exactly; zero extra bytes mean no tail, four
                            // mean a messageID, and one to three are rejected.
                            if (extraBytes > sizeof(uint))
                            {
                                // skip the strings
                                reader.BaseStream.Position += (long)stringSize;

                                uint numChars = reader.ReadUInt32(); // message length
                                validData = (extraBytes == sizeof(uint) + (ulong)numChars * sizeof(char));
                            }
                            else
                                validData = (0 == extraBytes || sizeof(uint) == extraBytes);
                        }
                    }
                    else
                        validData = (0 == length_machid && 0 == length_userid);
                }
            }

            Debug.Assert(validData, "Invalid Notify Record found");
            return validData;
        }

        /// <summary>
        /// Versions 3 and 4 share this layout: after the precheck, reading restarts at offset 1,
        /// and both IDs are read before the message tail.
        /// </summary>
        private bool ReadVersionThreeData(BinaryReader reader, byte[] data, bool fromFile)
        {
            bool validData = false;
            if (StreamDataIsValid(reader, fromFile))
            {
                // StreamDataIsValid left the position at an arbitrary point, so the reader is
                // rewound to just after the version byte before byteCount is read again.
                reader.BaseStream.Seek(sizeof(byte), SeekOrigin.Begin);
                byteCount = reader.ReadUInt64();
                Debug.Assert((long)byteCount == data.Length);
                if ((long)byteCount == data.Length)
                {
                    notificationType = reader.ReadByte();
                    notificationNumber = reader.ReadUInt16();
                    byte[] senderGuidByteArray = reader.ReadBytes(16);
                    senderID = new Guid(senderGuidByteArray);
                    ipAddress = reader.ReadInt64();
                    messageCounter = reader.ReadUInt64();
                    timeSent = reader.ReadInt64();
                    uint machineIdLength = reader.ReadUInt32();
                    uint userIdLength = reader.ReadUInt32();

                    // required member sizes for version three
                    ulong requiredSize = ByteCountRequiredMembers();

                    // adjust it if the data is appended:  The data size increased with the time offset
                    if (fromFile)
                        requiredSize += sizeof(long);

                    // update byte count to reflect the size of the elements read
                    if (byteCount > requiredSize)
                    {
                        // Strings are read only when byteCount exceeds the fixed size; for a
                        // record of exactly that size StreamDataIsValid has already required both
                        // lengths to be zero.
                        if (!ReadChars(reader, machineIdLength, out machineID))
                            return false;

                        if (!ReadChars(reader, userIdLength, out userID))
                            return false;

                        // Example: machineID "AB" and userID "C" give stringBytes 6; an excess of
                        // 10 means a messageID follows, and an excess above 10 means a message.
                        ulong stringBytes = ((ulong)machineIdLength + (ulong)userIdLength) * sizeof(char);
                        if (byteCount - requiredSize == stringBytes + sizeof(uint))
                            messageID = reader.ReadUInt32();
                        else if (byteCount - requiredSize > stringBytes + sizeof(uint))
                        {
                            // read the right length of string
                            uint length = reader.ReadUInt32();
                            if (!ReadChars(reader, length, out message))
                                return false;
                        }
                    }

                    // read back the time offset
                    if (fromFile)
                        timeOffset = reader.ReadInt64();

                    // verify the checksum value
                    checksum = reader.ReadUInt32();
                    uint computedSum = ComputeChecksum(data, (ulong)(data.Length - sizeof(uint)));
                    Debug.Assert(checksum == computedSum);
                    if (checksum == computedSum)
                        validData = true;
                }
            }
            return validData;
        }

        /// <summary>
        /// Same steps as ReadVersionThreeData, reading the layout that SerializeDataToByteArray
        /// writes today, so a change to that layout has to be made in both places together.
        /// </summary>
        private bool ReadCurrentVersionData(BinaryReader reader, byte[] data, bool fromFile)
        {
            bool validData = false;
            if (StreamDataIsValid(reader, fromFile))
            {
                reader.BaseStream.Seek(sizeof(byte), SeekOrigin.Begin);
                byteCount = reader.ReadUInt64();
                Debug.Assert((long)byteCount == data.Length);
                if ((long)byteCount == data.Length)
                {
                    notificationType = reader.ReadByte();
                    notificationNumber = reader.ReadUInt16();
                    byte[] senderGuidByteArray = reader.ReadBytes(16);
                    senderID = new Guid(senderGuidByteArray);
                    ipAddress = reader.ReadInt64();
                    messageCounter = reader.ReadUInt64();
                    timeSent = reader.ReadInt64();
                    uint machineIdLength = reader.ReadUInt32();
                    uint userIdLength = reader.ReadUInt32();

                    // required member sizes for version three
                    ulong requiredSize = ByteCountRequiredMembers();

                    // adjust it if the data is appended:  The data size increased with the time offset
                    if (fromFile)
                        requiredSize += sizeof(long);

                    // update byte count to reflect the size of the elements read
                    if (byteCount > requiredSize)
                    {
                        if (!ReadChars(reader, machineIdLength, out machineID))
                            return false;

                        if (!ReadChars(reader, userIdLength, out userID))
                            return false;

                        ulong stringBytes = ((ulong)machineIdLength + (ulong)userIdLength) * sizeof(char);
                        if (byteCount - requiredSize == stringBytes + sizeof(uint))
                            messageID = reader.ReadUInt32();
                        else if (byteCount - requiredSize > stringBytes + sizeof(uint))
                        {
                            // read the right length of string
                            uint length = reader.ReadUInt32();
                            if (!ReadChars(reader, length, out message))
                                return false;
                        }
                    }

                    // read back the time offset
                    if (fromFile)
                        timeOffset = reader.ReadInt64();

                    // verify the checksum value
                    checksum = reader.ReadUInt32();
                    uint computedSum = ComputeChecksum(data, (ulong)(data.Length - sizeof(uint)));
                    Debug.Assert(checksum == computedSum);
                    if (checksum == computedSum)
                        validData = true;
                }
            }
            return validData;
        }

        /// <summary>
        /// Deserialize the data from a byte array
        /// </summary>
        /// <param name="data">the serialized byte array</param>
        /// <param name="fromFile">indicates if the data is from a file</param>
        /// <returns>true for success</returns>
        public bool DeserializeFromByteArray(byte[] data, bool fromFile)
        {
            // Version bytes 1 to 4 are each routed to their own reader; any other value leaves
            // validData false without reading further. An empty array makes ReadByte throw
            // EndOfStreamException rather than return false.
            bool validData = false;
            MemoryStream stream = new MemoryStream(data);
            BinaryReader reader = new BinaryReader(stream);

            byte versionInDataStream = reader.ReadByte();

            if (1 == versionInDataStream)
                validData = ReadVersionOneData(reader, data, fromFile);
            else if (2 == versionInDataStream)
                validData = ReadVersionTwoData(reader, data, fromFile);
            else if (3 == versionInDataStream)
                validData = ReadVersionThreeData(reader, data, fromFile);
            else if (Version == versionInDataStream)
                validData = ReadCurrentVersionData(reader, data, fromFile);
            
            // bump up pre-version 4 notifcation type
            if (versionInDataStream < 4)
                ++notificationType;

            return validData;
        }        
        #endregion

        #region Serialize
        /// <summary>
        /// Serialize the NotifyData record to a byte array
        /// </summary>
        /// <param name="toFile">true if the data should be appended to end of the binary record
        /// used when writing data to a file.</param>
        /// <returns>the serialized binary record</returns>
        public byte[] SerializeDataToByteArray(bool toFile)
        {
            // The buffer is sized up front by the same rules the writes below follow, so every
            // byte is filled and the checksum lands in the last four. Example: no strings,
            // messageID 0 and an empty message give 64 bytes, or 72 with toFile. The byteCount
            // field is overwritten as a side effect.
            byteCount = ByteCountRequiredMembers() + ByteCountOptionalMembers();

            // add the byte count required for storing the record time offset
            if (toFile)
                byteCount += sizeof(long);

            byte[] flatData = new byte[byteCount];
            MemoryStream stream = new MemoryStream(flatData);
            BinaryWriter writer = new BinaryWriter(stream);
            // Always stamps the current version, so records produced here are read back by
            // ReadCurrentVersionData.
            writer.Write((byte)Notify.NotifyData.Version);
            writer.Write(byteCount);
            writer.Write(notificationType);
            writer.Write(notificationNumber);
            writer.Write(senderID.ToByteArray());
            writer.Write(ipAddress);
            writer.Write(messageCounter);
            writer.Write(timeSent);

            // description for each of the optional objects written after the ByteCountHeader
            // lengths of the settings strings
            writer.Write((uint)(machineID ?? "").Length);
            // A null string is written with length 0, matching ByteCountOptionalMembers, which
            // counts nothing for it.
            writer.Write((uint)(userID ?? "").Length);

            // serialize the strings
            char achar;
            // Each char is written as a two-byte UInt16, the form ReadChars reads back.
            if (!string.IsNullOrEmpty(machineID))
                foreach (char c in machineID) { achar = c; writer.Write((ushort)achar); }

            if (!string.IsNullOrEmpty(userID))
                foreach (char c in userID) { achar = c; writer.Write((ushort)achar); }

            // Must stay in step with ByteCountOptionalMembers: a nonzero messageID wins over the
            // message, and an empty message writes nothing, not even a length.
            if (0 != messageID)
                writer.Write(messageID);
            else
                if (!string.IsNullOrEmpty(message))
                {
                    writer.Write((uint)message.Length);
                    foreach (char c in message) { achar = c; writer.Write((ushort)achar); }
                }

            // write the time offset if data is going to a file
            if (toFile)
                writer.Write(timeOffset);

            // The checksum covers everything written so far, all bytes except its own four, and is
            // also stored in the checksum field.
            checksum = ComputeChecksum(flatData, byteCount - sizeof(uint));
            writer.Write(checksum);

            return flatData;
        }
        #endregion

        /// <summary>
        /// Sends the record without a time offset as one UDP datagram and returns true only when
        /// Send reports that the whole array went out. Any exception, such as a null address or an
        /// out-of-range port rejected by IPEndPoint, is caught, asserted and returned as false.
        /// </summary>
        public bool SendData(IPAddress toAddress, int port)
        {
            bool dataSent = false;

            try
            {
                using (UdpClient udpSendClient = new UdpClient())
                {
                    IPEndPoint toEndPoint = new IPEndPoint(toAddress, port);
                    byte[] flatData = SerializeDataToByteArray(false);
                    if (null != flatData)
                        if (udpSendClient.Send(flatData, flatData.Length, toEndPoint) == flatData.Length)
                            dataSent = true;
                    udpSendClient.Close();
                }
            }
            catch (Exception ex)
            {
                Debug.Assert(false, "Send Data Failed in Notify Data.cs of notification control:" + ex);
            }

            return dataSent;
        }

        /// <summary>
        /// Appends one record, including its time offset, to the end of the file, creating the file
        /// if it is absent; FileShare.ReadWrite lets other handles keep reading or writing it.
        /// Records sit back to back with no separator, and each one's byteCount is the only
        /// framing.
        /// </summary>
        public bool SaveData(string fileName)
        {
            bool dataSaved = false;
            
            try
            {
                byte[] flatData = SerializeDataToByteArray(true);
                if (null != flatData)
                {
                    using (Stream fileStream =
                        new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    {
                        fileStream.Write(flatData, 0, flatData.Length);
                        dataSaved = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Assert(false, ex.Message);
            }

            return dataSaved;
        }

        /// <summary>
        /// Reads the next record starting at the stream's current position: it peeks the version
        /// byte and byteCount, refuses counts below that version's fixed size or past the end of
        /// the stream, then rewinds to the record start and passes the whole record to
        /// DeserializeFromByteArray with fromFile set. On success the stream sits just past the
        /// record, so repeated calls walk a file written by SaveData. At end of stream ReadByte
        /// throws EndOfStreamException.
        /// </summary>
        public bool ReadDataFromFileStream(Stream stream)
        {
            bool dataRead = false;
            if (null != stream)
            {
                long position = stream.Position;
                BinaryReader reader = new BinaryReader(stream);

                byte versionInDataStream = reader.ReadByte();
                ulong recordLength;

                if (1 == versionInDataStream)
                {
                    recordLength = reader.ReadUInt64();
                    // Example: a version 1 record claiming 40 bytes is below the 56-byte minimum
                    // and is refused without being read.
                    if (recordLength >= ByteCountRequiredMembersVersionOne())
                    {
                        stream.Position = position;
                        // The claimed length has to fit in what remains from the record start,
                        // which also bounds the allocation below.
                        if (recordLength > 0 && recordLength <= (ulong)(stream.Length - position))
                        {
                            byte[] data = new byte[recordLength];
                            stream.Read(data, 0, (int)recordLength);
                            dataRead = DeserializeFromByteArray(data, true);
                        }
                    }
                }
                else if (2 == versionInDataStream)
                {
                    recordLength = reader.ReadUInt64();
                    if (recordLength >= ByteCountRequiredMembersVersionTwo())
                    {
                        stream.Position = position;
                        if (recordLength > 0 && recordLength <= (ulong)(stream.Length - position))
                        {
                            byte[] data = new byte[recordLength];
                            stream.Read(data, 0, (int)recordLength);
                            dataRead = DeserializeFromByteArray(data, true);
                        }
                    }
                }
                else if (3 == versionInDataStream)
                {
                    recordLength = reader.ReadUInt64();
                    // Versions 3 and 4 share the 64-byte minimum from ByteCountRequiredMembers.
                    if (recordLength >= ByteCountRequiredMembers())
                    {
                        stream.Position = position;
                        if (recordLength > 0 && recordLength <= (ulong)(stream.Length - position))
                        {
                            byte[] data = new byte[recordLength];
                            stream.Read(data, 0, (int)recordLength);
                            dataRead = DeserializeFromByteArray(data, true);
                        }
                    }
                }
                else if (4 == versionInDataStream)
                {
                    recordLength = reader.ReadUInt64();
                    if (recordLength >= ByteCountRequiredMembers())
                    {
                        stream.Position = position;
                        if (recordLength > 0 && recordLength <= (ulong)(stream.Length - position))
                        {
                            byte[] data = new byte[recordLength];
                            stream.Read(data, 0, (int)recordLength);
                            dataRead = DeserializeFromByteArray(data, true);
                        }
                    }
                }
            }

            return dataRead;
        }
    }
}
