using System.Linq;
using CalroVex.CommonComponents.SimpleStep;
using SimpleStepGeometry = CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Daemon thread control interface for DMA ZeroMotor process
    /// 
    /// Project         : Ares
    /// 
    /// File            : IDmaZeroDaemon.cs
    /// 
    /// Created         : 2013 05
    /// </summary>

    public interface IDmaZeroDaemon
    {


        /// <summary>
        /// Raised on each change of zero state; handlers should expect calls from the daemon
        /// thread.
        /// </summary>
        event DMABaseDaemon.ZeroStateChange OnZeroStateChange;

        /// <summary>
        /// Raised on each tick, so the form can show progress without polling.
        /// </summary>
        event DMABaseDaemon.TickChange OnTickChange;

        // tension pushes up, compression pushes down
        // MaxLoadDir = positive will use preload up  (tension)
        // MaxLoadDir = negative will use preload down (compression)
        // MaxLoadDir = zero will use user defined preload up/down  flag

        SimpleStepGeometry.Preload PreloadDir { get; set; }

        // tension is FALSE if isometric or min viscosity sample is to be used (this setting is used with PreloadDir=0 only)

        bool IsTension { get; set; }

        // only respect DMA/dynLimGap limit warning if TRUE

        bool IsMeasure { get; }

        // whether or not to take the initial Offset required when taring down
        bool SkipInitialOffset { get; set; }

        /// <summary>
        /// Flag read alongside SkipInitialOffset when taring the gap.
        /// </summary>
        bool TareGapFlag { get; set; }        

        // not currently used

        bool KillDaemon();

        // safe to call anytime, return T on success (for blocking host and waiting for success)

        bool AbortZero();

        // form must initialize these 4 things:
        //     SpacerThickness
        //     FreewheelPos
        //     Clamp    (check HW ID handshake)
        //     PreloadDir

        bool DoZero(SimpleStepGeometry.IDmaClamp dmaClamp, double spacerThickness);

        /// <summary>
        /// Same clamp as the one passed to DoZero; a caller may set it in advance instead.
        /// </summary>
        SimpleStepGeometry.IDmaClamp DmaClamp { get; set; }

        // can be called seq2 at any time, returns last avail

        bool TogglePositionLimits(bool bOn);

        // read from HW on Done by ClampZero
        // needed by results reporting for final compliance

        double CalculatedCompliance { get; set; }

        // needed by results reporting for clamp zero position

        double CalculatedZeroPosition { get; set; }

        // colpops, if activated for activereq limits generation

        bool TurboMode { get; set; }

        /// <summary>
        /// Pushes a DMA status into the daemon from outside its own thread.
        /// </summary>
        void PokeDMAStatus(DMACommand.DMAStatus dmaStat);

    };


}
