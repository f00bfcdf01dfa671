/*
 * Base for bindable view models that keeps the bootstrapper application passed in and raises
 * PropertyChanged for the UI.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace CalroVex.BootstrapperUI.Mvvm
{
    public class BindableBase : INotifyPropertyChanged
    {
        public BindableBase(BootstrapperApplication bootstrapper)
        {
            Bootstrapper = bootstrapper;
        }

        public BootstrapperApplication Bootstrapper { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's member name, so a property setter can call this
        /// with no argument; with no subscribers nothing is raised.
        /// </summary>
        internal void RaisePropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
