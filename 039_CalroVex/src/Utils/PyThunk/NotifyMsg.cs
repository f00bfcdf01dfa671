/*
 * Defines the string names used in script notifications and the keys of notification payload
 * dictionaries. Helpers map an error name to a notification code or a resource message and fill a
 * payload dictionary. addStackFrameInfo records the calling type and method from a chosen stack
 * frame. When the stack passes through the CalroVex.CommonComponents.PyThunk namespace, it also
 * records that method's name under the key Blockly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace CalroVex.Utils.PyThunk
{
    public class NotifyMsg
    {
        public const string ON_ERROR = "ON_ERROR";

        public const string SH_UNKNOWN = "SH_UNKNOWN";
        public const string SH_EXCEPTION = "SH_EXCEPTION";
        public const string SH_ERRORABORT = "SH_ERRORABORT";
        public const string SH_FORBIDDEN = "SH_FORBIDDEN";
        public const string SH_DEBUG = "SH_DEBUG";
        public const string SH_WARN = "SH_WARN";
        public const string SH_INFO = "SH_INFO";
        public const string SH_TRACE = "SH_TRACE";

        public const string SH_ABOUTTOSTART = "SH_ABOUTTOSTART";
        public const string SH_ABOUTTOTERMINATE = "SH_ABOUTTOTERMINATE";

        public const string IC_GAPSTATE = "IC_GAPSTATE";
        public const string IC_CALIBRATIONCHANGE = "IC_CALIBRATIONCHANGE";
        public const string IC_STARTCALIBRATION = "IC_STARTCALIBRATION";
        public const string IC_ENDCALIBRATION = "IC_ENDCALIBRATION";
        public const string IC_FAILCALIBRATION = "IC_FAILCALIBRATION";

        /// <summary>
        /// Constant names differ from the strings they hold (StartTest is "ES_START", DoneTest is
        /// "ES_COMPLETE"), so match against the value, not the name.
        /// </summary>
        public const string StartTest = "ES_START";
        public const string DoneTest = "ES_COMPLETE";
        public const string RunStateError = "ES_ERROR";
        public const string RunState = "ES_RUNSTATE";
        public const string NewData = "TRIOS_NEWRESULTS";

        public const string AC_DONEANALYSIS = "AC_DONEANALYSIS";
        public const string AC_STATECHANGE = "AC_STATECHANGE";

        /// <summary>
        /// Payload keys; KeyCaller, KeyMethod, KeyFacility, KeyType, KeyTitle and KeyMessage are
        /// the ones the helpers below write.
        /// </summary>
        public const string KeyFacility = "facility";
        public const string KeyType = "type";
        public const string KeyCaller = "Caller";
        public const string KeyMethod = "Method";
        public const string KeyTitle = "Title";
        public const string KeyMessage = "Message";
        public const string KeyInstrument = "Instrument";
        public const string KeyOnline = "Online";
        public const string KeyRunState = "RunState";
        public const string KeySampleName = "sample_name";
        public const string KeyTriosNotify = "notificationCode";
        public const string KeyHintString = "hint";

        public const string ProcedureLoaded = "BlocklyProcedureLoaded";
        public const string RefreshExperiment = "RefreshExperiment";

        /// <summary>
        /// Only SH_EXCEPTION, SH_FORBIDDEN and SH_ERRORABORT get their own code. Every other
        /// string, including SH_UNKNOWN, SH_WARN, SH_INFO and null, maps to
        /// ScriptNotification.Error.
        /// </summary>
        public static ScriptNotification FromNotifyMsg(string notifyStr)
        {
            switch (notifyStr)
            {
                case SH_EXCEPTION: return ScriptNotification.Exception;
                case SH_FORBIDDEN: return ScriptNotification.Forbidden;
                case SH_ERRORABORT: return ScriptNotification.ErrorAbort;
                default: return ScriptNotification.Error;
            }
        }

        /// <summary>
        /// The same three names pick their matching resource strings; anything else, including
        /// null, falls back to the SH_UNKNOWN resource text.
        /// </summary>
        public static string GetErrorString(string notifyStr)
        {
            switch (notifyStr)
            {
                case SH_EXCEPTION: return Properties.Resources.SH_EXCEPTION;
                case SH_FORBIDDEN: return Properties.Resources.SH_FORBIDDEN;
                case SH_ERRORABORT: return Properties.Resources.SH_ERRORABORT;
                default: return Properties.Resources.SH_UNKNOWN;
            }

        }

        /// <summary>
        /// iFrameIndex counts from this method's own frame: 0 names addStackFrameInfo, 1 its
        /// caller, and 2 the caller's caller. With a Dictionary, keys already present (Caller,
        /// Method or Blockly) make Add throw.
        /// </summary>
        public static void addStackFrameInfo(IDictionary<string, string> dict, int iFrameIndex)
        {
            StackTrace st = new StackTrace();

            MethodBase caller = st.GetFrame(iFrameIndex).GetMethod();
            string methodName = caller.Name;
            string callerName = caller.DeclaringType.Name;
            dict.Add(KeyCaller, callerName);
            dict.Add(KeyMethod, methodName);

            // The Blockly name is searched over the whole trace, so it can come from a different
            // frame than the one at iFrameIndex.
            string blocklyStep = addBlocklyRef(st);
            if(blocklyStep != null)
                dict.Add("Blockly", blocklyStep);
        }

        /// <summary>
        /// Writes the facility and type pair; with a Dictionary, a second call on the same
        /// dictionary throws because Add rejects an existing key, and setErrorText behaves the same
        /// way.
        /// </summary>
        public static void addFacility(IDictionary<string, string> dict, string facility, string type)
        {
            dict.Add(KeyFacility, facility);
            dict.Add(KeyType, type);
        }

        public static void setErrorText(IDictionary<string, string> dict, string title, string message)
        {
            dict.Add(KeyTitle, title);
            dict.Add(KeyMessage, message);
        }

        // We add an extra key to describe Blockly steps
        private static string addBlocklyRef(StackTrace stack)
        {
            // We want to loop through and find the last ref related to blockly steps, if any
            StackFrame[] frames = stack.GetFrames();
            // This is a prefix match, so nested namespaces match too. This file's own namespace,
            // CalroVex.Utils.PyThunk, does not.
            const string matchStr = "CalroVex.CommonComponents.PyThunk";

            // Frames run from innermost at index 0 to outermost at the end, so walking downward
            // returns the outermost matching method, the one nearest the stack's entry point.
            for (int i = frames.Length - 1; i >= 0; --i)
            {
                MethodBase mb = frames[i].GetMethod();
                // Null-conditional access turns a frame with no method or no reflected type into a
                // null namespace, which the check below skips.
                string nameSpace = mb?.ReflectedType?.Namespace;

                if (nameSpace != null && nameSpace.StartsWith(matchStr))
                    return mb.Name;
            }

            // Null tells addStackFrameInfo to leave the Blockly key out.
            return null;
        }
    }
}
