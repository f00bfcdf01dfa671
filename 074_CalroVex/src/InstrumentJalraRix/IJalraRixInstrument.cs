using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentJalraRix
{
    /// <summary>
    /// The JalraRix instrument as its view models and calibration summaries see it.
    /// </summary>
    public interface IJalraRixInstrument : CalroVex.InstrumentRuboTga.IRuboTGAInstrument
    {
        /// <summary>
        /// The number of the pressure signal, counted from 1.
        /// </summary>
        int GetPressureEnum();

        /// <summary>
        /// The TPVMFC node; null until the nodes are initialized.
        /// </summary>
        CalroVex.InstrumentRuboTga.Nodes.ITPVMFCNode TPVMFC { get; }
    }
}
