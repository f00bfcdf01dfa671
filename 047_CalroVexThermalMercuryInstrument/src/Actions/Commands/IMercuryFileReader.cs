using System;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    /// <summary>
    /// Reads a Mercury segment file as it arrives and reports progress through events. Ready is
    /// raised once the target file is set up, Updated as data is added to it, and Finished when the
    /// whole file has been read. Start(true) resumes an earlier read instead of starting over.
    /// Stop(true) ends reading without keeping the data.
    /// </summary>
    public interface IMercuryFileReader
    {
        /// <summary>
        /// event raised when the reader has read a complete Mercury segment file
        /// </summary>
        event Action<IMercuryFile> Finished;

        /// <summary>
        /// Event raised when the reader has updated a Mercury file as it read it out of the
        /// serial port.
        /// </summary>
        event Action<IMercuryFile> Updated;

        /// <summary>
        /// Event raised when the reader has setup & started reading into a file.
        /// </summary>
        event Action<IMercuryFile> Ready;

        /// <summary>
        /// Start reading the file back
        /// </summary>
        /// <param name="isResume">Jump to resume mode</param>
        void Start(bool isResume = false);

        /// <summary>
        /// Stop the reading process
        /// </summary>
        /// <param name="abandonData">Tells the reader not to save data</param>
        void Stop(bool abandonData = false);
    }
}
