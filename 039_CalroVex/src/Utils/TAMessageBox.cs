/*
 * Shows modal message boxes on the UI thread. It uses the comctl32 TaskDialog when the OS major
 * version is 6 or higher, and falls back to the classic MessageBox on older systems or when
 * TaskDialog throws. Every public Show and ShowWithRequest overload ends in ShowMe, which first
 * asks the modal dialog sentinel whether a dialog may appear; if not, it logs the text and returns
 * the caller's getNoShowDialogResult value. ShowMe stores the title, owner handle and kind of box
 * in static fields, which CloseMessageBox later reads to find the open box and post a button press
 * to it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;
using CalroVex.CommonComponents;
using CalroVex.Common.General.ModalDialogSentinel;

namespace CalroVex.Utils
{
	public class TAMessageBox
	{
		#region ctor and local variables
		/// <summary>
		/// Title of the box most recently shown; CloseMessageBox finds the box to press by an exact
		/// match on this text.
		/// </summary>
		private static string _messageBoxTitle;
		/// <summary>
		/// Owner window handle of the latest box, or zero when it had no owner; a window only
		/// counts as the box when its parent equals this value.
		/// </summary>
		private static IntPtr _parentWindowHandle;
		/// <summary>
		/// Callback type for EnumWindows; returning true lets the enumeration continue to the next
		/// window.
		/// </summary>
		private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);
		private const uint WM_USER = 0x400;
		/// <summary>
		/// Task dialog message that clicks the button whose ID is in wParam, using the
		/// TaskDialogResult numbering.
		/// </summary>
		private const uint TDM_CLICK_BUTTON = WM_USER + 70;
		/// <summary>
		/// This presses the classic message box button whose ID (a DialogResult value) is in
		/// wParam.
		/// </summary>
		private const uint WM_COMMAND = 0x0111;
		#endregion
		#region Properties
        /// <summary>
        /// Indicates OS is Vista version or grater or not
        /// </summary>
        public static bool IsVista
		{
			// Major version 6 or higher selects the TaskDialog path in ShowMe.
			get { return Environment.OSVersion.Version.Major >= 6; }
		}
        /// <summary>
        /// Set by ShowMe to record whether the open box is a task dialog; CloseMessageMethod uses
        /// it to choose both the message it posts and the button numbering.
        /// </summary>
        private static bool _isVistaMessageBox = false;

        /// <summary>
        /// Shared flag, set true by the ShowWithRequest overloads and false by the Show overloads
        /// before each box; DoSendRequest forwards details only while it is true.
        /// </summary>
        private static bool SendRequest = false;

		#endregion
		/// <summary>
		/// Bit flags for TaskDialog's common buttons, combined with OR; for example Yes | No is 6.
		/// </summary>
		[Flags]
        private enum TaskDialogButtons
        {
            Ok = 1,
            Yes = 2,
            No = 4,
            Cancel = 8,
            Retry = 16,
            Close = 32
        }

        /// <summary>
        /// Values passed in place of an icon resource pointer; the task dialog treats 0xFFFF,
        /// 0xFFFE and 0xFFFD as its built-in warning, error and information icons.
        /// </summary>
        private enum TaskDialogIcon
        {
            Warning = unchecked((ushort)-1),
            Error = unchecked((ushort)-2),
            Information = unchecked((ushort)-3)
        }


        /// <summary>
        /// Button IDs returned by TaskDialog; 1, 2, 4, 6 and 7 equal the DialogResult numbers for
        /// OK, Cancel, Retry, Yes and No, while 8 has no DialogResult counterpart.
        /// </summary>
        public enum TaskDialogResult
        {
            Ok = 1,
            Cancel = 2,
			Retry = 4,
			Yes = 6,
			No = 7,
			Close = 8
		}

        /// <summary>
        /// With PreserveSig false, a failing HRESULT is raised as an exception, which ShowMe
        /// catches to fall back to MessageBox, and the returned value is the clicked button's ID
        /// taken from the native call's final out parameter.
        /// </summary>
        [DllImport("comctl32.dll", PreserveSig = false, CharSet = CharSet.Unicode, EntryPoint = "TaskDialog")]
		private static extern TaskDialogResult TaskDialog(IntPtr hwndParent, IntPtr hInstance, string title, string mainInstructions, string content, TaskDialogButtons buttons, TaskDialogIcon icon);

        /// <summary>
        /// Any icon other than Error, Warning or Information, including None and Question, shows
        /// the information icon.
        /// </summary>
        private static TaskDialogIcon TaskDialogIconFromMessageBoxIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error /* Hand */:
                    return TaskDialogIcon.Error;
                case MessageBoxIcon.Warning /* Exclamation */:
                    return TaskDialogIcon.Warning;
                case MessageBoxIcon.Information /* Asterisk */:
                    return TaskDialogIcon.Information;
                default:
                    return TaskDialogIcon.Information;
            }
        }

        /// <summary>
        /// IDs without a case, such as Ok, come back as DialogResult.OK; for example an ID of 8
        /// (Close) becomes Abort.
        /// </summary>
        private static DialogResult DialogResultFromTaskResult(TaskDialogResult result)
        {
            switch (result)
            {
                case TaskDialogResult.Cancel:
                    return DialogResult.Cancel;
                case TaskDialogResult.Close:
                    return DialogResult.Abort;//Vista does not have Abort.. So Close is Abort here.
                case TaskDialogResult.Retry:
                    return DialogResult.Retry;
                case TaskDialogResult.No:
                    return DialogResult.No;
                case TaskDialogResult.Yes:
                    return DialogResult.Yes;
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Any button set without a case keeps the default of a single OK button.
        /// </summary>
        private static TaskDialogButtons TaskDialogButtonsFromMessageBoxButtons(MessageBoxButtons buttons)
        {
            TaskDialogButtons taskDialogButtonRetVal = TaskDialogButtons.Ok;
            switch (buttons)
            {
                case MessageBoxButtons.OK:
                    taskDialogButtonRetVal = TaskDialogButtons.Ok;
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    // AbortRetryIgnore becomes OK | Retry | Close (1 + 16 + 32 = 49); a click on
                    // Close maps back to Abort and a click on OK to OK.
                    taskDialogButtonRetVal = TaskDialogButtons.Ok | TaskDialogButtons.Retry | TaskDialogButtons.Close;
                    break;
                case MessageBoxButtons.OKCancel:
                    taskDialogButtonRetVal = TaskDialogButtons.Ok | TaskDialogButtons.Cancel;
                    break;
                case MessageBoxButtons.RetryCancel:
                    taskDialogButtonRetVal = TaskDialogButtons.Cancel | TaskDialogButtons.Retry;
                    break;
                case MessageBoxButtons.YesNo:
                    taskDialogButtonRetVal = TaskDialogButtons.Yes | TaskDialogButtons.No;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    taskDialogButtonRetVal = TaskDialogButtons.Yes | TaskDialogButtons.No | TaskDialogButtons.Cancel;
                    break;
            }
            return taskDialogButtonRetVal;
        }

        /// <summary>
        /// Shows a single OK button and, when the sentinel suppresses the box, returns OK.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string title, string mainInstructions, MessageBoxIcon icon, string content)
		{
			return Show(owner, title, mainInstructions, MessageBoxButtons.OK, icon, content, () => DialogResult.OK);
		}

		public static DialogResult Show(IWin32Window owner, string caption, string text, MessageBoxIcon icon)
		{
			return Show(owner, caption, text, icon, "");
		}

		public static DialogResult Show(IWin32Window owner, string caption, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return Show(owner, caption, text, buttons, icon, "", () => DialogResult.OK);
		}

		public static DialogResult Show(IWin32Window owner, string caption, string text)
		{
			return Show(owner, caption, text, MessageBoxIcon.None);
		}

		/// <summary>
		/// Runs on the UI thread for every overload, in this order: store the title and owner for
		/// CloseMessageBox, send the opening request, show or suppress the box, then send the
		/// closing request. returnResult is assigned on every path.
		/// </summary>
		private static void ShowMe(IWin32Window owner, string title, string mainInstructions, MessageBoxButtons buttons, MessageBoxIcon icon, string content, Func<DialogResult> getNoShowDialogResult, out DialogResult returnResult)
		{
			_messageBoxTitle = title;
			// A box shown before the main window is there (a command line's error) has no owner.
			_parentWindowHandle = owner?.Handle ?? IntPtr.Zero;

            // A first element of -1 marks the box opening, and the closing call at the end sends a
            // lone 1; the elements follow in this order: marker, buttons as int, title, main
            // instruction, content.
            DoSendRequest(new object[] { -1, (int)buttons, title, mainInstructions, content});

			if (!IsVista)
			{
                _isVistaMessageBox = false;

                // When the sentinel declines, nothing is shown; the caption and text are logged at
                // error level, and the caller's fallback decides the result.
                if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
                {
                    // The classic box shows only mainInstructions as its text; content is not
                    // displayed on this path.
                    returnResult = MessageBox.Show(owner, mainInstructions, title, buttons, icon);
                }
                else
                {
                    // getNoShowDialogResult is invoked twice here, once for the log line and once
                    // for the returned result.
                    string debugMessage = "Suppressed Dialog Log: Caption: " + title + " Text: " + mainInstructions + "Dialog Result: " + getNoShowDialogResult().ToString();
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 16000, debugMessage, null, false);
                    returnResult = getNoShowDialogResult();
                }
            }
            else
			{
				_isVistaMessageBox = true;
				try
				{
                    if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
                    {
                        // TaskDialog receives the stored parent handle, a null instance handle,
                        // and the translated buttons and icon; the ID it returns is mapped back to
                        // a DialogResult.
                        returnResult = DialogResultFromTaskResult(TaskDialog(_parentWindowHandle, System.IntPtr.Zero, title, mainInstructions, content, TaskDialogButtonsFromMessageBoxButtons(buttons), TaskDialogIconFromMessageBoxIcon(icon)));
                    }
                    else
                    {
                        string debugMessage = "Suppressed Dialog Log: Caption: " + title + " Text: " + mainInstructions + "Dialog Result: " + getNoShowDialogResult().ToString();
                        MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 16000, debugMessage, null, false);
                        returnResult = getNoShowDialogResult();
                    }
                }
				catch
				{
					_isVistaMessageBox = false; // use old standard if there is a problem with TaskDialog
					// Any exception in the try block, whether from TaskDialog or from the
					// sentinel, lands here, and the sentinel is consulted again before the classic
					// box is shown.
					if (ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
                    {
                        returnResult = MessageBox.Show(owner, mainInstructions, title, buttons, icon);
                    }
                    else
                    {
                        string debugMessage = "Suppressed Dialog Log: Caption: " + title + " Text: " + mainInstructions + "Dialog Result: " + getNoShowDialogResult().ToString();
                        MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 16000, debugMessage, null, false);
                        returnResult = getNoShowDialogResult();
                    }
                }
			}

            // Sent after the box closes or is suppressed, under the same SendRequest and sentinel
            // conditions as the opening request.
            DoSendRequest(new object[] { 1});
		}

		/// <summary>
		/// Allocates one extra character for the terminating null that GetWindowText writes; a
		/// window with no text gives an empty string.
		/// </summary>
		private static string GetWindowText(IntPtr hWnd)
		{
			int size = GetWindowTextLength(hWnd);
			if (size > 0)
			{
				var builder = new StringBuilder(size + 1);
				GetWindowText(hWnd, builder, builder.Capacity);
				return builder.ToString();
			}

			return String.Empty;
		}

		/// <summary>
		/// Collects each top-level window the filter accepts; EnumWindows runs the callback
		/// synchronously, so the list is complete when it returns.
		/// </summary>
		private static IEnumerable<IntPtr> FindWindows(EnumWindowsProc filter)
		{
			List<IntPtr> windows = new List<IntPtr>();

			EnumWindows(delegate(IntPtr wnd, IntPtr param)
			{
				if (filter(wnd, param))
				{
					windows.Add(wnd);
				}

				// return false to stop the enumeration
				return true;
			}, IntPtr.Zero);


			return windows;
		}

		/// <summary>
		/// A window matches when its text equals titleText exactly and GetParent returns
		/// _parentWindowHandle; for an owned top-level window, GetParent reports the owner.
		/// </summary>
		private static IEnumerable<IntPtr> FindWindowsWithText(string titleText)
		{
			return FindWindows(delegate(IntPtr wnd, IntPtr param)
			{
				string a = GetWindowText(wnd);
				return (a.Equals(titleText) && GetParent(wnd).Equals(_parentWindowHandle));
			});
		}

		[DllImport("user32.dll")]
		private static extern bool EnumWindows(EnumWindowsProc enumProc, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern int GetWindowText(IntPtr hWnd, StringBuilder strText, int maxCount);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern int GetWindowTextLength(IntPtr hWnd);

		[DllImport("user32.Dll")]
		private static extern int PostMessage(IntPtr hWnd, uint msg, int wParam, int lParam);

		[DllImport("user32.dll")]
		private static extern IntPtr GetParent(IntPtr hWnd);

        /// <summary>
        /// May be called from any thread, since the lookup and the post run on the UI thread;
        /// presses the given button on the box most recently shown by ShowMe.
        /// </summary>
        public static void CloseMessageBox(TaskDialogResult result)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.InvokeForUI(new MethodInvoker(delegate ()
                { CloseMessageMethod(result); }));
            }
            else
            {
                CloseMessageMethod(result);
            }
        }

        private static void CloseMessageMethod(TaskDialogResult result)
        {
            // A task dialog takes the TaskDialogResult ID directly, but the classic box's buttons
            // use DialogResult numbers, so the ID is translated first; for example Close (8)
            // becomes Abort (3).
            int response = (int)result;
            if (!_isVistaMessageBox)
            {
                DialogResult dialogResult = DialogResultFromTaskResult(result);
                response = (int)dialogResult;
            }

            IntPtr foundWindow = IntPtr.Zero;
            // When several windows match, the last one enumerated is used; when none match,
            // nothing is posted.
            IEnumerable<IntPtr> foundWindows = FindWindowsWithText(_messageBoxTitle);
            foreach (IntPtr item in foundWindows)
                foundWindow = item;
            if (foundWindow != IntPtr.Zero)
                PostMessage(foundWindow, _isVistaMessageBox ? TDM_CLICK_BUTTON : WM_COMMAND, response, 0);
        }

        /// <summary>
        /// Sends the array under MessageBoxDetail to the ExternalDisplay facility's
        /// DisplayMessageBox command. This happens only when the latest call came through
        /// ShowWithRequest and the sentinel allows forwarding.
        /// </summary>
        private static void DoSendRequest(object[] requestContent)
        {
            if (SendRequest && ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldSendDialogToRequestCenter())
            {
                RequestCenter.RequestCenter.Manager.HandleRequest(
                            new RequestCenter.Request
                            {
                                Facility = "ExternalDisplay",
                                Command = "DisplayMessageBox",
                                InfoEx = new Dictionary<string, object> { { "MessageBoxDetail", requestContent } }
                            });
            }
        }

        #region ShowForRequest

        public static DialogResult ShowWithRequest(IWin32Window owner, string title, string mainInstructions, MessageBoxIcon icon, string content)
        {
            return ShowWithRequest(owner, title, mainInstructions, MessageBoxButtons.OK, icon, content, () => DialogResult.OK);
        }
        public static DialogResult ShowWithRequest(string message, string caption = "CalroVex TRIOS", MessageBoxIcon icon = MessageBoxIcon.Information)
        {
            // Passes a single space as content, which the task dialog shows as its content text.
            return ShowWithRequest(MainApp.App?.MainForm, caption, message, icon, " ");// For casting IWin32Owner, to have a unique metod
        }
        public static DialogResult ShowWithRequest(IWin32Window owner, string title, string mainInstructions, MessageBoxIcon icon)
        {
            return ShowWithRequest(owner, title, mainInstructions, icon, " ");
        }
        public static DialogResult ShowWithRequest(IWin32Window owner, string title, string mainInstructions)
        {
            return ShowWithRequest(owner, title, mainInstructions, MessageBoxIcon.None);
        }

        public static DialogResult ShowWithRequest(IWin32Window owner, string title, string mainInstructions, MessageBoxButtons buttons, MessageBoxIcon icon, Func<DialogResult> getNoShowDialogResult)
        {
            return ShowWithRequest(owner, title, mainInstructions, buttons, icon, "", getNoShowDialogResult);
        }

        /// <summary>
        /// Sets the shared SendRequest flag so that ShowMe forwards this box. The value returned is
        /// whatever the delegate has written into returnResult by the time InvokeForUI returns, and
        /// DialogResult.OK otherwise.
        /// </summary>
        public static DialogResult ShowWithRequest(IWin32Window owner, string title, string mainInstructions, MessageBoxButtons buttons, MessageBoxIcon icon, string content, Func<DialogResult> getNoShowDialogResult)
        {
            DialogResult returnResult = DialogResult.OK;
            SendRequest = true;

            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.InvokeForUI(new MethodInvoker(delegate ()
                {
                    ShowMe(owner, title, mainInstructions, buttons, icon, content, getNoShowDialogResult, out returnResult);
                }));
                return returnResult;

            }
            else
            {
                ShowMe(owner, title, mainInstructions, buttons, icon, content, getNoShowDialogResult, out returnResult);
            }

            return returnResult;
        }

        #endregion

        /// <summary>
        /// Uses the main form as owner when the application object exists, otherwise shows the box
        /// without an owner.
        /// </summary>
        public static DialogResult Show(string message, string caption = "CalroVex TRIOS", MessageBoxIcon icon = MessageBoxIcon.Information, string content = "" )
        {
            return Show(MainApp.App?.MainForm, caption, message, icon, content);// For casting IWin32Owner, to have a unique metod
        }

        /// <summary>
        /// Shows the message with the default caption and the information icon.
        /// </summary>
        public static DialogResult ShowDebug(string message)
        {
            return Show(message);
        }

        #region NoShow WorkAround

        /// <summary>
        /// Follows the same path as ShowWithRequest but clears SendRequest first, so nothing is
        /// forwarded to the request center.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string title, string mainInstructions, MessageBoxButtons buttons, MessageBoxIcon icon, string content, Func<DialogResult> getNoShowDialogResult)
        {
            DialogResult returnResult = DialogResult.OK;
            SendRequest = false;
			if (MainApp.App.InvokeRequiredForUI)
			{
				MainApp.App.InvokeForUI(new MethodInvoker(delegate()
				{
					ShowMe(owner, title, mainInstructions, buttons, icon, content, getNoShowDialogResult, out returnResult);
				}));
                return returnResult;

            }
            else
			{
				ShowMe(owner, title, mainInstructions, buttons, icon, content, getNoShowDialogResult, out returnResult);
			}

            return returnResult;
        }
        public static bool ShowYesNOMessageBox(string title, string mainInstructions, Func<DialogResult> getNoShowDialogResult, string content = "")
        {
            // Returns true only for Yes; a suppressed box yields true only when
            // getNoShowDialogResult returns Yes.
            return (Show(MainApp.App?.MainForm, title, mainInstructions, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, content, getNoShowDialogResult) == DialogResult.Yes ? true : false);
        }
        public static DialogResult Show(IWin32Window owner, string title, string mainInstructions, MessageBoxButtons buttons, MessageBoxIcon icon, Func<DialogResult> getNoShowDialogResult)
        {
            return Show(owner, title, mainInstructions, buttons, icon, "", getNoShowDialogResult);
        }
        public static DialogResult Show(string title, string mainInstructions, MessageBoxButtons buttons, MessageBoxIcon icon, Func<DialogResult> getNoShowDialogResult, string content = "")
        {
            return Show(MainApp.App?.MainForm, title, mainInstructions, buttons, icon, content, getNoShowDialogResult);
        }

        public static DialogResult Show(string message, string caption, MessageBoxButtons buttons, Func<DialogResult> getNoShowDialogResult, MessageBoxIcon icon = MessageBoxIcon.Information)
        {
            return Show(MainApp.App?.MainForm, caption, message, buttons, icon, "", getNoShowDialogResult);
        }
        #endregion
    }
}
