/*
 * Disposable, change-notifying scalar wrapper exposing one settable boolean value.
 */
using System;
using System.ComponentModel;

namespace CalroVex.VelroLio.SupportClasses.ScalarWrappers
{
    public interface IScalarBooleanProperty : IDisposable, INotifyPropertyChanged, IScalarProperty
    {
        bool Value { get; set; }
    }
}
