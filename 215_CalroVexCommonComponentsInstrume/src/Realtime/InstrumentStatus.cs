namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    public interface IStatusScalars
    {
        StatVectorMode StatMode { get; set; }
        int StatusWhatToDisplay { get; set; }   // point id

        int StatusPointTotal    // esti points
        {
            get; set;
        }

        string StatusText1    // 1st line = memory "[Loading memory]"
        {
            get;
            set;
        }
       
        int StatusTimeTaken
        {
            get;
            set;
        }

        /// <summary>
        /// Text built from this value and StatusTimeTaken, formatted as HH:MM:SS.
        /// </summary>
        int StatusTotalTime    // IP: StatusText2 = format( StatusTimeTaken - StatusTotalTime ) + "Time: " +  format( "HH:MM:SS", StatusTimeTaken, StatusTotalTime);
        {
            get;
            set;
        }

        int StatusTimeLeft    // GP: StatusText2 = "Time: " +  format( "HH:MM:SS", StatusTimeTaken, StatusTotalTime);
        {
            get;
            set;
        }

        int StatusPointsLeft    // IP: StatusText3 = format( PointsLeft - StatusPointTotal ) + "/" +  format( "%d", StatusPointTotal);
        {
            get;
            set;
        }

        int StatusPointNumber    // RSA
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The numeric order defines the status format codes, so append new modes only at the end.
    /// </summary>
    public enum StatVectorMode : int
    {
        None = 0,
        TriosStat,  // "Time (%S/%S)", wParm = StatTimeDone, lParm = StatTimeTotal
        RSAMagTemp, // "Mag Temp = %0.1f", wParm = StatQuadThree, lParm = 0
        TriosStatAcqTime, //"Acquisition time: %S", wParm = StatTimeLeft, lParm = 0
        TriosStatOscTime, //"Init settling: %S", wParm = StatTimeLeft, lParm = 0
        IseDelay,  //"Initial Settling - %S / %S", wParm = StatTimeDone, lParm = StatTimeTotal
        /// <summary>
        /// The second parameter packs several counts by shifting, 26 and 20 bits, into one value.
        /// </summary>
        CalOptions, // "%d New, %d Duplicates, %d Errors", wParm = Quad0, lParm = Quad1 + Quad2 <<26  + Quad3 <<20
        RSADeflection,  // "RSA deflection = %0.1f", wParm = StatQuadOne, lParm = 0
        TriosStatStdyTime, //"Steady State time: %S", wParm = StatTimeLeft, lParm = 0
        ScriptStateChng, //"%S!!", wParm = StatOptions, lParm = 0
        PreShearDelay,// "Pre-shear DeltaT - %S / %S", wParm = StatTimeDone, lParm = StatTimeTotal

        ScriptStrDisp,    //"%s %s",  - Proc:StatusText1; State:StatusText2
        DMAOscTest,       //"Oscillation test... %i", (m_iTestPt+1);

        // test specific options ... (all have StatusTimeTaken and StatusTotalTime
        DMAOscTimeTest,   //"Oscillation Time test ...";
        DMAStepTest,      //"Oscillation Step test...";

        // zero's don't exist... used the OSC version...
        DMAManualOsc,       //"Osc Istp %i/%i, Astp %i/%i", wParam = m_iStpPt, lParam = m_iNumStep;
        DMAWaitEquil,     //"Waiting for Equilibration...", no time...l
        DMAMSEquil,       //"MS settling..."
        DMAMotorCond,     //"Motor conditioning", time and type
    }
}
