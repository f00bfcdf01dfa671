/*
 * Reports whether FT rheology features are available; Present returns true in every case.
 */
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral.FTRheology
{
    public static class FTRheologyOption
    {
        public static bool Present
        {
            get
            {
                // It's on by default for now
                var app = MainApp.App as IKeyedOptionsApp;
                return true;
            }
        }
    }
}
