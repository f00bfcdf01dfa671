using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    ///  With the introduction of Vmb based instruemnt, the ability to edit any scalar
    ///  during a procedure (JAM) was needed. So the ScalarEdited event, and the JamVector
    ///  class were developed to facilitate that for all instrument implementations. The
    ///  JamVector is generated at scirpt generation time and is designed not to be hit-tested
    ///  scalar by scalar during each point generation.
    /// </summary>
    public enum JamTestId
    {
        /// <summary>
        /// Null is 0 and has no bit of its own. Each later member's value is one more than its bit
        /// index in JamTestStateBits, so the bit is 1 &lt;&lt; (id - 1). For example, Strain = 3
        /// maps to 1 &lt;&lt; 2 = 4.
        /// </summary>
        Null,
        /// <summary>
        /// Reordering or inserting a member here shifts every following id off its JamTestStateBits
        /// bit, and the mapping no longer holds.
        /// </summary>
        TempSetPt,      /* order must be maintained */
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
        OSPStrn,          // Needed for Creep Preload Nulling
        LastOSPStrn,      // Needed for Creep Preload Nulling
        Displacement,
        /// <summary>
        /// End = 25 pairs with JamTestStateBits.End = 1 &lt;&lt; 24. It marks the upper bound of
        /// the ids, so it also serves as a count for sizing per-id storage.
        /// </summary>
        End
    };
    /// <summary>
    /// These are zero-based slots read and written through IJamVector.GetJamInt and SetJamInt. Keep
    /// the values contiguous and starting at 0.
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
    };
    /// <summary>
    /// Values 0 to 4 use the same names and numbers as OverrideTypeId, except that member 3 is
    /// DelaySkip here and Delay there. A cast between the two enums therefore keeps the meaning
    /// only in that range. AcqAbort and ArbyAbort have no OverrideTypeId counterpart.
    /// </summary>
    public enum SkipTypeId
    {
        None = 0,
        SkipFlag,
        GapStop,
        DelaySkip,
        Semaphor,
        AcqAbort,
        ArbyAbort
    }
    [Flags]
    public enum JamTestStateBits
    {
        /// <summary>
        /// UnInit is -1, which has every bit set. A HasFlag or mask test against it therefore
        /// reports every parameter as set, so compare for UnInit by equality first.
        /// </summary>
        UnInit = -1,
        None = 0,
        /// <summary>
        /// Bit positions line up one-for-one with JamTestId minus one. Both enums must change
        /// together.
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
        /// <summary>
        /// With End at bit 24, all defined bits fit within a signed 32-bit int.
        /// </summary>
        End = 1 << 24
    };

    public enum OverrideTypeId
    {
        None = 0,
        SkipFlag,
        GapStop,
        Delay,
        Semaphor
    };

    /// <summary>
    /// Default(JamState) is None. Clean, Dirty, Override and Done are the states a per-id entry can
    /// move through via SetJamState.
    /// </summary>
    public enum JamState
    {
        None = 0,
        Clean,
        Dirty,
        Override,
        Done
    }
    public interface IJamVector : IScalarsViewable, ITransactionable
    {
        bool ToScalars();
        bool FromScalars();

        void Reset();
        // New Properties
        JamTestStateBits JamParamUpdate { get; set; }
        int ProcIndex { get; }
        AresTestID TestType { get; }
        bool CheckTestCached();
        JamTestStateBits JamBitsActive { get; }
        JamTestStateBits JamBitsPending { get; }
        JamTestStateBits JamBitsDone { get; }
        JamState State { get; }
        
        JamState GetJamState(JamTestId jti);
        void SetJamState(JamTestId jti, JamState js);
        JamState GetScalarJamState(Scalar s);
        string BuildJamEvent(JamTestId jti, float jamValue);

        int JamVectorSize { get; }

        /// <summary>
        /// The caller supplies the array. JamVectorSize gives the number of values exchanged
        /// through these two methods.
        /// </summary>
        void GetJamVector(double[] jamVec);
        /// <summary>
        /// The jamBits mask selects which parameters in jamVec are being supplied.
        /// </summary>
        bool PutJamVector(double[] jamVec, JamTestStateBits jamBits);

        int GetJamInt(JamTestInt jti);
        void SetJamInt(JamTestInt jti, int ival);
    }
}
