/*
 * Stores a save path and a file-name template through the fast binary serialization helpers,
 * writing each string encrypted and length-prefixed. FastWrite brackets the content with a helper
 * that records the type id and version; FastRead lets its helper check that header first and reads
 * content only when that succeeds. The stored version picks the read format: version 1 holds plain
 * strings, and any other version holds encrypted byte blocks.
 */
#region Using directives


using System;
using System.IO;

using CalroVex.Utils;
using CalroVex.CommonComponents.General.FastSerialization;


using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;


#endregion  Using directives

namespace Trios.DocumentManagers
{
    public class ResultsManagerGlobalSettings : IVeryFastSerializable
    {
        #region Fields

                
        /// <summary>
        /// Encrypt and Decrypt both use this key and IV, so version-2 data is readable only with
        /// these exact bytes.
        /// </summary>
        private byte[] _encryptionKey = new byte[16];
        private byte[] _encryptionIV = new byte[16];
        
        #endregion Fields

        #region Properties

        public string SavePath { get; set; }
        public string SaveFileNameTemplate { get; set; }

        #endregion Properties

        #region IVeryFastSerializable members

        /// <summary>
        /// Serializes the object using the high performance BinaryWriter
        /// </summary>
        /// <param name="writer">high performance BinaryWriter</param>
        /// <param name="o">The object to serialize.</param>
        public void FastWrite(BinaryWriter writer, object o)
        {
            var helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            helper.PreWrite();
            FastWriteContent(writer);
            helper.PostWrite();
        }
        
        /// <summary>
        /// Deserializes the object using the high performance BinaryReader
        /// </summary>
        /// <param name="reader">high performance BinaryReader</param>
        /// <param name="log">This parameter is used to log exceptions.</param>
        /// <param name="o">The object to read in.</param>
        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int instContentSize;
            // If PreRead fails, neither FastReadContent nor PostRead runs, and the properties keep
            // their previous values.
            bool success = helper.PreRead(out thisVersion, out instContentSize);
            if (success)
            {
                FastReadContent(reader, log, o, thisVersion);
                helper.PostRead();
            }
            return success;
        }

        private void FastWriteContent(BinaryWriter writer)
        {
            var encrypted = SimpleStringEncryption.Encrypt(SavePath, _encryptionKey, _encryptionIV);
            // The Int32 length prefix tells the reader how many bytes to pass to ReadBytes.
            writer.Write(encrypted.Length);
            writer.Write(encrypted);

            // Fields must be written in the same order that FastReadContent reads them back.
            encrypted = SimpleStringEncryption.Encrypt(SaveFileNameTemplate, _encryptionKey, _encryptionIV);
            writer.Write(encrypted.Length);
            writer.Write(encrypted);
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o, byte thisVersion)
        {
            // A version 1 stream holds plain strings written by BinaryWriter.Write(string), not
            // length-prefixed encrypted bytes.
            if (thisVersion == 1)
            {
                SavePath = reader.ReadString();
                SaveFileNameTemplate = reader.ReadString();
            }
            else
            {
                int s = reader.ReadInt32();
                var bytes = reader.ReadBytes(s);
                SavePath = SimpleStringEncryption.Decrypt(bytes, _encryptionKey, _encryptionIV);

                s = reader.ReadInt32();
                bytes = reader.ReadBytes(s);
                SaveFileNameTemplate = SimpleStringEncryption.Decrypt(bytes, _encryptionKey, _encryptionIV);
            }
        }

        /// <summary>
        /// FastWrite always writes version 2; a new format needs its own branch, because every
        /// version other than 1 takes the encrypted path.
        /// </summary>
        private byte Version { get { return 2; } }

        /// <summary>
        /// Both helpers receive this id, so changing it breaks reading of existing data.
        /// </summary>
        private Int16 ObjectTypeId { get { return 9238; } }
        
        #endregion IVeryFastSerializable members
    }
}
