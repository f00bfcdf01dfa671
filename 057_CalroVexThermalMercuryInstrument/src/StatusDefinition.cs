using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using System.IO;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    ///   StatusDefinition class 
    ///   used by StatusService
    /// </summary>
    public class StatusDefinition
    {
        /// <summary>
        /// The mercury tree node
        /// </summary>
        /// <value>The node.</value>
        public IMercuryNode Node { get; private set; }

        /// <summary>
        /// The Value Key
        /// </summary>
        /// <value>The status key.</value>
        public string StatusKey { get; protected set; }

        /// <summary>
        /// The MercuryCommands
        /// </summary>
        /// <value>The sub command number.</value>
        public uint SubCommandNumber { get; protected set; }

        /// <summary>
        /// An item that can read itself from the Mercury binary stream
        /// </summary>
        /// <value>The item.</value>
        public IInstrumentItemBinaryReadable Item { get; protected set; }

        /// <summary>
        /// Is it a property or command
        /// </summary>
        /// <value><c>true</c> if this instance is property; otherwise, <c>false</c>.</value>
        public bool IsProperty { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusDefinition"/> class.
        /// </summary>
        /// <param name="statusKey">The status key.</param>
        /// <param name="item">The item.</param>
        /// <param name="subCommandNumber">The sub command number.</param>
        /// <param name="isProperty">if set to <c>true</c> [is property].</param>
        public StatusDefinition(string statusKey, IInstrumentItemBinaryReadable item, uint subCommandNumber, bool isProperty)
        {
            // Both checks run before any property is assigned, so a rejected call leaves no partly
            // built object.
            CheckParameter.ForNullOrEmpty(statusKey);
            CheckParameter.ForNull(item);

            StatusKey = statusKey;
            Item = item;
            SubCommandNumber = subCommandNumber;
            IsProperty = isProperty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusDefinition"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="statusKey">The status key.</param>
        /// <param name="item">The item.</param>
        /// <param name="subCommandNumber">The sub command number.</param>
        /// <param name="isProperty">if set to <c>true</c> [is property].</param>
        public StatusDefinition(IMercuryNode node, string statusKey, IInstrumentItemBinaryReadable item, uint subCommandNumber, bool isProperty)
            : this(statusKey, item, subCommandNumber, isProperty)
        {
            // Node is set after the chained constructor has validated its arguments. Node itself
            // may be null, and it stays null when the other constructor is used.
            Node = node;
        }
    }


    /// <summary>
    ///     Command for an unknown subcommand.
    ///     New status subcommands may be sent from instrument before they are being used by column.
    /// </summary>
    public class UnknownStatus : InstrumentItemBase, IInstrumentItemBinaryReadable
    {

        /// <summary>
        /// Keeps only the id. No fields beyond the base ones are read.
        /// </summary>
        public UnknownStatus(uint id) : base(id)
        {
        }

        public override object Clone()
        {
            // The clone carries only the Id. Any other base state read from the stream is not
            // copied.
            return new UnknownStatus(Id);
        }
        public void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Only the base portion is consumed, so the bytes read for an unknown status are just
            // what the base reader handles.
            ReadFromBinary((IMercuryVersionable)this, reader);
        }
    }

    /// <summary>
    ///     A dedicated status definition for unknown properties/commands.
    ///     Reads the data for an unknown command from the binary stream.
    /// </summary>
    public class UnknownStatusDefinition : StatusDefinition
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="UnknownStatusDefinition"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public UnknownStatusDefinition(uint id)
            : base("UNKNOWNSTATUS", new UnknownStatus(id), id, false)
        {
        }
    }

}
