/*
 * Node contract for the furnace electronics package: a settable standby temperature, a request to
 * go to standby, the cell serial number and an at-requested-temperature flag, with property-change
 * notification.
 */
#region using

using System.ComponentModel;

#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// FEP - Furnace Electronics Package.
    /// </summary>
    public interface IMercuryFEP : IMercuryNode, INotifyPropertyChanged
    {
        #region Properties
        float StandbyTemperature { get; set; }
        #endregion Properties

        #region Methods
        bool GotoStandby();
        #endregion

        string CellSerialNumber { get; set; }

        bool AtRequestedTemp { get; set; }

        bool OnGetStandByTemperature();
    }
}
