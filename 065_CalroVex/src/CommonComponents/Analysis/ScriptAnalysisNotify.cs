/*
 * Traces analysis progress and posts notifications through the TANotificationCenter manager. Done
 * and state-change notices carry the model state as a string under "state". Error-abort notices
 * use the name "SH_ERRORABORT" and are assembled by createNotification, which adds facility and
 * stack-frame entries. They also carry a numeric code, which is 15000 plus the AnalysisNotifyId
 * value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using CalroVex.Utils.PyThunk;
using TANotificationCenter;

namespace CalroVex.CommonComponents.Analysis
{
    internal class ScriptAnalysisNotify
    {
        const string FacilityName = "SA";
        const string TypeName = "ScriptAnalysis";
        const ushort ScriptingUserNotifyBase = 15000;

        /// <summary>
        /// Only writes a trace line with the model state and the current managed thread id; it
        /// posts nothing.
        /// </summary>
        internal static void waitDoneAnalysis(AnalysisModel model)
        {
            int threadId = Thread.CurrentThread.ManagedThreadId;
            Trace.WriteLine("END waitDoneAnalysis: State" + model.State.ToString() + " threadId: " + threadId.ToString());
        }

        /// <summary>
        /// Traces the model state, id and thread, then posts "AC_DONEANALYSIS" with the state
        /// string and no sender.
        /// </summary>
        internal static void postDoneAnalysis(AnalysisModel model)
        {
            int threadId = Thread.CurrentThread.ManagedThreadId;
            Trace.WriteLine("postDoneAnalysis: State" + model.State.ToString() + " id: " + model.Id.ToString() + " thread: " + threadId.ToString());

            TANotificationCenter.NotificationCenter.Manager.post(
                "AC_DONEANALYSIS",
                new TANotificationCenter.Notification
                {
                    name = "AC_DONEANALYSIS",
                    sender = null,
                    info = new Dictionary<string, string>()
                    {
                        {"state", model.State.ToString()}
                    }
                });
        }

        /// <summary>
        /// Posts "AC_STATECHANGE" carrying the current state string, without tracing.
        /// </summary>
        internal static void notifyModelState(AnalysisModel model)
        {
            TANotificationCenter.NotificationCenter.Manager.post(
                "AC_STATECHANGE",
                new TANotificationCenter.Notification
                {
                    name = "AC_STATECHANGE",
                    sender = null,
                    info = new Dictionary<string, string>()
                    {
                        {"state", model.State.ToString()}
                    }
                });
        }

        public static void PortErrorAbort(AnalysisNotifyId note, String msg = null)
        {
            // A note with value 7 yields code 15007. The cast to ushort keeps only the low 16 bits
            // when the sum exceeds 65535.
            ushort notificationCode = (ushort)(ScriptingUserNotifyBase + (int)note);

            // When no message is passed, the text is built from the enum member's name.
            string errMsg = msg
                    ?? "Code execution error: " + note.ToString();

            var notify = createNotification("SH_ERRORABORT", errMsg);
            notify.infoEx.Add("notificationCode", notificationCode);
            post(notify);
        }

        /// <summary>
        /// Unlike PortErrorAbort, this adds no "Message" entry; the hint goes into the string info
        /// under "hint".
        /// </summary>
        public static void PortErrorAbortHint(AnalysisNotifyId note, String hint)
        {
            ushort notificationCode = (ushort)(ScriptingUserNotifyBase + (int)note);

            var notify = createNotification("SH_ERRORABORT");
            notify.infoEx.Add("notificationCode", notificationCode);
            notify.info.Add("hint", hint);
            post(notify);
        }

        /// <summary>
        /// The notification's own name is used as the name to post under.
        /// </summary>
        private static void post(INotification note)
        {
            NotificationCenter.Manager.post(note.name, note);
        }

        /// <summary>
        /// Both dictionaries are created here, so callers can add to info and infoEx straight away.
        /// "Message" is added only when text is supplied.
        /// </summary>
        private static Notification createNotification(string notifyStr, string msgStr = null)
        {
            var note = new Notification();
            note.name = notifyStr;
            note.info = new Dictionary<string, string>();
            note.infoEx = new Dictionary<string, object>();

            if (msgStr != null)
                note.info.Add("Message", msgStr);

            NotifyMsg.addFacility(note.info, FacilityName, TypeName);
            NotifyMsg.addStackFrameInfo(note.info, 3);
            return note;
        }
    }
}
