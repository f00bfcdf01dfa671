using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// Interface definition for a command/response model
    /// </summary>
    public interface IInstrumentItem : ICloneable, IDeepCopyableFrom, IMercuryVersionable
    {
        /// <summary>
        /// Gets a value determining whether or not the item contains parameters
        /// that are common across mercury based instruments.
        /// </summary>
        bool IsCommonIDD { get; }

        /// <summary>
        /// Get the numeric ID of the command
        /// </summary>
        uint Id { get; set; }

        /// <summary>
        /// Get/Set the name of the command
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Get/Set the command type
        /// </summary>
        InstrumentCommandType Type { get; set; }


        /// <summary>
        /// How long is this data packet?
        /// </summary>
        Int32 Length { get; }

        /// <summary>
        /// Get all the parameters in the set
        /// </summary>
        List<string> Parms { get; }

        /// <summary>
        /// Get/Set a parameter in the collection by key name
        /// </summary>
        /// <param name="index">The key for the parameter</param>
        /// <returns>The parameter</returns>
        /// <exception cref="ArgumentException">Bad parameter</exception>
        /// <exception cref="ArgumentNullException">The key is null</exception>
        /// <exception cref="ArgumentOutOfRangeException">Attempt to read a value that does not exist</exception>
        float this[string index] { get; set; }
    }

    /// <summary>
    /// An instrument way to store its command and response models.  Must support binary object reads and writes.
    /// </summary>
    public interface IMercuryCommand : IInstrumentItemBinaryWritable, IInstrumentItem
    {
        // Notify the user of communications failures
        bool NotifyCommunicationsFailure { get; set; }

        /// <summary>
        /// Mercury Firmware might ignore command requests when in invalid state.
        /// </summary>
        List<UInt32> IgnoreList { get; set; }
    }
}
