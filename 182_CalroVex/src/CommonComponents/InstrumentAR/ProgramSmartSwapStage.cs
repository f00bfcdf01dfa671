/*
 * Stages run 0 to 6 from Idle to Completed; the later names are aliases rather than new stages,
 * for example Writing equals Write (4).
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum ProgramSmartSwapStage
    {
        Idle,
        Read,
        AfterRead,
        EnterSerialNumber,
        Write,
        AfterWrite,
        Completed,
        Reading = Read,
        ReadCompleted = AfterRead,
        SelectAdapterSerialOrGeometry = EnterSerialNumber,
        Writing = Write,
        WriteCompleted = AfterWrite,
    }
}
