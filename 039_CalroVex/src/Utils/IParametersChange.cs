using System;
using System.ComponentModel;

namespace CalroVex.Utils
{
    /// <summary>
    /// Watches a set of experiment parameters (sample, procedure, geometry) and raises
    /// PropertyChanged, named after the parameter, when one of them changes. Dispose stops the
    /// watching.
    /// </summary>
    public interface IParametersChange : INotifyPropertyChanged, IDisposable
    {
    }
}
