/*
 * Enumerations shared by the jam vector: entry states, parameter ids, integer slot ids, and a
 * flags mask giving each parameter id one bit, so a set of parameters travels as one int.
 */
using System;


namespace CalroVex.CommonComponents.InstrumentAresG2
{

    /// <summary>
    /// Enumerated list of jam entry states
    /// </summary>
    public enum JamState
    {

        None = 0,

        Clean,
        Dirty,
        Override,
        Done,
        Overridden = 5,

    }


    /// <summary>
    /// Enumerated list of jam test parameter ids
    /// </summary>
    public enum JamTestId
    {

        /// <summary>
        /// Null is 0 and End sits one past the last parameter, so real ids run 1 to 23.
        /// </summary>
        Null = 0,

        TempSetPt,
        Freq,
        Strain,
        Stress,
        StdyRate,
        MaxTime,
        ATForce,
        ATWindow,
        TotalTime,
        LastStrain,
        LastFreq,
        LastTemp,
        MWStrain,
        MeasTime,
        SoakTime,
        StdyEqTime,
        StdyAvgTime,
        LastStdyRate,
        TempStepSize,
        FreqHz,
        LastStdyVel,
        OSPStrn,
        LastOSPStrn,
        Displacement,

        End

    }


    /// <summary>
    /// Enumerated list of jam integer slots
    /// </summary>
    public enum JamTestInt
    {

        ProcInd = 0,

        TestType,
        JamType,
        JamPending,
        JamDone,
        JamCached,
        JamSkipType,
        JamSkipFlag

    }


    /// <summary>
    /// Bit mask of jam test parameters
    /// </summary>
    [Flags]
    public enum JamTestStateBits
    {

        /// <summary>
        /// UnInit is -1, which has every bit set, so a HasFlag or mask test on it passes for every
        /// flag; check for UnInit before testing bits.
        /// </summary>
        UnInit = -1,

        None = 0,

        /// <summary>
        /// Bit n matches JamTestId value n+1: Strain is id 3 and bit 1 &lt;&lt; 2, which is 4.
        /// </summary>
        TempSetPt = 1 << 0,
        Freq = 1 << 1,
        Strain = 1 << 2,
        Stress = 1 << 3,
        StdyRate = 1 << 4,
        MaxTime = 1 << 5,
        ATForce = 1 << 6,
        ATWindow = 1 << 7,
        TotalTime = 1 << 8,
        LastStrain = 1 << 9,
        LastFreq = 1 << 10,
        LastTemp = 1 << 11,
        MWStrain = 1 << 12,
        MeasTime = 1 << 13,
        SoakTime = 1 << 14,
        StdyEqTime = 1 << 15,
        StdyAvgTime = 1 << 16,
        LastStdyRate = 1 << 17,
        TempStepSize = 1 << 18,
        FreqHz = 1 << 19,
        LastStdyVel = 1 << 20,
        OSPStrn = 1 << 21,
        LastOSPStrn = 1 << 22,
        Displacement = 1 << 23,

        End = 1 << 24

    }

}
