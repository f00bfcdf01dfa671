using System;
using System.ComponentModel;

namespace CalroVex.Common.PublicInterfaces.PrismUtility
{
    /// <summary>
    /// Marks a view model, whatever its model type.
    /// </summary>
    public interface IViewModel
    {
    }

    /// <summary>
    /// Covariant in TM, so a view model of a derived model type can be used where one of a base
    /// model type is expected.
    /// </summary>
    public interface IViewModel<out TM> : IViewModel, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Read-only, which the out variance on TM requires.
        /// </summary>
        TM Model { get; }
    }
}
