/*
 * Specializes the shared signal view model by clearing its inherited remaining-time signal list
 * during construction.
 */
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.GarvaRel.ViewModels
{
    public class GartanorSignalViewModel : SignalViewModel
    {
        public GartanorSignalViewModel() : base()
        {
            _remainingTimeSignals.Clear();
        }
    }
}
