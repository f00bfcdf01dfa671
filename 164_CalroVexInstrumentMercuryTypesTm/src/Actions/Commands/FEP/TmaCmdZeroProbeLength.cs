namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Command to zero probe length.
    /// 100737048 - 0x06012018
    /// </summary>
    public class TmaCmdZeroProbeLength : MercuryCommand
    {

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TmaCmdZeroProbeLength"/> class.
        /// </summary>
        public TmaCmdZeroProbeLength() : base(
               100737048u,
               InstrumentCommandType.Action,
               nameof(TmaCmdZeroProbeLength))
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
            return "TmaCmdZeroProbeLength";
        }

        #endregion Used by console for debugging.

        #region ICloneable

        /// <summary>
        /// Copies the item from another class instance.
        /// </summary>
        /// <param name="o">data to copy</param>
        public override void CopyFrom(object o)
        {
            // The zero command has no payload, so only base state is copied.
            base.CopyFrom(o);

            o.ForNull();

            var data = o as TmaCmdZeroProbeLength;

            // A non-matching type is rejected here after the base copy has run.
            data.ForAsFailure();
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            // The clone takes its header from the constructor and its remaining state from
            // CopyFrom.
            var ret = new TmaCmdZeroProbeLength();
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
