namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// command to get the purge table.
    /// </summary>
    /// <remarks>
    /// The table is just a grouping of floats, each float has some specific meaning and units
    /// </remarks>
    public class TmaRHGetPurgeTableCommand : MercuryCommand
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TmaRHGetPurgeTableCommand"/> class.
        /// </summary>
        public TmaRHGetPurgeTableCommand() : base(
               100671524u,
               InstrumentCommandType.GetProperty,
               nameof(TmaRHGetPurgeTableCommand))
        {
        }
        #endregion Constructor

        #region Used by console for debugging.

        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "TmaRHGetPurgeTableCommand";
        }

        #endregion Used by console for debugging.

        #region ICloneable

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            var ret = new TmaRHGetPurgeTableCommand();
            ret.ForMismatchedType(this);
            // The clone carries only base state, since the request has no payload.
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
