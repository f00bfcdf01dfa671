/*
 * Option enums for OWCh runs; several of them define alias names that share a value with an
 * earlier member.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    public enum OWChBetweenChirpGapOrAxialForce
    {
        NoAction = 0,
        SetGap = 1,
        SetAxialForce = 2,
        /// <summary>
        /// The aliases take the same values, so None equals NoAction and both names convert to 0.
        /// </summary>
        None = NoAction,
        Gap = SetGap,
        AxialForce = SetAxialForce,
    }

    public enum OWChBetweenChirpTorqueOrVelocity
    {
        NoAction = 0,
        ZeroTorque = 1,
        ZeroVelocity = 2,
        None = NoAction,
        Torque = ZeroTorque,
        Velocity = ZeroVelocity,
    }

    public enum OWChFFTWindowType
    {
        /// <summary>
        /// None is 0, the default window type.
        /// </summary>
        None = 0,
        Bartlett = 1,
        Blackman = 2,
        Hamming = 3,
        Hanning = 4,
        Gabor = 5
    }

    public enum OWChInvocation
    {
        LoadFromSavedIntsPy = 0,
        LoadPy = 1
    }

    public enum OWChLoopType
    {
        Isothermal = 0,
        Step = 1,
        Ramp = 2,
        /// <summary>
        /// Time, InsternalStep and FastProtocol equal Isothermal, Step and Ramp respectively.
        /// </summary>
        Time = Isothermal,
        InsternalStep = Step,
        FastProtocol = Ramp,
    }

    public enum OWChWaveAlgorithm
    {
        Original = 0,
        KevinEqs2And6 = 1,
        PythonChirplet = 2,
    }

    public enum ShearRelaxationType
    {
        Torque = 0,
        AngularVelocity = 1,
        GStarRe = 2
    }
}
