namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    using System.Collections.Generic;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Command to set the purge table
    /// </summary>
    public class TmaRHSetPurgeTableCommand : MercuryCommand
    {
        #region Command Propertes
        /// <summary>
        /// Gets or sets the purge values
        /// </summary>
        /// <remarks>
        /// There are 42 of them
        /// </remarks>
        public List<float> PurgeValues { get; set; }

        #endregion Command Propertes

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TmaRHSetPurgeTableCommand"/> class.
        /// </summary>
        public TmaRHSetPurgeTableCommand() : base(
               100737075u,
               InstrumentCommandType.Action,
               nameof(TmaRHSetPurgeTableCommand))
        {
        }
        #endregion Constructor

        #region MercuryCommand

        /// <summary>
        /// Writes the command to a specified binary stream
        /// </summary>
        /// <param name="writer">Writer to use</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Exactly 42 floats, 168 bytes, are written; PurgeValues must be non-null and hold at
            // least 42 entries, and any extra entries are not sent.
            for (int i = 0; i < 42; i++)
                writer.Write(this.PurgeValues[i]);
        }

        #endregion MercuryCommand

        #region Used by console for debugging.

        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "TmaRHSetPurgeTableCommand";
        }

        #endregion Used by console for debugging.

        #region ICloneable

        /// <summary>
        /// Copies the item from another class instance.
        /// </summary>
        /// <param name="o">data to copy</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            o.ForNull();

            var data = o as TmaRHSetPurgeTableCommand;
            data.ForAsFailure();
            // The list is copied, so later edits to either instance's list do not show in the other.
            this.PurgeValues = data.PurgeValues == null ? null : new List<float>(data.PurgeValues);
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            var ret = new TmaRHSetPurgeTableCommand();
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
