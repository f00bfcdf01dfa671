namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Command to continue probe length calibration.
    /// 100737063 - 0x06012027
    /// </summary>
    public class TmaCmdContinueProbeCal : MercuryCommand
    {

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TmaCmdContinueProbeCal"/> class.
        /// </summary>
        public TmaCmdContinueProbeCal() : base(
               100737063u,
               InstrumentCommandType.Action,
               nameof(TmaCmdContinueProbeCal))
        {
        }

        #endregion Constructor

        #region MercuryCommand

        ///<inheritdoc/>
        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            // The continue step sends only the base header with no payload.
            base.WriteToBinary(writer, instrumentVersion);
        }

        #endregion MercuryCommand

        #region Used by console for debugging.

        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "TmaCmdContinueProbeCal";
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

            var data = o as TmaCmdContinueProbeCal;

            // There are no fields of its own, so this only enforces the matching type.
            data.ForAsFailure();
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            var ret = new TmaCmdContinueProbeCal();
            // Cloning copies only base state, since the command carries no payload.
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
