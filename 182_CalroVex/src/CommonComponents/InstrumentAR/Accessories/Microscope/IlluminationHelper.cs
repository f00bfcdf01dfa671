using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// Switches microscope lighting for video recording, trying up to MaxTryCount times for each
    /// switch.
    /// </summary>
    class IlluminationHelper : IIlluminationHelper
    {
        private const int MaxTryCount = 5;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="microscope"></param>
        /// <param name="illumination"></param>
        public IlluminationHelper(MicroscopeAccessory microscope, double illumination)
        {
            Microscope = microscope;
            Illumination = illumination;
        }

        /// <summary>
        /// The Microscope object.
        /// </summary>
        public MicroscopeAccessory Microscope { get; private set; }

        /// <summary>
        /// The illumination to set.
        /// </summary>
        public double Illumination { get; private set; }


        /// <summary>
        /// The time to set the illumination.
        /// </summary>
        public double TimeToSet
        {
            // The delay to allow for the lighting to settle, as given by the microscope.
            get { return Microscope.LightingDelay; }
        }

        /// <summary>
        /// Switch the illumination on.
        /// </summary>
        /// <returns>The error from the attempt to set.</returns>
        public IVideoRecorderError SwitchIlluminationOn()
        {
            // Any comms error from the microscope is wrapped; NoError means the switch succeeded.
            return new VideoRecorderError(Microscope.SetIllumination(Illumination, MaxTryCount));
        }

        /// <summary>
        /// Switch the illumination off.
        /// </summary>
        /// <returns>The error from the attempt to set.</returns>
        public IVideoRecorderError SwitchIlluminationOff()
        {
            // Off means an illumination of 0.0, with the same retry count as switching on.
            return new VideoRecorderError(Microscope.SetIllumination(0.0, MaxTryCount));
        }
    }

    /// <summary>
    /// An error produced when the microscope video capture does something wrong.
    /// </summary>
    class VideoRecorderError : IVideoRecorderError
    {
        private ActualCommsError CommsError { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="commsError">The commsError produced by the microscope.</param>
        public VideoRecorderError(ActualCommsError commsError)
        {
            this.CommsError = commsError;
        }

        /// <summary>
        /// Empty Constructor.
        /// </summary>
        public VideoRecorderError()
            : this(ActualCommsError.NoError)
        {
        }

        /// <summary>
        /// Whether the microscope reported an error.
        /// </summary>
        public bool HasError
        {
            // Any comms result other than NoError counts as an error.
            get { return !CommsError.IsNoError; }
        }
    }
}
