using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Jam Vector Interface
    /// 
    /// Project         : Ares
    /// 
    /// File            : IJamVector.cs
    /// 
    /// Created         : 2006
    /// </summary>

    public interface IJamVector : IScalarsViewable, ITransactionable
    {

        // short time for lock synch sync all jams forthwith

        bool ToScalars();

        // short time for lock synch sync all scalars forthwith

        bool FromScalars();

        // clean prior to building new proc

        void Reset();

        // takes from previous script level

        JamTestStateBits JamParamUpdate { get; set; }

        // until a robust SuperTart construction/destruction lifetime management

        int ProcIndex { get; }

        // for ui enabling/disabling of glyphs animation handling

        AresTestID TestType { get; }

        // upper level level will rehych lower level values

        bool CheckTestCached();

        // active glyphs should be  on red

        JamTestStateBits JamBitsActive { get; }

        // pending glyphs off gray

        JamTestStateBits JamBitsPending { get; }

        // completed glyphs should be off gray

        JamTestStateBits JamBitsDone { get; }

        /// <summary>
        /// Summary state of the whole vector, as distinct from the per-entry states below.
        /// </summary>
        JamState State { get; }

        /// <summary>
        /// Each JamTestId entry holds its own JamState.
        /// </summary>
        JamState GetJamState(JamTestId jti);

        /// <summary>
        /// Setting Override or Dirty marks the entry for the next sync with the scalars.
        /// </summary>
        void SetJamState(JamTestId jti, JamState js);

        /// <summary>
        /// Looks the entry up by its scalar rather than by its JamTestId.
        /// </summary>
        JamState GetScalarJamState(Scalar s);

        /// <summary>
        /// The float array carries the values that go into the event string for the given entry.
        /// </summary>
        string BuildJamEvent(JamTestId jti, float[] f);

        /// <summary>
        /// Number of slots GetJamVector and PutJamVector expect; size the arrays to it.
        /// </summary>
        int JamVectorSize { get; }

        /// <summary>
        /// Fills a buffer the caller owns; it must hold at least JamVectorSize entries.
        /// </summary>
        void GetJamVector(double[] jamVec);

        /// <summary>
        /// The bits pick which entries in jamVec are applied; the rest are left as they were.
        /// </summary>
        bool PutJamVector(double[] jamVec, JamTestStateBits jamBits);

        /// <summary>
        /// Integer slots sit apart from the double vector and are indexed by JamTestInt.
        /// </summary>
        int GetJamInt(JamTestInt jti);

        /// <summary>
        /// Sets one integer slot, such as the proc index or pending and done masks.
        /// </summary>
        void SetJamInt(JamTestInt jti, int ival);

    };


}
