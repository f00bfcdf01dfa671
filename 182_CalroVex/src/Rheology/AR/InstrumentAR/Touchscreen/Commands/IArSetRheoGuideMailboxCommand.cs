/*
 * Set-mailbox command contract: it holds a byte Payload, writes itself to binary for a given
 * instrument version, and supports copy and clone.
 */
using Immutable2;
using System.IO;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands
{
    internal interface IArSetRheoGuideMailboxCommand
    {
        IImmutableList<byte> Payload { get; set; }

        /// <summary>
        /// Gives the get-mailbox code tied to this set command.
        /// </summary>
        RheoGuideMailboxGetCommands RheoGuideGetCommand { get; }

        void WriteToBinary(BinaryWriter writer, int instrumentVersion);

        // For logging
        string ToString();

        // Clone command
        void CopyFrom(object o);
        object Clone();
    }
}
