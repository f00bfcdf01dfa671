/*
 * Reports the outcome of a calibration file validation through the instrument's notifications and
 * tells the caller whether it passed.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    public class CalVerifyNotify
    {
        public static bool ValidationDone( IInstrument tartInstr, TocDef tdInfoDate, CalFileWorker calFileWorker ) 
        {
            ITartInstrNotify instrNotify = tartInstr as ITartInstrNotify;
            bool succeed = true;
            // CalOk gives one Resolved notice naming the date object and returns true; any other
            // state gives a Severe notice plus one Information notice per unchecked item in the
            // check list, and returns false.
            if( calFileWorker.CalState == CalStateTypes.CalOk )
                instrNotify.Notify( NotificationLevel.Resolved, TartInstrError.CalOkNoError, tdInfoDate.ToString() );
            else
            {
                instrNotify.Notify( NotificationLevel.Severe, TartInstrError.CalApplyErrors, tdInfoDate.ToString() );
                foreach( CalCheckItem ckItem in calFileWorker.CalCheckList )
                {
                    if( !ckItem.Checked )
                        instrNotify.Notify( NotificationLevel.Information, TartInstrError.CalApplyErrors, ckItem.TdItem.ToString() );
                }
                succeed = false;
            }
            return succeed;
        }
    }
}
