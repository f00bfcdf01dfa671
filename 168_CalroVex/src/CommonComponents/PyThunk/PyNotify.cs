using System;
using System.Collections.Generic;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils.PyThunk;
using CalroVex.Common.PyThunk;
using TANotificationCenter;
using System.IO;

namespace CalroVex.CommonComponents.PyThunk
{
   /// <summary>
   /// Posts script notifications; every id is offset by 15000 into a 16-bit code.
   /// </summary>
   public class PyNotify
   {
      private const string FacilityName = "PY";
      private const string TypeName = "TriosScripting";
      static private readonly char[] invalidChars = "<>\"|?*".ToCharArray();

      public static void NotifyInfo(PyNotifyId id, string msg = null)
      {
         // For example, an id of value 3 becomes code 15003; values past 50535 wrap on the cast.
         UInt16 id16 = (UInt16)(15000 + (int)id);
         // A null message is shown as the text "None".
         MainAppNotify.NotifyNoDialog(NotificationLevel.Info, id16, msg ?? "None", null);
      }

      /// <summary>
      /// Use to check an object, but will post notification and abort
      /// if object is null.
      /// </summary>
      public static void AbortIfNull(object obj)
      {
         if (obj == null)
         {
            // Posts only; no exception is thrown here, so code after the call still runs.
            PostErrorAbort(PyNotifyId.UnInitVariable);
         }
      }

      /// <summary>
      /// Use to check for file, but will post notification and abort
      /// if file isn't found.
      /// </summary>
      /// <returns>True if the file exists</returns>
      public static bool AbortIfFileMissing(string fileName)
      {
         if (!File.Exists(fileName))
         {
            PostErrorAbort(PyNotifyId.FileMissing);
            // False is returned after posting, so callers can stop themselves.
            return false;
         }
         return true;
      }
      /// <summary>
      /// Use to check filename, but will post notification and abort
      /// if invalid characters are present
      /// </summary>
      public static void AbortIfBadFilename(string fileName)
      {
         if (!checkFileName(fileName))
         {
            PostErrorAbort(PyNotifyId.InvalidFileName);
         }
      }

      /// <summary>
      /// Use this if something in the scripting system happens
      /// that should cause an abort of the script and a
      /// dialog to the user
      /// </summary>
      public static void PostErrorAbort(PyNotifyId note, string msg = null)
      {
         UInt16 id = (UInt16)(15000 + (int)note);
         // Without a message the text names the enum member, such as "Code execution error:
         // FileMissing".
         string eMsg = msg ?? ("Code execution error: " + note.ToString());
         Notification eNote = createNotification("SH_ERRORABORT", eMsg);
         eNote.infoEx.Add("notificationCode", id);
         post(eNote);
      }

      /// <summary>
      /// Use this if something in the scripting system happens
      /// that should cause an abort of the script and a
      /// dialog to the user
      /// </summary>
      public static void PostErrorAbortHint(PyNotifyId note, string hint)
      {
         UInt16 id = (UInt16)(15000 + (int)note);
         // No Message entry is added; the hint is carried under "hint".
         Notification eNote = createNotification("SH_ERRORABORT");
         eNote.infoEx.Add("notificationCode", id);
         eNote.info.Add("hint", hint);
         post(eNote);
      }

      #region private helpers

      private static Notification createNotification(string notifyStr, string msgStr = null)
      {
         Notification newN = new Notification();
         newN.name = notifyStr;
         newN.info = new Dictionary<string, string>();
         newN.infoEx = new Dictionary<string, object>();
         if (msgStr != null)
         {
            newN.info.Add("Message", msgStr);
         }
         NotifyMsg.addFacility(newN.info, FacilityName, TypeName);
         // Depth 3 is meant to skip this helper and the public poster so the recorded frame is the
         // caller's.
         NotifyMsg.addStackFrameInfo(newN.info, 3);
         return newN;
      }

      private static void post(INotification note)
      {
         NotificationCenter.Manager.post(note.name, note);
      }

      private static string notifyStrFromType(NotifyType noteType)
      {
         switch (noteType)
         {
            case NotifyType.Debug:
               return "SH_DEBUG";
            case NotifyType.Error:
               return "SH_ERRORABORT";
            case NotifyType.Info:
               return "SH_INFO";
            case NotifyType.Warning:
               return "SH_WARN";
            default:
               return "SH_UNKNOWN";
         }
      }

      private static bool checkFileName(string fileName)
      {
         // Only the characters in invalidChars are rejected; a null name throws here.
         if (fileName.IndexOfAny(invalidChars) != -1)
         {
            return false;
         }
         return true;
      }
      #endregion
   }
}
