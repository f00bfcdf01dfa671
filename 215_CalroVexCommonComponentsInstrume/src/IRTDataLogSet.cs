using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Keyed by Guid; each entry holds the logged matrix for one id.
    /// </summary>
    public interface IRTDataLogSet : IDictionary<Guid, RTDataLogMatrix>
    {

        // Release in-memory data for all active zones

        void Flush();

        // Function overload to match scalar add

        void AddValue( Scalar s );

        /// <summary>
        /// When false, values passed to AddValue are not logged.
        /// </summary>
        bool LogOn { get; set; }

        // RT triggers flush of curr matrix and a re-acquire state on current RMF

        Seq1Semaphore Trigger { get; set; }

    }
}
