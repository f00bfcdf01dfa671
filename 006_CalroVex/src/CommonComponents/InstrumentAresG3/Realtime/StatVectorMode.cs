/*
 * Status vector modes, numbered explicitly from 0 to 20, covering general status, acquisition,
 * delays, calibration options, script and DMA test states.
 */
namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
    public enum StatVectorMode
    {
        None = 0,
        TriosStat = 1,
        RSAMagTemp = 2,
        TriosStatAcqTime = 3,
        TriosStatOscTime = 4,
        IseDelay = 5,
        CalOptions = 6,
        RSADeflection = 7,
        TriosStatStdyTime = 8,
        ScriptStateChng = 9,
        PreShearDelay = 10,
        ScriptStrDisp = 11,
        DMAOscTest = 12,
        DMAOscTimeTest = 13,
        DMAStepTest = 14,
        DMAManualOsc = 15,
        DMAWaitEquil = 16,
        DMAMSEquil = 17,
        DMAMotorCond = 18,
        /// <summary>
        /// These two TriosStat entries follow the DMA entries at 19 and 20.
        /// </summary>
        TriosStatAcqSplit = 19,
        TriosStatArbyChirp = 20,
    }
}
