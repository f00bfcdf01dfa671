/*
 * Base class for view models. SetProperty stores a new value and raises PropertyChanged, using the
 * name of the property that called it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
namespace Mvvm
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public bool SetProperty<T>(ref T obj, T value, [CallerMemberName] string caller = "")
        {
            bool status = false;

            // A null current value always counts as changed, so null is replaced by null and
            // notified again. SetProperty returns true only when it assigns.
            if (obj == null || !obj.Equals(value))
            {
                obj = value;
                NotifyPropertyChanged(caller);
                status = true;
            }

            return status;
        }

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
