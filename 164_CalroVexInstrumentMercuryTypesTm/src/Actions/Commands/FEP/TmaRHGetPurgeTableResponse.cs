namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    using System.Collections.Generic;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Response carrying the purge table.
    /// </summary>
    /// <remarks>
    /// The table is just a grouping of floats, each float has some specific meaning and units
    /// </remarks>
    public class TmaRHGetPurgeTableResponse :
        MercuryResponse
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TmaRHGetPurgeTableResponse"/> class.
        /// This is the response class used after you execute the command TmaRHGetPurgeTableCommand.
        /// </summary>
        public TmaRHGetPurgeTableResponse()
        {
            // Starts empty so ReadFromBinary can append into it.
            this.PurgeValues = new List<float>();
        }
        #endregion Constructor

        #region Response Properties

        /// <summary>
        /// Gets or sets RH purge table values.
        /// </summary>
        public List<float> PurgeValues { get; set; }

        #endregion Response Properties

        #region IMercuryBinaryWriteable

        /// <summary>
        /// Reads in the response from the binary stream
        /// </summary>
        /// <param name="reader">The binary reader</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Appends 42 floats; reading twice into one instance leaves 84 entries, because the
            // list is never cleared.
            for (int i = 0; i < 42; i++)
                this.PurgeValues.Add(reader.ReadSingle());
        }

        #endregion IMercuryBinaryWriteable

        #region Used by console for debugging.

        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The list formats as its type name, not its values.
            return string.Format("Set Purge Table Response: PurgeValues: {0}", this.PurgeValues);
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

            var data = o as TmaRHGetPurgeTableResponse;

            data.ForAsFailure();
            // The list is copied so the clone does not share it with the source.
            PurgeValues = data.PurgeValues == null ? null : new List<float>(data.PurgeValues);
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            var ret = new TmaRHGetPurgeTableResponse();
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
