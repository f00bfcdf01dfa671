using System.ComponentModel;

using System.Runtime.CompilerServices;



namespace CalroVex.Common.Guardian

{
        /// <summary>
        /// Base for objects that raise INotifyPropertyChanged events.
        /// </summary>
        public abstract class Notifyable : INotifyPropertyChanged

        {




                /// <summary>
                /// Eventhandler that registrerers can connect to receive notification of when a property has changed
                /// </summary>
                /// 
                public event PropertyChangedEventHandler PropertyChanged;



                /// <summary>
                /// Signal that a property has changed. This will in turn signal with an eventhandler
                ///that will notify any registrerers of this occurance
                /// </summary>
                /// <param name="propertyName"></param>
                public virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
                {
                        // With CallerMemberName, calling this from a property setter with no
                        // argument passes that property's name.
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
                }
        }

}
