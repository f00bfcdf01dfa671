/*
 * Contract for a file moved to or from the instrument: its type, name, expected and running sizes,
 * and bytes gathered in Data or passed on in chunks, with access to records inside it.
 */
#region using

using System.Collections.Concurrent;
using System.Collections.Generic;
#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Interface for the IMercuryFile 
    /// </summary>
    public interface IMercuryFile
    {
        #region Properties
        MercuryKnownFileType FileType { get; }

        bool InstrumentCreated { get; }

        int RunningSize { get; set; }
        int FileSize { get; set; }


        /// <summary>
        /// GetFile request state.
        /// </summary>
        bool AbandonData { get; set; }

        List<byte> Data { get; }

        /// <summary>
        /// A BlockingCollection lets one thread add received chunks while another takes them,
        /// waiting when none are ready.
        /// </summary>
        BlockingCollection<List<byte>> DataCollectionList { get; }
        string Filename { get; }

        #endregion Properties

        IMercuryRecord GetMercuryRecord(int atOffset);

        IMercuryRecord GetMercuryRecord();

    }
}
