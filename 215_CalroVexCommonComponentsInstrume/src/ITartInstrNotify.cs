using CalroVex.AresLink.TartDBWrapper;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Tart instrument error response interface
    /// </summary>
    public interface ITartInstrNotify
    {

        // basic Tart error support with optional forced modality

        void Notify( int aresError, EvtSeverity sev, string msgStr, bool bForceModal = false ); // uses value as ndx to list of strings

        // this author will handle entire consumer level notification as of Aug 2006
        // consumers should call this methods rather than calling host.uinotifier directly
        // apparently it also closes the modal delay box for certain consumers and should
        //   be used regularly

        void Notify( NotificationLevel noteType, TartInstrError errorCode);

        /// <summary>
        /// Same as above with extra text shown with the error.
        /// </summary>
        void Notify( NotificationLevel noteType, TartInstrError errorCode, string str);
    };
}
