/*
 * Implements IFormHandler as a single shared instance through which scripts show prompts, media,
 * notifications and error reports on the application's UI. The GetInputForm* methods run their
 * dialog through EuphylliaAppWrap.Instance.InvokeForUI and pass the answer back through a local
 * that starts as the caller's default. The private get*InputForm helpers show an InputFormSingle
 * or InputButtonPair owned by the main form. Titles and prompts go through handleBackSlashes
 * first, so escaped "\n" and "\%" become real characters. For string, integer and double prompts,
 * any result other than OK, or text that does not parse, yields the default. ShowModelessDialog
 * and CloseModelessDialog share one handler, so a close acts on the dialog that a show opened.
 */
using System;
using WMPLib;
using CalroVex.CommonComponents.TriosScripting;
using System.Threading;
using System.Windows.Forms;
using System.IO;

using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.TriosPythonScripting;
using Trios.PyThunkHelpers.UI;
using CalroVex.Common.VisualMethodBuilder;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using Utils = CalroVex.Utils;

namespace Trios.PyThunkHelpers
{
    class FormHandlerHelper : IFormHandler
    {
        /// <summary>
        /// Holds the one instance, created on the first call to Instance() and reused afterwards.
        /// </summary>
        private static FormHandlerHelper _instance;
        /// <summary>
        /// One handler per instance, so CloseModelessDialog reaches the dialog that
        /// ShowModelessDialog opened.
        /// </summary>
        ModelessMessageDialogHandler _modelessMessageDialogHandler = new ModelessMessageDialogHandler();
        WindowsMediaPlayer player = null;

        /// <summary>
        /// Protected so that outside code gets the object through Instance() rather than
        /// constructing its own.
        /// </summary>
        protected FormHandlerHelper()
        {
        }
        internal static FormHandlerHelper Instance()
        {
            if (_instance == null)
                _instance = new FormHandlerHelper();
            return _instance;
        }

        public bool RunInstrumentCalibration(object calFormObject)
        {
           // The "as" cast passes null when the object is not a UserControl. The method returns
           // true whatever the calibration form does.
           CalibrationContainer.ShowCalibrationForm("Some Calibration", calFormObject as System.Windows.Forms.UserControl);

            return true;
        }

        public string GetInputFormString(string formTitle, string formPrompt, string formDefault)
        {
            // Seeded with the default so that a value exists before the UI-thread delegate
            // overwrites it with the dialog's answer.
            string rtnFormStr = formDefault;
            EuphylliaAppWrap.Instance.InvokeForUI
              (delegate ()
                    {
                        rtnFormStr = getStringInputForm(formTitle, formPrompt, formDefault);
                    }
               );
            return rtnFormStr;
        }
        public int GetInputFormInt(string formTitle, string formPrompt, int formDefault)
        {
            int rtnInt = formDefault;
            EuphylliaAppWrap.Instance.InvokeForUI
              (delegate ()
                    {
                        rtnInt = getIntInputForm(formTitle, formPrompt, formDefault);
                    }
               );
            return rtnInt;
        }
        public double GetInputFormDouble(string formTitle, string formPrompt, double formDefault)
        {
            double rtnDbl = formDefault;
            EuphylliaAppWrap.Instance.InvokeForUI
              (delegate ()
                    {
                        rtnDbl = getDoubleInputForm(formTitle, formPrompt, formDefault);
                    }
               );
            return rtnDbl;
        }
        public string GetInputFormButton(string formTitle, string formPrompt, string[] buttonStrings)
        {
            // The first button's text is the starting value, so an empty array throws
            // IndexOutOfRangeException and a null array throws NullReferenceException before any
            // dialog appears.
            string rtnFormStr = buttonStrings[0];
            EuphylliaAppWrap.Instance.InvokeForUI
              (delegate ()
                    {
                        rtnFormStr = getButtonInputForm(formTitle, formPrompt, buttonStrings);
                    }
               );
            return rtnFormStr;
        }

        public void PlayVideo(string videoFileName, VideoPlaybackMode playMode, bool bFullScreen = false)
        {
            // Marshalled to the UI thread like the input prompts, because the video form is a
            // WinForms window.
            EuphylliaAppWrap.Instance.InvokeForUI
              (delegate ()
                    {
                        ShowVideoForm.ShowVideo(videoFileName, playMode, bFullScreen);
                    }
               );
        }

        public void ShowImage(string imageFileName)
        {
            EuphylliaAppWrap.Instance.InvokeForUI
              (delegate ()
                    {
                        ShowImageForm.ShowImage(imageFileName);
                    }
               );
        }

        /// <summary>
        /// Attached to the player only while PlayAudio's dialog is open. It converts the raw COM
        /// state number to WMPPlayState before comparing it.
        /// </summary>
        void Player_PlayStateChange(int NewState)
        {
            WMPPlayState playerNewState = (WMPLib.WMPPlayState)NewState;
            if (playerNewState == WMPLib.WMPPlayState.wmppsStopped)
            {
                // don't close player - may want to replay
            }
        }
        /// <summary>
        /// Maps the script-facing enum onto System.Media.SystemSounds. Any value not listed here
        /// plays Asterisk.
        /// </summary>
        public void PlaySystemSound(SystemSoundType soundType)
        {
          switch (soundType)
          {
            case SystemSoundType.Asterisk:
                System.Media.SystemSounds.Asterisk.Play();
                break;
            case SystemSoundType.Beep:
                System.Media.SystemSounds.Beep.Play();
                break;
            case SystemSoundType.Exclamation:
                System.Media.SystemSounds.Exclamation.Play();
                break;
            case SystemSoundType.Hand:
                System.Media.SystemSounds.Hand.Play();
                break;
            case SystemSoundType.Question:
                System.Media.SystemSounds.Question.Play();
                break;
            default:
                System.Media.SystemSounds.Asterisk.Play();
                break;
          }
        }

        /// <summary>
        /// Plays the audio file while a small window with a Cancel button is shown; Cancel stops
        /// the audio.
        /// </summary>
        public void PlayAudio(string audioFileName)
        {
            EuphylliaAppWrap.Instance.InvokeForUI
              (delegate ()
                    {
                        // A new player is created on each call, and this local hides the player
                        // field.
                        WindowsMediaPlayer player = new WindowsMediaPlayer();
                        using (Form form = new Form())
                        {
                            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Fill };
                            form.Text = Path.GetFileName(audioFileName);
                            form.ClientSize = new System.Drawing.Size(240, 48);
                            form.FormBorderStyle = FormBorderStyle.FixedDialog;
                            form.MaximizeBox = false;
                            form.MinimizeBox = false;
                            form.StartPosition = FormStartPosition.CenterParent;
                            form.Controls.Add(cancelButton);
                            // Setting CancelButton makes Escape close the dialog as well as the
                            // button.
                            form.CancelButton = cancelButton;

                            player.PlayStateChange += Player_PlayStateChange;
                            player.URL = audioFileName;
                            // Playback starts before ShowDialog blocks, so the audio is heard
                            // while the window is up.
                            player.controls.play();
                            form.ShowDialog();
                            // Runs only after the dialog closes, whether by Cancel, Escape or the
                            // close box. If the audio ends first, the window stays open until the
                            // user closes it.
                            player.controls.stop();
                            // The handler is detached before the player goes out of scope, so no
                            // further state events reach this instance.
                            player.PlayStateChange -= Player_PlayStateChange;
                        }
                    }
               );
        }

        /// <summary>
        /// Shows a notification from a script in the AutoPilot error window; anything that is not
        /// a notification is ignored.
        /// </summary>
        public void DisplayNotification(object notificationObj)
        {
            // Objects that are not an INotification become null here and are dropped silently.
            TANotificationCenter.INotification note = notificationObj as TANotificationCenter.INotification;
            if (note != null)
            {
                AutoPilotErrorForm.DisplayNotification(note);
            }
        }

       /// <summary>
       /// The four values go through by reference, so edits made in the dialog reach the caller.
       /// The return value is whatever SampleNameDialog reports.
       /// </summary>
       public bool QuerySampleName(ref string sampleName, ref string operatorName, ref string notes, ref string project)
        {
            // May be called from another thread
            return SampleNameDialog.QuerySampleName(ref sampleName, ref operatorName, ref notes, ref project);
        }

       public void DisplayException(string exType, string[] traceBack)
       {
           int currThreadID = Thread.CurrentThread.ManagedThreadId;
           // The script lookup is keyed on the current thread's name, so which script is reported
           // depends on the thread that calls this.
           string threadName = Thread.CurrentThread.Name;

           // Get current script.
           string scriptName = ScriptHostFactory.FileFromThreadName(threadName);

           // Extract short name.
           string shortScriptName;
           // For example, "C:\scripts\run.py" becomes "run.py", while a null or empty name is
           // shown as "None".
           shortScriptName = (String.IsNullOrEmpty(scriptName)) ? "None" : Path.GetFileName(scriptName);

            // Display the message.
            AutoPilotErrorForm.DisplayNotification(shortScriptName, exType, traceBack);
        }

        private string getStringInputForm(string formTitle, string formPrompt, string formDefault)
        {
            // Unlike the numeric helpers, the string helper also unescapes the default, so a
            // cancel returns the unescaped text.
            formTitle   = handleBackSlashes(formTitle);
            formPrompt  = handleBackSlashes(formPrompt);
            formDefault = handleBackSlashes(formDefault);
            string rtnS = "";
            System.Windows.Forms.DialogResult rslt;
            using (InputFormSingle iFS = new InputFormSingle(InputTypeMode.String))
            {
                iFS.FormTitle = formTitle;
                iFS.Prompt = formPrompt;
                iFS.FieldString = formDefault;
                // The dialog is modal and owned by the main form. ReturnString is read before
                // disposal because the form is unusable after the using block.
                rslt = iFS.ShowDialogWithRequest(Utils.MainApp.App.MainForm);
                rtnS = iFS.ReturnString;
            }
            // Check for an older TRIOS caller who might check the original RETURN STRING ONLY 
            if (rslt == DialogResult.OK)
                return rtnS;
            else
                return formDefault;
        }
        private Double getDoubleInputForm(string formTitle, string formPrompt, Double formDefault)
        {
            formTitle   = handleBackSlashes(formTitle);
            formPrompt  = handleBackSlashes(formPrompt);
            string rtnS = "";
            System.Windows.Forms.DialogResult rslt;
            using (InputFormSingle iFS = new InputFormSingle(InputTypeMode.Float))
            {
                iFS.FormTitle = formTitle;
                iFS.Prompt = formPrompt;
                // The default is turned into text with the current culture and parsed back with
                // the same culture, so the round trip stays consistent.
                iFS.FieldString = formDefault.ToString();
                rslt = iFS.ShowDialogWithRequest(Utils.MainApp.App.MainForm);
                rtnS = iFS.ReturnString;
            }
            if (rslt == DialogResult.OK)
            {
                Double rtnD = Double.NaN;
                // Typing "2.5" returns 2.5, while "abc" or an empty field fails the parse and
                // returns formDefault instead of NaN.
                if (!Double.TryParse(rtnS, out rtnD))
                    rtnD = formDefault;
                return rtnD;
            }
            else
                return formDefault;
        }
        private int getIntInputForm(String formTitle, String formPrompt, int formDefault)
        {
            formTitle   = handleBackSlashes(formTitle);
            formPrompt  = handleBackSlashes(formPrompt);
            using (InputFormSingle iFS = new InputFormSingle(InputTypeMode.Int))
            {
                iFS.FormTitle = formTitle;
                iFS.Prompt = formPrompt;
                iFS.FieldString = formDefault.ToString();
                DialogResult rslt = iFS.ShowDialogWithRequest(Utils.MainApp.App.MainForm);
                string strRtnInt = iFS.ReturnString;
                if (rslt == DialogResult.OK)
                {
                    int rtnInt;
                    // "12" returns 12, while "3.7" or "" fails Int32.TryParse and falls back to
                    // formDefault.
                    if (!Int32.TryParse(strRtnInt, out rtnInt))
                        rtnInt = formDefault;
                    return rtnInt;
                }
                else
                    return formDefault;
            }
        }
        private string getButtonInputForm(String formTitle, String formPrompt, string[] buttonText)
        {
            formTitle   = handleBackSlashes(formTitle);
            formPrompt  = handleBackSlashes(formPrompt);
            String s = "";
            using (InputButtonPair iB = new InputButtonPair(buttonText))
            {
                iB.FormTitle = formTitle;
                iB.Prompt = formPrompt;
                // The dialog result is ignored, so whatever ReturnString holds is returned even
                // when the window is closed without pressing a button.
                iB.ShowDialogWithRequest(Utils.MainApp.App.MainForm);
                s = iB.ReturnString;
                return s;
            }
        }

        private CalroVex.Utils.IScriptDocumentManager ScriptDocMgr
        {
            get
            {
                // The cast uses "as", so the application object must implement IScriptApp or this
                // getter throws NullReferenceException.
                return (CalroVex.Utils.MainApp.App as IScriptApp).ScriptDocManager;   // this is not standard in every language
            }
        }
        private string handleBackSlashes(String s)
        {
            // Replacements apply in order, so the text "a\nb 50\%" becomes "a", a newline, then "b
            // 50%". A null string throws.
            return s.Replace("\\n", "\n").Replace("\\%", "%");
        }

        public System.Windows.Forms.DialogResult ShowImageTextMessageBox(string titleStr, string prompt)
        {
            titleStr = handleBackSlashes(titleStr);
            prompt = handleBackSlashes(prompt);

            // The sentinel owns the form and disposes it when the using block ends.
            using (var sentinel = DialogWrapper.CreateFromForm(new ShowMessageTextImage(titleStr, prompt)))
            {
                // The lambda, run only if the sentinel invokes it, asks the registered
                // ITriosModalDialogDefaultResultProvider for a result keyed on this title and
                // prompt.
                return sentinel.ShowDialog(Utils.MainApp.App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().PyThunkHelpers_FormHandlerHelper_PromptShowImageTextMessageBox(titleStr, prompt));
            }
        }
        public void ShowModelessDialog(string title, string text)
        {
            // Runs on the calling thread rather than through InvokeForUI. The shared handler keeps
            // the dialog so it can be closed later.
            _modelessMessageDialogHandler.ShowDialog(title, text);
        }

        public void CloseModelessDialog()
        {
            // Acts on the same handler field that ShowModelessDialog used.
            _modelessMessageDialogHandler.CloseDialog();
        }
    }
}
