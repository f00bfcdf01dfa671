/*
 * Base for view models. SetProperty assigns the field and raises PropertyChanged with the calling
 * member's name, even when the value is unchanged. Refresh is an empty virtual hook that derived
 * models may override.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.Mvvm
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void SetProperty<T>(ref T obj, T value, [CallerMemberName] string caller = "")
        {
            obj = value;
            NotifyPropertyChanged(caller);
        }

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void Refresh()
        {

        }
    }
}
