using System.Collections.Generic;

namespace CalroVex.WireMessage
{
    #region Documentation

    /// <seealso cref="WireTypes"/>
    /// <seealso cref="WireCommand"/>
    #endregion
    public class WireCommand
    {
        #region Public Read-Only Properties

        #region Command and response information

        /// <summary>
        /// What command this object represents.
        /// Some commands require multiple sequential responses to appear
        /// on the "Response" sockets. These are so-designated in the table below.
        /// The "[Rq] -&gt; [Rs]" notation indicates that a request of that type
        /// may generate a response of the next type. A "-" in place of the [Rs]
        /// part of the notation indicates "No response of this type or any 
        /// other type is sent in response to this request". All of these types
        /// are handled with a WireCommand object.
        /// <para> <b>WireTypes.MtGet </b> [Rq] -&gt; WireTypes.MtAck [Rs]</para>
        /// <para> <b>WireTypes.MtAction </b> [Rq] -&gt; WireTypes.MtAck [Rq] [Rs]</para>
        /// <para> <b>WireTypes.MtAck </b> [Rs]</para>
        /// <para> <b>WireTypes.MtNak </b> [Rs] (with M_Subcommand id attached)</para>
        /// <para> <b>WireTypes.MtResponse </b> [Rs] (uint32 type information first)</para>
        /// </summary>
        public uint CommandId { get; private set; }

        /// <summary>
        /// Some Action/Get/Response requests require a subcommand to further 
        /// clarify what is being requested.
        /// </summary>
        public uint SubCommandId { get; private set; }

        /// <summary>
        /// Some commands require the command wrapper to contain a payload.
        /// </summary>
        public List<byte> CommandPayload { get; private set; }

        /// <summary>
        /// The encoded message, built once by the constructor; later changes to the payload list
        /// are not reflected here.
        /// </summary>
        public List<byte> ByteList { get; private set; }
        #endregion

        #endregion

        #region Public Methods
        #region Documentation

        /// <seealso cref="WireCommand.ToByteList"/>
        #endregion
        public WireCommand(uint commandId, uint subCommandId, List<byte> cmdPayloadList)
        {
            CommandId = commandId;
            SubCommandId = subCommandId;
            CommandPayload = cmdPayloadList;
            // Must run after the three assignments, since ToByteList reads those properties.
            ByteList = ToByteList();
        }

        #region Documentation

        /// <seealso cref="WireCommand(uint,uint,List{byte})"/>
        #endregion
        public List<byte> ToByteList()
        {
            List<byte> byteList = new List<byte>();

            // BitConverter uses the host byte order, so the 4-byte fields go out in the machine's
            // native order, not network order.
            byte[] cmdId = System.BitConverter.GetBytes(CommandId);
            byteList.AddRange(cmdId);

            // Some commands require sub-commands. These commands tend to have constant sized 
            // separate command and response packets, that only vary by the payload segment of the
            // overall packet. SubCommands assist in this requirement.
            byte[] subCmdId = System.BitConverter.GetBytes(SubCommandId);
            // The layout is command id (4 bytes), then subcommand id (4 bytes), then the payload.
            // For example, a 3-byte payload gives an 11-byte message.
            byteList.AddRange(subCmdId);

            // A null payload is allowed and yields just the 8-byte header.
            if (null != CommandPayload)
            {
                // The payload is appended as is, with no length prefix, so the receiver must know
                // its size from the command and subcommand.
                byteList.AddRange(CommandPayload);
            }

            return byteList;
        }


        #endregion
    }
}
