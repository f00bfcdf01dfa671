/*
 * Gives view models property-change notification: derived classes assign backing fields through
 * SetProperty, which raises PropertyChanged only when the value actually changes, and
 * RaiseCanExecuteChanged refreshes a command on the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonSignalsService;
// ReSharper disable ExplicitCallerInfoArgument

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public bool SetProperty <T>(ref T obj, T value, [CallerMemberName] string caller = "")
        {
            bool wasChanged = false;

            // Uses the default equality comparer, so setting PanType to its current value returns
            // false and raises no event.
            if (!EqualityComparer<T>.Default.Equals (obj, value))
            {
                obj = value;
                NotifyPropertyChanged (caller);
                wasChanged = true;
            }

            return wasChanged;
        }

        public void NotifyPropertyChanged (string propertyName)
        {
            PropertyChanged?.Invoke (this, new PropertyChangedEventArgs (propertyName));
        }

        public void RaiseCanExecuteChanged <T> (StrongDelegateCommand<T> command)
        {
            // BeginInvoke queues the refresh asynchronously on the application dispatcher; a null
            // command does nothing.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => command?.RaiseCanExecuteChanged()));
        }
    }
}
