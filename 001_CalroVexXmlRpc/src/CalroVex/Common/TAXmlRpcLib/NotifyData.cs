using System;
using System.Net;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using CalroVex.XmlRpc.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.Common.TAXmlRpcLib
{ 
/************************************************************************

Usage:
  1) use NotifyRecord record = new NotifyRecord(); for constructor.

  2) To compose message for NotifyThread:
     byte[] data = record.SerializeDataToByteArray( false );

  3) To send message
     record.SendData( toAddress );

  4) To save message
     record.SaveData( fileName );

 ************************************************************************/
    /// <summary>
    /// Base for Record class to send and serialize UDP datagram.
    /// </summary>
    [CLSCompliant(false)]
    public class NotifyData
    {
        const byte Version = 5;

        /// <summary>
        /// Byte Count is the number of bytes of data that uniquely serialize the class data.
        /// </summary>
        public UInt64 byteCount;
        public Byte notificationType;
        public UInt16 notificationNumber;
        public Guid senderID;
        public Int64 ipAddress;
        public UInt64 messageCounter;
        public Int64 timeSent { get; set; }
        public string TimeSentString
        {
            get { return new DateTime(timeSent).ToString("yy-MM-dd") + " " + new DateTime(timeSent).ToString("HH:mm:ss.fff"); }
        }
        public String message { get; set; }
        public String machineID;
        public String userID;
        public UInt32 checksum;
        public UInt32 messageID;

        public Int64 timeOffset;
        public bool validData;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public NotifyData()
        {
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

        public NotifyData(byte[] data)
        {
            if (DeserializeFromByteArray(data, false))
            {
                validData = true;
                timeOffset = DateTime.UtcNow.Ticks - timeSent;
            }
        }

        static UInt64 ByteCountRequiredMembersVersionOne()
        {
            // Header:

            UInt64 count = 0; // reset count.

            count += sizeof(Byte);      // version.
            count += sizeof(UInt64);    // count of bytes in datagram.
            count += sizeof(Byte);      // notification type.
            count += sizeof(UInt16);    // notification number.
            count += (UInt64)16;       // sender ID - GUID - CLSID.
            count += sizeof(Int64);     // ip address - client and machine ip address.
            count += sizeof(UInt64);    // message sequence number.
            count += sizeof(Int64);     // computer time when sent.
            count += sizeof(UInt32);    // message ID already translated into a list.
            // byte count where optional parameters must start.
            return count;
        }

        static UInt64 ByteCountRequiredMembersVersionTwo()
        {
            UInt64 count;

            // Header:
            count = 0; // reset count.

            count += sizeof(Byte);      // version.
            count += sizeof(UInt64);    // count of bytes in datagram.
            count += sizeof(Byte);      // notification type.
            count += sizeof(UInt16);    // notification number.
            count += (UInt64)16;       // sender ID - GUID - CLSID.
            count += sizeof(Int64);     // ip address - client and machine ip address.
            count += sizeof(UInt64);    // message sequence number.
            count += sizeof(Int64);     // computer time when sent.
            count += sizeof(UInt32);    // max count of 16 bit unicode characters of machine name as string.
            count += sizeof(UInt32);    // message ID already translated into a list.
            // byte count where optional parameters must start.
            return count;
        }

        static UInt64 ByteCountHeader()
        {
            UInt64 count;

            // Header:
            count = 0; // reset count.

            count += sizeof(Byte);      // version.
            count += sizeof(UInt64);    // count of bytes in datagram.
            count += sizeof(Byte);      // notification type.
            count += sizeof(UInt16);    // notification number.
            count += (UInt64)16;       // sender ID - GUID - CLSID.
            count += sizeof(Int64);     // ip address - client and machine ip address.
            count += sizeof(UInt64);    // message sequence number.
            count += sizeof(Int64);     // computer time when sent.
            return count;
        }

        static UInt64 ByteCountRequiredMembers()
        {
            // Header:
            UInt64 count = ByteCountHeader();

            count += sizeof(UInt32);    // machine ID count unicode characters - maximum 4G. Remaining bytes are optional strings.
            count += sizeof(UInt32);    // user ID count unicode characters - maximum 4G. Remaining bytes are optional strings.
            count += sizeof(UInt32);    // max count of 16 bit unicode characters of message as string

            // byte count where optional parameters must start.
            return count;
        }

        UInt64 ByteCountOptionalMembers()
        {
            UInt64 stringLength = 0;

            if (!String.IsNullOrEmpty(machineID))
                stringLength += StringByteCount(machineID);

            if (!String.IsNullOrEmpty(userID))
                stringLength += StringByteCount(userID);

            if (messageID != 0)
            {
                stringLength += sizeof(UInt32);
            }
            else if (!String.IsNullOrEmpty(message))
            {
                stringLength += sizeof(UInt32);
                stringLength += StringByteCount(message);
            }
            else
                stringLength += sizeof(UInt32);

            return stringLength;
        }

        // Two bytes a character, or the length prefix and UTF-8 bytes that BinaryWriter writes where
        // these are more (a character from U+0800 up takes three).
        static UInt64 StringByteCount(String value)
        {
            UInt64 bytes = (UInt64)System.Text.Encoding.UTF8.GetByteCount(value);
            UInt64 written = bytes + 1;
            while ((bytes >>= 7) != 0)
                written++;
            return Math.Max((UInt64)value.Length * 2, written);
        }

        UInt32 ComputeChecksum(byte[] flatData, UInt64 bytes)
        {
            UInt32 sum = 0;
            for (UInt64 i = 0; i < bytes; i++)
                sum += (UInt32)flatData[i] + (UInt32)i;

            return sum;
        }

        Boolean ReadVersionOneData(BinaryReader reader, byte[] data, Boolean fromFile)
        {
            Boolean ok = false;

            byteCount = reader.ReadUInt64();
            if (byteCount == (UInt64)data.Length)
            {
                notificationType = reader.ReadByte();
                notificationNumber = reader.ReadUInt16();

                Byte[] temp = reader.ReadBytes(16);
                senderID = new Guid(temp);

                ipAddress = reader.ReadInt64();
                messageCounter = reader.ReadUInt64();
                timeSent = reader.ReadInt64();

                UInt64 requiredCount = ByteCountRequiredMembersVersionOne();
                if (fromFile)
                    requiredCount += 8;

                if (byteCount > requiredCount)
                {
                    // if this is a log file, then it is missing an octlet because
                    // the file recording occurs after the count is computed.

                    if ((byteCount - requiredCount) == 4)
                    {
                        messageID = reader.ReadUInt32();
                    }
                    else
                    {
                        UInt32 stringCount = reader.ReadUInt32();
                        if ((UInt64)stringCount * 2 > (UInt64)(reader.BaseStream.Length - reader.BaseStream.Position))
                            return ok;
                        message = "";
                        for (UInt32 i = 0; i < stringCount; i++)
                        {
                            char c = (char)reader.ReadUInt16();
                            message += c.ToString();
                        }
                    }
                }

                if (fromFile)
                    timeOffset = reader.ReadInt64();

                checksum = reader.ReadUInt32();
                uint calculatedChcksum = ComputeChecksum(data, (UInt64)(data.Length - 4));
                if (this.checksum == calculatedChcksum)
                {
                    ok = true;
                }
            }
            return ok;
        }

        Boolean ReadVersionTwoData(BinaryReader reader, byte[] data, Boolean fromFile)
        {
            Boolean ok = false;

            byteCount = reader.ReadUInt64();
            if (byteCount == (UInt64)data.Length)
            {
                notificationType = reader.ReadByte();
                notificationNumber = reader.ReadUInt16();

                Byte[] temp = reader.ReadBytes(16);
                senderID = new Guid(temp);

                ipAddress = reader.ReadInt64();
                messageCounter = reader.ReadUInt64();
                timeSent = reader.ReadInt64();
                UInt32 machineIdCount = reader.ReadUInt32();

                UInt64 requiredCount = ByteCountRequiredMembersVersionTwo();
                if (fromFile)
                    requiredCount += 8;

                if (byteCount > requiredCount)
                {
                    if ((UInt64)machineIdCount * 2 > (UInt64)(reader.BaseStream.Length - reader.BaseStream.Position))
                        return ok;

                    machineID = "";
                    for (UInt32 i = 0; i < machineIdCount; i++)
                    {
                        char c = (char)reader.ReadUInt16();
                        machineID += c.ToString();
                    }

                    // if this is a log file, then it is missing an octlet because
                    // the file recording occurs after the count is computed.

                    if ((byteCount - requiredCount) == 4)
                    {
                        messageID = reader.ReadUInt32();
                    }
                    else
                    {
                        machineIdCount = reader.ReadUInt32();
                        if ((UInt64)machineIdCount * 2 > (UInt64)(reader.BaseStream.Length - reader.BaseStream.Position))
                            return ok;
                        message = "";
                        for (UInt32 i = 0; i < machineIdCount; i++)
                        {
                            char c = (char)reader.ReadUInt16();
                            message += c.ToString();
                        }
                    }
                }

                if (fromFile)
                    timeOffset = reader.ReadInt64();

                checksum = reader.ReadUInt32();

                uint calculatedChcksum = ComputeChecksum(data, (UInt64)(data.Length - 4));
                if (this.checksum == calculatedChcksum)
                {
                    ok = true;
                }
            }
            return ok;
        }

        // Leave as is
        Boolean StreamDataIsValid(BinaryReader reader, Boolean fromFile)
        {
            //-------   Put in the following check every time you change the straem data and there is change to ByteCount
            Boolean valid = (UInt64)reader.BaseStream.Length > ByteCountRequiredMembers();

            // check if the stream has a count while the stream length matches it
            if (valid)
            {
                UInt64 streamBytes = reader.ReadUInt64();
                valid = reader.BaseStream.Length == (Int64)streamBytes;

                // compute actual optional data string lengths
                if (valid)
                {
                    reader.BaseStream.Position = (Int32)ByteCountHeader();
                    UInt32 machineIDLength = reader.ReadUInt32();
                    UInt32 userIDLength = reader.ReadUInt32();
                    UInt64 opStart = ByteCountRequiredMembers();
                    if (fromFile)
                        opStart += 8;

                    if (streamBytes > opStart)
                    {
                        UInt64 uchars = (UInt64)machineIDLength * 2 + (UInt64)userIDLength * 2;
                        valid = (UInt64)(reader.BaseStream.Length - reader.BaseStream.Position) > uchars;

                        if (valid)
                        {
                            reader.BaseStream.Position += (Int64)uchars;


                            UInt64 messageIdOrCharCount = 4;
                            if ((streamBytes - opStart) != 4)
                            {
                                valid = reader.BaseStream.Length - reader.BaseStream.Position >= sizeof(UInt32);
                                if (valid)
                                    messageIdOrCharCount = (UInt64)reader.ReadUInt32() * 2;
                            }

                            UInt32 uu2 = 4;
                            if (fromFile)
                                uu2 += 8;

                            valid = valid && (UInt64)(reader.BaseStream.Length - reader.BaseStream.Position) == messageIdOrCharCount + uu2;
                        }
                    }
                }
            }

            return valid;
        }


        Boolean ReadVersionThreeData(BinaryReader reader, byte[] data, Boolean fromFile)
        {
            Boolean ok = false;

            if (StreamDataIsValid(reader, fromFile))
            {
                reader.BaseStream.Seek(1, SeekOrigin.Begin); // Skip Version at leading byte;

                byteCount = reader.ReadUInt64();

                if (byteCount == (UInt64)data.Length)
                {
                    notificationType = reader.ReadByte();
                    notificationNumber = reader.ReadUInt16();

                    Byte[] temp = reader.ReadBytes(16);
                    senderID = new Guid(temp);

                    ipAddress = reader.ReadInt64();
                    messageCounter = reader.ReadUInt64();
                    timeSent = reader.ReadInt64();
                    UInt32 machineIdCount = reader.ReadUInt32();
                    UInt32 UserIdCount = reader.ReadUInt32();

                    UInt64 requiredCount = ByteCountRequiredMembers();
                    if (fromFile)
                        requiredCount += 8;

                    if (byteCount > requiredCount)
                    {
                        machineID = "";
                        for (UInt32 i = 0; i < machineIdCount; i++)
                        {
                            char c = (char)reader.ReadUInt16();
                            machineID += c.ToString();
                        }

                        userID = "";
                        for (UInt32 i = 0; i < UserIdCount; i++)
                        {
                            char c = (char)reader.ReadUInt16();
                            userID += c.ToString();
                        }

                        // if this is a log file, then it is missing an octlet because
                        // the file recording occurs after the count is computed.

                        if ((byteCount - requiredCount) == 4)
                        {
                            messageID = reader.ReadUInt32();
                        }
                        else
                        {
                            machineIdCount = reader.ReadUInt32();
                            message = "";
                            for (UInt32 i = 0; i < machineIdCount; i++)
                            {
                                char c = (char)reader.ReadUInt16();
                                message += c.ToString();
                            }
                        }
                    }

                    if (fromFile)
                        timeOffset = reader.ReadInt64();

                    checksum = reader.ReadUInt32();

                    uint calculatedChcksum = ComputeChecksum(data, (UInt64)(data.Length - 4));
                    if (this.checksum == calculatedChcksum)
                    {
                        ok = true;
                    }
                }
            }
            return ok;
        }

        // assume 4 is the same as version 3 as version 4 was modified with automaint version update is afraid it may be reversed
        Boolean ReadVersionFourData(BinaryReader reader, byte[] data, Boolean fromFile)
        {
            Boolean ok = false;

            if (StreamDataIsValid(reader, fromFile))
            {
                reader.BaseStream.Seek(1, SeekOrigin.Begin); // Skip Version at leading byte;

                byteCount = reader.ReadUInt64();

                if (byteCount == (UInt64)data.Length)
                {
                    notificationType = reader.ReadByte();
                    notificationNumber = reader.ReadUInt16();

                    Byte[] temp = reader.ReadBytes(16);
                    senderID = new Guid(temp);

                    ipAddress = reader.ReadInt64();
                    messageCounter = reader.ReadUInt64();
                    timeSent = reader.ReadInt64();
                    UInt32 machineIdCount = reader.ReadUInt32();
                    UInt32 UserIdCount = reader.ReadUInt32();

                    UInt64 requiredCount = ByteCountRequiredMembers();
                    if (fromFile)
                        requiredCount += 8;

                    if (byteCount > requiredCount)
                    {
                        machineID = "";
                        for (UInt32 i = 0; i < machineIdCount; i++)
                        {
                            char c = (char)reader.ReadUInt16();
                            machineID += c.ToString();
                        }

                        userID = "";
                        for (UInt32 i = 0; i < UserIdCount; i++)
                        {
                            char c = (char)reader.ReadUInt16();
                            userID += c.ToString();
                        }

                        // if this is a log file, then it is missing an octlet because
                        // the file recording occurs after the count is computed.

                        if ((byteCount - requiredCount) == 4)
                        {
                            messageID = reader.ReadUInt32();
                        }
                        else
                        {
                            machineIdCount = reader.ReadUInt32();
                            message = "";
                            for (UInt32 i = 0; i < machineIdCount; i++)
                            {
                                char c = (char)reader.ReadUInt16();
                                message += c.ToString();
                            }
                        }
                    }

                    if (fromFile)
                        timeOffset = reader.ReadInt64();

                    checksum = reader.ReadUInt32();

                    uint calculatedChcksum = ComputeChecksum(data, (UInt64)(data.Length - 4));
                    if (this.checksum == calculatedChcksum)
                    {
                        ok = true;
                    }
                }
            }
            return ok;
        }


        Boolean ReadCurrentVersionData(BinaryReader reader, byte[] data, Boolean fromFile)
        {
              
               Boolean ok = false;

            try
            {
               reader.BaseStream.Seek(1, SeekOrigin.Begin); // Skip Version at leading byte;

                byteCount = reader.ReadUInt64();

                if (byteCount == (UInt64)data.Length)
                {
                    notificationType = reader.ReadByte();
                    notificationNumber = reader.ReadUInt16();

                    Byte[] temp = reader.ReadBytes(16);
                    senderID = new Guid(temp);

                    ipAddress = reader.ReadInt64();
                    messageCounter = reader.ReadUInt64();
                    timeSent = reader.ReadInt64();

                    UInt64 requiredCount = ByteCountRequiredMembers();
                    if (fromFile)
                        requiredCount += 8;

                    if (byteCount > requiredCount)
                    {
                        machineID = reader.ReadString();
                        userID = reader.ReadString();
                       
                        // if this is a log file, then it is missing an octlet because
                        // the file recording occurs after the count is computed.

                        if ((byteCount - requiredCount) == StringByteCount(machineID) + StringByteCount(userID) + sizeof(UInt32))
                        {
                            messageID = reader.ReadUInt32();
                        }
                        else
                            message = reader.ReadString();
                        
                    }

                    if (fromFile)
                        timeOffset = reader.ReadInt64();

                    checksum = reader.ReadUInt32();

                    ok = true;
                }
            }
            catch (Exception)
            {
            }
            return ok;
        }

        /// <summary>
        /// Decode and validate data from Byte array.
        /// </summary>
        /// <param name="data">Raw Data, in array of Bytes.</param>
        /// <returns>Indication of success.</returns>
        public Boolean DeserializeFromByteArray(byte[] data, Boolean fromFile)
        {
            Boolean returnValue = false;

            MemoryStream memoryStream = new MemoryStream(data);
            BinaryReader reader = new BinaryReader(memoryStream);

            Byte tempVersion = reader.ReadByte();

            if (tempVersion == 1)
                returnValue = ReadVersionOneData(reader, data, fromFile);
            else if (tempVersion == 2)
                returnValue = ReadVersionTwoData(reader, data, fromFile);
            else if (tempVersion == 3)
                returnValue = ReadVersionThreeData(reader, data, fromFile);
            else if (tempVersion == 4)
                returnValue = ReadVersionFourData(reader, data, fromFile);
            else if (tempVersion == 5)
                returnValue = ReadCurrentVersionData(reader, data, fromFile);

            // For mismatch version.
            if (tempVersion < 4) // V1-V3 Update
                notificationType++;

            return returnValue;
        }

        /// <summary>
        /// Encode and validate data to Byte array.
        /// </summary>
        /// <param name="toFile">True to append the time offset for file storage.</param>
        /// <returns>Raw Data, in array of Bytes.</returns>
        public byte[] SerializeDataToByteArray(bool toFile)
        {
            // First compute proper "to send" count of Byte.
            byteCount = ByteCountRequiredMembers() + ByteCountOptionalMembers();

            if (toFile)
                byteCount += sizeof(Int64);

            // Counting here Includes Version and 
            Byte[] data = new Byte[byteCount];

            MemoryStream memStream = new MemoryStream(data);
            BinaryWriter writer = new BinaryWriter(memStream);

            writer.Write(Version);
            writer.Write(byteCount);
            writer.Write(this.notificationType);
            writer.Write(this.notificationNumber);
            writer.Write(this.senderID.ToByteArray());
            writer.Write(this.ipAddress);
            writer.Write(this.messageCounter);
            writer.Write(this.timeSent);

            // write machineID and user only if valid ones are present.
            if (!String.IsNullOrEmpty(machineID))
            {
                writer.Write(machineID);
            }

            if (!String.IsNullOrEmpty(userID))
            {
                writer.Write(userID);
            }

            // if no message number, then a string is required
            if (messageID != 0)
            {
                writer.Write(messageID);
            }
            else if (!String.IsNullOrEmpty(message))
            {
                writer.Write(message);
            }
            else
            {
                writer.Write("");
            }

            if (toFile)
                writer.Write(timeOffset);

            this.checksum =  ComputeChecksum(data, byteCount - 4);
            writer.Write(this.checksum);

            return data;
        }

        /// <summary>
        /// Broadcast to given IP address and port.
        /// </summary>
        /// <param name="toAddress">IP address to send to.</param>
        /// <param name="port">UDP port to send to.</param>
        /// <returns>Indication of success.</returns>
        public Boolean SendData(IPAddress toAddress, int port)
        {
            Boolean res = false;
            try
            {
                using (System.Net.Sockets.UdpClient udpClient = new System.Net.Sockets.UdpClient())
                {
                    IPEndPoint ep = new IPEndPoint(toAddress, port);
                    Byte[] data = SerializeDataToByteArray(false);

                    if ((data != null) && (udpClient.Send(data, data.Length, ep) == data.Length))
                        res = true;

                    udpClient.Close();
                }
            }
            catch (Exception)
            {
            }
            return res;
        }

        /// <summary>
        /// Save to file.
        /// </summary>
        /// <param name="fileName">File name to save to.</param>
        /// <returns>Indication of success.</returns>
        public Boolean SaveData(string fileName)
        {
            Boolean res = false;


            {
                Byte[] data = null;
                try
                {
                    data = SerializeDataToByteArray(true);
                    if (data != null)
                    {
                        using (Stream stream = new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                        {
                            stream.Write(data, 0, data.Length);
                            res = true;
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                }
            }
            return res;
        }

        /// <summary>
        /// Read one record from File Stream
        /// </summary>
        /// <param name="stream">File Stream - position should be at start of record.</param>
        /// <returns></returns>
        public Boolean ReadDataFromFileStream(Stream stream)
        {
            Boolean res = false;

            if (stream != null)
            {
                Int64 originalPosition = stream.Position;
                BinaryReader reader = new BinaryReader(stream);
                Byte fileVersion = reader.ReadByte();

                if (fileVersion == 1)
                {
                    UInt64 datagramLength = reader.ReadUInt64();
                    if (datagramLength >= ByteCountRequiredMembersVersionOne())
                    {
                        stream.Position = originalPosition;
                        if ((datagramLength > 0) && (datagramLength <= (UInt64)(stream.Length - originalPosition)))
                        {
                            byte[] data = new byte[datagramLength];
                            stream.Read(data, 0, (Int32)datagramLength);
                            res = DeserializeFromByteArray(data, true);
                        }
                    }
                }
                else if (fileVersion == 2)
                {
                    UInt64 datagramLength = reader.ReadUInt64();
                    if (datagramLength >= ByteCountRequiredMembersVersionTwo())
                    {
                        stream.Position = originalPosition;
                        if ((datagramLength > 0) && (datagramLength <= (UInt64)(stream.Length - originalPosition)))
                        {
                            byte[] data = new byte[datagramLength];
                            stream.Read(data, 0, (Int32)datagramLength);
                            res = DeserializeFromByteArray(data, true);
                        }
                    }
                }
                else if (fileVersion == 3)
                {
                    UInt64 datagramLength = reader.ReadUInt64();
                    if (datagramLength >= ByteCountRequiredMembers())
                    {
                        stream.Position = originalPosition;
                        if ((datagramLength > 0) && (datagramLength <= (UInt64)(stream.Length - originalPosition)))
                        {
                            byte[] data = new byte[datagramLength];
                            stream.Read(data, 0, (Int32)datagramLength);
                            res = DeserializeFromByteArray(data, true);
                        }
                    }
                }
                else if (fileVersion == 4)
                {
                    UInt64 datagramLength = reader.ReadUInt64();
                    if (datagramLength >= ByteCountRequiredMembers())
                    {
                        stream.Position = originalPosition;
                        if ((datagramLength > 0) && (datagramLength <= (UInt64)(stream.Length - originalPosition)))
                        {
                            byte[] data = new byte[datagramLength];
                            stream.Read(data, 0, (Int32)datagramLength);
                            res = DeserializeFromByteArray(data, true);
                        }
                    }
                }
                else if (fileVersion == 5)
                {
                    UInt64 datagramLength = reader.ReadUInt64();
                    if (datagramLength >= ByteCountRequiredMembers())
                    {
                        stream.Position = originalPosition;
                        if ((datagramLength > 0) && (datagramLength <= (UInt64)(stream.Length - originalPosition)))
                        {
                            byte[] data = new byte[datagramLength];
                            stream.Read(data, 0, (Int32)datagramLength);
                            res = DeserializeFromByteArray(data, true);
                        }
                    }
                }
            }
            return res;
        }
    }

    /// <summary>
    /// UDP datagram record format.
    /// </summary>
     
    [CLSCompliant(false)]
    public class NotifyRecord : NotifyData
    {
        /// <summary>
        /// Only static member variable, should always unique for each new record
        /// (for Log sorting purpose).
        /// </summary>
        static UInt64 _instanceMessageCounter = 1;
        static readonly object _instanceMessageCounterLock = new object();

        public const string ExceptionMarker = "\n#Exception#\n";
        public const string LifelineFileExtension = ".tlog";
        public const string TriosDailyFileName = "Trios-{1:D2}-{2:D2}-{3:D4}" + LifelineFileExtension; 
        public const string TriosDailyFileNameXML = "Trios-{1:D2}-{2:D2}-{3:D4}" + ".xml"; 
        public const string LifelineDailyFileName = "Lifeline{0:D4}-{1:D2}-{2:D2}-{3:D4}" + LifelineFileExtension;
        public const int PortNumber = 1966;
        
        public const string KeepUpdatedString = "/liveupdates";
        
    
        public enum NotificationType 
        { 
            User = 0, 
            Debug, 
            Information, 
            Caution, 
            Warning, 
            Forbidden, 
            Abort, 
            SystemError, 
            EnvironmentalError, 
            Error, 
            Critical, 
            Catastrophic, 
            Apocalypse,
            Unknown,
            
        }

        public static NotificationType NotificationTypeFromString(string stringName)
        {
            NotificationType returnValue = NotificationType.Unknown;

            if (!String.IsNullOrEmpty(stringName))
            {
                switch (stringName.ToLower())
                {
                    case "user":
                        returnValue = NotificationType.User;
                        break;
                    case "debug":
                        returnValue = NotificationType.Debug;
                        break;
                    case "information":
                        returnValue = NotificationType.Information;
                        break;
                    case "caution":
                        returnValue = NotificationType.Caution;
                        break;
                    case "warning":
                        returnValue = NotificationType.Warning;
                        break;
                    case "forbidden":
                        returnValue = NotificationType.Forbidden;
                        break;
                    case "abort":
                        returnValue = NotificationType.Abort;
                        break;
                    case "systemerror":
                        returnValue = NotificationType.SystemError;
                        break;
                    case "environmentalerror":
                        returnValue = NotificationType.EnvironmentalError;
                        break;
                    case "error":
                        returnValue = NotificationType.Error;
                        break;
                    case "critical":
                        returnValue = NotificationType.Critical;
                        break;
                    case "catastrophic":
                        returnValue = NotificationType.Catastrophic;
                        break;
                    case "apocalypse":
                        returnValue = NotificationType.Apocalypse;
                        break;
                }
            }
            return returnValue;
        }

        public static NotificationLevel NotifcationLevelFromString(string stringName)
        {
            NotificationLevel returnValue =  NotificationLevel.Information;

            if (!String.IsNullOrEmpty(stringName))
            {
                switch (stringName.ToLower())
                {
                    case "debug":
                        returnValue = NotificationLevel.Debug;
                        break;
                    case "information":
                        returnValue = NotificationLevel.Information;
                        break;
                    case "caution":
                    case "user":
                    case "warning":
                        returnValue = NotificationLevel.Warning;
                        break;

                    case "forbidden":
                    case "abort":
                    case "systemerror":
                    case "environmentalerror":
                    case "error":
                    case "critical":
                    case "catastrophic":
                    case "apocalypse":
                        returnValue = NotificationLevel.Error;
                        break;
                }
            }
            return returnValue;
        }



        /// <summary>
        /// Default constructor.
        /// </summary>
        public NotifyRecord()
        {
        }

        /// <summary>
        /// Constructor to be calling constructors record.  IP address filled out in constructor.
        /// </summary>
        /// <param name="notificationTypeIn">Attribute for filtering notifications received.</param>
        /// <param name="notificationNumberIn">Notification number maybe matched to a string specific to the notificaiton type.</param>
        /// <param name="messageIn">Optional additional parameter passed in as a string.</param>
        /// <param name="messageIDIn">Optional additional parameter passed in as bytes to correspond with a string number in .XLS file.</param>
        /// <param name="senderIDIn">The ID of the instance sending the datagram.</param>
        /// <param name="time">The time the datagram will be sent.</param>
        /// <param name="machineIDIn">The the machine attempting to send the datagram.</param>
        /// <param name="userIDIn">The User creating and sending the datagram.</param>
        public NotifyRecord(Byte notificationTypeIn, UInt16 notificationNumberIn, String messageIn, UInt32 messageIDIn, Guid senderIDIn, System.DateTime time, String machineIDIn, String userIDIn)
        {
            string sLocalhost = System.Net.Dns.GetHostName();
            IPHostEntry injHostEntry = System.Net.Dns.GetHostEntry(sLocalhost);
            IPAddress[] ipList = injHostEntry.AddressList;
            SetInternals(notificationTypeIn, notificationNumberIn, messageIn, messageIDIn, senderIDIn, time, ipList.Length > 0 ? ipList[ipList.Length - 1] : new IPAddress(0), machineIDIn, userIDIn);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="notificationTypeIn">Attribute for filtering notifications received.</param>
        /// <param name="notificationNumberIn">Notification number maybe matched to a record specific to the notificaiton type.</param>
        /// <param name="messageIn">Optional additional parameter passed in as a string.</param>
        /// <param name="messageIDIn">Optional additional parameter passed in as bytes to correspond with a string number in .XLS file.</param>
        /// <param name="senderIDIn">The ID of the instance sending the datagram.</param>
        /// <param name="timeIn">The time the datagram will be sent.</param>
        /// <param name="ipAddressIn">The ip address of the computer sending the datagram.</param>
        /// <param name="machineIDIn">The the machine attempting to send the datagram.</param>
        /// <param name="userIDIn">The User creating and sending the datagram.</param>
        public NotifyRecord(Byte notificationTypeIn, UInt16 notificationNumberIn, String messageIn, UInt32 messageIDIn, Guid senderIDIn, System.DateTime timeIn, IPAddress ipAddressIn, String machineIDIn, String userIDIn)
        {
            SetInternals(notificationTypeIn, notificationNumberIn, messageIn, messageIDIn, senderIDIn, timeIn, ipAddressIn, machineIDIn, userIDIn);
        }

        /// <summary>
        /// Setups the fields in the record, this is complete structure setting of the record.
        /// </summary>
        /// <param name="notificationTypeIn">Attribute for filtering notifications received.</param>
        /// <param name="notificationNumberIn">Notification number maybe matched to a string specific to the notificaiton type.</param>
        /// <param name="messageIn">Optional additional parameter passed in as a string.</param>
        /// <param name="messageIDIn">Optional additional parameter passed in as bytes to correspond with a string number in .XLS file.</param>
        /// <param name="senderIDIn">The ID of the instance sending the datagram.</param>
        /// <param name="timeIn">The time the datagram will be sent.</param>
        /// <param name="ipAddressIn">The the ip address of the computer sendingthe datagram.</param>
        /// <param name="machineIDIn">The the machine attempting to send the datagram.</param>
        /// <param name="userIDIn">The User creating and sending the datagram.</param>
        protected void SetInternals(Byte notificationTypeIn, UInt16 notificationNumberIn, String messageIn, UInt32 messageIDIn, Guid senderIDIn, System.DateTime timeIn, IPAddress ipAddressIn, String machineIDIn, String userIDIn)
        {
            this.notificationType = notificationTypeIn;
            this.notificationNumber = notificationNumberIn;
            this.message = messageIn;
            this.messageID = messageIDIn;
            this.senderID = senderIDIn;
            this.timeSent = timeIn.Ticks;
            this.machineID = machineIDIn;
            this.userID = userIDIn;

            byte[] ba = ipAddressIn.GetAddressBytes();
            this.ipAddress = (UInt32)(ba[3] << 24);
            this.ipAddress += (UInt32)(ba[2] << 16);
            this.ipAddress += (UInt32)(ba[1] << 8);
            this.ipAddress += (UInt32)ba[0];

            lock (_instanceMessageCounterLock)
                this.messageCounter = _instanceMessageCounter++;
        }


        /// <summary>
        /// Builds the file name for a daily log file.
        /// </summary>
        /// <param name="friendlyName">A statically defined format string as to what the daily log file name should be.</param>
        /// <param name="portNumber">ulong value that is part of the filename.</param>
        /// <returns>Returns the created filename.</returns>
        public static String GetDailyFileName(string friendlyName, int portNumber)
        {
            DateTime time = System.DateTime.Now;
            string name = String.Format(friendlyName, portNumber, time.Month, time.Day, time.Year);
            return name;
        }



        /// <summary>
        /// Send to UDP port 1966 in given address.
        /// </summary>
        /// <param name="toAddress">Send recipient address.</param>
        /// <returns></returns>
        public Boolean SendData(IPAddress toAddress)
        {
            return SendData(toAddress, NotifyRecord.PortNumber);
        }
    }

}
