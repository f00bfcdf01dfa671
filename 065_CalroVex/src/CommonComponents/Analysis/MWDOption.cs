/*
 * Reports whether option key 1 is enabled; this is false when the running app is not an
 * IKeyedOptionsApp.
 */
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{
    public static class MWDOption
    {
        public static bool Present
        {
            get
            {
                var keyed = MainApp.App as IKeyedOptionsApp;
                return keyed != null && keyed.IsOptionKeysEnabled((long)0x00000001);
            }
        }
    }
}
