using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Class used to hold a single block's setup values
    /// </summary>
    public class BlockSetup
    {
        /// <summary>
        /// Holds at most one setup object, chosen by the constructor used. It stays null for GoTo,
        /// Stability, IfThen and HaverIsoFlex, so every TryGet method returns false for those
        /// types.
        /// </summary>
        private readonly object section;

        /// <summary>
        /// Constructs a <c>BlockSetup</c> that has a block wave type that's not dependent on a block's specific setting--in other words, safe to construct a <c>BlockSetup</c>
        /// without adding a corresponding section.
        /// </summary>
        /// <param name="blockWaveType">
        /// The block wave type:
        /// <list type="bullet">
        /// <item><description><see cref="BlockWaveType.GoTo"/></description></item>
        /// <item><description><see cref="BlockWaveType.Stability"/></description></item>
        /// <item><description><see cref="BlockWaveType.IfThen"/></description></item>
        /// <item><description><see cref="BlockWaveType.HaverIsoFlex"/></description></item>
        /// </list>
        /// </param>
        /// <param name="feedback">The block's selected feedback.</param>
        /// <param name="step">The block's selected step.</param>
        public BlockSetup( BlockWaveType blockWaveType, int feedback, int step )
        : this( feedback, step, AssertNonSectionType( blockWaveType ) ) {}

        /// <summary>
        /// Runs inside the constructor chain, so a wave type that needs a section throws before any
        /// field is assigned.
        /// </summary>
        private static BlockWaveType AssertNonSectionType( BlockWaveType blockWaveType )
        {
            if( blockWaveType != BlockWaveType.GoTo
             && blockWaveType != BlockWaveType.Stability
             && blockWaveType != BlockWaveType.IfThen
             && blockWaveType != BlockWaveType.HaverIsoFlex )
            {
                // Any wave type that carries a section, such as Sine or Ramp, must be built
                // through its typed constructor.
                throw new ArgumentException( nameof(blockWaveType) );
            }

            return blockWaveType;
        }

        /// <summary>
        /// Constructs a <c>BlockSetup</c> that has one of the following block wave types:  <br/><br/>
        /// <list type="bullet">
        /// <item><description><see cref="BlockWaveType.Sine"/> </description></item>
        /// <item><description><see cref="BlockWaveType.Square"/> </description></item>
        /// <item><description><see cref="BlockWaveType.Triangle"/> </description></item>
        /// <item><description><see cref="BlockWaveType.FastSine"/></description></item>
        /// </list>
        /// </summary>
        /// <param name="blockWaveType">The block wave type.</param>
        /// <param name="feedback">The block's selected feedback.</param>
        /// <param name="step">The block's selected step.</param>
        /// <param name="blockWaveformSetup">The block waveform's setup.  Cannot be null.</param>
        public BlockSetup( BlockWaveType blockWaveType, int feedback, int step, BlockWaveformSetup blockWaveformSetup )
        : this( feedback, step, AssertWaveformType( blockWaveType ) )
        {
            // The private constructor has already run when this null check happens, but the
            // exception keeps the partly built object from ever being returned.
            section = blockWaveformSetup ?? throw new ArgumentNullException( nameof(blockWaveformSetup) );
        }

        /// <summary>
        /// Only these four types share BlockWaveformSetup. Adding a wave type that uses it means
        /// extending this list.
        /// </summary>
        private static BlockWaveType AssertWaveformType( BlockWaveType blockWaveType )
        {
            if( blockWaveType != BlockWaveType.Sine
             && blockWaveType != BlockWaveType.Square
             && blockWaveType != BlockWaveType.Triangle
             && blockWaveType != BlockWaveType.FastSine )
            {
                throw new ArgumentException( nameof(blockWaveType) );
            }

            return blockWaveType;
        }

        /// <summary>
        /// Constructs a <c>BlockSetup</c> that has a block wave type of <see cref="BlockWaveType.Ramp"/>
        /// </summary>
        /// <param name="feedback">The block's selected feedback.</param>
        /// <param name="step">The block's selected step.</param>
        /// <param name="rampSetup">The block's ramp setup.  Cannot be null.</param>
        public BlockSetup( int feedback, int step, RampSetup rampSetup )
        : this( feedback, step, BlockWaveType.Ramp ) =>
            section = rampSetup ?? throw new ArgumentNullException( nameof(rampSetup) );

        /// <summary>
        /// Constructs a <c>BlockSetup</c> that has a block wave type of <see cref="BlockWaveType.Dwell"/>
        /// </summary>
        /// <param name="feedback">The block's selected feedback.</param>
        /// <param name="step">The block's selected step.</param>
        /// <param name="dwellSetup">The block's dwell setup.  Cannot be null.</param>
        public BlockSetup( int feedback, int step, DwellSetup dwellSetup )
        : this( feedback, step, BlockWaveType.Dwell ) =>
            section = dwellSetup ?? throw new ArgumentNullException( nameof( dwellSetup ) );

        /// <summary>
        /// Constructs a <c>BlockSetup</c> that has one of the following block wave types:  <br/><br/>
        /// <list type="bullet">
        /// <item><description><see cref="BlockWaveType.HaverSine"/> </description></item>
        /// <item><description><see cref="BlockWaveType.HaverTriangle"/> </description></item>
        /// </list>
        /// </summary>
        /// <param name="blockWaveType">Block wave type to set</param>
        /// <param name="feedback">The block's selected feedback.</param>
        /// <param name="step">The block's selected step.</param>
        /// <param name="haversineSetup">The block's Haversine setup.  Cannot be null.</param>
        public BlockSetup( BlockWaveType blockWaveType, int feedback, int step, HaversineSetup haversineSetup )
        : this( feedback, step, AssertHaversineType( blockWaveType ) ) =>
            section = haversineSetup ?? throw new ArgumentNullException( nameof( haversineSetup ) );

        /// <summary>
        /// HaverSine and HaverTriangle both use HaversineSetup. Any other type passed here throws
        /// ArgumentException.
        /// </summary>
        private static BlockWaveType AssertHaversineType( BlockWaveType blockWaveType )
        {
            if( blockWaveType != BlockWaveType.HaverSine
             && blockWaveType != BlockWaveType.HaverTriangle )
            {
                throw new ArgumentException( nameof(blockWaveType) );
            }

            return blockWaveType;
        }

        /// <summary>
        /// Constructs a <c>BlockSetup</c> that has a block wave type of <see cref="BlockWaveType.RampToLevel"/>
        /// </summary>
        /// <param name="feedback">The block's selected feedback.</param>
        /// <param name="step">The block's selected step.</param>
        /// <param name="rampToLevelSetup">The block's ramp to level setup.  Cannot be null.</param>
        public BlockSetup( int feedback, int step, RampToLevelSetup rampToLevelSetup )
        : this( feedback, step, BlockWaveType.RampToLevel ) =>
            section = rampToLevelSetup ?? throw new ArgumentNullException( nameof(rampToLevelSetup) );

        /// <summary>
        /// Constructs a <c>BlockSetup</c> that has a block wave type of <see cref="BlockWaveType.CycleIndirect"/>
        /// </summary>
        /// <param name="feedback">The block's selected feedback.</param>
        /// <param name="step">The block's selected step.</param>
        /// <param name="cycleIndirectSetup">The block's cycle indirect setup.  Cannot be null.</param>
        public BlockSetup( int feedback, int step, CycleIndirectSetup cycleIndirectSetup )
        : this( feedback, step, BlockWaveType.CycleIndirect ) =>
            section = cycleIndirectSetup ?? throw new ArgumentNullException( nameof(cycleIndirectSetup) );

        /// <summary>
        /// Constructs a <c>BlockSetup</c> that has a block wave type of <see cref="BlockWaveType.Repeat"/>
        /// </summary>
        /// <param name="feedback">The block's selected feedback.</param>
        /// <param name="step">The block's selected step.</param>
        /// <param name="repeatSetup">The block's repeat setup.  Cannot be null.</param>
        public BlockSetup( int feedback, int step, RepeatSetup repeatSetup )
        : this( feedback, step, BlockWaveType.Repeat ) =>
            section = repeatSetup ?? throw new ArgumentNullException( nameof(repeatSetup) );

        /// <summary>
        /// Constructs a <c>BlockSetup</c> that has a block wave type of <see cref="BlockWaveType.Sync"/>
        /// </summary>
        /// <param name="feedback">The block's selected feedback.</param>
        /// <param name="step">The block's selected step.</param>
        /// <param name="syncSetup">The block's sync setup.  Cannot be null.</param>
        public BlockSetup( int feedback, int step, SyncSetup syncSetup )
        : this( feedback, step, BlockWaveType.Sync ) =>
            section = syncSetup ?? throw new ArgumentNullException( nameof(syncSetup) );

        /// <summary>
        /// Constructs a <c>BlockSetup</c> that has a block wave type of <see cref="BlockWaveType.DOut"/>
        /// </summary>
        /// <param name="feedback">The block's selected feedback.</param>
        /// <param name="step">The block's selected step.</param>
        /// <param name="doutSetup">The block's DOut setup.  Cannot be null.</param>
        public BlockSetup( int feedback, int step, DOutSetup doutSetup )
        : this( feedback, step, BlockWaveType.DOut ) =>
            section = doutSetup ?? throw new ArgumentNullException( nameof(doutSetup) );

        /// <summary>
        /// Every public constructor ends up here, so BlockWaveType, Feedback and Step are always
        /// set. Feedback and Step are not range-checked.
        /// </summary>
        private BlockSetup( int feedback, int step, BlockWaveType waveType )
        {
            Feedback = feedback;
            Step = step;
            BlockWaveType = waveType;
        }

        /// <summary>
        /// The block waveform's type -- one of the following:
        /// <list type="bullet">
        /// <item><description><see cref="BlockWaveType.Sine"/> </description></item>
        /// <item><description><see cref="BlockWaveType.Square"/> </description></item>
        /// <item><description><see cref="BlockWaveType.Triangle"/> </description></item>
        /// <item><description><see cref="BlockWaveType.FastSine"/></description></item>
        /// <item><description><see cref="BlockWaveType.Ramp"/> </description></item>
        /// <item><description><see cref="BlockWaveType.Dwell"/> </description></item>
        /// <item><description><see cref="BlockWaveType.HaverSine"/> </description></item>
        /// <item><description><see cref="BlockWaveType.HaverTriangle"/></description></item>
        /// <item><description><see cref="BlockWaveType.RampToLevel"/> </description></item>
        /// <item><description><see cref="BlockWaveType.CycleIndirect"/> </description></item>
        /// <item><description><see cref="BlockWaveType.Repeat"/> </description></item>
        /// <item><description><see cref="BlockWaveType.Sync"/></description></item>
        /// <item><description><see cref="BlockWaveType.DOut"/></description></item>
        /// <item><description><see cref="BlockWaveType.GoTo"/></description></item>
        /// <item><description><see cref="BlockWaveType.Stability"/></description></item>
        /// <item><description><see cref="BlockWaveType.IfThen"/></description></item>
        /// <item><description><see cref="BlockWaveType.HaverIsoFlex"/></description></item>
        /// </list>
        /// </summary>
        public BlockWaveType BlockWaveType { get; }

        /// <summary>
        /// Gets the block's selected feedback
        /// </summary>
        /// <value>
        /// The block's selected feedback.
        /// </value>
        public int Feedback { get; }

        /// <summary>
        /// Gets the block's selected step (also known as the block channel).
        /// </summary>
        /// <value>
        /// The block's selected step.
        /// </value>
        public int Step { get; }

        /// <summary>
        /// Tries to get the block waveform's setup.
        /// </summary>
        /// <remarks>
        /// Should be called only when the block wave type is one of the following:
        /// <list type="bullet">
        /// <item><description><see cref="BlockWaveType.Sine"/> </description></item>
        /// <item><description><see cref="BlockWaveType.Square"/> </description></item>
        /// <item><description><see cref="BlockWaveType.Triangle"/> </description></item>
        /// <item><description><see cref="BlockWaveType.FastSine"/></description></item>
        /// </list>
        /// </remarks>
        /// <param name="blockWaveformSetup">When this method returns, contains the <see cref="BlockWaveformSetup"/> if one was found; otherwise null</param>
        /// <returns><c>true</c> if setup was found; otherwise, <c>false</c>.</returns>
        public bool TryGetBlockWaveformSetup( out BlockWaveformSetup blockWaveformSetup )
        {
            // Matches on the runtime type of section, not on BlockWaveType. The result is true
            // only when this BlockWaveformSetup constructor was used.
            if( section is BlockWaveformSetup curBlockWaveformSetup ) {
                blockWaveformSetup = curBlockWaveformSetup;
                return true;
            }

            // The out value is null exactly when the method returns false.
            blockWaveformSetup = null;
            return false;
        }

        /// <summary>
        /// Tries to get ramp setup.
        /// </summary>
        /// <remarks>
        /// Should be called only when the block wave type is <see cref="BlockWaveType.Ramp"/>
        /// </remarks>
        /// <param name="rampSetup">When the method returns, contains the setup for a ramp block section if one was found; otherwise null.</param>
        /// <returns><c>true</c> if setup was found; otherwise, <c>false</c>.</returns>
        public bool TryGetRampSetup( out RampSetup rampSetup )
        {
            // Returns false for any block not built with a RampSetup.
            if( section is RampSetup curRampSetup ) {
                rampSetup = curRampSetup;
                return true;
            }

            rampSetup = null;
            return false;
        }

        /// <summary>
        /// Tries to get dwell setup.
        /// </summary>
        /// <remarks>
        /// Should be called only when the block wave type is <see cref="BlockWaveType.Dwell"/>
        /// </remarks>
        /// <param name="dwellSetup">When the method returns, contains the setup for a dwell block section if one was found; otherwise null.</param>
        /// <returns><c>true</c> if setup was found; otherwise, <c>false</c>.</returns>
        public bool TryGetDwellSetup( out DwellSetup dwellSetup )
        {
            // Returns false for any block not built with a DwellSetup.
            if( section is DwellSetup curDwellSetup ) {
                dwellSetup = curDwellSetup;
                return true;
            }

            dwellSetup = null;
            return false;
        }

        /// <summary>
        /// Tries to get haversine setup.
        /// </summary>
        /// <remarks>
        /// Should be called only when the block wave type is one of the following:
        /// <list type="bullet">
        /// <item><description><see cref="BlockWaveType.HaverSine"/></description></item>
        /// <item><description><see cref="BlockWaveType.HaverTriangle"/></description></item>
        /// </list>
        /// </remarks>
        /// <param name="haversineSetup">When the method returns, contains the setup for a haversine block section if one was found; otherwise null.</param>
        /// <returns><c>true</c> if setup was found; otherwise, <c>false</c>.</returns>
        public bool TryGetHaversineSetup( out HaversineSetup haversineSetup )
        {
            // Succeeds for either HaverSine or HaverTriangle. Check BlockWaveType to tell them
            // apart.
            if( section is HaversineSetup curHaversineSetup ) {
                haversineSetup = curHaversineSetup;
                return true;
            }

            haversineSetup = null;
            return false;
        }

        /// <summary>
        /// Tries to get ramp to level setup.
        /// </summary>
        /// <remarks>
        /// Should be called only when the block wave type is <see cref="BlockWaveType.RampToLevel"/>
        /// </remarks>
        /// <param name="rampToLevelSetup">When the method returns, contains the setup for a ramp to level block section if one was found; otherwise null.</param>
        /// <returns><c>true</c> if setup was found; otherwise, <c>false</c>.</returns>
        public bool TryGetRampToLevelSetup( out RampToLevelSetup rampToLevelSetup )
        {
            // Returns false for any block not built with a RampToLevelSetup.
            if( section is RampToLevelSetup curRampToLevelSetup ) {
                rampToLevelSetup = curRampToLevelSetup;
                return true;
            }

            rampToLevelSetup = null;
            return false;
        }

        /// <summary>
        /// Tries to get cycle indirect setup.
        /// </summary>
        /// <remarks>
        /// Should be called only when the block wave type is <see cref="BlockWaveType.CycleIndirect"/>
        /// </remarks>
        /// <param name="cycleIndirectSetup">When the method returns, contains the setup for a cycle indirect block section if one was found; otherwise null.</param>
        /// <returns><c>true</c> if setup was found; otherwise, <c>false</c>.</returns>
        public bool TryGetCycleIndirectSetup( out CycleIndirectSetup cycleIndirectSetup )
        {
            // Returns false for any block not built with a CycleIndirectSetup.
            if( section is CycleIndirectSetup curCycleIndirectSetup ) {
                cycleIndirectSetup = curCycleIndirectSetup;
                return true;
            }

            cycleIndirectSetup = null;
            return false;
        }

        /// <summary>
        /// Tries to get repeat setup.
        /// </summary>
        /// <remarks>
        /// Should be called only when the block wave type is <see cref="BlockWaveType.Repeat"/>
        /// </remarks>
        /// <param name="repeatSetup">When the method returns, contains the setup for a repeat block section if one was found; otherwise null.</param>
        /// <returns><c>true</c> if setup was found; otherwise, <c>false</c>.</returns>
        public bool TryGetRepeatSetup( out RepeatSetup repeatSetup )
        {
            // Returns false for any block not built with a RepeatSetup.
            if( section is RepeatSetup curRepeatSetup ) {
                repeatSetup = curRepeatSetup;
                return true;
            }

            repeatSetup = null;
            return false;
        }

        /// <summary>
        /// Tries to get sync setup.
        /// </summary>
        /// <remarks>
        /// Should be called only when the block wave type is <see cref="BlockWaveType.Sync"/>
        /// </remarks>
        /// <param name="syncSetup">When the method returns, contains the setup for a sync block section if one was found; otherwise null.</param>
        /// <returns><c>true</c> if setup was found; otherwise, <c>false</c>.</returns>
        public bool TryGetSyncSetup( out SyncSetup syncSetup )
        {
            // Returns false for any block not built with a SyncSetup.
            if( section is SyncSetup curSyncSetup ) {
                syncSetup = curSyncSetup;
                return true;
            }

            syncSetup = null;
            return false;
        }

        /// <summary>
        /// Tries to get DOut setup.
        /// </summary>
        /// <remarks>
        /// Should be called only when the block wave type is <see cref="BlockWaveType.DOut"/>
        /// </remarks>
        /// <param name="dOutSetup">When the method returns, contains the setup for a DOut block section if one was found; otherwise null.</param>
        /// <returns><c>true</c> if setup was found; otherwise, <c>false</c>.</returns>
        public bool TryGetDOutSetup( out DOutSetup dOutSetup )
        {
            // Returns false for any block not built with a DOutSetup.
            if( section is DOutSetup curDOutSetup ) {
                dOutSetup = curDOutSetup;
                return true;
            }

            dOutSetup = null;
            return false;
        }
    }
}
