using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2
{

    /// <summary>
    /// Interface to support Ares/RSA version of instrument limits pool
    /// 
    /// Created         : 2003 12
    /// </summary>

    public interface ITartLimits : ILimitsPool, ICloneable, IDisposable, ITransactionable
    {

        /// <summary>
        /// Reloads limits; call after CurrentGeometry changes.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Limits depend on the geometry set here.
        /// </summary>
        IGeometry CurrentGeometry
        {
            // Returns the geometry the limits use.
            get;
            // Setting it changes the limits in force.
            set;
        }

    };

 
}
