namespace CalroVex.InstrumentMercury.Nodes
{

    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Code implementation for node MercuryHANode.
    /// </summary>
    public class MercuryHANode
               : MercuryNode,
                 IMercuryAccessory
    {
        #region Node Role

        /// <summary>
        /// Gets a value indicating whether this instance is required during
        /// an experiment or not.
        /// </summary>
        public override bool RequiredForExperiment { get => true; }

        #endregion

        #region Constructor and initializer

        /// <summary>
        /// Creates a new instance of the <see cref="MercuryHANode"/> class.
        /// </summary>
        /// <param name="instrument">
        /// The instrument this node belongs to.
        /// </param>
        public MercuryHANode(IMercuryInstrument instrument)
            : base(instrument,
                   role: MercuryNodeRole.HEATING_AGENT,
                   canAddress: 4u)
        {
        }

        #endregion
    }
}
