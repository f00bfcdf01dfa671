using System.ComponentModel;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTma.Nodes
{
    #region TmaCortex

    /// <summary>
    /// Defines the public interface for a TMA Cortex node of Mercury Instrument.
    /// </summary>
    public interface ITmaCortex :
        IMercuryCortex,
        INotifyPropertyChanged,
        ICortexSignalSelection
    {
        #region Properties

        /// <summary>
        /// Gets the PoissonRatio
        /// </summary>
        float PoissonRatio { get; set; }

        /// <summary>
        /// Gets or sets wheter the cooler should be on or not
        /// </summary>
        bool CoolerOn { get; set; }

        /// <summary>
        /// Gets the running force value
        /// </summary>
        float CurrentForce { get; }

        /// <summary>
        /// Gets the running dimension value
        /// </summary>
        float CurrentDimension { get; }

        #endregion //Properties

    }
    #endregion //TmaCortex
}
