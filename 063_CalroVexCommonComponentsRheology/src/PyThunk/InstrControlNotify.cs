/*
 * Builds notifications and posts them to the notification center's manager, covering
 * instrument-control aborts and test-execution events. Every notification starts in
 * createNotification. It sets the name and an optional Message entry. When the app exposes an
 * instrument, it also adds that instrument's type, online state and run state. Error notifications
 * then add the instrument-control facility and stack frame info, while test notifications add only
 * the test-execution facility. Posting uses the notification's name as its key, except in
 * PostOnError, which goes through postOnError.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
namespace CalroVex.CommonComponents.RheologyGeneral.PyThunk {
	public class InstrControlNotify {

		private const string FacilityName = "IC";
		private const string TypeName = "InstrumentControl";

		private const string TestFacilityName = "ES";
		private const string TestTypeName = "TestExecution";

		public static void Post(string notifyString) {
			post(createErrorNotification(notifyString));
		}

		/// <summary>
		/// Dictionary.Add throws if notifyName is already a key, for example Instrument when the
		/// app has an instrument.
		/// </summary>
		public static void Post(string notifyString, string notifyName, string notifyValue) {
			var note = createErrorNotification(notifyString);
			note.info.Add(notifyName, notifyValue);
			post(note);
		}

		/// <summary>
		/// Both objects are converted with ToString, so a null argument throws a
		/// NullReferenceException.
		/// </summary>
		public static void Post(string notifyString, Object notifyObj, Object valueObj) {
			Post(notifyString, notifyObj.ToString(), valueObj.ToString());
		}

		public static void PostErrorAbort(string abortMsg) {
			post(createErrorNotification("SH_ERRORABORT", abortMsg));
		}

		public static void PostErrorAbort(PyNotifyInstr note, string msg = null) {
			// The code is 15000 plus the enum's integer value, so a value of 3 gives 15003; it is
			// stored in infoEx as a boxed ushort.
			var code = (ushort) (15000 + (int)note);
			var sErr = (msg != null) ? msg : "Code execution error: " + note.ToString();
			// Built with createNotification rather than createErrorNotification, so no facility or
			// stack frame entries are added.
			var noteObj = createNotification("SH_ERRORABORT", sErr);
			noteObj.infoEx.Add("notificationCode", code);
			post(noteObj);
		}

		public static void PostForbiddenAbort(string abortMsg = null) {
			post(createErrorNotification("SH_FORBIDDEN", abortMsg));
		}

		public static void PostForbiddenAbort(PyNotifyInstr note, string msg = null) {
			// Uses the same code scheme as the abort overload above, but under the SH_FORBIDDEN
			// name.
			var code = (ushort) (15000 + (int)note);
			var sErr = (msg != null) ? msg : "Code execution error: " + note.ToString();
			var noteObj = createNotification("SH_FORBIDDEN", sErr);
			noteObj.infoEx.Add("notificationCode", code);
			post(noteObj);
		}

		public static void PostOnError(string abortMsg = null) {
			var note = createErrorNotification("ON_ERROR", abortMsg);
			// Routed through postOnError instead of the shared post helper.
			TANotificationCenter.NotificationCenter.Manager.postOnError(note);
		}

		// Posts an abort notification if the instrument is not online.
		// Returns false if instrument is offline.
		// This helper should only be called in cases where the instrument presence is indeterminate!
		public static bool PostErrorAbortOffline(string abortMsg = null) {
			// Is this an instrument we are querying?  
			// Is the instrument online?
			var hasInstr = CalroVex.Utils.MainApp.App as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument;
			// Returns true only when the app has an instrument that reports online; a missing
			// interface or instrument counts as offline.
			if(hasInstr != null && hasInstr.Instrument != null && hasInstr.Instrument.IsOnline)
				return true;

			// Not safe, abort
			var note = createErrorNotification("SH_FORBIDDEN", abortMsg);
			// Declared as ushort so infoEx holds the same boxed type as the coded overloads.
			ushort code = 15301;
			note.infoEx.Add("notificationCode", code);
			post(note);
			return false;
		}

		public static void PostErrorAbortLimit(LimitType limitType, double cmdValue, string abortMsg = null) {
			var note = createErrorNotification("SH_FORBIDDEN", abortMsg);
			ushort code = 15303;
			note.infoEx.Add("notificationCode", code);
			post(note);
		}

		public static void NotifyStart(string sampleName = null) {
			var note = createTestNotification("ES_START");
			if(sampleName != null)
				note.info.Add("sample_name", sampleName);
			post(note);
		}

		public static void NotifyEnd(RunState runState, string sampleName = null) {
			var note = createTestNotification("ES_COMPLETE");
			// Run state is stored by its enum name.
			note.info.Add("ES_RUNSTATE", runState.ToString());
			if(sampleName != null)
				note.info.Add("sample_name", sampleName);
			post(note);
		}

		public static void NotifyNewData() {
			var note = createTestNotification("TRIOS_NEWRESULTS");
			post(note);
		}

		public static void NotifyError() {
			var note = createTestNotification("ES_ERROR");
			post(note);
		}

		private static TANotificationCenter.INotification createErrorNotification(string notifyStr, string msgStr = null) {
			var note = createNotification(notifyStr, msgStr);
			CalroVex.Utils.PyThunk.NotifyMsg.addFacility(note.info, FacilityName, TypeName);
			// Stack frame info is added, with a fixed argument of 3, only for error notifications.
			CalroVex.Utils.PyThunk.NotifyMsg.addStackFrameInfo(note.info, 3);
			return note;
		}

		private static TANotificationCenter.INotification createTestNotification(string notifyStr, string msgStr = null) {
			var note = createNotification(notifyStr, msgStr);
			CalroVex.Utils.PyThunk.NotifyMsg.addFacility(note.info, TestFacilityName, TestTypeName);
			return note;
		}


		private static TANotificationCenter.INotification createNotification(string notifyStr, string msgStr = null) {
			var note = new TANotificationCenter.Notification();
			note.name = notifyStr;
			note.info = new Dictionary<string, string>();
			note.infoEx = new Dictionary<string, object>();
			// A null message leaves no Message key at all.
			if(msgStr != null) note.info.Add("Message", msgStr);

			// Add instrument details if available
			var hasInstr = CalroVex.Utils.MainApp.App as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument;
			// Instrument keys are added only when an instrument exists, so readers must treat them
			// as optional.
			if(hasInstr != null && hasInstr.Instrument != null) {
				// Since the name field will sometimes be ID, store the type in the dictionary as well
				note.info.Add("Instrument", hasInstr.Instrument.InstrumentType.ToString());
				note.info.Add("Online", hasInstr.Instrument.IsOnline.ToString());
				note.info.Add("RunState", hasInstr.Instrument.RunState.ToString());
			}
			return note;
		}

		private static void post(TANotificationCenter.INotification note) {
			// The notification's own name is passed as the posting key.
			TANotificationCenter.NotificationCenter.Manager.post(note.name, note);
		}
	}
}
