/*
 * Auto-sampler node for the TGA instrument that reports itself as optional and answers every
 * heartbeat request at once by marking itself initialized, with no round trip to the instrument.
 */
using System;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

using CalroVex.InstrumentMercury.Nodes;

namespace CalroVex.InstrumentMercuryTga.Nodes
{
    public class TGAASNode : MercuryAutoSamplerNode
    {
        #region Constructors

        public TGAASNode(IMercuryInstrument instrument) : base(instrument)
        {
        }

        #endregion
        #region Public properties

        private bool _optional = true;
        /// <summary>
        ///     Node is an optional node
        /// </summary>
        public override bool Optional
        {
            get
            {
                return _optional;
            }
        }
        #endregion
        #region Public methods

        /// <summary>
        /// The callback is never invoked, and true is returned even on repeat calls.
        /// </summary>
        public override bool RequestHeartbeatStatus(Action<bool> action = null)
        {
            NodeInitialized = true;
            return true;
        }

        #endregion
    }
}
