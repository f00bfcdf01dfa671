using System;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Guardian;
using System.IO;

namespace CalroVex.Common.Guardian.Legacy
{
    internal class GuardianSignatureLevel : Notifyable, 
        IGuardianSignatureLevel, 
        IVeryFastSerializable
    {
        #region IGuardianSignatureLevel Members

        /// <summary>
        /// Get the implied meaning of the signature. ie. Operator, Tech, QA.
        /// </summary>
        public string MeaningOfSignature { get; protected set; }

        /// <summary>
        /// Get the signature level in order of Operator (1), Tech(2), QA(3). 
        /// Lower Signature level must have been signed before higher can be signed.
        /// </summary>
        public int SignatureLevel { get; protected set; }

        #endregion

        public GuardianSignatureLevel() { }

        /// <summary>
        /// Create a signature level.
        /// </summary>
        /// <param name="meaningOfSignature"></param>
        /// <param name="signatureLevel"></param>
        /// <param name="uniqueId">A unique id for this signature level relative to others.</param>
        public GuardianSignatureLevel(string meaningOfSignature, int signatureLevel, Guid uniqueId)
        {
            MeaningOfSignature = meaningOfSignature;
            SignatureLevel = signatureLevel;
            UniqueIdentifier = uniqueId;
        }

        /// <summary>
        /// Create a signature level with a new unique id.
        /// </summary>
        public GuardianSignatureLevel(string meaningOfSignature, int signatureLevel)
            : this(meaningOfSignature, signatureLevel, Guid.NewGuid())
        {
        }
        #region Overrides

        public override string ToString()
        {
            return string.Format("{0} ({1})", MeaningOfSignature, SignatureLevel);
        }
        #endregion Overrides

        private static byte[] _iv = new byte[] { 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00
        };

        private static byte[] _key = new byte[] { 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00, 
			0x00
        };
        #region IFastSerializable Members

        public virtual void FastWrite(BinaryWriter writer, object o)
        {
        }

        /// <summary>
        /// FastRead routine for FastSerializable objects.
        /// </summary>
        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var sh = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int thisByteCount;
            var retval = sh.PreRead(out thisVersion, out thisByteCount);
            if (retval)
            {
                retval = FastReadContent(reader, log, thisVersion, o);
                sh.PostRead();
            }

            return retval;
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            var byteLength = reader.ReadInt32();
            var encrypted = reader.ReadBytes(byteLength);
            MeaningOfSignature = SimpleStringEncryption.Decrypt(encrypted, _key, _iv);
            SignatureLevel = reader.ReadInt32();

            // we don't want to mess up files if the unique id isn't exactly right
            // which would happen if a better encryption was attempted.
            // so, this way, custom signatures stay in their old order.
            if (thisVersion > 1)
            {
                UniqueIdentifier = new Guid(reader.ReadBytes(16));
            }
            return true;
        }

        private void FastWriteContent(BinaryWriter writer, object o)
        {
            var encrypted = SimpleStringEncryption.Encrypt(MeaningOfSignature, _key, _iv);
            writer.Write((int)encrypted.Length);
            writer.Write(encrypted);
            writer.Write(SignatureLevel);
            writer.Write(UniqueIdentifier.ToByteArray());
        }

        #endregion

        #region IFastSerializationIndirect Members

        private short ObjectTypeId
        {
            get
            {
                return 9368;
            }
        }

        #endregion

        #region IFastSerializationVersion2Indirect Members

        byte Version
        {
            get { return 2; }
        }
        #endregion IFastSerializationVersion2Indirect Members


        /// <summary>
        /// Unique guid for each electronic signature level.
        /// </summary>
        public Guid UniqueIdentifier
        {
            get;
            protected set;
        }

        #region ICloneable Members

        public object Clone()
        {
            GuardianSignatureLevel copy = new GuardianSignatureLevel();
            copy.CopyFrom(this);
            return copy;
        }

        #endregion

        #region ICopyFrom Members

        public void CopyFrom(object o)
        {
            if (o == null)
                throw new ArgumentNullException("Null Parameter Error");

            var guardianSignatureLevel = o as GuardianSignatureLevel;
            if (guardianSignatureLevel == null)
                throw new ArgumentException("Incompatible Type Found");

            MeaningOfSignature = guardianSignatureLevel.MeaningOfSignature;
            SignatureLevel = guardianSignatureLevel.SignatureLevel;
            UniqueIdentifier = guardianSignatureLevel.UniqueIdentifier;



        }

        #endregion
    }
}
