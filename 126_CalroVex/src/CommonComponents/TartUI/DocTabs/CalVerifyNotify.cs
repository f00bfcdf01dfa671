/*
 * Turns a finished CalFileWorker's state into instrument notifications after a calibration write.
 * ValidationDone returns true with a Saved alert only when the state is REQUIRED_DATA_EXISTS.
 * Otherwise it posts a ValidationFailed error, then one status message per unchecked CalCheckList
 * item, and returns false, which ADGainCalTab uses to re-enable its apply button.
 */
#region Using directives

using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

#endregion

namespace CalroVex.CommonComponents.TartUI.G3.DocTabs
{
    public class CalVerifyNotify
    {
        public static bool ValidationDone(IInstrument tartInstr, TocDef tdInfoDate, CalFileWorker calFileWorker)
        {
            ITartInstrNotify notify = tartInstr as ITartInstrNotify;
            bool result = true;
            if (calFileWorker.CalState == CalStateTypes.REQUIRED_DATA_EXISTS)
                notify.Notify(NotificationLevel.InformationalAlert, TartInstrError.Saved, tdInfoDate.ToString());
            else
            {
                notify.Notify(NotificationLevel.Error, TartInstrError.ValidationFailed, tdInfoDate.ToString());
                foreach (CalCheckItem item in calFileWorker.CalCheckList)
                {
                    if (!item.Checked)
                        notify.Notify(NotificationLevel.Status, TartInstrError.ValidationFailed, item.TdItem.ToString());
                }
                result = false;
            }
            return result;
        }

    }
}
