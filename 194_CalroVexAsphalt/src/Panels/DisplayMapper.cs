/*
 * Single shared instance that sends page content to the external display as a
 * "FastTrackLoadPageDisplay" request to the "ExternalDisplay" facility through RequestCenter. The
 * content is the title, the text, four button visibility and enablement flags, the
 * temperature-prompt flag and the temperature. A request is sent only when the title, the text or
 * a button flag differs from the last content sent. Because the last content is kept in the
 * singleton, every caller shares one change history.
 */
using System;
using System.Collections.Generic;
using RequestCenter;
using CalroVex.Asphalt;

namespace CalroVex.Asphalt.Panels
{
    public sealed class DisplayMapper
    {
        private static readonly Lazy<DisplayMapper> _instance = new Lazy<DisplayMapper>(() => new DisplayMapper());

        /// <summary>
        /// Instance of singleton display mapper.
        /// </summary>
        public static DisplayMapper Instance { get { return _instance.Value; } }

        private string _prevTitle;
        private string _prevText;
        private bool[] _prevButtonsVisible;
        private bool[] _prevButtonsEnabled;

        DisplayMapper()
        {
            _prevTitle = "";
            _prevText = "";
            _prevButtonsVisible = new bool[4];
            // Four entries, to match the four button slots that CheckDisplayUpdates compares.
            _prevButtonsEnabled = new bool[4];
        }

        public void MapDisplay(string title, string text, bool[] buttonsVisible, bool[] buttonsEnabled, AsphaltRun.AsphaltRunWhatToDisplay whatToDisplay, double temperature)
        {
            // True only when the Prompt bit is set in whatToDisplay; other bits have no effect on
            // it.
            bool showPrompt = ((AsphaltRun.AsphaltRunWhatToDisplay.Prompt&whatToDisplay) == AsphaltRun.AsphaltRunWhatToDisplay.Prompt);
            // The prompt flag and the temperature are not compared, so a call that changes only
            // those sends nothing.
            bool displayUpdates = CheckDisplayUpdates(title, text, buttonsVisible, buttonsEnabled);

            if (displayUpdates)
            {
                var request = new Request
                {
                    Facility = "ExternalDisplay",
                    Command = $"FastTrackLoadPageDisplay",
                    InfoEx = new Dictionary<string, object>
                    {
                        { "Title", title },
                        { "Text", text },
                        { "ButtonsVisible", buttonsVisible },
                        { "ButtonsEnabled", buttonsEnabled },
                        { "ShowTemperaturePrompt", showPrompt },
                        { "Temperature", temperature }
                    }
                };
                RequestCenter.RequestCenter.Manager.HandleRequest(request);
            }
        }

        public void MapDisplay(string title, string text, bool[] buttonsVisible, bool[] buttonsEnabled, AsphaltRun.AsphaltRunWhatToDisplay whatToDisplay = AsphaltRun.AsphaltRunWhatToDisplay.Prompt)
        {
            // Sends a temperature of 0.0; whatToDisplay defaults to Prompt.
            MapDisplay(title, text, buttonsVisible, buttonsEnabled, whatToDisplay, 0.0);
        }

        private bool CheckDisplayUpdates(string title, string text, bool[] buttonsVisible, bool[] buttonsEnabled)
        {
            bool update = false;

            // Only indexes 0 to 3 are compared, so both arrays need at least four entries or
            // indexing throws.
            for (int i = 0; i < 4 && !update; ++i)
            {
                if (buttonsVisible[i] != _prevButtonsVisible[i] || buttonsEnabled[i] != _prevButtonsEnabled[i])
                {
                    update = true;
                    break;
                }
            }

            // Strings are compared by value.
            update |= title != _prevTitle || text != _prevText;

            if (update)
            {
                // The caller's arrays are kept by reference, and the next call is compared against
                // those same array objects.
                _prevButtonsEnabled = buttonsEnabled;
                _prevButtonsVisible = buttonsVisible;
                _prevText = text;
                _prevTitle = title;
            }

            return update;
        }
    }
}
