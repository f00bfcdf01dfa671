using System;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs
{
    /// <summary>
    /// EventArgs for the DataReceived event
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Data Received
        /// </summary>
        public Ls1Data Data { get; set; }

        /// <summary>
        /// Constructor taking a single parameter
        /// </summary>
        /// <param name="data">The data received</param>
        public DataReceivedEventArgs(Ls1Data data) 
        {
            // The reference is stored as given, and the setter is public, so handlers can replace
            // it.
            Data = data;
        }
    }
}
