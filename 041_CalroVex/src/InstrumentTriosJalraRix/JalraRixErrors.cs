using CalroVex.ThermalResources;

namespace CalroVex.InstrumentTriosJalraRix
{
    /// <summary>
    /// Notification numbers of the buoyancy correction outcomes of a JalraRix results file; the
    /// values are the HPTGA buoyancy numbers of <see cref="NotificationNumber"/>.
    /// </summary>
    public enum JalraRixErrors : ushort
    {
        BuoyancyCorrectionNotPossible = NotificationNumber.HPTGABuoyancyCorrectionNotPossible,
        BuoyancyCorrectionPerformed = NotificationNumber.HPTGABuoyancyCorrectionPerformed,
        BuoyancySecondaryCorrectionPerformed = NotificationNumber.HPTGABuoyancySecondaryCorrectionPerformed
    }

    /// <summary>
    /// Notification numbers of application errors met while reading a JalraRix results file. The
    /// value is of our own choosing: the next free number after the HPTGA buoyancy group.
    /// </summary>
    public enum ApplicationError : ushort
    {
        CortexExceptionCreatingScalarBucket = 4103
    }
}
