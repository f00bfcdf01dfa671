namespace CalroVex.InstrumentMercury.Nodes
{
    using CalroVex.Thermal.Mercury.InstrumentSupport;


    /// <summary>
    /// Code implementation for node MercuryHCBNode.
    /// </summary>
    public class MercuryHCBNode
               : MercuryNode,
                 IMercuryHumidity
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
        /// Creates a new instance of the <see cref="MercuryHCBNode"/> class.
        /// </summary>
        /// <param name="instrument">
        /// The instrument this node belongs to.
        /// </param>
        public MercuryHCBNode(IMercuryInstrument instrument)
            : base(instrument,                   
                   role: MercuryNodeRole.HUMIDITY,
                   canAddress: 4u)
        {
        }

        #endregion
                
    }


}
