/*
 * Lays out and drives a panel's Continue, Cancel, Yes and No buttons on behalf of an AsphaltBase
 * handler. ShowHideButtons reads the handler's DoAllow flags to choose which buttons are visible
 * and enabled, records the visible ones in _activeButtons, and centres that group horizontally in
 * the parent control. Button clicks, and button presses that arrive as ExternalDisplay requests
 * through HandleRequest, both end in the handler's Continue, Cancel or YesNo methods. The gap
 * between buttons is measured once, from the positions of Cancel and Continue, the first time a
 * layout method runs. The class also shows the handler's animated image and offers a static search
 * for a scalar id across a pool's buckets.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Utils.PNGLib;
using RequestCenter;

namespace CalroVex.Asphalt.Panels
{
	internal class PanelControlsHelper : IRequestHandler
	{
        /// <summary>
        /// int.MaxValue marks the gap as not yet measured; CheckSpaceBetweenButtons replaces it
        /// with a real width.
        /// </summary>
        private int SpaceBetweenButtons { get; set; }
        /// <summary>
        /// Lets the click handlers be passed to BeginInvokeForUI when a request arrives off the UI
        /// thread.
        /// </summary>
        private delegate void ButtonClickDelegate(object sender, EventArgs e);
        private AsphaltBase Handler { get; set; }
        private Button ContinueButton { get; set; }
        private Button CancelButton { get; set; }
        private Button YesButton { get; set; }
        private Button NoButton { get; set; }
        private Control ParentControl { get; set; }
        /// <summary>
        /// Buttons currently shown, in the left-to-right order that is handed to
        /// PanelHelper.CenterControlsInX.
        /// </summary>
        private Control[] _activeButtons = null;

        public PanelControlsHelper(AsphaltBase handler, Button continueButton, Button cancelButton, Button yesButton, Button noButton, Control parentControl)
		{
            SpaceBetweenButtons = int.MaxValue;
            Handler = handler;
            ContinueButton = continueButton;
            CancelButton = cancelButton;
            YesButton = yesButton;
            NoButton = noButton;
            ParentControl = parentControl;
            // The first set depends only on DoAllowContinue; Cancel is included even when the
            // handler disallows it, until ShowHideButtons rebuilds the set.
            _activeButtons = (handler.DoAllowContinue)
                           ? new Control[] { continueButton, cancelButton }
                           : new Control[] { cancelButton };
            // Each button's click is forwarded to the matching handler method in the click
            // handlers below.
            ContinueButton.Click += ContinueButtonClick;
            CancelButton.Click += CancelButtonClick;
            YesButton.Click += YesButtonClick;
            NoButton.Click += NoButtonClick;
        }

        /// <summary>
        /// Measures the gap first, then does nothing when there is no button to centre.
        /// </summary>
        public void CenterActiveButtons()
        {
            CheckSpaceBetweenButtons();
            if (_activeButtons == null ||
                _activeButtons.Length == 0 ||
                _activeButtons[0] == null)
            {
                return;
            }
            PanelHelper.CenterControlsInX(_activeButtons, ParentControl, SpaceBetweenButtons);
        }

        /// <summary>
        /// disableContinueButton greys out Continue even when the handler allows it.
        /// </summary>
        public void ShowHideButtons(bool disableContinueButton = false)
        {
            CheckSpaceBetweenButtons();
            CancelButton.Visible = Handler.DoAllowCancel;
            if(Handler.DoAllowYesNo)
            {
                // The Yes/No layout is built only when Yes is not yet visible, so later calls in
                // Yes/No mode keep the earlier set and position, even if DoAllowCancel has changed
                // since.
                if(!YesButton.Visible)
                {
                    // First time around set up buttons
                    CancelButton.Left = NoButton.Right + SpaceBetweenButtons;
                    ContinueButton.Visible = false;
                    YesButton.Visible = true;
                    NoButton.Visible = true;
                    _activeButtons = (Handler.DoAllowCancel)
                                   ? new Control[] { YesButton, NoButton, CancelButton }
                                   : new Control[] { YesButton, NoButton };
                    PanelHelper.CenterControlsInX(_activeButtons, ParentControl, SpaceBetweenButtons);
                }
            }
            else
            {
                YesButton.Visible = false;
                NoButton.Visible = false;
                ContinueButton.Visible = Handler.DoAllowContinue;
                if (ContinueButton.Visible)
                {
                    // With Continue.Right at 300 and a gap of 12, Cancel.Left becomes 312 before
                    // the pair is centred.
                    CancelButton.Left = ContinueButton.Right + SpaceBetweenButtons;
                    _activeButtons = (Handler.DoAllowCancel)
                                   ? new Control[] { ContinueButton, CancelButton }
                                   : new Control[] { ContinueButton };
                }
                else
                {
                    // With neither Continue nor Cancel allowed, the active set is empty.
                    _activeButtons = (Handler.DoAllowCancel)
                                   ? new Control[] { CancelButton }
                                   : new Control[0];
                }
                PanelHelper.CenterControlsInX(_activeButtons, ParentControl, SpaceBetweenButtons);
            }
            // Runs in both modes, so Continue's enabled state is updated even while it is hidden
            // behind Yes/No.
            ContinueButton.Enabled = Handler.DoAllowContinue && !disableContinueButton;
        }

        public void UpdateImage(AnimatedPNGBox animatedPngBox, Control parentControl)
        {
            // A null or empty file name yields no image, and the box is hidden.
            var name = Handler.ImageFileName ?? string.Empty;
            var image = !string.IsNullOrEmpty(name)
                      ? AsphaltAdd.AnimatedPngs.Get(name)
                      : null;
            animatedPngBox.Image = image;
            PanelHelper.CenterControlInX(animatedPngBox, parentControl);
            // Casting to object makes this a plain reference test that ignores any != operator
            // defined on the image type.
            animatedPngBox.Visible = (object)image != null;
        }

		/// <summary>
		/// Looks in MainBucket first, then walks each bucket in the pool and stops at the first one
		/// containing the id; returns false when none does.
		/// </summary>
		public static bool ScalarPresent(Guid id, ScalarPool scalars)
		{
			bool found = false;
			if (scalars.MainBucket.Contains(id))
				found = true;
			else
			{
				foreach (ScalarBucket val in scalars)
				{
					if (val.Contains(id))
					{
						found = true;
						break;
					}
				}
			}
			return found;
		}

        /// <summary>
        /// Order is Yes, No, Cancel, Continue, the same order GetButtonsEnabled uses.
        /// </summary>
        public bool[] GetButtonsVisible()
        {
            return new bool[] { YesButton.Visible, NoButton.Visible, CancelButton.Visible, ContinueButton.Visible };
        }

        public bool[] GetButtonsEnabled()
        {
            return new bool[] { YesButton.Enabled, NoButton.Enabled, CancelButton.Enabled, ContinueButton.Enabled };
        }

        #region IRequestHandler Members

        /// <summary>
        /// Claims only ExternalDisplay "FastTrackLoadPageButtonPressed" requests whose result is
        /// Yes, No, Cancel or Ignore; these return true even when the target button is hidden or
        /// disabled and nothing is clicked. InfoEx must be a Dictionary&lt;string, object&gt;
        /// holding a DialogResult under "ButtonPressed", or the casts throw.
        /// </summary>
        public bool HandleRequest(IRequest request)
        {
            if (request.Facility == "ExternalDisplay")
            {
                if (request.Command == "FastTrackLoadPageButtonPressed")
                {
                    DialogResult result = (DialogResult)((Dictionary<string, object>)request.InfoEx)["ButtonPressed"];
                    switch (result)
                    {
                        case DialogResult.Yes:
                            if (YesButton.Visible && YesButton.Enabled)
                            {
                                // Off the UI thread the click is queued with placeholder
                                // arguments; on it the handler runs at once with nulls, which the
                                // click handlers never read.
                                if (MainApp.App.InvokeRequiredForUI)
                                {
                                    MainApp.App.BeginInvokeForUI(new ButtonClickDelegate(YesButtonClick), new object[] { new object(), new EventArgs() });
                                }
                                else
                                {
                                    YesButtonClick(null, null);
                                }
                            }
                            return true;
                        case DialogResult.No:
                            if (NoButton.Visible && NoButton.Enabled)
                            {
                                if (MainApp.App.InvokeRequiredForUI)
                                {
                                    MainApp.App.BeginInvokeForUI(new ButtonClickDelegate(NoButtonClick), new object[] { new object(), new EventArgs() });
                                }
                                else
                                {
                                    NoButtonClick(null, null);
                                }

                            }
							return true;
                        case DialogResult.Cancel:
                            if (CancelButton.Visible && CancelButton.Enabled)
                            {
                                if (MainApp.App.InvokeRequiredForUI)
                                {
                                    MainApp.App.BeginInvokeForUI(new ButtonClickDelegate(CancelButtonClick), new object[] { new object(), new EventArgs() });
                                }
                                else
                                {
                                    CancelButtonClick(null, null);
                                }

                            }
							return true;
                        // Ignore acts as Continue; when the parent is a RunTestPanel asking for a
                        // temperature, the "Temperature" value from InfoEx is applied first so the
                        // continue step sees it.
                        case DialogResult.Ignore:
                            if (ParentControl is RunTestPanel && (ParentControl as RunTestPanel).DisplayTemperaturePrompt)
                            {
                                double temp = (double)((Dictionary<string, object>)request.InfoEx)["Temperature"];
                                (ParentControl as RunTestPanel).SetTemperature(temp);
                            }
                            if (ContinueButton.Visible && ContinueButton.Enabled)
                            {
                                if (MainApp.App.InvokeRequiredForUI)
                                {
                                    MainApp.App.BeginInvokeForUI(new ButtonClickDelegate(ContinueButtonClick), new object[] { new object(), new EventArgs() });
                                }
                                else
                                {
                                    ContinueButtonClick(null, null);
                                }

                            }
							return true;
                    }

                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Taken once from the current layout, for example Continue.Right 300 and Cancel.Left 312
        /// give a gap of 12 that all later positioning reuses.
        /// </summary>
        private void CheckSpaceBetweenButtons()
        {
            if(SpaceBetweenButtons == int.MaxValue)
            {
                SpaceBetweenButtons = CancelButton.Left - ContinueButton.Right;
            }
        }

        /// <summary>
        /// The four click handlers do nothing when no handler is set; Yes and No share YesNo with
        /// true or false.
        /// </summary>
        private void ContinueButtonClick(object sender, EventArgs e)
        {
            if(Handler != null)
            {
                Handler.Continue();
            }
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            if(Handler != null)
            {
                Handler.Cancel();
            }
        }

        private void YesButtonClick(object sender, EventArgs e)
        {
            if (Handler != null)
            {
                Handler.YesNo(true);
            }
        }

        private void NoButtonClick(object sender, EventArgs e)
        {
            if (Handler != null)
            {
                Handler.YesNo(false);
            }
        }
    }
}
