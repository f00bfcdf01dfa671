using System.Collections.Generic;
using System.IO;
using CalroVex.Common.MercuryDeviceSupport;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// The abstract class of a Mercury Instrument Command. A command that is sent out to the instrument.
    /// </summary>
    public abstract class MercuryCommand : InstrumentItemBase, IMercuryCommand
    {

        /// <summary>
        /// True if the command complete with error, whether to notify the business logic (view) about the error.
        /// False to not notify.
        /// </summary>
        public bool NotifyCommunicationsFailure { get; set; }

        /// <summary>
        /// Occasionally set a list of errors to ignore
        /// </summary>
        public List<uint> IgnoreList { get; set; }

        /// <summary>
        /// Construct a MercuryCommand with the given Id
        /// </summary>
        /// <param name="id"></param>
        protected MercuryCommand(uint id, InstrumentCommandType type, string name = null) : base(id, type, name)
        {
            // By default, failures are reported and IgnoreList is an empty, non-null list.
            NotifyCommunicationsFailure = true;
            IgnoreList = new List<uint>();
        }

        public static string ErrorCodeToString(uint errorCode)
        {
            // This is static, so it cannot be overridden, and callers always get an empty string.
            return string.Empty;
        }

        /// <summary>
        /// Write to the given BinaryWriter the latest version of this object.
        /// </summary>
        /// <param name="writer"></param>
        public virtual void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Calls the static overload, which ignores instrumentVersion and writes only the
            // version field, and only for versioned items.
            WriteToBinary(this, writer);
        }
    }
}
