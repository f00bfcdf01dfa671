/*
 * Disposable, change-notifying scalar wrapper exposing one settable string value.
 */
using System;
using System.ComponentModel;

namespace CalroVex.VelroLio.SupportClasses.ScalarWrappers
{
    public interface IScalarStringProperty : IDisposable, INotifyPropertyChanged, IScalarProperty
    {
        string Value { get; set; }
    }
}
