using System;

namespace CalroVex.Rheology.AR.InstrumentAR.CommonStep
{
    /// <summary>
    /// Operation that reports percent progress while it runs. Set the progress callback before
    /// calling Perform.
    /// </summary>
    public interface IPerformWithProgress<TResult>
    {
        //
        // The object is owned by its creator
        //
        Action<int> UpdatePercentProgress { set; }

        //
        // Performing the operation
        //
        TResult Perform();
    }
}
