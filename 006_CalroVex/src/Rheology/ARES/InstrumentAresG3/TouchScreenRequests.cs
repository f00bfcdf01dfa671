/*
 * Carries prompts between the application and the instrument touchscreen in both directions.
 * HandleRequest takes RequestCenter requests for the "ExternalDisplay" facility, reads their
 * fields from InfoEx and uses the state value to choose between showing and closing a prompt. All
 * shows and closes go through ShowTouchScreenPrompt, which serializes a PromptModel and pushes it
 * as UTF-8 bytes into a TART item. In the other direction, the constructor subscribes to
 * touchscreen TART items. A positive response value is posted back through the RequestCenter as a
 * "BlockyInputFormSingleResult" request, which closes the matching local TAMessageBox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalroVex;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.InstrumentAresG3.DataModel;

using RequestCenter;

using static CalroVex.Utils.TAMessageBox;

namespace CalroVex.Rheology.ARES.InstrumentAresG3
{
    /// <summary>
    /// Is registered with the RequestCenter through IRequestHandler and shares the instrument's
    /// TART dictionary for both sending prompts and receiving answers.
    /// </summary>
    public class TouchScreenRequests : IRequestHandler
    {
        /// <summary>
        /// The instrument must also implement ITartInstrument, because both TartDic and
        /// sendTartString cast it to that interface.
        /// </summary>
        private readonly IAresG3Instrument aresG3Instrument;
        private ITartDictionary TartDic { get { return ((ITartInstrument)aresG3Instrument).SuperTart.TartDic; } }

        /// <summary>
        /// These items are added to the TART dictionary and watched for changes, but only if the
        /// instrument is online when the constructor runs. Only toc_TouchscreenMsgResponse is acted
        /// on in OnTouchsceenChng.
        /// </summary>
        private readonly List<TocDef> touchScreenTocDefs = new List<TocDef>()
        {
            TocDef.toc_TouchscreenMsgPrompt, 
            TocDef.toc_TouchscreenMsgResponse,                    /// After the touch themodal window data were entered/selected, this value will be changed so we can handle the result on the pc side.
            TocDef.toc_TouchscreenMsgBoxState,
            TocDef.toc_Touchscreen_BlockyInputFormSingle,               /// This PC request is only used by Blockly SubFunction DisplayBlockyInputFormSingle.
            TocDef.toc_EQ_SecFromStart
        };

        internal TouchScreenRequests(IAresG3Instrument ares)
        {
            aresG3Instrument = ares;
            // Subscriptions are made here and nowhere else, so an instrument that comes online
            // later gets no touchscreen answers through this object.
            initTartEvents();
        }

        /// <summary>
        /// IRequestHandler implementation
        /// </summary>
        public bool HandleRequest(IRequest request)
        {
            // Returning false lets the RequestCenter try other handlers; the comparison is ordinal
            // and case-sensitive.
            if (request.Facility != "ExternalDisplay")
                return false;

            // An offline instrument still reports the request as handled, so it is consumed
            // without reaching the touchscreen.
            if (!aresG3Instrument.IsOnline)
                return true;

            // Each case expects InfoEx to be a Dictionary<string, object> holding the named keys
            // with boxed values of the exact cast types; a missing key or other type throws
            // instead of returning false.
            switch (request.Command)
            {
                case "DisplayMessageBox":
                    {
                        // Expected layout is [state, buttons, title, prompt, contents], where
                        // state and buttons are boxed ints.
                        object[] messageBoxDetails = (request.InfoEx as Dictionary<string, object>)["MessageBoxDetail"] as object[];

                        if (messageBoxDetails != null && messageBoxDetails.Length > 0)
                        {
                            // For message boxes, a state of zero or more closes, for example 0 or
                            // 4. A negative state opens a box, but only when all five elements are
                            // present; any other length is ignored.
                            int state = (int)messageBoxDetails[0];
                            if (messageBoxDetails != null && messageBoxDetails.Length > 0)
                            {
                                if (state >= 0) // Close MessageBox;
                                {
                                    CloseGenericPrompt(state);
                                }
                                else if (messageBoxDetails.Length == 5)
                                {
                                    // The integer is later cast to MessageBoxButtons, so 1 becomes
                                    // OKCancel.
                                    int messageBoxButtons = (int)(messageBoxDetails[1]);
                                    string title = (string)messageBoxDetails[2];
                                    string prompt = (string)messageBoxDetails[3];
                                    string contents = (string)messageBoxDetails[4];
                                    SendShowMessageBox(state, messageBoxButtons, title, prompt, contents);
                                }
                            }
                        }
                    }
                    break;
                case "DisplayBlockyInputFormSingle":
                    {
                        int state = (int)(request.InfoEx as Dictionary<string, object>)["State"];
                        // Unlike the message box case, zero here means show and only positive
                        // states close; for example, state 3 closes and state 0 opens a form.
                        if (state > 0)
                        {
                            CloseInputPrompt(state);
                        }
                        else
                        {
                            // The existing text is shown prefilled in the input field, and the int
                            // becomes an InputMode.
                            string returnString = (string)(request.InfoEx as Dictionary<string, object>)["ReturnString"];
                            int inputMode = (int)(request.InfoEx as Dictionary<string, object>)["InputMode"];
                            string title = (string)(request.InfoEx as Dictionary<string, object>)["Title"];
                            string prompt = (string)(request.InfoEx as Dictionary<string, object>)["Prompt"];
                            SendBlocklyInputFromSingle(state, returnString, (InputMode)inputMode, title, prompt);
                        }
                    }
                    break;
                case "DisplayBlockyInputButtonPair":
                    {
                        // Closing uses the action prompt type, the same as
                        // DisplayBlockyActionRequired.
                        int state = (int)(request.InfoEx as Dictionary<string, object>)["State"];
                        if (state > 0)
                        {
                            CloseActionPrompt(state);
                        }
                        else
                        {
                            int returnSelection = (int)(request.InfoEx as Dictionary<string, object>)["ReturnSelection"];
                            string title = (string)(request.InfoEx as Dictionary<string, object>)["Title"];
                            string prompt = (string)(request.InfoEx as Dictionary<string, object>)["Prompt"];
                            string button1Text = (string)(request.InfoEx as Dictionary<string, object>)["Button1Text"];
                            string button2Text = (string)(request.InfoEx as Dictionary<string, object>)["Button2Text"];
                            SendBlocklyInputButtonPair(state, returnSelection, title, prompt, button1Text, button2Text);
                        }
                    }
                    break;
                case "DisplayBlockyInputSampleInfo":
                    {
                        // A positive state closes the sample info prompt; otherwise the four text
                        // fields are sent for editing.
                        int state = (int)(request.InfoEx as Dictionary<string, object>)["State"];
                        if (state > 0)
                        {
                            CloseSampleInfoPrompt(state);
                        }
                        else
                        {
                            string sampleName = (string)(request.InfoEx as Dictionary<string, object>)["SampleName"];
                            string operatorName = (string)(request.InfoEx as Dictionary<string, object>)["Operator"];
                            string projectName = (string)(request.InfoEx as Dictionary<string, object>)["Project"];
                            string notes = (string)(request.InfoEx as Dictionary<string, object>)["Notes"];
                            SendBlocklyInputSampleInfo(state, sampleName, operatorName, projectName, notes);
                        }
                    }
                    break;
                case "DisplayBlockyActionRequired":
                    {
                        // The prompt is shown with a single OK button and closed by any positive
                        // state.
                        int state = (int)(request.InfoEx as Dictionary<string, object>)["State"];
                        if (state > 0)
                        {
                            CloseActionPrompt(state);
                        }
                        else
                        {
                            string title = (string)(request.InfoEx as Dictionary<string, object>)["Title"];
                            string message = (string)(request.InfoEx as Dictionary<string, object>)["Message"];
                            SendBlocklyActionRequired(state, title, message);
                        }
                    }
                    break;
                case "BlockyInputFormSingleResult":
                    {
                        // This command arrives from processTriosMsgResponse, and the touchscreen's
                        // integer answer is read here as a TaskDialogResult for the local dialog.
                        int returnSelection = (int)(request.InfoEx as Dictionary<string, object>)["ReturnSelection"];
                        TAMessageBox.CloseMessageBox((TaskDialogResult)returnSelection);
                    }
                    break;
                default:
                    {
                        // Unknown commands are also reported as handled, so no other handler sees
                        // them.
                        return true;
                    }
            }

            return true;
        }

        /// <summary>
        /// Only the model's alert type and state tell the touchscreen whether to open or close a
        /// prompt, and which kind. OK is returned right away in every case; the user's answer comes
        /// back later through toc_TouchscreenMsgResponse.
        /// </summary>
        public DialogResult ShowTouchScreenPrompt(string title, string message, string existingText, string sampleName, string opt, string project, string notes, MessageBoxButtons buttons, int state, MessageBoxIcon mode, AlertType alertType, InputMode inputType)
        {
            ///Create model
            PromptModel model = new PromptModel("Popup",
                title, message, existingText, sampleName, opt, project, notes, buttons,
                state,
                mode, alertType, inputType);

            ///Send info to touchscreen
            if (aresG3Instrument.IsOnline)
                sendTartString(model.Serialize());

            // The summary is logged even when offline, which shows prompts that were never sent.
            MainAppNotify.NotifyNoDialogDebug($@"ShowTouchScreenPrompt() {model.ToSummaryString()} online: {aresG3Instrument.IsOnline}");

            return DialogResult.OK;
        }

        private void SendShowMessageBox(int state, int messageBoxButtons = 0, string title = "", string prompt = "", string content = "")
        {
            // InputMode -1 is passed from every prompt that has no input field.
            ShowTouchScreenPrompt(title, prompt, "", "", "", "", "", (MessageBoxButtons)messageBoxButtons, state, MessageBoxIcon.Information, AlertType.Generic, (InputMode)(-1));
        }

        private void SendBlocklyInputFromSingle(int state, string returnString = "", InputMode inputMode = (InputMode)0, string title = "", string prompt = "")
        {
            // Input forms are always sent with OK and Cancel buttons and the caller's input mode.
            ShowTouchScreenPrompt(title, prompt, returnString, "", "", "", "", MessageBoxButtons.OKCancel, state, MessageBoxIcon.Question, AlertType.InputForm, inputMode);
        }

        /// <summary>
        /// The two button texts are joined and read as a MessageBoxButtons name. For example, "Yes"
        /// and "No" become YesNo, and "OK" and "Cancel" become OKCancel.
        /// </summary>
        private void SendBlocklyInputButtonPair(int state, int returnSelection = 0, string title = "", string prompt = "", string button1Text = "", string button2Text = "")
        {
            string buttons = "";

            // A null text is skipped, so with both null the joined name is empty and the fallback
            // below is used.
            if (button1Text != null)
            {
                buttons = button1Text;
            }
            if (button2Text != null)
            {
                buttons += button2Text;
            }

            // Enum.IsDefined matches names case-sensitively, so "yes"+"no" is not accepted and
            // falls back to OKCancel.
            bool mbButtonV = MessageBoxButtons.IsDefined(typeof(MessageBoxButtons), buttons);
            if (mbButtonV)
            {
                ShowTouchScreenPrompt(title, prompt, "", "", "", "", "", (MessageBoxButtons)Enum.Parse(typeof(MessageBoxButtons), buttons), state, MessageBoxIcon.Question, AlertType.ActionRequired, (InputMode)(-1));
            }
            else
            {
                ShowTouchScreenPrompt(title, prompt, "", "", "", "", "", MessageBoxButtons.OKCancel, state, MessageBoxIcon.Question, AlertType.ActionRequired, (InputMode)(-1));
            }
        }

        /// <summary>
        /// No title or message is sent; the touchscreen is given only the four sample fields to
        /// edit.
        /// </summary>
        private void SendBlocklyInputSampleInfo(int state, string sampleName = "", string opt = "", string project = "", string notes = "")
        {
            ShowTouchScreenPrompt("", "", "", sampleName, opt, project, notes, MessageBoxButtons.OKCancel, state, MessageBoxIcon.Question, AlertType.SampleInfo, (InputMode)(-1));
        }
        private void SendBlocklyActionRequired(int state, string title = "", string prompt = "")
        {
            ShowTouchScreenPrompt(title, prompt, "", "", "", "", "", MessageBoxButtons.OK, state, MessageBoxIcon.Asterisk, AlertType.ActionRequired, (InputMode)(-1));
        }

        /// <summary>
        /// The four Close methods send an empty prompt that differs only in alert type, with the
        /// caller's positive state identifying what to close.
        /// </summary>
        private void CloseInputPrompt(int state)
        {
            ShowTouchScreenPrompt("", "", "", "", "", "", "", MessageBoxButtons.OKCancel, state, MessageBoxIcon.None, AlertType.InputForm, (InputMode)(-1));
        }
        private void CloseActionPrompt(int state)
        {
            ShowTouchScreenPrompt("", "", "", "", "", "", "", MessageBoxButtons.OKCancel, state, MessageBoxIcon.None, AlertType.ActionRequired, (InputMode)(-1));
        }
        private void CloseGenericPrompt(int state)
        {
            ShowTouchScreenPrompt("", "", "", "", "", "", "", MessageBoxButtons.OKCancel, state, MessageBoxIcon.None, AlertType.Generic, (InputMode)(-1));
        }
        private void CloseSampleInfoPrompt(int state)
        {
            ShowTouchScreenPrompt("", "", "", "", "", "", "", MessageBoxButtons.OKCancel, state, MessageBoxIcon.None, AlertType.SampleInfo, (InputMode)(-1));
        }

        /// <summary>
        /// Every prompt, open or close, goes through the single toc_TouchscreenMsgPrompt item, so
        /// each push replaces the one before it.
        /// </summary>
        private bool sendTartString(string str)
        {
            ///Get the serialized message box object and push to TART
            var TartItem = TocDef.toc_TouchscreenMsgPrompt;
            Encoding utfEnc = Encoding.UTF8;
            int byteCount = utfEnc.GetByteCount(str);
            // The extra element keeps its zero default, so the encoded text is followed by one
            // zero byte.
            byte[] utfBytes = new byte[byteCount + 1];
            // The length given is in chars and the destination is sized from the exact UTF-8 byte
            // count, so multibyte text fits.
            utfEnc.GetBytes(str, 0, str.Length, utfBytes, 0);
            ((ITartInstrument)aresG3Instrument).SuperTart.PushStringObject(TartItem, utfBytes);
            return true;
        }

        private void initTartEvents()          ///This info comes from the touch screen or from inside the app...
        {
            // Adding each item before subscribing ensures the dictionary indexer below finds an
            // entry.
            if (aresG3Instrument.IsOnline)
                foreach (var toc in touchScreenTocDefs)
                {
                    TartDic.Add(toc);
                    TartDic[toc].OnValueChanged += OnTouchsceenChng;
                }
        }

        /// <summary>
        /// Runs on each change of a subscribed item; changes to the other items reach this method
        /// and are ignored.
        /// </summary>
        private void OnTouchsceenChng(ITartWrap tw, TocDef tdChng)
        {
            switch (tdChng)
            {
                // This clock item is subscribed but needs no action here.
                case TocDef.toc_EQ_SecFromStart:
                    break;
                case TocDef.toc_TouchscreenMsgResponse:
                    processTriosMsgResponse();
                    break;
            }
        }

        private void processTriosMsgResponse()
        {
            // Zero means no pending answer, so only positive values are forwarded.
            int prompt = TartDic[TocDef.toc_TouchscreenMsgResponse].GetInt();
            if (prompt > 0)
            {
                int returnSelection = TartDic[TocDef.toc_TouchscreenMsgResponse].GetInt();
                // The request goes through the central manager instead of straight to this object,
                // so it reaches whichever handler takes "ExternalDisplay", which here closes the
                // local TAMessageBox.
                IRequestHandler handler = RequestCenter.RequestCenter.Manager as IRequestHandler;
                handler.HandleRequest(new Request
                {
                    Facility = "ExternalDisplay",
                    Command = "BlockyInputFormSingleResult",
                    InfoEx = new Dictionary<string, object>
                        {
                            { "State", prompt },
                            { "ReturnSelection", returnSelection }
                        }
                });
                // Resetting to zero marks the answer as consumed; any change event this causes
                // reads zero and does nothing.
                TartDic[TocDef.toc_TouchscreenMsgResponse].SetValue(0);
            }
        }
    }
}
