using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Capture limits in a bucket per geometry type.
    /// </summary>
    public interface ITartLimits:ILimitsPool,ICloneable,IDisposable,ITransactionable
    {
       
        /// <summary>
        /// Refresh reloads the limits. CurrentGeometry determines which geometry-type bucket the
        /// limits come from.
        /// </summary>
        void Refresh();
        IGeometry CurrentGeometry { get; set; }
       
        
    }
}
