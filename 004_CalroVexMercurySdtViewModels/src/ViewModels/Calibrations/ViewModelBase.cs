/*
 * Minimal INotifyPropertyChanged base. SetProperty stores a value and raises PropertyChanged under
 * the caller's member name only when object.Equals reports a difference.
 */
namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public bool SetProperty<T>(ref T obj, T value, [CallerMemberName] string caller = "")
        {
            var result = false;

            // For example, setting 5 over 5 raises nothing and returns false.
            if (!Equals(obj, value))
            {
                obj = value;
                NotifyPropertyChanged(caller);
                result = true;
            }

            return result;
        }

        public void NotifyPropertyChanged(string propertyName)
        {
            // Nothing happens when there are no subscribers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
