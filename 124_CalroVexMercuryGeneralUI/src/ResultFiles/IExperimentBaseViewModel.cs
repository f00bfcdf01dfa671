using System;

namespace CalroVex.Mercury.GeneralUI.ResultFiles
{
    /// <summary>
    /// View model of a results file's experiment view; the view binds to it and disposes it when
    /// the view closes.
    /// </summary>
    public interface IExperimentBaseViewModel : IDisposable
    {
    }
}
